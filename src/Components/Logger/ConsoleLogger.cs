/*
 * Writes each log call as one console line tagged with level, local time and event id, colouring
 * errors red, successes green and warnings yellow. Nothing is stored, so retrieval yields an empty
 * list and deletion does nothing.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Dalrobex.Components.DatabaseLogger;

namespace Dalrobex.TestComponents.Components.Logger
{
    public class ConsoleLogger : ILogger
    {
        private readonly string _eventId;

        public ConsoleLogger(string eventId)
        {
            _eventId = eventId;
        }

        public ConsoleLogger()
        {
            // With no id the tag is empty, giving lines such as "Info-HH:mm:ss-> text".
            _eventId = string.Empty;
        }

        public void Detail(string message)
        {
            // HH is a 24-hour clock in local time, and no date is included.
            Console.WriteLine($"Detail-{DateTime.Now:HH:mm:ss}-{_eventId}> {message}");
        }

        public void Error(string message)
        {
            // Console colour is process-wide, so ResetColor after the write keeps later output
            // uncoloured.
            Console.ForegroundColor = ConsoleColor.Red;
            Console.WriteLine($"ERROR-{DateTime.Now:HH:mm:ss}-{_eventId}> {message}");
            Console.ResetColor();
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
            Console.ForegroundColor = ConsoleColor.Green;
            Console.WriteLine($"Success-{DateTime.Now:HH:mm:ss}-{_eventId}> {message}");
            Console.ResetColor();
        }

        public void Warning(string message)
        {
            Console.ForegroundColor = ConsoleColor.Yellow;
            Console.WriteLine($"WARNING-{DateTime.Now:HH:mm:ss}-{_eventId}> {message}");
            Console.ResetColor();
        }

        public (bool isHealthy, string status) CheckServiceHealth()
        {
            try
            {
                // Reports OK unless writing to the console throws, in which case the exception
                // message becomes the status.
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
