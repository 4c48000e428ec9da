using System;
using Microsoft.EntityFrameworkCore;
using Dalrobex.Components.DatabaseLogger;
using Dalrobex.Components.FileManager;
using Dalrobex.Components.QueueManager;
using Dalrobex.Components.Shared;
using Dalrobex.TestComponents.Components.ConfigurationManager;
using Dalrobex.TestComponents.Components.FileManager;
using Dalrobex.TestComponents.Components.Logger;
using Dalrobex.TestComponents.Components.QueueManager;
using Dalrobex.TestComponents.Database;

namespace Dalrobex.TestComponents
{
    /// <summary>
    /// Creates the local components and joins them: the queue and the database log share one
    /// PostgreSQL context, whose schema is created on start.
    /// </summary>
    public class LocalComponents
    {
        /// <summary>
        /// Reads &lt;ShortCode&gt;_PostgresDebugConnectionString; throws InvalidOperationException when
        /// it is unset.
        /// </summary>
        public LocalComponents(IApplicationIdentity applicationIdentity)
        {
            var configuration = new LocalConfigurationManager<ILocalQueueConfiguration>(applicationIdentity).GetConfiguration();
            // The log stores DateTime.Now (local time), which newer Npgsql refuses without this.
            AppContext.SetSwitch("Npgsql.EnableLegacyTimestampBehavior", true);
            var context = new TestContext(new DbContextOptionsBuilder<TestContext>().UseNpgsql(configuration.PostgresDebugConnectionString).Options);
            context.Database.EnsureCreated();

            QueueManager = new LocalQueueManager(context);
            LoggerFactory = new DatabaseLoggerFactory(context, new ConsoleLogger());
            FileManagerFactory = new LocalFileManagerFactory();
        }

        public IQueueManager QueueManager { get; }

        /// <summary>
        /// Loggers write to the database and echo each message to the console.
        /// </summary>
        public ILoggerFactory LoggerFactory { get; }

        public IFileManagerFactory FileManagerFactory { get; }
    }
}
