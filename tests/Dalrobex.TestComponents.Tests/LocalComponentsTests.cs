/*
 * Runs the queue and database logger of LocalComponents against a live PostgreSQL database and
 * checks that queues and log ids keep their rows apart. The assertions pin down counting,
 * receiving and deleting by receipt handle, log levels and the since filter, health checks, and
 * the error a missing connection string raises.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using Dalrobex.Components.DatabaseLogger;
using Xunit;

namespace Dalrobex.TestComponents.Tests
{
    /// <summary>
    /// Runs against the PostgreSQL named by TESTS_PostgresDebugConnectionString.
    /// </summary>
    public class LocalComponentsTests
    {
        /// <summary>
        /// xUnit builds a new instance for each test, so each test makes its own components and
        /// runs EnsureCreated again.
        /// </summary>
        private readonly LocalComponents _components = new LocalComponents(new TestIdentity("TESTS"));

        [Fact]
        public async Task QueuedMessagesAreCountedReceivedAndDeletedPerQueue()
        {
            var queue = _components.QueueManager;
            // Guid-named queues keep rows that earlier runs left in the shared database out of the
            // counts.
            var queueName = "queue-" + Guid.NewGuid();
            var otherQueueName = "queue-" + Guid.NewGuid();
            await queue.AddItemToProcessingQueueAsync(new {Id = 5}, queueName);
            await queue.AddItemToProcessingQueueAsync("plain", queueName);
            await queue.AddItemToProcessingQueueAsync("elsewhere", otherQueueName);

            Assert.Equal(2, await queue.GetQueueCountAsync(queueName));
            var messages = await queue.ReceiveMessageFromQueueAsync(queueName);
            // Bodies are sorted ordinally because the receive order is not pinned; the anonymous
            // object arrives as its JSON text.
            Assert.Equal(new[] {"plain", "{\"Id\":5}"}, messages.Select(m => m.Body).OrderBy(b => b, StringComparer.Ordinal));

            // An unknown receipt handle is expected to delete nothing and not throw.
            await queue.DeleteQueueItemAsync(queueName, "unknown");
            Assert.Equal(2, await queue.GetQueueCountAsync(queueName));
            // After one message is deleted, the next receive is expected to return only the other.
            await queue.DeleteQueueItemAsync(queueName, messages[0].ReceiptHandle);
            Assert.Equal(messages[1].Body, Assert.Single(await queue.ReceiveMessageFromQueueAsync(queueName)).Body);
            Assert.Equal(1, await queue.GetQueueCountAsync(otherQueueName));
        }

        [Fact]
        public async Task LogEntriesAreStoredPerLoggerWithTheirLevels()
        {
            var logger = _components.LoggerFactory.CreateLogger(Guid.NewGuid());
            var otherLogger = _components.LoggerFactory.CreateLogger(Guid.NewGuid());
            logger.Detail("d");
            logger.Info("i");
            logger.Success("s");
            logger.Warning("w");
            // since is taken between Warning and Error, so only the Error entry is posted after
            // it.
            var since = DateTime.Now;
            logger.Error("e");
            otherLogger.Info("other");

            var entries = await logger.RetrieveLogsAsync();
            // The test treats ids as numbers that rise in write order, so sorting by int.Parse
            // restores the order the messages were written in.
            Assert.Equal(new[] {(MessageType.Detail, "d"), (MessageType.Info, "i"), (MessageType.Success, "s"), (MessageType.Warning, "w"), (MessageType.Error, "e")},
                entries.OrderBy(e => int.Parse(e.Id)).Select(e => (e.Type, e.Message)));
            Assert.Equal("e", Assert.Single(await logger.RetrieveLogsAsync(since)).Message);

            // Deleting is expected to remove only this logger's entries; otherLogger's entry
            // remains.
            await logger.DeleteLogsAsync();
            Assert.Empty(await logger.RetrieveLogsAsync());
            Assert.Equal("other", Assert.Single(await otherLogger.RetrieveLogsAsync()).Message);
        }

        [Fact]
        public void HealthIsReportedAndAMissingConnectionStringIsNamed()
        {
            Assert.True(_components.QueueManager.CheckServiceHealth().isHealthy);
            Assert.True(_components.LoggerFactory.CreateLogger(Guid.NewGuid()).CheckServiceHealth().isHealthy);

            // UNSET_PostgresDebugConnectionString is expected to be unset, so reading the setting
            // throws before any database connection is made.
            var error = Assert.Throws<InvalidOperationException>(() => new LocalComponents(new TestIdentity("UNSET")));
            Assert.Contains("PostgresDebugConnectionString", error.Message);
        }
    }
}
