namespace Dalrobex.Components.FileManager
{
    public enum FileType
    {
        File,
        Folder,
        /// <summary>
        /// Folders and files together.
        /// </summary>
        All
    }
}
