/*
 * Holds an event record with an Id, an event kind, and an optional message and duration, each set
 * through one of four constructor overloads; every property stays settable afterwards.
 */
using System;

namespace LineSetting.Data
{
    public class LoadingEvent
    {
        public LoadingEvent(string id, LoadingEventType type)
        {
            Id = id;
            Type = type;
        }

        public LoadingEvent(string id, LoadingEventType type, string message)
        {
            Id = id;
            Type = type;
            Message = message;
        }

        public LoadingEvent(string id, LoadingEventType type, string message, long duration)
        {
            Id = id;
            Type = type;
            Message = message;
            Duration = duration;
        }

        public LoadingEvent(string id, LoadingEventType type, long duration)
        {
            Id = id;
            Type = type;
            Duration = duration;
        }

        public string Id { get; set; }
        public LoadingEventType Type { get; set; }
        public string Message { get; set; }
        /// <summary>
        /// Overloads without a duration leave it at zero and those without a message leave Message
        /// null, so a zero duration cannot be told apart from an unset one.
        /// </summary>
        public long Duration { get; set; }

        public enum LoadingEventType
        {
            Start = 0,
            Finish = 1,
            Success = 2,
            Failed = 3,
        }
    }
}
