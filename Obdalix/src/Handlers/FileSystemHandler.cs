/*
 * Caches the file system tree, fetched with the current session's login request, in static fields.
 * Repeated GetFileSystem calls reuse one result until Clear resets the flag or a caller forces a
 * reload. GetFileSystem checks the flag first, then awaits the background load and reads the
 * shared field.
 */
using RenlaNia.ResponseObjects;
using System.Threading.Tasks;

namespace Obdalix.Handlers
{
    public static class FileSystemHandler
    {
        private static bool _isFileSystemLoaded = false;

        public static void Clear()
        {
            _isFileSystemLoaded = false;
        }

        private static FileSystemResponse _filesystem { get; set; }

        private static Task<FileSystemResponse> LoadFilesystem(bool forceReload = false)
        {
            // The fetch is a blocking call, so it runs on the thread pool, and the flag is checked
            // again there.
            return Task.Run(() =>
            {
                if ((_isFileSystemLoaded) && (!forceReload))
                {
                    return _filesystem;
                }

                // Marked loaded before the request; a failed fetch leaves an empty
                // FileSystemResponse, not marked as loaded.
                _isFileSystemLoaded = true;
                _filesystem = new FileSystemResponse();

                var response = RenlaNia.FileSystem.GetFileSystem(Utilities.CurrentSession.myLoginRequest);
                _isFileSystemLoaded = response?.Data != null;
                if ((response != null) && (response.Data != null))
                {
                    _filesystem = response.Data;
                }

                return _filesystem;
            });
        }

        public static async Task<FileSystemResponse> GetFileSystem(bool forceReload = false)
        {
            if ((_isFileSystemLoaded) && (!forceReload))
            {
                return _filesystem;
            }

            // The task's result is ignored, because it is the same object the shared field holds
            // once the load finishes.
            await LoadFilesystem(forceReload);

            return _filesystem;
        }
    }
}
