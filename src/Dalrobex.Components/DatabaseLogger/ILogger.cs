/*
 * Contract for a logger whose five level methods write messages; stored ones come back from
 * RetrieveLogsAsync, limited to those posted after postedSinceDate when it is given.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Dalrobex.Components.DatabaseLogger
{
    public interface ILogger
    {
        void Detail(string message);
        void Error(string message);
        void Info(string message);
        Task<List<LogEntry>> RetrieveLogsAsync(DateTime? postedSinceDate = null);
        void Success(string message);
        void Warning(string message);
        (bool isHealthy, string status) CheckServiceHealth();
        Task DeleteLogsAsync();
    }
}
