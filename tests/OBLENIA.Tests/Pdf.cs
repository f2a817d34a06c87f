using System.Diagnostics;
using System.Drawing;

namespace OBLENIA.Tests
{
    /// <summary>What poppler reads in a PDF the library wrote.</summary>
    internal static class Pdf
    {
        public static string Text(string pdfFile)
        {
            return Run("pdftotext", "-layout \"" + pdfFile.Replace('\\', '/') + "\" -");
        }

        public static string Run(string program, string arguments)
        {
            var start = new ProcessStartInfo(program, arguments) { UseShellExecute = false, RedirectStandardOutput = true };
            using (Process process = Process.Start(start))
            {
                string output = process.StandardOutput.ReadToEnd();
                process.WaitForExit();
                return output;
            }
        }

        public static Size ImageSize(string file)
        {
            using (Image image = Image.FromFile(file))
            {
                return image.Size;
            }
        }
    }
}
