/*
 * Tests that run the label jobs of purchase orders, invoices and sales orders, each on the rows
 * read for its second document, and check what those jobs leave behind. Each test logs on to the
 * matching reader, reads the rows, and builds an order template of the item name as text and as
 * Code 128. It then runs the Multiple job and the IncrementCounter job in that order. After each
 * job the test checks that the PDF text holds the item and that the images folder named after the
 * template is not empty. After the counter job it checks that the folder holds exactly two files.
 */
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using Xunit;

namespace OBLENIA.Tests
{
    /// <summary>Labels of purchase orders, invoices and sales orders, on the rows the readers return.</summary>
    public class OrderLabelTests
    {
        /// <summary>
        /// This lists the rendered images in the folder named after the template.
        /// Directory.GetFiles throws if a job has not created that folder.
        /// </summary>
        private static string[] PrintImages(string name)
        {
            return Directory.GetFiles(Path.Combine(Application.StartupPath, "PdfPrintImagesList", name));
        }

        [Fact]
        public void PurchaseOrderLabelsAreDrawnAndRendered()
        {
            Sage.PurchaseOrders().LogOn();
            ArrayList rows = new clsPurchaseOrder().GetPOLine("PO2");
            string name = Labels.OrderTemplate("PurchaseOrderLineItemRefFullName", "code128");

            new clsTemplateLabelXmlwork().PrintTemplateForPOMultiple(name, "3", "2", "order", 1, Labels.Fields(name), rows, new Dictionary<string, string>(), "Label");
            Assert.Contains("PIPE-9", Labels.PrintedText(name));
            Assert.NotEmpty(PrintImages(name));

            // Both counts are 2. Afterwards the folder must hold exactly two files, whatever the
            // first job left there.
            new clsTemplateLabelXmlwork().PrintTemplateForPOIncrementCounter(name, "3", "2", "order", 2, 2, Labels.Fields(name), rows, new Dictionary<string, string>());
            Assert.Contains("PIPE-9", Labels.PrintedText(name));
            Assert.Equal(2, PrintImages(name).Length);
        }

        [Fact]
        public void InvoiceLabelsAreDrawnAndRendered()
        {
            Sage.Invoices().LogOn();
            ArrayList rows = new clsInvoice().GetINVLine("INV2");
            string name = Labels.OrderTemplate("InvoiceLineItemCode", "code128");

            new clsTemplateLabelXmlwork().PrintTemplateForInvoiceMultiple(name, "3", "2", "order", 1, Labels.Fields(name), rows, new Dictionary<string, string>(), "Label");
            Assert.Contains("PIPE-9", Labels.PrintedText(name));
            Assert.NotEmpty(PrintImages(name));

            new clsTemplateLabelXmlwork().PrintTemplateForInvoiceIncrementCounter(name, "3", "2", "order", 2, 2, Labels.Fields(name), rows, new Dictionary<string, string>());
            Assert.Contains("PIPE-9", Labels.PrintedText(name));
            Assert.Equal(2, PrintImages(name).Length);
        }

        [Fact]
        public void SalesOrderLabelsAreDrawnAndRendered()
        {
            Sage.SalesOrders().LogOn();
            ArrayList rows = new clsSalesOrder().GetSOLine("SO2");
            string name = Labels.OrderTemplate("SalesOrderLineItemRefFullName", "code128");

            // Where FieldRuleTests passes "0" before the empty strings, this call passes "".
            new clsTemplateLabelXmlwork().PrintTemplateForSalesOrderMultiple(name, "3", "2", "order", 1, Labels.Fields(name), rows, "", "", "", "", "", new Dictionary<string, string>(), "Label");
            Assert.Contains("PIPE-9", Labels.PrintedText(name));
            Assert.NotEmpty(PrintImages(name));

            new clsTemplateLabelXmlwork().PrintTemplateForSalesOrderIncrementCounter(name, "3", "2", "order", 2, 2, Labels.Fields(name), rows, "", "", "", "", "", new Dictionary<string, string>());
            Assert.Contains("PIPE-9", Labels.PrintedText(name));
            Assert.Equal(2, PrintImages(name).Length);
        }
    }
}
