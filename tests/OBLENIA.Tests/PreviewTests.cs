/*
 * These tests check the label preview path. A template is built field by field, then the store
 * renders it to a PDF under ZPLFormat and a TIFF under PdfImagesList, both in
 * Application.StartupPath, and the tests read those files back through the Pdf helper. Each test
 * makes a unique template name with Labels.NewName, so their output files do not collide. The
 * second test clears the output folders and moves the working directory, so it only passes if
 * every file is placed by StartupPath rather than by a relative path. The third test checks that
 * an image field is embedded at its resized size, and that both copies of the image can be
 * removed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using Xunit;

namespace OBLENIA.Tests
{
    public class PreviewTests
    {
        [Fact]
        public void TemplatePreviewIsDrawnAndRenderedToTiff()
        {
            // The template is 3 by 2, and the last two arguments of each AddField are the field's
            // x and y positions within it.
            string name = Labels.NewName("preview");
            var store = Labels.Create(name, "Item", "3", "2");
            Labels.AddField(name, "Item", "Item", "A-100", "", "0.2", "1.7");
            Labels.AddField(name, "Code", "Item", "CODE-128", "code128", "0.2", "1.1");
            Labels.AddField(name, "Upc", "Item", "036000291452", "upc-a", "1.6", "1.1");
            Labels.AddField(name, "Qr", "Item", "QR-1", "qrcode", "2.2", "0.1");
            Labels.AddLine(name);
            Labels.AddImage(name, "Logo");

            // The item fields the template's data sources name, as the designer keeps them.
            string itemFields = Path.Combine(AppData.Folder("FieldPropertiesxml"), "Item.xml");
            // A bare Sage100 root gives ItemFieldList an existing document to add the Item field
            // list into.
            File.WriteAllText(itemFields, "<Sage100 />");
            store.ItemFieldList(new List<QuickBooksField> { new QuickBooksField(1, "Item") }, itemFields);

            // CreateTempFolder is expected to return the template's data source, "Item".
            Assert.Equal("Item", store.CreateTempFolder(name));

            string pdf = Path.Combine(Application.StartupPath, "ZPLFormat", name + ".pdf");
            string text = Pdf.Text(pdf);
            Assert.Contains("A-100", text);
            Assert.Contains("CODE-128", text);
            // A UPC-A human-readable line splits 036000291452 into 0, 36000, 29145 and 2, so the
            // middle ten digits show up as two groups of five.
            Assert.Contains("36000 29145", text);
            string tiff = Path.Combine(Application.StartupPath, "PdfImagesList", name, name + ".Tiff");
            // 576 by 384 is 192 pixels for each unit of the 3 by 2 template.
            Assert.Equal(new Size(576, 384), Pdf.ImageSize(tiff));
        }
    

        [Fact]
        public void LabelFilesLandInTheProgramFolderWhateverTheWorkingFolder()
        {
            string name = Labels.NewName("where");
            var store = Labels.Create(name, "order", "3", "2");
            Labels.AddField(name, "Item", "SalesOrderLineItemRefFullName", "A-100", "", "0.2", "1.6", "order");
            Sage.SalesOrders().LogOn();
            var rows = new clsSalesOrder().GetSOLine("SO1");
            string home = Environment.CurrentDirectory;
            // Deleting these folders means the existence checks below can only pass on files
            // written during this test.
            foreach (string folder in new[] { "ZPLFormat", "PdfImagesList", "ZPLPrint", "PdfPrintImagesList" })
            {
                string path = Path.Combine(Application.StartupPath, folder);
                if (Directory.Exists(path))
                {
                    Directory.Delete(path, true);
                }
            }
            // The current directory is moved to the temp folder so that any output written to a
            // relative path would miss the StartupPath checks.
            Environment.CurrentDirectory = Path.GetTempPath();
            try
            {
                // Before any preview exists, the list holds only its placeholder. After the TIFF
                // is written, the template's name appears in it.
                Assert.Equal(new[] { "---Select Template---" }, store.GetTemplateNameList().Select(t => t.ItemFieldName));
                store.CreateUpdateTemplatePDF(name, "3", "2", "2", "", Labels.Fields(name), new List<QuickBooksField> { new QuickBooksField(1, "SalesOrderLineItemRefFullName") });
                Assert.True(File.Exists(Path.Combine(Application.StartupPath, "PdfImagesList", name, name + ".Tiff")));
                Assert.Contains(name, store.GetTemplateNameList().Select(t => t.ItemFieldName));

                // An empty string is the expected result when the filtered sales order labels
                // print without error.
                Assert.Equal("", store.GetSalesOrderUDFFilterOrders("NUT-2", name, "3", "2", "order", Labels.Fields(name), rows, "Label", new Dictionary<string, string>(), "Label"));
                Assert.Contains("NUT-2", Labels.PrintedText(name));
                Assert.Equal("", store.PrintTemplateForSalesOrderIncrementCounter(name, "3", "2", "order", 1, 1, Labels.Fields(name), rows, "0", "", "", "", "", new Dictionary<string, string>()));
                Assert.NotEmpty(Directory.GetFiles(Path.Combine(Application.StartupPath, "PdfPrintImagesList", name)));
            }
            finally
            {
                // The working directory is restored even when an assertion fails, so later tests
                // are not affected.
                Environment.CurrentDirectory = home;
            }
        }

        [Fact]
        public void ImageFieldIsDrawnFromItsResizedImageWhichCanBeDeleted()
        {
            string name = Labels.NewName("image");
            var store = Labels.Create(name, "Item", "3", "2");
            var files = new List<string>();
            // The same 40 by 40 PNG goes into both the original and the resized image folders,
            // under a subfolder named after the template.
            foreach (string folder in new[] { "OriginalImages", "ResizeImages" })
            {
                string file = Path.Combine(Application.StartupPath, folder, name, "logo.png");
                Directory.CreateDirectory(Path.GetDirectoryName(file));
                using (var bitmap = new Bitmap(40, 40))
                {
                    bitmap.Save(file, System.Drawing.Imaging.ImageFormat.Png);
                }
                files.Add(file);
            }
            Assert.True(store.AddTemplateImageDetails(new clsTemplateLabelXmlwork(name, "", "image", "Logo", files[0], files[1], "true", "0", "40", "40", "1", "1")));

            store.InsertImageToPDF(name, "3", "2", "Item", files[1], 40, 40, 1, 1, store.GetFieldPropertiesList(name, ""), new List<QuickBooksField>());

            string pdf = Path.Combine(Application.StartupPath, "ZPLFormat", name + ".pdf");
            // In the pdfimages list output, the embedded image's width and height columns read 40
            // and 40.
            Assert.Contains("40    40", Pdf.Run("pdfimages", "-list \"" + pdf + "\""));
            Assert.Equal(new Size(576, 384), Pdf.ImageSize(Path.Combine(Application.StartupPath, "PdfImagesList", name, name + ".Tiff")));

            // The image is named without its extension, yet both PNG copies must be gone
            // afterwards.
            store.DeleteResizeImage("logo", name);
            Assert.False(File.Exists(files[0]) || File.Exists(files[1]));
        }
    }
}
