using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using ZXing;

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

        /// <summary>The texts of the barcodes and QR codes that a reader finds on the PDF's first page.</summary>
        public static string[] Barcodes(string pdfFile)
        {
            string png = Path.GetTempFileName();
            Run("pdftoppm", "-r 300 -png -singlefile \"" + pdfFile.Replace('\\', '/') + "\" \"" + png + "\"");
            using (var page = new Bitmap(png + ".png"))
            {
                Result[] found = new BarcodeReader { Options = { TryHarder = true } }.DecodeMultiple(page);
                return found == null ? new string[0] : found.Select(r => r.Text).ToArray();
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
