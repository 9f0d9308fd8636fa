/*
 * Callback receiving a success flag, HTTP status code and response text.
 */
using System;

namespace Norvotor {
    public delegate void EventHandler (bool isSuccess, System.Net.HttpStatusCode httpStatusCode, string response);
}
