/*
 * Contract for named message queues: payloads are added by queue name, received as QueueMessage
 * lists, and removed by passing a received message's ReceiptHandle to DeleteQueueItemAsync.
 */
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Dalrobex.Components.QueueManager
{
    public interface IQueueManager
    {
        Task AddItemToProcessingQueueAsync(object messagePayload, string queueName);
        Task AddItemToProcessingQueueAsync(string messagePayload, string queueName);
        Task DeleteQueueItemAsync(string queueName, string messageReceiptHandle);
        Task<int> GetQueueCountAsync(string queueName);
        Task<List<QueueMessage>> ReceiveMessageFromQueueAsync(string queueName);
        (bool isHealthy, string status) CheckServiceHealth();
    }
}
