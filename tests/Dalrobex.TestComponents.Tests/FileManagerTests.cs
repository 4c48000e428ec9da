/*
 * Exercises the local file store through IFileManager: saving and reading back, listing, moving,
 * renaming and deleting files and folders, and how a region shifts a bucket's place on disk. Each
 * test gets a fresh instance with a new bucket, and Dispose deletes that bucket's folder under the
 * root the test assumes, the absolute form of /S3/.
 */
using System;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using Dalrobex.Components.FileManager;
using Dalrobex.TestComponents.Components.FileManager;
using Xunit;

namespace Dalrobex.TestComponents.Tests
{
    /// <summary>
    /// Each test works in a bucket of its own under the store's root, removed afterwards.
    /// </summary>
    public class FileManagerTests : IDisposable
    {
        /// <summary>
        /// The Guid keeps this test's folder apart from other tests and from leftovers of runs that
        /// failed before Dispose.
        /// </summary>
        private readonly string _bucket = "tests-" + Guid.NewGuid();
        private readonly IFileManager _files;

        public FileManagerTests()
        {
            _files = new LocalFileManagerFactory().Create(_bucket);
        }

        public void Dispose()
        {
            // On Windows, GetFullPath resolves /S3/ against the current drive; the recursive
            // delete removes whatever the test left, files and folders alike.
            Directory.Delete(Path.Combine(Path.GetFullPath("/S3/"), _bucket), true);
        }

        private static Task SaveAsync(IFileManager files, string path, string content)
        {
            return files.SaveFileContentAsync(path, new MemoryStream(Encoding.UTF8.GetBytes(content)));
        }

        [Fact]
        public async Task SavedFilesAreReadBackExactly()
        {
            var path = _files.AssembleFilePath("a.txt", "docs", "new");
            await SaveAsync(_files, path, "hello world");
            // Saving twice to one path is expected to overwrite: the 11-byte "hello world" gives
            // way to "bye", which reads back as 3 bytes.
            await SaveAsync(_files, path, "bye");

            using (var reader = new StreamReader(await _files.GetStreamFromFileAsync(path)))
            {
                Assert.Equal("bye", reader.ReadToEnd());
            }
            Assert.Equal(3, await _files.GetContentLengthAsync(path));
            Assert.True(await _files.VerifyFileExistsAsync(path));
            Assert.False(await _files.VerifyFileExistsAsync(_files.AssembleFilePath("missing.txt", "docs")));
            // The timestamp only has to fall within the last minute, which tolerates slow runs and
            // coarse clocks.
            Assert.True(await _files.GetLastModifiedTimeStringAsync(path) > DateTime.Now.AddMinutes(-1));
        }

        [Fact]
        public async Task FoldersAreListedMovedRenamedAndDeleted()
        {
            await SaveAsync(_files, _files.AssembleFilePath("a.txt", "docs"), "a");
            await _files.CreateDirectoryAsync(_files.AssembleDirectoryPath("docs", "sub"));
            // A Path.Combine path is checked where AssembleDirectoryPath built one, so the test
            // expects both to produce the same path.
            Assert.True(await _files.VerifyDirectoryExistsAsync(Path.Combine("docs", "sub")));

            Assert.Equal(new[] {Path.Combine("docs", "a.txt")}, (await _files.GetChildFileNamesAsync("docs", FileType.File)).Select(f => f.FilePath));
            Assert.Equal(new[] {Path.Combine("docs", "sub")}, (await _files.GetChildFileNamesAsync("docs", FileType.Folder)).Select(f => f.FilePath));
            // With FileType.All, folders are expected before files: docs/sub precedes docs/a.txt.
            Assert.Equal(new[] {(FileType.Folder, Path.Combine("docs", "sub")), (FileType.File, Path.Combine("docs", "a.txt"))},
                (await _files.GetChildFileNamesAsync("docs", FileType.All)).Select(f => (f.Type, f.FilePath)));

            await _files.MoveFileAsync(Path.Combine("docs", "a.txt"), Path.Combine("docs", "sub", "b.txt"));
            await _files.MoveDirectoryAsync(Path.Combine("docs", "sub"), "moved");
            // RenameAsync is given the full new path, not a bare name.
            await _files.RenameAsync(Path.Combine("moved", "b.txt"), Path.Combine("moved", "c.txt"), FileType.File);
            await _files.RenameAsync("moved", "renamed", FileType.Folder);
            Assert.True(await _files.VerifyFileExistsAsync(Path.Combine("renamed", "c.txt")));
            Assert.False(await _files.VerifyDirectoryExistsAsync(Path.Combine("docs", "sub")));

            // Deleting a non-empty folder is expected to throw IOException, so the file is removed
            // first.
            await Assert.ThrowsAsync<IOException>(() => _files.DeleteFolderAsync("renamed"));
            await _files.DeleteFileAsync(Path.Combine("renamed", "c.txt"));
            await _files.DeleteFolderAsync("renamed");
            Assert.False(await _files.VerifyDirectoryExistsAsync("renamed"));
        }

        [Fact]
        public async Task RegionBucketsLieUnderTheirRegionFolder()
        {
            var regional = new LocalFileManagerFactory().Create("bucket", _bucket);
            await SaveAsync(regional, "x.txt", "x");

            // The region becomes a folder above the bucket, giving <root>/<region>/bucket/x.txt;
            // as the region here is _bucket, Dispose removes it too.
            Assert.True(File.Exists(Path.Combine(Path.GetFullPath("/S3/"), _bucket, "bucket", "x.txt")));
            Assert.True(regional.CheckServiceHealth().isHealthy);
        }
    }
}
