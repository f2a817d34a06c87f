/*
 * Renders a template's PDF from the ZPLPrint folder under the startup path into TIFF page images
 * in PdfPrintImagesList\<template>. First it forces garbage collection, then it deletes and
 * recreates that template's image folder, and only then does it convert the PDF. As a result, the
 * folder holds only images from the latest conversion.
 */
using System;
using System.IO;
using NReco.PdfRenderer;

namespace OBLENIA
{
    public partial class clsTemplateLabelXmlwork
    {
        private void ConvertPdfToPrintMultipleImageCopies(string pstrTemplatename, float pfltimgwidth, float pfltimgheight)
        {
            // one time it is given access denied so collecting the objects to avoid the issue.
            GC.Collect();
            // Blocks until finalizers queued by the collection have run, so objects they release
            // are gone before the folder is deleted.
            GC.WaitForPendingFinalizers();
            string imageFolder = System.Windows.Forms.Application.StartupPath + @"\PdfPrintImagesList\" + pstrTemplatename + @"\";
            if (System.IO.Directory.Exists(imageFolder))
            {
                // Removes the whole folder and its contents, so images from an earlier PDF with
                // more pages cannot remain beside the new ones.
                System.IO.Directory.Delete(imageFolder, true);
            }
            DirectoryInfo ImageSubdirInfo = new DirectoryInfo(System.Windows.Forms.Application.StartupPath + "\\PdfPrintImagesList");
            if ((ImageSubdirInfo.Exists == false))
            {
                ImageSubdirInfo.Create();
            }
            ImageSubdirInfo.CreateSubdirectory(pstrTemplatename);
            string pdfPath = System.Windows.Forms.Application.StartupPath + @"\ZPLPrint\" + pstrTemplatename + ".pdf";
            if ((string.IsNullOrWhiteSpace(pdfPath) == false))
            {
                PdfInfo pdfInfo = new PdfInfo();
                // The page count is read before conversion so the right overload can be chosen;
                // for example, a three-page PDF gives pageCount 3 and takes the range branch.
                int pageCount = pdfInfo.GetPdfInfo(pdfPath).Pages;
                PdfToImageConverter pdfToTiffConverter = new PdfToImageConverter();
                // With more than one page, the range overload renders pages 1 through pageCount; a
                // single page uses the overload without a range.
                if ((pageCount > 1))
                {
                    pdfToTiffConverter.GenerateImages(pdfPath, 1, pageCount, NReco.PdfRenderer.ImageFormat.Tiff, System.Windows.Forms.Application.StartupPath + @"\PdfPrintImagesList\" + pstrTemplatename + @"\");
                }
                else
                {
                    pdfToTiffConverter.GenerateImages(pdfPath, NReco.PdfRenderer.ImageFormat.Tiff, System.Windows.Forms.Application.StartupPath + @"\PdfPrintImagesList\" + pstrTemplatename + @"\");
                }
            }
        }
    }
}
