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
        private static string Template(string property)
        {
            string name = Labels.NewName("order");
            Labels.Create(name, "order", "3", "2");
            Labels.AddField(name, "Item", property, "X-1", "", "0.2", "1.6", "order");
            Labels.AddField(name, "Code", property, "X-1", "code128", "0.2", "0.6", "order");
            return name;
        }

        private static List<clsTemplateLabelXmlwork> Fields(string name)
        {
            return new clsTemplateLabelXmlwork().GetFieldPropertiesList(name, "");
        }

        private static string PdfText(string name)
        {
            return Pdf.Text(Path.Combine(Application.StartupPath, "ZPLPrint", name + ".pdf"));
        }

        private static string[] PrintImages(string name)
        {
            return Directory.GetFiles(Path.Combine(Application.StartupPath, "PdfPrintImagesList", name));
        }

        [Fact]
        public void PurchaseOrderLabelsAreDrawnAndRendered()
        {
            Sage.PurchaseOrders().LogOn();
            ArrayList rows = new clsPurchaseOrder().GetPOLine("PO2");
            string name = Template("PurchaseOrderLineItemRefFullName");

            new clsTemplateLabelXmlwork().PrintTemplateForPOMultiple(name, "3", "2", "order", 1, Fields(name), rows, new Dictionary<string, string>(), "Label");
            Assert.Contains("PIPE-9", PdfText(name));
            Assert.NotEmpty(PrintImages(name));

            new clsTemplateLabelXmlwork().PrintTemplateForPOIncrementCounter(name, "3", "2", "order", 2, 2, Fields(name), rows, new Dictionary<string, string>());
            Assert.Contains("PIPE-9", PdfText(name));
            Assert.Equal(2, PrintImages(name).Length);
        }

        [Fact]
        public void InvoiceLabelsAreDrawnAndRendered()
        {
            Sage.Invoices().LogOn();
            ArrayList rows = new clsInvoice().GetINVLine("INV2");
            string name = Template("InvoiceLineItemCode");

            new clsTemplateLabelXmlwork().PrintTemplateForInvoiceMultiple(name, "3", "2", "order", 1, Fields(name), rows, new Dictionary<string, string>(), "Label");
            Assert.Contains("PIPE-9", PdfText(name));
            Assert.NotEmpty(PrintImages(name));

            new clsTemplateLabelXmlwork().PrintTemplateForInvoiceIncrementCounter(name, "3", "2", "order", 2, 2, Fields(name), rows, new Dictionary<string, string>());
            Assert.Contains("PIPE-9", PdfText(name));
            Assert.Equal(2, PrintImages(name).Length);
        }

        [Fact]
        public void SalesOrderLabelsAreDrawnAndRendered()
        {
            Sage.SalesOrders().LogOn();
            ArrayList rows = new clsSalesOrder().GetSOLine("SO2");
            string name = Template("SalesOrderLineItemRefFullName");

            new clsTemplateLabelXmlwork().PrintTemplateForSalesOrderMultiple(name, "3", "2", "order", 1, Fields(name), rows, "", "", "", "", "", new Dictionary<string, string>(), "Label");
            Assert.Contains("PIPE-9", PdfText(name));
            Assert.NotEmpty(PrintImages(name));

            new clsTemplateLabelXmlwork().PrintTemplateForSalesOrderIncrementCounter(name, "3", "2", "order", 2, 2, Fields(name), rows, "", "", "", "", "", new Dictionary<string, string>());
            Assert.Contains("PIPE-9", PdfText(name));
            Assert.Equal(2, PrintImages(name).Length);
        }
    }
}
