using Dalrobex.Components.FileManager;

namespace Dalrobex.TestComponents.Components.FileManager
{
    public class LocalFileManagerFactory : IFileManagerFactory
    {
        /// <summary>
        /// With a region the layout is root/region/bucket; without one it is root/bucket.
        /// </summary>
        public IFileManager Create(string bucketName, string region = null)
        {
            if (!string.IsNullOrEmpty(region))
            {
                return new LocalFileManager(new[] {region, bucketName});
            }

            return new LocalFileManager(new[] {bucketName});
        }
    }
}
