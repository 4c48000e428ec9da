/*
 * Runs the local queue, database logger and file store in turn from the command line.
 * ExampleIdentity supplies the EXAMPLE code, so EXAMPLE_PostgresDebugConnectionString must be set
 * before LocalComponents is built.
 */
using System;
using System.IO;
using System.Text;
using Dalrobex.Components.FileManager;
using Dalrobex.TestComponents;
using Example;

// Queues each argument, logs each received body, then stores the arguments as one file.
var components = new LocalComponents(new ExampleIdentity());
var queueName = "example";
foreach (var argument in args)
{
    await components.QueueManager.AddItemToProcessingQueueAsync(argument, queueName);
}

// A fresh Guid gives a logger id that no earlier run used, so RetrieveLogsAsync below lists only
// this run's entries.
var logger = components.LoggerFactory.CreateLogger(Guid.NewGuid());
foreach (var message in await components.QueueManager.ReceiveMessageFromQueueAsync(queueName))
{
    logger.Info(message.Body);
    // Deleting by receipt handle after logging takes the message off the queue, so a later receive
    // does not return it again.
    await components.QueueManager.DeleteQueueItemAsync(queueName, message.ReceiptHandle);
}

foreach (var entry in await logger.RetrieveLogsAsync())
{
    Console.WriteLine($"Stored {entry.Type} entry {entry.Id}: {entry.Message}");
}

var fileManager = components.FileManagerFactory.Create("example");
var filePath = fileManager.AssembleFilePath("arguments.txt", "runs");
// Arguments a and b join to "a b", which is saved as 3 UTF-8 bytes and listed below with that
// length.
await fileManager.SaveFileContentAsync(filePath, new MemoryStream(Encoding.UTF8.GetBytes(string.Join(" ", args))));
foreach (var file in await fileManager.GetChildFileNamesAsync("runs", FileType.All))
{
    Console.WriteLine($"Saved {file.Type} {file.FilePath} ({await fileManager.GetContentLengthAsync(file.FilePath)} bytes)");
}
