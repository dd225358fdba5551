// Stand-in for WindowsAPICodePack's KnownFolders, which is not served here: Downloads is the
// Downloads folder in the user's profile.
using System;

namespace Microsoft.WindowsAPICodePack.Shell
{
    public class KnownFolder
    {
        public string Path { get; }

        public KnownFolder(string aPath)
        {
            Path = aPath;
        }
    }

    public static class KnownFolders
    {
        public static KnownFolder Downloads => new KnownFolder(System.IO.Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), "Downloads"));
    }
}
