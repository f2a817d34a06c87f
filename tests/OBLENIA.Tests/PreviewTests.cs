using System.Collections.Generic;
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
            File.WriteAllText(itemFields, "<Sage100 />");
            store.ItemFieldList(new List<QuickBooksField> { new QuickBooksField(1, "Item") }, itemFields);

            Assert.Equal("Item", store.CreateTempFolder(name));

            string pdf = Path.Combine(Application.StartupPath, "ZPLFormat", name + ".pdf");
            string text = Pdf.Text(pdf);
            Assert.Contains("A-100", text);
            Assert.Contains("CODE-128", text);
            Assert.Contains("36000 29145", text);
            string tiff = Path.Combine(Application.StartupPath, "PdfImagesList", name, name + ".Tiff");
            Assert.Equal(new Size(576, 384), Pdf.ImageSize(tiff));
        }
    }
}
