using System;
using System.IO;

namespace OBLENIA.Tests
{
    /// <summary>The %appdata% folders of the label program, under a folder of the test run's own.</summary>
    internal static class AppData
    {
        static AppData()
        {
            string root = Path.Combine(Path.GetTempPath(), "oblenia-appdata-" + Guid.NewGuid().ToString("N"));
            Environment.SetEnvironmentVariable("appdata", root);
        }

        public static string Folder(params string[] parts)
        {
            string folder = Path.Combine(Environment.GetEnvironmentVariable("appdata"), "QuickBooks Label Connector", Path.Combine(parts));
            Directory.CreateDirectory(folder);
            return folder;
        }
    }
}
