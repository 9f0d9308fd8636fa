using System;
using System.Collections.Generic;
using UnityEngine;
using Callavik.Center;

/// <summary>
/// The project's error reporter: keeps tags and turns each captured log or error into an Event
/// carrying them, raised through onEvent. There is no error-tracking server here; nothing is sent.
/// </summary>
public class Raven
{
    public class Event
    {
        public string message;
        public string stackTrace;
        public LogType level;
        public Dictionary<string, string> tags;
    }

    public event Action<Event> onEvent;
    private readonly Dictionary<string, string> _tags = new Dictionary<string, string>();

    public Raven(ClientInfo clientInfo)
    {
    }

    public void SetTag(string key, string value)
    {
        _tags[key] = value;
    }

    public void CaptureError(string message)
    {
        CaptureLog(message, null, LogType.Error);
    }

    public void CaptureLog(string message, string stackTrace, LogType type)
    {
        var ev = new Event { message = message, stackTrace = stackTrace, level = type, tags = new Dictionary<string, string>(_tags) };
        if (onEvent != null) {
            onEvent(ev);
        }
    }
}
