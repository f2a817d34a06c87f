/*
 * Tests that every order, item and preview label job draws the same five-field template. Fields
 * builds and saves the template, then changes some settings on the returned field objects.
 * AssertDrawn runs one job through a delegate: first with price "12.5", then with a null price. It
 * checks the raw PDF text and, where asked, the one readable QR code. For ZPLPrint jobs it then
 * sets an x position that is not a number, expects the job to fail, and restores the position.
 * Each test binds that delegate to one job method and one source of rows, and then passes the same
 * field list to every call.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using SageLC;
using Xunit;

namespace OBLENIA.Tests
{
    /// <summary>
    /// Field settings every label job draws by: blank angles and wraps, any angle, sales prices
    /// (also missing ones), QR codes of any value or of none, and a field that cannot be drawn.
    /// </summary>
    public class FieldRuleTests
    {
        /// <summary>
        /// A template: the row's item as text with a blank angle and wrap, the sales price with a
        /// blank angle, a text at 15 degrees, a QR code of the item and a number, and a QR code of
        /// fields that no row has.
        /// </summary>
        private static List<clsTemplateLabelXmlwork> Fields(string name, string item, string number)
        {
            // The fields are added in this order. AssertDrawn and the index uses below rely on
            // GetFieldPropertiesList returning them in that order: 0 Item, 1 Price, 2 Angled, 3
            // Qr, 4 None.
            Labels.Create(name, "order", "4", "3");
            Labels.AddField(name, "Item", item, "A-100", "", "0.2", "2.6", "order");
            Labels.AddField(name, "Price", "salesprice", "12.5", "", "0.2", "2.2", "order");
            Labels.AddField(name, "Angled", "static", "TILTED", "", "0.2", "1.2", "order");
            // The data source names two row properties joined by a comma. The code is expected to
            // hold both values joined the same way, for example "PIPE-9,10".
            Labels.AddField(name, "Qr", item + "," + number, "X", "qrcode", "2.0", "0.1", "order");
            // Neither name matches a row property. Because AssertDrawn expects exactly one code,
            // this field must not give a second readable code.
            Labels.AddField(name, "None", "Nothing,Nowhere", "X", "qrcode", "0.2", "0.1", "order");
            List<clsTemplateLabelXmlwork> fields = Labels.Fields(name);
            // These blanks and the 15-degree angle below are set on the returned objects only. The
            // template is not saved again here.
            fields[0].orientation = fields[0].wordwrap = fields[1].orientation = "";
            fields[2].orientation = "15";
            return fields;
        }

        /// <summary>
        /// The job draws every field (the QR codes where it draws them) with the price it is given;
        /// with no price it still draws the item; a field it cannot place makes it fail, by its
        /// result or by throwing.
        /// </summary>
        private static void AssertDrawn(string folder, string name, List<clsTemplateLabelXmlwork> fields, Func<List<clsTemplateLabelXmlwork>, string, string> job, string item, string qr)
        {
            // The PDF name depends only on the template and the folder, so the second job below
            // overwrites the first job's file.
            string pdf = Path.Combine(Application.StartupPath, folder, name + ".pdf");
            // An empty string is the job's success result.
            Assert.Equal("", job(fields, "12.5"));
            // pdftotext -raw keeps the order in which the text was drawn. The first three lines
            // are therefore the item, the price printed with two decimals (12.5 becomes "12.50"),
            // and the angled text.
            string[] lines = Pdf.Run("pdftotext", "-raw \"" + pdf + "\" -").Split('\n');
            Assert.Equal(new[] { item, "12.50", "TILTED" }, lines.Take(3));
            // A null qr skips the barcode check for jobs whose QR codes are not checked.
            if (qr != null)
            {
                Assert.Equal(new[] { qr }, Pdf.Barcodes(pdf));
            }

            // With a null price the job must still succeed and draw the item as the first line.
            Assert.Equal("", job(fields, null));
            Assert.Equal(item, Pdf.Run("pdftotext", "-raw \"" + pdf + "\" -").Split('\n')[0]);

            // Only jobs that write to ZPLPrint are expected to fail on a bad position. The preview
            // jobs write to ZPLFormat and skip this check.
            if (folder == "ZPLPrint")
            {
                fields[2].xposition = "left";
                string error;
                // The failure may come back either as a non-empty result or as a FormatException.
                // Any other exception fails the test.
                try
                {
                    error = job(fields, "12.5");
                }
                catch (FormatException e)
                {
                    error = e.Message;
                }
                Assert.NotEqual("", error);
                // The position is put back because the next AssertDrawn call reuses the same field
                // objects.
                fields[2].xposition = "0.2";
            }
        }

        private static Dictionary<string, string> Price(string price)
        {
            // The value may be null. This is how the no-price run is passed to the jobs that take
            // a dictionary.
            return new Dictionary<string, string> { { "SALESPRICE", price } };
        }

        [Fact]
        public void PurchaseOrderLabelsDrawEveryField()
        {
            Sage.PurchaseOrders().LogOn();
            ArrayList rows = new clsPurchaseOrder().GetPOLine("PO2");
            string name = Labels.NewName("porule");
            var fields = Fields(name, "PurchaseOrderLineItemRefFullName", "PurchaseOrderLineQuantity");
            var labels = new clsTemplateLabelXmlwork();

            // "PIPE-9,10" is the item and the quantity of the PO2 row.
            AssertDrawn("ZPLPrint", name, fields, (f, price) => labels.PrintTemplateForPOMultiple(name, "4", "3", "order", 1, f, rows, Price(price), "Label"), "PIPE-9", "PIPE-9,10");
            AssertDrawn("ZPLPrint", name, fields, (f, price) => labels.PrintTemplateForPOIncrementCounter(name, "4", "3", "order", 1, 1, f, rows, Price(price)), "PIPE-9", "PIPE-9,10");
        }

        [Fact]
        public void InvoiceLabelsDrawEveryField()
        {
            Sage.Invoices().LogOn();
            ArrayList rows = new clsInvoice().GetINVLine("INV2");
            string name = Labels.NewName("invrule");
            var fields = Fields(name, "InvoiceLineItemCode", "InvoiceLineQuantity");
            var labels = new clsTemplateLabelXmlwork();

            AssertDrawn("ZPLPrint", name, fields, (f, price) => labels.PrintTemplateForInvoiceMultiple(name, "4", "3", "order", 1, f, rows, Price(price), "Label"), "PIPE-9", "PIPE-9,2");
            AssertDrawn("ZPLPrint", name, fields, (f, price) => labels.PrintTemplateForInvoiceIncrementCounter(name, "4", "3", "order", 1, 1, f, rows, Price(price)), "PIPE-9", "PIPE-9,2");
        }

        [Fact]
        public void SalesOrderLabelsDrawEveryField()
        {
            Sage.SalesOrders().LogOn();
            ArrayList rows = new clsSalesOrder().GetSOLine("SO2");
            string name = Labels.NewName("sorule");
            var fields = Fields(name, "SalesOrderLineItemRefFullName", "SalesOrderLineQuantity");
            var labels = new clsTemplateLabelXmlwork();

            AssertDrawn("ZPLPrint", name, fields, (f, price) => labels.PrintTemplateForSalesOrderMultiple(name, "4", "3", "order", 1, f, rows, "0", "", "", "", "", Price(price), "Label"), "PIPE-9", "PIPE-9,2");
            AssertDrawn("ZPLPrint", name, fields, (f, price) => labels.PrintTemplateForSalesOrderIncrementCounter(name, "4", "3", "order", 1, 1, f, rows, "0", "", "", "", "", Price(price)), "PIPE-9", "PIPE-9,2");
        }

        [Fact]
        public void LabelsFilteredByUserFieldDrawEveryField()
        {
            Sage.Invoices().LogOn();
            ArrayList invoiceRows = new clsInvoice().GetINVLine("INV1");
            string name = Labels.NewName("udfrule");
            var fields = Fields(name, "InvoiceLineItemCode", "InvoiceLineQuantity");
            var labels = new clsTemplateLabelXmlwork();
            // Only the second line of INV1 is passed, whose item is NUT-2 with quantity 5.
            var nut = new ArrayList { invoiceRows[1] };

            // This overload takes the price as an invoice entry keyed SALESPRICE instead of a
            // dictionary.
            AssertDrawn("ZPLPrint", name, fields, (f, price) => labels.GetInvUDFFilterOrders("R1", new ArrayList { "INV1" }, new ArrayList(), name, "4", "3", "order", f, nut, "Label", "Route", "R1", nut, new List<clsInvoice> { new clsInvoice("INV1", "NUT-2", "Hex nut", "SALESPRICE", price) }), "NUT-2", "NUT-2,5");
            AssertDrawn("ZPLPrint", name, fields, (f, price) => labels.GetInvUDFFilterOrdersDefault("R1", new ArrayList { "INV1" }, new ArrayList(), name, "4", "3", "order", f, nut, "Label", Price(price)), "NUT-2", "NUT-2,5");

            // The order line that matches is drawn, not the first of the order.
            Sage.SalesOrders().LogOn();
            ArrayList rows = new clsSalesOrder().GetSOLine("SO1");
            name = Labels.NewName("soudfrule");
            fields = Fields(name, "SalesOrderLineItemRefFullName", "SalesOrderLineQuantity");
            // The two overloads differ only in their leading argument, and both must draw the
            // NUT-2 line.
            AssertDrawn("ZPLPrint", name, fields, (f, price) => labels.GetSalesOrderUDFFilterOrders("NUT-2", name, "4", "3", "order", f, rows, "Label", Price(price), "Label"), "NUT-2", "NUT-2,5");
            AssertDrawn("ZPLPrint", name, fields, (f, price) => labels.GetSalesOrderUDFFilterOrders("1", "NUT-2", name, "4", "3", "order", f, rows, "Label", Price(price), "Label"), "NUT-2", "NUT-2,5");
        }

        [Fact]
        public void ItemLabelsDrawEveryField()
        {
            string name = Labels.NewName("itemrule");
            var fields = Fields(name, "ItemCode", "Bin");
            var labels = new clsTemplateLabelXmlwork();
            // The rows are rebuilt for each run so that each run carries its own price, null
            // included.
            Func<string, ArrayList> items = price => new ArrayList { new LineItem { CustomItem = new Dictionary<string, string> { { "ITEMCODE", "BOLT-1" }, { "BIN", "7" }, { "SALESPRICE", price } } } };

            AssertDrawn("ZPLPrint", name, fields, (f, price) => labels.PrintTemplateForItems(name, "4", "3", "order", "", "", 1, f, items(price), "Label"), "BOLT-1", "BOLT-1,7");
            // The counter jobs pass a null qr, so their QR codes are not read.
            AssertDrawn("ZPLPrint", name, fields, (f, price) => labels.PrintTemplateForItemIncrementCounter(name, "4", "3", "order", "", "", 1, f, items(price)), "BOLT-1", null);
            AssertDrawn("ZPLPrint", name, fields, (f, price) => labels.PrintTemplateForMultipleItems(name, "4", "3", "order", 1, "", "", 1, "", "", f, items(price), "Label"), "BOLT-1", "BOLT-1,7");
            AssertDrawn("ZPLPrint", name, fields, (f, price) => labels.PrintTemplateForMultipleItemsIncrementCounter(name, "4", "3", "order", 1, "", "", f, items(price)), "BOLT-1", null);
        }

        [Fact]
        public void TemplatePreviewDrawsEveryField()
        {
            string name = Labels.NewName("previewrule");
            var fields = Fields(name, "Item", "Bin");
            // A UPC-A field on the sales price is added only for the preview. It is appended to
            // the list, after the five fields whose indices AssertDrawn uses.
            Labels.AddField(name, "Upc", "salesprice", "12.5", "upc-a", "2.0", "2.0", "order");
            fields.Add(Labels.Fields(name).Last());
            var labels = new clsTemplateLabelXmlwork();
            // Pairs of an id and a name that are passed to both preview jobs.
            var names = new List<QuickBooksField> { new QuickBooksField(1, "Item"), new QuickBooksField(2, "salesprice"), new QuickBooksField(3, "static") };

            // The preview jobs take no price, so both runs draw the same label.
            AssertDrawn("ZPLFormat", name, fields, (f, price) => labels.CreateUpdateTemplatePDF(name, "4", "3", "2", "", f, names), "A-100", null);
            AssertDrawn("ZPLFormat", name, fields, (f, price) => labels.InsertImageToPDF(name, "4", "3", "", "", 40, 40, 1, 1, f, names), "A-100", null);
        }
    }
}
