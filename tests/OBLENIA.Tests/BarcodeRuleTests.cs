/*
 * Tests that build a uniquely named template through the Labels helpers, run
 * clsTemplateLabelXmlwork label jobs over items, purchase-order rows or sales-order rows, and
 * check what the written PDF holds, either as text or as barcodes read back by Pdf.Barcodes. The
 * PDF path depends only on the template name, so each job overwrites the file the previous job
 * wrote, and every job is therefore checked at once. Before it reads rows through clsPurchaseOrder
 * or clsSalesOrder, a test logs on to the matching Sage reader. Fields are re-read with
 * Labels.Fields before each job, except where a test edits the list first.
 */
using System.Collections;
using System.Collections.Generic;
using System.Threading;
using SageLC;
using Xunit;

namespace OBLENIA.Tests
{
    /// <summary>The rules the label jobs draw by: UPC-A check digits, interleaved 2 of 5 values, wrapping and line breaks.</summary>
    public class BarcodeRuleTests
    {
        /// <summary>
        /// Adds a text field with a word-wrap width and a line-break character. Labels.AddField
        /// always passes "0" and "" for these two settings. The data source is given twice, the
        /// test data is empty, the font size is "10" and x is 0.1 inch.
        /// </summary>
        private static void AddText(string name, string fieldname, string datasource, string wordwrap, string linebreak, string y)
        {
            // The pause keeps this field's id apart from the id of the field added just before, as
            // in Labels.AddField.
            Thread.Sleep(3);
            Assert.True(new clsTemplateLabelXmlwork().AddTemplateDetails(new clsTemplateLabelXmlwork(name, "", "text", fieldname, datasource, datasource, "", "", wordwrap, linebreak, "0", "", "", "", "0.1", y, "10", ""), "", "item list"));
        }

        [Fact]
        public void ItemLabelDrawsValidUpcAndWrapsAndBreaksText()
        {
            string name = Labels.NewName("rules");
            var store = Labels.Create(name, "item list", "4", "3");
            // 036000291452 has the right check digit. Tripling the digits in odd places gives
            // 3×(0+6+0+2+1+5)=42, the even places add 3+0+0+9+4=16, the sum is 58, and 60−58=2.
            // The field below gives the same digits ending in 3 as its test data.
            Labels.AddField(name, "Good", "Upc", "036000291452", "upc-a", "0.1", "0.2");
            Labels.AddField(name, "Bad", "Upc", "036000291453", "upc-a", "2.2", "1.0");
            // A wrap width of 10 on "Hex bolt zinc plated" gives "Hex bolt" (8 characters),
            // because adding "zinc" would make 13. "zinc" then stands alone, because "zinc plated"
            // has 11 characters.
            AddText(name, "Wrapped", "Notes", "10", "", "2.8");
            // A wrap of "0" with "|" as the break character splits "BOLT|M8" into "BOLT" and "M8".
            AddText(name, "Broken", "Description", "0", "|", "1.6");
            // The item's keys are the fields' data-source names in capitals.
            var item = new LineItem { CustomItem = new Dictionary<string, string> { { "UPC", "036000291452" }, { "NOTES", "Hex bolt zinc plated" }, { "DESCRIPTION", "BOLT|M8" } } };

            store.PrintTemplateForItems(name, "4", "3", "item list", "", "", 1, store.GetFieldPropertiesList(name, ""), new ArrayList { item }, "");

            string[] lines = Labels.PrintedText(name).Split('\n');
            // Exactly one line of the page text may show the readable tail of the valid code.
            Assert.Single(lines, l => l.Contains("29145 2"));
            Assert.Contains(lines, l => l.Trim() == "Hex bolt");
            Assert.Contains(lines, l => l.Trim() == "zinc");
            Assert.Contains(lines, l => l.Trim() == "BOLT");
            Assert.Contains(lines, l => l.Trim() == "M8");
        }

        [Fact]
        public void Gs1AndCode128BarcodesCarryTheirValues()
        {
            Sage.PurchaseOrders().LogOn();
            ArrayList rows = new clsPurchaseOrder().GetPOLine("PO2");
            string name = Labels.NewName("gs1");
            Labels.Create(name, "order", "3", "2");
            // The GTIN field takes its value from the dictionary passed to the job. The Lot field
            // is static, so its value is its test data "123".
            Labels.AddField(name, "Gtin", "GTIN", "0", "gs1", "0.2", "1.2", "order");
            Labels.AddField(name, "Lot", "static", "123", "gs1", "0.2", "0.2", "order");
            var labels = new clsTemplateLabelXmlwork();

            // Application identifiers in parentheses are read as such.
            labels.PrintTemplateForPOMultiple(name, "3", "2", "order", 1, Labels.Fields(name), rows, new Dictionary<string, string> { { "GTIN", "(01)09501101530003" } }, "Label");
            // The parentheses around the application identifier are dropped from the encoded
            // value.
            Assert.Contains("0109501101530003", Pdf.Barcodes(Labels.PdfFile(name)));

            // A static GS1 value is the field's test data and its check digit.
            labels.PrintTemplateForPOIncrementCounter(name, "3", "2", "order", 1, 1, Labels.Fields(name), rows, new Dictionary<string, string>());
            // For "123" the GS1 check digit comes from the right with weights 3,1,3:
            // 3×3+2×1+1×3=14, and 20−14=6, which gives "1236".
            Assert.Contains("1236", Pdf.Barcodes(Labels.PdfFile(name)));
            Sage.SalesOrders().LogOn();
            labels.PrintTemplateForSalesOrderIncrementCounter(name, "3", "2", "order", 1, 1, Labels.Fields(name), new clsSalesOrder().GetSOLine("SO2"), "0", "", "", "", "", new Dictionary<string, string>());
            Assert.Contains("1236", Pdf.Barcodes(Labels.PdfFile(name)));

            // A Code 128 field without a font size keeps its bars.
            name = Labels.OrderTemplate("SalesOrderLineItemRefFullName", "code128");
            var fields = Labels.Fields(name);
            // fields[1] is the Code 128 field, because OrderTemplate adds the text field first. A
            // font size of "" is set on the list only, before this one job.
            fields[1].fontsize = "";
            labels.PrintTemplateForSalesOrderMultiple(name, "3", "2", "order", 1, fields, new clsSalesOrder().GetSOLine("SO2"), "0", "", "", "", "", new Dictionary<string, string>(), "Label");
            // The only code the reader finds is the row's item name.
            Assert.Equal(new[] { "PIPE-9" }, Pdf.Barcodes(Labels.PdfFile(name)));
        }

        [Fact]
        public void ItemCounterLabelsEncodeThePageAndSkipAMissingUpc()
        {
            string name = Labels.NewName("counter");
            Labels.Create(name, "item list", "3", "2");
            Labels.AddField(name, "Page", "itemincrement", "1", "datamatrix", "0.2", "0.2");
            Labels.AddField(name, "Upc", "Upc", "036000291452", "upc-a", "1.6", "0.2");
            Labels.AddField(name, "Item", "ItemCode", "X-1", "", "0.2", "1.6");
            // The item's UPC is null, so the UPC-A field has no value to draw.
            var items = new ArrayList { new LineItem { CustomItem = new Dictionary<string, string> { { "ITEMCODE", "BOLT-1" }, { "UPC", null } } } };
            var labels = new clsTemplateLabelXmlwork();

            var fields = Labels.Fields(name);
            fields[0].imgnewwidth = "0.6";
            labels.PrintTemplateForItemIncrementCounter(name, "3", "2", "item list", "", "", 1, fields, items);
            // Only the counter's value "1" is read from the page, so the UPC-A field with a null
            // value must add no code.
            Assert.Equal(new[] { "1" }, Pdf.Barcodes(Labels.PdfFile(name)));
            Assert.Contains("BOLT-1", Labels.PrintedText(name));

            // The plain item job must also finish and print the item code when the UPC is null.
            labels.PrintTemplateForItems(name, "3", "2", "item list", "", "", 1, Labels.Fields(name), items, "Label");
            Assert.Contains("BOLT-1", Labels.PrintedText(name));
        }

        [Fact]
        public void InterleavedTwoOfFivePadsAnOddCountOfDigits()
        {
            string name = Labels.NewName("itf");
            Labels.Create(name, "order", "3", "2");
            Labels.AddField(name, "Code", "SalesOrderLineItemRefFullName", "0", "barcodeinter25", "0.2", "0.6", "order");
            var fields = new clsTemplateLabelXmlwork().GetFieldPropertiesList(name, "");

            // The row here is built in memory, with five digits as its item name.
            new clsTemplateLabelXmlwork().PrintTemplateForSalesOrderIncrementCounter(name, "3", "2", "order", 1, 1, fields, new ArrayList { new clsSalesOrder { SalesOrderLineItemRefFullName = "12345" } }, "", "", "", "", "", new Dictionary<string, string>());
            // Interleaved 2 of 5 encodes digits in pairs, so "12345" gets a leading zero and
            // prints as "012345".
            Assert.Contains("012345", Labels.PrintedText(name));
        }
    }
}
