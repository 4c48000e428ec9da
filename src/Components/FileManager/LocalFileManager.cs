/*
 * Implements the file manager contract on the local disk, rooted at the absolute form of "/S3/"
 * plus optional subfolders. Every path argument is relative and is appended straight onto that
 * root, and listings strip the root back off, so returned paths can be passed back in unchanged.
 * Mutating calls run the blocking System.IO call on the thread pool, while queries run
 * synchronously and wrap their result in a completed task.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Dalrobex.Components.FileManager;

namespace Dalrobex.TestComponents.Components.FileManager
{
    public class LocalFileManager : IFileManager
    {
        /// <summary>
        /// Absolute root ending in the delimiter; relative paths are concatenated to it without
        /// adding a separator.
        /// </summary>
        private readonly string _root;

        public string Delimiter => Path.DirectorySeparatorChar.ToString();

        public LocalFileManager()
        {
            _root = Path.GetFullPath("/S3/");
        }

        public LocalFileManager(string[] subfolder)
        {
            // For example { "eu", "bucket" } gives root /S3/eu/bucket/ on Linux.
            _root = Path.GetFullPath("/S3/") + string.Join(Delimiter, subfolder) + Delimiter;
        }

        public string AssembleDirectoryPath(params string[] folders)
        {
            // Always ends with the delimiter, for example ("a","b") gives "a/b/" on Linux.
            return string.Join(Delimiter, folders) + Delimiter;
        }

        public string AssembleFilePath(string fileName, params string[] folders)
        {
            return AssembleDirectoryPath(folders) + fileName;
        }

        public Task CreateDirectoryAsync(string path)
        {
            return Task.Run(() => Directory.CreateDirectory(_root + path));
        }

        public Task DeleteFileAsync(string path)
        {
            return Task.Run(() => File.Delete(_root + path));
        }

        public Task DeleteFolderAsync(string path)
        {
            // Uses the non-recursive overload, so deleting a folder that still has entries throws.
            return Task.Run(() => Directory.Delete(_root + path));
        }

        /// <summary>
        /// Returned paths are relative to the root: with root "/S3/eu/bucket/" and path "docs", the
        /// file "/S3/eu/bucket/docs/a.txt" becomes "docs/a.txt". Any type other than File or Folder
        /// lists folders first, then files.
        /// </summary>
        public async Task<List<FileInformation>> GetChildFileNamesAsync(string path, FileType type)
        {
            switch (type)
            {
                case FileType.File:
                    return await Task.FromResult((from f in Directory.EnumerateFiles(_root + path)
                        select new FileInformation
                        {
                            FilePath = f.Substring(_root.Length),
                            Type = FileType.File
                        }).ToList());
                case FileType.Folder:
                    return await Task.FromResult((from f in Directory.EnumerateDirectories(_root + path)
                        select new FileInformation
                        {
                            FilePath = f.Substring(_root.Length),
                            Type = FileType.Folder
                        }).ToList());
                default:
                    var children = new List<FileInformation>();
                    children.AddRange(from f in Directory.EnumerateDirectories(_root + path)
                        select new FileInformation
                        {
                            FilePath = f.Substring(_root.Length),
                            Type = FileType.Folder
                        });
                    children.AddRange(from f in Directory.EnumerateFiles(_root + path)
                        select new FileInformation
                        {
                            FilePath = f.Substring(_root.Length),
                            Type = FileType.File
                        });
                    return await Task.FromResult(children);
            }
        }

        public Task<long> GetContentLengthAsync(string path)
        {
            // The FileInfo is read eagerly, so Length throws for a missing file before any task is
            // returned.
            var info = new FileInfo(_root + path);
            return Task.FromResult(info.Length);
        }

        public Task<DateTime?> GetLastModifiedTimeStringAsync(string path)
        {
            // Local last-write time, always wrapped as a non-null value even though the result
            // type is nullable.
            return Task.FromResult<DateTime?>(File.GetLastWriteTime(_root + path));
        }

        public Task<Stream> GetStreamFromFileAsync(string path)
        {
            // OpenOrCreate makes an empty file instead of throwing when none exists; the caller
            // owns the returned stream and must dispose it.
            return Task.FromResult((Stream) File.Open(_root + path, FileMode.OpenOrCreate));
        }

        public Task MoveDirectoryAsync(string source, string destination)
        {
            return Task.Run(() => Directory.Move(_root + source, _root + destination));
        }

        public Task MoveFileAsync(string source, string destination)
        {
            return Task.Run(() => File.Move(_root + source, _root + destination));
        }

        /// <summary>
        /// newName is resolved from the root, not from the item's current folder, so it must carry
        /// the full relative path: renaming "a/b.txt" to "c.txt" moves the file to the root.
        /// </summary>
        public Task RenameAsync(string path, string newName, FileType type)
        {
            if (type == FileType.File)
            {
                return Task.Run(() => File.Move(_root + path, _root + newName));
            }

            return Task.Run(() => Directory.Move(_root + path, _root + newName));
        }

        public async Task SaveFileContentAsync(string path, Stream content)
        {
            await CreateAndSaveFileAsync(path, content);
        }

        private async Task CreateAndSaveFileAsync(string path, Stream content)
        {
            var invalidChars = Path.GetInvalidFileNameChars();

            // Invalid file-name characters are stripped from each segment separately, so the
            // delimiters survive; on Windows "logs\a:b.txt" becomes "logs\ab.txt".
            var fileName = _root + string.Join(Delimiter, path.Split(Delimiter[0])
                .Select(s => RemoveInvalidFileCharacters(s, invalidChars)));

            // Creates any missing parent folders first; a path with no delimiter, such as "x.bin"
            // under root "/S3/", is cut at the root's trailing separator and creates "/S3".
            Directory.CreateDirectory(fileName.Remove(fileName.LastIndexOf(Delimiter)));
            // File.Create truncates an existing file, so saving overwrites it.
            using (var destinationStream = File.Create(fileName))
            {
                // Copies from the content stream's current position; the caller still owns and
                // disposes content.
                await content.CopyToAsync(destinationStream);
            }
        }

        private static string RemoveInvalidFileCharacters(string path, char[] invalidCharacters)
        {
            return new string(path.Where(i => !invalidCharacters.Contains(i)).ToArray());
        }

        public Task<bool> VerifyDirectoryExistsAsync(string path)
        {
            return Task.FromResult(Directory.Exists(_root + path));
        }

        public Task<bool> VerifyFileExistsAsync(string path)
        {
            return Task.FromResult(File.Exists(_root + path));
        }

        public (bool isHealthy, string status) CheckServiceHealth()
        {
            try
            {
                VerifyDirectoryExistsAsync("Check");
                return (true, "Everything is OK!");
            }
            catch (Exception e)
            {
                return (false, e.Message);
            }
        }
    }
}
