/*
 * Records each log call as a row in the shared context's ComponentLogs set, tagged with this
 * logger's event id, and then forwards the same message to an optional second logger. Each write
 * saves at once, and because the context is shared, that save also commits any other changes
 * pending on it. Retrieval and deletion act only on rows carrying this logger's event id.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Dalrobex.Components.DatabaseLogger;
using Dalrobex.TestComponents.Database;

namespace Dalrobex.TestComponents.Components.Logger
{
    /// <summary>
    ///     This class logs runtime information to your database. It is suggested that you filter your logs by the unique
    ///     queue identifier provided when creating this class.
    /// </summary>
    internal class DatabaseLogger : ILogger
    {
        private readonly Guid _eventId;
        private readonly TestContext _context;
        /// <summary>
        /// Optional; when null, messages go only to the database.
        /// </summary>
        private readonly ILogger _alternativeLogger;

        public DatabaseLogger(Guid eventId, TestContext context, ILogger alternativeLogger = null)
        {
            _eventId = eventId;
            _context = context;
            _alternativeLogger = alternativeLogger;
        }

        /// <summary>
        /// Time is the local clock time read when the entry is built.
        /// </summary>
        public void Detail(string message)
        {
            _context.ComponentLogs.Add(new LogMessage
            {
                EventId = _eventId,
                Message = message,
                Type = MessageType.Detail,
                Time = DateTime.Now
            });
            // Saved before forwarding, so if the save throws the second logger never sees the
            // message.
            _context.SaveChanges();
            _alternativeLogger?.Detail(message);
        }

        public void Error(string message)
        {
            _context.ComponentLogs.Add(new LogMessage
            {
                EventId = _eventId,
                Message = message,
                Type = MessageType.Error,
                Time = DateTime.Now
            });
            _context.SaveChanges();
            _alternativeLogger?.Error(message);
        }

        public void Info(string message)
        {
            _context.ComponentLogs.Add(new LogMessage
            {
                EventId = _eventId,
                Message = message,
                Type = MessageType.Info,
                Time = DateTime.Now
            });
            _context.SaveChanges();
            _alternativeLogger?.Info(message);
        }

        public Task<List<LogEntry>> RetrieveLogsAsync(DateTime? postedSinceDate = null)
        {
            // The filter runs in the database, keeping rows strictly later than postedSinceDate,
            // or every row of this event when it is null; AsEnumerable then moves the projection
            // into memory, where ids become strings.
            return Task.FromResult((from l in _context.ComponentLogs.Where(l => l.EventId == _eventId && (postedSinceDate == null || l.Time > postedSinceDate)).AsEnumerable() select new LogEntry
            {
                LogTime = l.Time,
                Type = l.Type,
                Message = l.Message,
                Id = l.Id.ToString(),
                QueuedId = _eventId.ToString()
            }).ToList());
        }

        public Task DeleteLogsAsync()
        {
            // Rows are loaded first and then removed in one save; with no matching rows the save
            // has nothing to write.
            var messages = _context.ComponentLogs.Where(l => l.EventId == _eventId).ToList();
            _context.RemoveRange(messages);
            _context.SaveChanges();
            return Task.CompletedTask;
        }

        public void Success(string message)
        {
            _context.ComponentLogs.Add(new LogMessage
            {
                EventId = _eventId,
                Message = message,
                Type = MessageType.Success,
                Time = DateTime.Now
            });
            _context.SaveChanges();
            _alternativeLogger?.Success(message);
        }

        public void Warning(string message)
        {
            _context.ComponentLogs.Add(new LogMessage
            {
                EventId = _eventId,
                Message = message,
                Type = MessageType.Warning,
                Time = DateTime.Now
            });
            _context.SaveChanges();
            _alternativeLogger?.Warning(message);
        }

        public (bool isHealthy, string status) CheckServiceHealth()
        {
            try
            {
                // The health check writes an Info row, so it exercises the database write path and
                // leaves a "Checking..." entry behind.
                Info("Checking...");
                return (true, "Everything is OK!");
            }
            catch (Exception e)
            {
                return (false, e.Message);
            }
        }
    }
}
