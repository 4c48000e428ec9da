namespace Dalrobex.TestComponents.Database
{
    /// <summary>
    ///     Primary key: Queue + ReceiptHandle
    /// </summary>
    public class QueuedDbMessage
    {
        /// <summary>
        /// Together with ReceiptHandle forms the composite key, so handles only need to be unique
        /// per queue.
        /// </summary>
        public string Queue { get; set; }
        public string Body { get; set; }
        public string ReceiptHandle { get; set; }
    }
}
