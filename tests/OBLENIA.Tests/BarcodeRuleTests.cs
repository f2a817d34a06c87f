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
        private static void AddText(string name, string fieldname, string datasource, string wordwrap, string linebreak, string y)
        {
            Thread.Sleep(3);
            Assert.True(new clsTemplateLabelXmlwork().AddTemplateDetails(new clsTemplateLabelXmlwork(name, "", "text", fieldname, datasource, datasource, "", "", wordwrap, linebreak, "0", "", "", "", "0.1", y, "10", ""), "", "item list"));
        }

        [Fact]
        public void ItemLabelDrawsValidUpcAndWrapsAndBreaksText()
        {
            string name = Labels.NewName("rules");
            var store = Labels.Create(name, "item list", "4", "3");
            Labels.AddField(name, "Good", "Upc", "036000291452", "upc-a", "0.1", "0.2");
            Labels.AddField(name, "Bad", "Upc", "036000291453", "upc-a", "2.2", "1.0");
            AddText(name, "Wrapped", "Notes", "10", "", "2.8");
            AddText(name, "Broken", "Description", "0", "|", "1.6");
            var item = new LineItem { CustomItem = new Dictionary<string, string> { { "UPC", "036000291452" }, { "NOTES", "Hex bolt zinc plated" }, { "DESCRIPTION", "BOLT|M8" } } };

            store.PrintTemplateForItems(name, "4", "3", "item list", "", "", 1, store.GetFieldPropertiesList(name, ""), new ArrayList { item }, "");

            string[] lines = Labels.PrintedText(name).Split('\n');
            Assert.Single(lines, l => l.Contains("29145 2"));
            Assert.Contains(lines, l => l.Trim() == "Hex bolt");
            Assert.Contains(lines, l => l.Trim() == "zinc");
            Assert.Contains(lines, l => l.Trim() == "BOLT");
            Assert.Contains(lines, l => l.Trim() == "M8");
        }

        [Fact]
        public void InterleavedTwoOfFivePadsAnOddCountOfDigits()
        {
            string name = Labels.NewName("itf");
            Labels.Create(name, "order", "3", "2");
            Labels.AddField(name, "Code", "SalesOrderLineItemRefFullName", "0", "barcodeinter25", "0.2", "0.6", "order");
            var fields = new clsTemplateLabelXmlwork().GetFieldPropertiesList(name, "");

            new clsTemplateLabelXmlwork().PrintTemplateForSalesOrderIncrementCounter(name, "3", "2", "order", 1, 1, fields, new ArrayList { new clsSalesOrder { SalesOrderLineItemRefFullName = "12345" } }, "", "", "", "", "", new Dictionary<string, string>());
            Assert.Contains("012345", Labels.PrintedText(name));
        }
    }
}
