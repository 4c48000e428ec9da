/*
 * Creates a logger bound to the log id that scopes its entries.
 */
using System;

namespace Dalrobex.Components.DatabaseLogger
{
    public interface ILoggerFactory
    {
        ILogger CreateLogger(Guid logId);
    }
}
