/*
 * Runs poppler's command-line tools as child processes and reads their standard output. Text
 * returns the page text in layout order. Barcodes first renders page 1 at 300 dpi and decodes
 * every code it can find there. It then extracts the images embedded on that page, enlarges each
 * one and decodes it, and adds any text not already found. Backslashes in the PDF path become
 * forward slashes before the path is quoted.
 */
using System.Diagnostics;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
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
            // Standard output can only be redirected when UseShellExecute is false.
            var start = new ProcessStartInfo(program, arguments) { UseShellExecute = false, RedirectStandardOutput = true };
            using (Process process = Process.Start(start))
            {
                // Output is read to the end before waiting. Otherwise a child that fills the pipe
                // would block, and WaitForExit would never return.
                string output = process.StandardOutput.ReadToEnd();
                process.WaitForExit();
                return output;
            }
        }

        /// <summary>
        /// The texts of the barcodes that a reader finds on the PDF's first page, and of the codes
        /// drawn there as images (QR, DataMatrix), each read from the image enlarged.
        /// </summary>
        public static string[] Barcodes(string pdfFile)
        {
            // The temporary file name serves as the output prefix. pdftoppm -singlefile writes
            // prefix.png, and pdfimages writes prefix-000.png, prefix-001.png and so on.
            string prefix = Path.GetTempFileName();
            string pdfAndPrefix = "\"" + pdfFile.Replace('\\', '/') + "\" \"" + prefix + "\"";
            Run("pdftoppm", "-r 300 -png -singlefile " + pdfAndPrefix);
            Run("pdfimages", "-png -f 1 -l 1 " + pdfAndPrefix);
            var reader = new BarcodeReader { Options = { TryHarder = true } };
            var texts = new List<string>();
            using (var page = new Bitmap(prefix + ".png"))
            {
                // DecodeMultiple returns null when it finds nothing, so an empty array is used
                // instead.
                texts.AddRange((reader.DecodeMultiple(page) ?? new Result[0]).Select(r => r.Text));
            }
            foreach (string file in Directory.GetFiles(Path.GetDirectoryName(prefix), Path.GetFileName(prefix) + "-*.png"))
            {
                using (var image = new Bitmap(file))
                using (var enlarged = new Bitmap(image.Width * 8 + 40, image.Height * 8 + 40))
                {
                    using (Graphics g = Graphics.FromImage(enlarged))
                    {
                        g.Clear(Color.White);
                        // Nearest-neighbour scaling with a half-pixel offset keeps each module a
                        // sharp square block.
                        g.InterpolationMode = InterpolationMode.NearestNeighbor;
                        g.PixelOffsetMode = PixelOffsetMode.Half;
                        g.DrawImage(image, 20, 20, image.Width * 8, image.Height * 8);
                    }
                    Result code = reader.Decode(enlarged);
                    // A code already read from the rendered page is not added twice.
                    if (code != null && !texts.Contains(code.Text))
                    {
                        texts.Add(code.Text);
                    }
                }
            }
            return texts.ToArray();
        }

        public static Size ImageSize(string file)
        {
            // Disposing the image releases the lock that Image.FromFile holds on the file.
            using (Image image = Image.FromFile(file))
            {
                return image.Size;
            }
        }
    }
}
