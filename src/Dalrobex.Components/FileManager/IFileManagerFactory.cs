/*
 * Opens a file store for a bucket, optionally within a region.
 */
namespace Dalrobex.Components.FileManager
{
    public interface IFileManagerFactory
    {
        IFileManager Create(string bucketName, string region = null);
    }
}
