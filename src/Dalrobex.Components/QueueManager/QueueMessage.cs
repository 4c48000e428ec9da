namespace Dalrobex.Components.QueueManager
{
    public class QueueMessage
    {
        public string Body { get; set; }
        /// <summary>
        /// Handle to pass back when deleting the message from its queue.
        /// </summary>
        public string ReceiptHandle { get; set; }
    }
}
