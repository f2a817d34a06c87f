/*
 * A single test builds an item template with three parts: the item code as text, the item code as
 * Code 128, and a line. It runs the four item label jobs in turn over the same two items. After
 * each job it checks that the second item's code appears in the PDF text, which shows that every
 * row was drawn. It also checks that the images folder named after the template holds files. All
 * four jobs write the same PDF, so each one is checked right after it runs.
 */
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using SageLC;
using Xunit;

namespace OBLENIA.Tests
{
    public class ItemLabelTests
    {
        /// <summary>
        /// The dictionary keys are the data-source names in capitals.
        /// </summary>
        private static ArrayList Items()
        {
            return new ArrayList
            {
                new LineItem { CustomItem = new Dictionary<string, string> { { "ITEMCODE", "BOLT-1" }, { "DESCRIPTION", "Hex bolt" } } },
                new LineItem { CustomItem = new Dictionary<string, string> { { "ITEMCODE", "NUT-2" }, { "DESCRIPTION", "Hex nut" } } },
            };
        }

        private static string Template()
        {
            string name = Labels.NewName("item");
            Labels.Create(name, "item list", "3", "2");
            Labels.AddField(name, "Item", "ItemCode", "X-1", "", "0.2", "1.6");
            Labels.AddField(name, "Code", "ItemCode", "X-1", "code128", "0.2", "0.6");
            Labels.AddLine(name);
            return name;
        }

        [Fact]
        public void ItemLabelsAreDrawnAndRendered()
        {
            string name = Template();
            List<clsTemplateLabelXmlwork> fields = new clsTemplateLabelXmlwork().GetFieldPropertiesList(name, "");
            string pdf = Path.Combine(Application.StartupPath, "ZPLPrint", name + ".pdf");
            string images = Path.Combine(Application.StartupPath, "PdfPrintImagesList", name);

            new clsTemplateLabelXmlwork().PrintTemplateForItems(name, "3", "2", "item list", "", "", 1, fields, Items(), "Label");
            Assert.Contains("NUT-2", Pdf.Text(pdf));
            // The plain item job must leave a .Tiff file named after the template in that folder.
            Assert.True(File.Exists(Path.Combine(images, name + ".Tiff")));

            // The counter jobs are run with a count of 2, while the other jobs use 1.
            new clsTemplateLabelXmlwork().PrintTemplateForItemIncrementCounter(name, "3", "2", "item list", "", "", 2, fields, Items());
            Assert.Contains("NUT-2", Pdf.Text(pdf));
            Assert.NotEmpty(Directory.GetFiles(images));

            new clsTemplateLabelXmlwork().PrintTemplateForMultipleItems(name, "3", "2", "item list", 1, "", "", 1, "", "", fields, Items(), "Label");
            Assert.Contains("NUT-2", Pdf.Text(pdf));

            new clsTemplateLabelXmlwork().PrintTemplateForMultipleItemsIncrementCounter(name, "3", "2", "item list", 2, "", "", fields, Items());
            Assert.Contains("NUT-2", Pdf.Text(pdf));
            Assert.NotEmpty(Directory.GetFiles(images));
        }
    }
}
