using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using System.Windows.Forms;

namespace OBLENIA.Tests
{
    /// <summary>Templates as the template designer makes them, through the library's own calls.</summary>
    internal static class Labels
    {
        public static string NewName(string prefix)
        {
            return prefix + Guid.NewGuid().ToString("N").Substring(0, 8);
        }

        public static string TemplateFile(string name)
        {
            return Path.Combine(Application.StartupPath, "TemplateImageslist", name + ".xml");
        }

        public static List<clsTemplateLabelXmlwork> Fields(string name)
        {
            return new clsTemplateLabelXmlwork().GetFieldPropertiesList(name, "");
        }

        /// <summary>The label PDF a label job wrote for the template.</summary>
        public static string PdfFile(string name)
        {
            return Path.Combine(Application.StartupPath, "ZPLPrint", name + ".pdf");
        }

        /// <summary>The text of the label PDF a label job wrote for the template.</summary>
        public static string PrintedText(string name)
        {
            return Pdf.Text(PdfFile(name));
        }

        /// <summary>An order template: the row property as text and as a barcode of the given type.</summary>
        public static string OrderTemplate(string property, string barcodetype)
        {
            string name = NewName("order");
            Create(name, "order", "3", "2");
            AddField(name, "Item", property, "X-1", "", "0.2", "1.6", "order");
            AddField(name, "Code", property, "X-1", barcodetype, "0.2", "0.6", "order");
            return name;
        }

        public static clsTemplateLabelXmlwork Create(string name, string transtype = "item list", string width = "3", string height = "2")
        {
            var store = new clsTemplateLabelXmlwork();
            Xunit.Assert.True(store.AddUpdateTemplateHeader(new clsTemplateLabelXmlwork(name, name, transtype, width, height)));
            return store;
        }

        /// <summary>A text field, or a barcode field where barcodetype is given; positions in inches.</summary>
        public static void AddField(string name, string fieldname, string datasourcetext, string testdata, string barcodetype = "", string x = "0.2", string y = "0.2", string transtype = "item list")
        {
            string fieldtype = barcodetype == "" ? "text" : "barcode";
            var field = new clsTemplateLabelXmlwork(name, "", fieldtype, fieldname, datasourcetext, datasourcetext, testdata, barcodetype,
                "0", "", "0", barcodetype == "" ? "" : "1.5", barcodetype == "" ? "" : "0.5", "", x, y, "10", "");
            // Field ids are made from the clock's milliseconds.
            Thread.Sleep(3);
            Xunit.Assert.True(new clsTemplateLabelXmlwork().AddTemplateDetails(field, "", transtype));
        }

        public static void AddLine(string name, string x = "0.1", string y = "0.1")
        {
            Thread.Sleep(3);
            Xunit.Assert.True(new clsTemplateLabelXmlwork().AddTemplateLineDetails(new clsTemplateLabelXmlwork(name, "", "line", "", "", "", "0", "200", "4", x, y)));
        }

        public static void AddImage(string name, string imagename, string x = "1.5", string y = "1")
        {
            Thread.Sleep(3);
            Xunit.Assert.True(new clsTemplateLabelXmlwork().AddTemplateImageDetails(new clsTemplateLabelXmlwork(name, "", "image", imagename, "", "", "true", "0", "40", "40", x, y)));
        }
    }
}
