/*
 * Builds the HTTP request and starts sending it on a shared HttpClient right away. A coroutine
 * then polls the task once per frame and, once it has finished, passes the success flag, the
 * status and the body text to the handler. Send turns every failure into a result rather than an
 * exception, so the poll can read the task's Result without guarding it.
 */
using System;
using System.Collections;
using System.Net;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;
using Callavik;

namespace Norvotor
{
    /// <summary>
    /// HTTP requests to the center server with its Api-Key header. The outcome reaches
    /// httpResCallbackHandler on the main thread, from a later frame, never inside the call.
    /// </summary>
    public static class WebHelpers
    {
        public static event EventHandler httpResCallbackHandler;
        private static readonly HttpClient _client = new HttpClient();

        public static void CreatHttpRequest(string url, string apiKey, string body, string method)
        {
            var req = new HttpRequestMessage(new HttpMethod(method), url);
            req.Headers.TryAddWithoutValidation("Api-Key", apiKey);
            // Only non-GET requests get a body; a null body is sent as an empty JSON-typed string.
            if (method != "GET") {
                req.Content = new StringContent(body ?? string.Empty, Encoding.UTF8, "application/json");
            }
            CoroutineScheduler.Run(Complete(Send(req)));
        }

        private static async Task<Tuple<bool, HttpStatusCode, string>> Send(HttpRequestMessage req)
        {
            try {
                // ConfigureAwait(false) lets the continuation run off the main thread, since only
                // the polling coroutine reads the result.
                using (var res = await _client.SendAsync(req).ConfigureAwait(false)) {
                    string text = await res.Content.ReadAsStringAsync().ConfigureAwait(false);
                    return Tuple.Create(res.IsSuccessStatusCode, res.StatusCode, text);
                }
            } catch (Exception) {
                // A network or other failure becomes (false, 0, ""); status 0 tells "no response
                // at all" apart from an HTTP error status.
                return Tuple.Create(false, (HttpStatusCode)0, string.Empty);
            }
        }

        private static IEnumerator Complete(Task<Tuple<bool, HttpStatusCode, string>> task)
        {
            // Do-while yields at least once, so even an already finished task reports on a later
            // frame.
            do {
                yield return null;
            } while (!task.IsCompleted);
            // With no subscriber, the outcome is dropped.
            if (httpResCallbackHandler != null) {
                httpResCallbackHandler(task.Result.Item1, task.Result.Item2, task.Result.Item3);
            }
        }
    }
}
