/*
 * These tests send label images to the CUPS queue "Label" and count the new job PDFs that appear.
 * Each test takes a snapshot of existing jobs with Printer.Jobs before printing, so WaitForJobs
 * returns only the jobs that test produced. Previewed builds a one-field template and renders its
 * preview, and the image-printing tests print the TIFF it leaves. The test-print case answers the
 * modal printer dialog from a second thread. The order-based cases log on to a Sage company, read
 * its lines and print labels filtered by a user field.
 */
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using Xunit;

namespace OBLENIA.Tests
{
    /// <summary>Labels sent to the printer, and the label jobs filtered by a user field.</summary>
    public class PrintTests
    {
        /// <summary>A template whose preview the designer has drawn.</summary>
        private static clsTemplateLabelXmlwork Previewed(string name)
        {
            var store = Labels.Create(name);
            Labels.AddField(name, "Item", "Item", "A-100");
            // CreateUpdateTemplatePDF writes the TIFF under PdfImagesList that LabelImageIsPrinted
            // sends to the printer.
            store.CreateUpdateTemplatePDF(name, "3", "2", "2", "", Labels.Fields(name), new List<QuickBooksField> { new QuickBooksField(1, "Item") });
            return store;
        }

        [Fact]
        public void LabelImageIsPrinted()
        {
            string name = Labels.NewName("image");
            var store = Previewed(name);
            string[] before = Printer.Jobs();

            store.PrintDateRangeUDFLabel(Path.Combine(Application.StartupPath, "PdfImagesList", name, name + ".Tiff"), 1, "Label");

            // Assert.Single checks that exactly one new job PDF arrived from the single copy
            // requested.
            Assert.Single(Printer.WaitForJobs(before, 1));
        }

        [Fact]
        public void TestPrintGoesToThePrinterChosenInTheDialog()
        {
            string name = Labels.NewName("test");
            var store = Previewed(name);
            var settings = new SageConfiguration();
            settings.SaveLabelFilePathSettings("", "TestPrinter");
            string[] before = Printer.Jobs();

            // The user picks the label printer in the print dialog and presses OK.
            var answer = new Thread(() =>
            {
                // The loop polls every 100 ms up to 600 times, so it waits about a minute for a
                // modal form to open.
                for (int i = 0; i < 600; i++)
                {
                    Thread.Sleep(100);
                    Form dialog = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.Modal);
                    if (dialog != null)
                    {
                        // BeginInvoke runs the clicks on the dialog's own UI thread, because the
                        // polling thread may not touch its controls directly.
                        dialog.BeginInvoke((MethodInvoker)delegate
                        {
                            // The first combo box found is the printer list, and "Label" selects
                            // the CUPS queue.
                            Controls(dialog).OfType<ComboBox>().First().SelectedItem = "Label";
                            Controls(dialog).OfType<Button>().First(b => b.DialogResult == DialogResult.OK || b.Text.Replace("&", "") == "OK").PerformClick();
                        });
                        return;
                    }
                }
            });
            // The helper thread must start before CreateTestTemplate, because that call blocks
            // while its dialog is modal.
            answer.Start();
            store.CreateTestTemplate(name);
            answer.Join();

            Assert.True(File.Exists(Path.Combine(Application.StartupPath, "TestPrint", name + ".Tiff")));
            Assert.Single(Printer.WaitForJobs(before, 1));
            // The printer chosen in the dialog must be saved as the TestPrinter setting.
            Assert.Equal("Label", settings.GetLabelConfigSettings("TestPrinter"));
        }

        private static IEnumerable<Control> Controls(Control parent)
        {
            // This yields every control depth-first, each parent before its children, so controls
            // nested in panels are found too.
            return parent.Controls.Cast<Control>().SelectMany(c => new[] { c }.Concat(Controls(c)));
        }

        [Fact]
        public void InvoiceLabelsFilteredByUserFieldAreDrawn()
        {
            Sage.Invoices().LogOn();
            ArrayList rows = new clsInvoice().GetINVLine("INV1");
            string name = Labels.OrderTemplate("InvoiceLineItemCode", "code39");

            new clsTemplateLabelXmlwork().GetInvUDFFilterOrders("R1", new ArrayList { "INV1" }, new ArrayList(), name, "3", "2", "order", Labels.Fields(name), rows, "Label", "Route", "R1", rows, new List<clsInvoice>());
            string text = Labels.PrintedText(name);
            Assert.Contains("BOLT-1", text);
            Assert.Contains("NUT-2", text);
            // Two label images are drawn, one for each line of INV1.
            Assert.Equal(2, Directory.GetFiles(Path.Combine(Application.StartupPath, "PdfPrintImagesList", name)).Length);

            // The invoice number is padded with spaces and still matches. The folder still holds
            // two images, not four, after the second run.
            new clsTemplateLabelXmlwork().GetInvUDFFilterOrdersDefault("R1", new ArrayList { " INV1 " }, new ArrayList(), name, "3", "2", "order", Labels.Fields(name), rows, "Label", new Dictionary<string, string>());
            Assert.Contains("NUT-2", Labels.PrintedText(name));
            Assert.Equal(2, Directory.GetFiles(Path.Combine(Application.StartupPath, "PdfPrintImagesList", name)).Length);
        }

        [Fact]
        public void SalesOrderLabelsFilteredByUserFieldArePrinted()
        {
            Sage.SalesOrders().LogOn();
            ArrayList rows = new clsSalesOrder().GetSOLine("SO1");
            string name = Labels.OrderTemplate("SalesOrderLineItemRefFullName", "code39");
            string[] before = Printer.Jobs();

            new clsTemplateLabelXmlwork().GetSalesOrderUDFFilterOrders("NUT-2", name, "3", "2", "order", Labels.Fields(name), rows, "Label", new Dictionary<string, string>(), "Label");
            Assert.Contains("NUT-2", Labels.PrintedText(name));
            string[] printed = Printer.WaitForJobs(before, 1);
            Assert.Single(printed);

            new clsTemplateLabelXmlwork().GetSalesOrderUDFFilterOrders("1", "BOLT-1", name, "3", "2", "order", Labels.Fields(name), rows, "Label", new Dictionary<string, string>(), "Label");
            Assert.Contains("BOLT-1", Labels.PrintedText(name));
            // Adding the first run's job to the snapshot makes this wait count only the job
            // printed by the second overload.
            Assert.Single(Printer.WaitForJobs(before.Concat(printed).ToArray(), 1));
        }
    }
}
