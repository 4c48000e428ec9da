/*
 * Store-independent contract for file operations on paths relative to a bucket's root. Callers
 * build paths from folder names with AssembleDirectoryPath or AssembleFilePath, then pass them to
 * the async save, read, move, rename, listing and delete calls.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading.Tasks;

namespace Dalrobex.Components.FileManager
{
    /// <summary>
    /// A file store; every path is relative to the store's root.
    /// </summary>
    public interface IFileManager
    {
        string Delimiter { get; }
        string AssembleDirectoryPath(params string[] folders);
        /// <summary>
        /// The file name comes first, ahead of the params list of folders, which is the reverse of
        /// the order the path itself reads in.
        /// </summary>
        string AssembleFilePath(string fileName, params string[] folders);
        Task CreateDirectoryAsync(string path);
        Task DeleteFileAsync(string path);
        Task DeleteFolderAsync(string path);
        /// <summary>
        /// FileType picks files, folders or both; each result carries a path relative to the store
        /// root, such as docs/a.txt, not relative to path.
        /// </summary>
        Task<List<FileInformation>> GetChildFileNamesAsync(string path, FileType type);
        Task<long> GetContentLengthAsync(string path);
        Task<DateTime?> GetLastModifiedTimeStringAsync(string path);
        Task<Stream> GetStreamFromFileAsync(string path);
        Task MoveDirectoryAsync(string source, string destination);
        Task MoveFileAsync(string source, string destination);
        Task RenameAsync(string path, string newName, FileType type);
        Task SaveFileContentAsync(string path, Stream content);
        Task<bool> VerifyDirectoryExistsAsync(string path);
        Task<bool> VerifyFileExistsAsync(string path);
        (bool isHealthy, string status) CheckServiceHealth();
    }
}
