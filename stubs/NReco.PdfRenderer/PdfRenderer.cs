// Stand-in for NReco.PdfRenderer: the calls OBLENIA makes, each running poppler-utils' pdftoppm or
// pdfinfo on the file; poppler's errors become exceptions.
using System;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Text.RegularExpressions;

namespace NReco.PdfRenderer
{
    public enum ImageFormat
    {
        Tiff
    }

    public class PdfToImageConverter
    {
        public int Dpi { get; set; } = 150;

        public bool EnableVectorAntiAliasing { get; set; }

        /// <summary>The page as a bitmap, not tied to any file.</summary>
        public Image GenerateImage(string pdfFile, int pageNumber)
        {
            string folder = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            Directory.CreateDirectory(folder);
            try
            {
                Render(pdfFile, pageNumber, pageNumber, "-png -singlefile", Path.Combine(folder, "page"));
                using (Image image = Image.FromFile(Path.Combine(folder, "page.png")))
                {
                    return new Bitmap(image);
                }
            }
            finally
            {
                Directory.Delete(folder, true);
            }
        }

        /// <summary>
        /// The format argument is ignored and the output is always TIFF, whereas NReco.PdfRenderer
        /// writes the format it is given.
        /// </summary>
        public void GenerateImage(string pdfFile, int pageNumber, ImageFormat format, string outputFile)
        {
            string output = PosixPath(outputFile);
            Render(pdfFile, pageNumber, pageNumber, "-tiff -singlefile", output);
            File.Copy(output + ".tif", output, true);
            File.Delete(output + ".tif");
        }

        /// <summary>Pages first to last, as page-N.tif in the folder.</summary>
        public void GenerateImages(string pdfFile, int firstPage, int lastPage, ImageFormat format, string outputFolder)
        {
            Render(pdfFile, firstPage, lastPage, "-tiff", Path.Combine(PosixPath(outputFolder), "page"));
        }

        public void GenerateImages(string pdfFile, ImageFormat format, string outputFolder)
        {
            GenerateImages(pdfFile, 1, new PdfInfo().GetPdfInfo(pdfFile).Pages, format, outputFolder);
        }

        private void Render(string pdfFile, int firstPage, int lastPage, string kind, string outputRoot)
        {
            Poppler.Run("pdftoppm", string.Format("{0} -r {1} -aaVector {2} -f {3} -l {4} \"{5}\" \"{6}\"", kind, Dpi, EnableVectorAntiAliasing ? "yes" : "no", firstPage, lastPage, PosixPath(pdfFile), outputRoot));
        }

        internal static string PosixPath(string path)
        {
            return path.Replace('\\', '/');
        }
    }

    public class PdfInfo
    {
        public int Pages { get; private set; }

        public PdfInfo GetPdfInfo(string pdfFile)
        {
            string output = Poppler.Run("pdfinfo", "\"" + PdfToImageConverter.PosixPath(pdfFile) + "\"");
            return new PdfInfo { Pages = int.Parse(Regex.Match(output, @"^Pages:\s*(\d+)", RegexOptions.Multiline).Groups[1].Value) };
        }
    }

    internal static class Poppler
    {
        internal static string Run(string program, string arguments)
        {
            var start = new ProcessStartInfo(program, arguments)
            {
                UseShellExecute = false,
                RedirectStandardOutput = true,
                RedirectStandardError = true
            };
            using (Process process = Process.Start(start))
            {
                var error = process.StandardError.ReadToEndAsync();
                string output = process.StandardOutput.ReadToEnd();
                process.WaitForExit();
                if (process.ExitCode != 0)
                {
                    throw new Exception(program + " failed: " + error.Result);
                }
                return output;
            }
        }
    }
}
