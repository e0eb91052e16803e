// Stands in for the SimpleDiskUtils plugin: free space of the drive holding persistentDataPath.
using System;
using System.IO;
using System.Linq;

namespace SimpleDiskUtils
{
    public static class DiskUtils
    {
        /// <summary>Free megabytes of the drive whose root is the longest prefix of persistentDataPath.</summary>
        public static int CheckAvailableSpace(bool isExternalStorage = true)
        {
            static string Dir(string p) => p.TrimEnd('/', '\\') + Path.DirectorySeparatorChar;
            string path = Dir(Path.GetFullPath(UnityEngine.Application.persistentDataPath));
            DriveInfo drive = DriveInfo.GetDrives()
                .Where(d => path.StartsWith(Dir(d.RootDirectory.FullName), StringComparison.OrdinalIgnoreCase))
                .OrderBy(d => d.RootDirectory.FullName.Length).Last();
            return (int)Math.Min(int.MaxValue, drive.AvailableFreeSpace / (1024 * 1024));
        }
    }
}
