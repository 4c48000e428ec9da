/*
 * Writes log calls to the console in the same level, local time and event id line format as the
 * coloured console logger, but never changes console colour, so every level prints in the default
 * colour. It keeps no logs: retrieval returns an empty list and deletion completes at once.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Dalrobex.Components.DatabaseLogger;

namespace Dalrobex.TestComponents.Components.Logger
{
    public class WasmConsoleLogger : ILogger
    {
        private readonly string _eventId;

        public WasmConsoleLogger(string eventId)
        {
            _eventId = eventId;
        }

        public WasmConsoleLogger()
        {
            // With no id a line reads like "Detail-HH:mm:ss-> text".
            _eventId = string.Empty;
        }

        public void Detail(string message)
        {
            Console.WriteLine($"Detail-{DateTime.Now:HH:mm:ss}-{_eventId}> {message}");
        }

        public void Error(string message)
        {
            Console.WriteLine($"ERROR-{DateTime.Now:HH:mm:ss}-{_eventId}> {message}");
        }

        public void Info(string message)
        {
            Console.WriteLine($"Info-{DateTime.Now:HH:mm:ss}-{_eventId}> {message}");
        }

        public Task<List<LogEntry>> RetrieveLogsAsync(DateTime? postedSinceDate = null)
        {
            return Task.FromResult(new List<LogEntry>());
        }

        public void Success(string message)
        {
            Console.WriteLine($"Success-{DateTime.Now:HH:mm:ss}-{_eventId}> {message}");
        }

        public void Warning(string message)
        {
            Console.WriteLine($"WARNING-{DateTime.Now:HH:mm:ss}-{_eventId}> {message}");
        }

        public (bool isHealthy, string status) CheckServiceHealth()
        {
            try
            {
                // Reports OK unless the console write throws, in which case the exception message
                // becomes the status.
                Info("Checking...");
                return (true, "Everything is OK!");
            }
            catch (Exception e)
            {
                return (false, e.Message);
            }
        }

        public Task DeleteLogsAsync()
        {
            return Task.CompletedTask;
        }
    }
}
