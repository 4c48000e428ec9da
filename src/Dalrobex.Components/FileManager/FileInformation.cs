namespace Dalrobex.Components.FileManager
{
    public class FileInformation
    {
        /// <summary>
        /// Path relative to the file store's root.
        /// </summary>
        public string FilePath { get; set; }
        public FileType Type { get; set; }
    }
}
