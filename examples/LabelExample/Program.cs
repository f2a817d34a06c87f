using System;
using System.Collections;
using System.IO;
using System.Windows.Forms;
using OBLENIA;

namespace LabelExample
{
    /// <summary>
    /// Prints the labels of one sales order invoice: logs on to Sage 100 (here the stand-in, with
    /// the sample company beside the exe), makes a template with a text and a barcode field, reads
    /// the invoice's lines and prints a label for each to the printer "Label".
    /// </summary>
    public static class Program
    {
        public static int Main(string[] args)
        {
            string invoiceNo = args.Length > 0 ? args[0] : "0100045";
            SageAuthentication.Login(Path.Combine(Application.StartupPath, "company"), "label", "", "ABC");
            Console.WriteLine("Logged on to company ABC.");

            string template = "InvoiceLabel";
            var labels = new clsTemplateLabelXmlwork();
            File.Delete(Path.Combine(Application.StartupPath, "TemplateImageslist", template + ".xml"));
            labels.AddUpdateTemplateHeader(new clsTemplateLabelXmlwork(template, template, "invoice", "3", "2"));
            labels.AddTemplateDetails(new clsTemplateLabelXmlwork(template, "", "text", "Description", "InvoiceLineDesc", "InvoiceLineDesc", "", "", "0", "", "0", "", "", "", "0.2", "1.6", "12", ""), "", "invoice");
            labels.AddTemplateDetails(new clsTemplateLabelXmlwork(template, "", "barcode", "Item", "InvoiceLineItemCode", "InvoiceLineItemCode", "", "code128", "0", "", "0", "2.5", "0.8", "", "0.2", "0.4", "10", ""), "", "invoice");
            var fields = labels.GetFieldPropertiesList(template, "");
            Console.WriteLine("Template {0} has {1} fields.", template, fields.Count);

            ArrayList lines = new clsInvoice().GetSOINVLine(invoiceNo);
            Console.WriteLine("Invoice {0} has {1} shipped lines.", invoiceNo, lines.Count);
            foreach (clsInvoice line in lines)
            {
                labels.PrintTemplateForInvoiceMultiple(template, "3", "2", "invoice", 1, fields, new ArrayList { line }, new System.Collections.Generic.Dictionary<string, string>(), "Label");
                string image = Path.Combine(Application.StartupPath, "PdfPrintImagesList", template, template + ".Tiff");
                labels.PrintDateRangeUDFLabel(image, line.InvoiceLineQuantityShipped, "Label");
                Console.WriteLine("Printed {0} label(s) of {1} ({2}) to Label.", line.InvoiceLineQuantityShipped, line.InvoiceLineItemCode, line.InvoiceLineDesc);
            }
            return 0;
        }
    }
}
