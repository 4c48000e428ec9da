using System;

namespace Dalrobex.Components.DatabaseLogger
{
    /// <summary>
    /// One stored log message as a logger returns it.
    /// </summary>
    public class LogEntry
    {
        public DateTime LogTime { get; set; }
        public MessageType Type { get; set; }
        public string Message { get; set; }
        public string Id { get; set; }
        /// <summary>
        /// The id of the logger, and so of the queued work, that wrote the entry.
        /// </summary>
        public string QueuedId { get; set; }
    }
}
