/*
 * Hands out database loggers per log id; all of them share the one context and forwarding logger
 * given at construction, so their saves commit each other's pending changes.
 */
using System;
using Dalrobex.Components.DatabaseLogger;
using Dalrobex.TestComponents.Database;

namespace Dalrobex.TestComponents.Components.Logger
{
    internal class DatabaseLoggerFactory : ILoggerFactory
    {
        private readonly TestContext _context;
        private readonly ILogger _alternativeLogger;

        public DatabaseLoggerFactory(TestContext context, ILogger alternativeLogger)
        {
            _context = context;
            _alternativeLogger = alternativeLogger;
        }

        public ILogger CreateLogger(Guid logId)
        {
            return new DatabaseLogger(logId, _context, _alternativeLogger);
        }
    }
}
