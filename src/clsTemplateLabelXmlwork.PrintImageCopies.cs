using System;
using System.IO;
using NReco.PdfRenderer;

namespace OBLENIA
{
    public partial class clsTemplateLabelXmlwork
    {
        /// <summary>
        /// Rebuilds the template's image folder and renders each page of
        /// ZPLPrint\&lt;template&gt;.pdf into it as TIFF.
        /// </summary>
        private void ConvertPdfToPrintMultipleImageCopies(string pstrTemplatename, float pfltimgwidth, float pfltimgheight)
        {
            // one time it is given access denied so collecting the objects to avoid the issue.
            GC.Collect();
            GC.WaitForPendingFinalizers();
            string DeleteTemplateImagefiles = System.Windows.Forms.Application.StartupPath + @"\PdfPrintImagesList\" + pstrTemplatename + @"\";
            if (System.IO.Directory.Exists(DeleteTemplateImagefiles))
            {
                // Deleting recursively clears all earlier page images, so no leftover pages from a
                // longer earlier PDF stay in the folder and get printed.
                System.IO.Directory.Delete(DeleteTemplateImagefiles, true);
            }
            DirectoryInfo ImageSubdirInfo = new DirectoryInfo(System.Windows.Forms.Application.StartupPath + "\\PdfPrintImagesList");
            if ((ImageSubdirInfo.Exists == false))
            {
                ImageSubdirInfo.Create();
            }
            ImageSubdirInfo.CreateSubdirectory(pstrTemplatename);
            string InstallPrintZPLPath = System.Windows.Forms.Application.StartupPath + @"\ZPLPrint\" + pstrTemplatename + ".pdf";
            if ((string.IsNullOrWhiteSpace(InstallPrintZPLPath) == false))
            {
                PdfInfo pdfInfo = new PdfInfo();
                int pagescout = pdfInfo.GetPdfInfo(InstallPrintZPLPath).Pages;
                PdfToImageConverter pdfToTiffConverter = new PdfToImageConverter();
                // With more than one page, the range overload renders pages 1 through pagescout; a
                // single page uses the overload without a range.
                if ((pagescout > 1))
                {
                    pdfToTiffConverter.GenerateImages(InstallPrintZPLPath, 1, pagescout, NReco.PdfRenderer.ImageFormat.Tiff, System.Windows.Forms.Application.StartupPath + @"\PdfPrintImagesList\" + pstrTemplatename + @"\");
                }
                else
                {
                    pdfToTiffConverter.GenerateImages(InstallPrintZPLPath, NReco.PdfRenderer.ImageFormat.Tiff, System.Windows.Forms.Application.StartupPath + @"\PdfPrintImagesList\" + pstrTemplatename + @"\");
                }
            }
        }
    }
}
