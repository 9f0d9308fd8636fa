/*
 * Sends HTTP GET and POST requests to one configured endpoint and reports each outcome through a
 * promise. Each call builds a WWW request carrying the fixed headers and hands it to
 * CoroutineScheduler. The coroutine polls the request every frame and forwards progress, then
 * resolves with the finished WWW or rejects with an APIException holding the error text.
 */
using System;
using System.Text;
using System.Collections.Generic;
using UnityEngine;
using Callavik.Promise;
using Callavik.Extensions;

namespace Callavik.Center
{
    public class API
    {
        public string endpoint { get; private set; }
        public string apiKey { get; private set; }

        private readonly Dictionary<string, string> _headers =
            new Dictionary<string, string>();

        public API(string endpoint, string apiKey)
        {
            this.endpoint = endpoint;
            this.apiKey = apiKey;

            // Every request sends the key and a JSON content type from this dictionary.
            _headers["Api-Key"] = apiKey;
            _headers["Content-Type"] = "application/json";
        }

        public API(ClientInfo info) :
            this(info.centerAddress, info.centerApiKey)
        { }

        public IPromise<WWW> Get(string path, Action<float> progress = null)
        {
            var promise = new Promise<WWW>();
            try
            {
                // The path is appended to the endpoint with no separator added, so one of them
                // must carry the slash.
                var www = new WWW(endpoint + path, null, _headers);
                CoroutineScheduler.Run(WWWCoroutine(promise, www, progress));
            }
            catch (Exception ex)
            {
                // A failure while creating or scheduling the request rejects the promise instead
                // of throwing to the caller.
                promise.Catch(ex);
            }
            return promise;
        }

        public IPromise<WWW> Post(
            string path, byte[] postData, Action<float> progress = null)
        {
            var promise = new Promise<WWW>();
            try
            {
                var www = new WWW(endpoint + path, postData, _headers);
                CoroutineScheduler.Run(WWWCoroutine(promise, www, progress));
            }
            catch (Exception ex)
            {
                promise.Catch(ex);
            }
            return promise;
        }

        public IPromise<WWW> Post(
            string path, string postData, Action<float> progress = null)
        {
            return Post(
                path, Encoding.UTF8.GetBytes(postData), progress);
        }

        private static System.Collections.IEnumerator WWWCoroutine(
            Promise<WWW> promise, WWW www, Action<float> progress)
        {
            while (!www.isDone)
            {
                progress.InvokeIgnoreException(www.progress);
                yield return null;
            }

            // A null error string marks success. Progress is topped up to 1 before resolving,
            // since the loop stops reporting as soon as isDone turns true.
            if (www.error == null)
            {
                progress.InvokeIgnoreException(1.0f);
                promise.Resolve(www);
            }
            else
            {
                promise.Reject(new APIException(www.error));
            }
        }
    }

    public class APIException : Exception
    {
        public APIException(string desc) : base(desc) { }

        /// <summary>
        /// Matches a prefix of the error text ordinally, e.g. a message "404 Not Found" passes
        /// TestCode("404").
        /// </summary>
        public bool TestCode(string code)
        {
            return this.Message.StartsWith(
                code, StringComparison.Ordinal);
        }
    }
}
