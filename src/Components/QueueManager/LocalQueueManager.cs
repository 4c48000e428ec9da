/*
 * Emulates a message queue with rows in the context's Messages set, where queue name and receipt
 * handle together identify a message. Adding stores a row with a new GUID as its handle, receiving
 * returns every row of the queue without removing or hiding any, and deleting by queue and handle
 * is the only way a message leaves, so repeated receives return the same messages until deleted.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Microsoft.EntityFrameworkCore;
using Newtonsoft.Json;
using Dalrobex.Components.QueueManager;
using Dalrobex.TestComponents.Database;


namespace Dalrobex.TestComponents.Components.QueueManager
{
    public class LocalQueueManager : IQueueManager
    {
        private readonly TestContext _context;

        public LocalQueueManager(TestContext context)
        {
            _context = context;
        }

        public Task AddItemToProcessingQueueAsync(object messagePayload, string queueName)
        {
            // Objects are serialised to JSON with Json.NET and stored as the string body.
            return AddItemToProcessingQueueAsync(JsonConvert.SerializeObject(messagePayload), queueName);
        }

        public Task AddItemToProcessingQueueAsync(string messagePayload, string queueName)
        {
            _context.Messages.Add(new QueuedDbMessage
            {
                Queue = queueName,
                ReceiptHandle = Guid.NewGuid().ToString(),
                Body = messagePayload
            });
            _context.SaveChanges();
            return Task.CompletedTask;
        }

        public Task DeleteQueueItemAsync(string queueName, string messageReceiptHandle)
        {
            // Matches at most one row under the composite key; an unknown handle removes nothing
            // and does not throw.
            var message = _context.Messages.Where(m => m.Queue == queueName && m.ReceiptHandle == messageReceiptHandle);
            _context.Messages.RemoveRange(message);
            _context.SaveChanges();

            return Task.CompletedTask;
        }

        public async Task<int> GetQueueCountAsync(string queueName)
        {
            return await _context.Messages.CountAsync(m => m.Queue == queueName);
        }

        public Task<List<QueueMessage>> ReceiveMessageFromQueueAsync(string queueName)
        {
            // No ordering is applied, so messages come back in whatever order the database returns
            // them.
            return Task.FromResult(_context.Messages.Where(m => m.Queue == queueName).ToList().Select(s => new QueueMessage { Body = s.Body, ReceiptHandle = s.ReceiptHandle }).ToList());
        }

        public (bool isHealthy, string status) CheckServiceHealth()
        {
            try
            {
                return _context.Database.CanConnect() ? (true, "Everything is OK!") : (false, "Service is down.");
            }
            catch (Exception e)
            {
                return (false, e.Message);
            }
        }
    }
}
