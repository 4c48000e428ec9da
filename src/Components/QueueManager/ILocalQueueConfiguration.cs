/*
 * Configuration contract adding one read-only connection string property.
 */
using Dalrobex.Components.ConfigurationManager;

namespace Dalrobex.TestComponents.Components.QueueManager
{
    public interface ILocalQueueConfiguration : IConfiguration
    {
        string PostgresDebugConnectionString { get; }
    }
}
