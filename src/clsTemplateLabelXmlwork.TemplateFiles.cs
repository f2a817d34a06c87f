/*
 * Three template-maintenance routines over files kept under %appdata%\QuickBooks Label Connector.
 * CreateTempFolder reads a template's header fields and its field-property list. It then loads
 * item fields from an XML file named after the header's item value and passes everything to
 * CreateUpdateTemplatePDF. CheckSpecialReportImportXmlFormat inspects a template's stored XML
 * root. DeleteAppTemplate removes every file and folder stored for a template name. The methods
 * share no state beyond that folder layout.
 */
#region DLL_Using

using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Xml;
using System.IO;
using System.Drawing.Drawing2D;
using System.Drawing.Printing;
using System.Security.Cryptography.X509Certificates;
using System.Data.SqlClient;
using System.Linq;
using System.Web;
using System.Xml.Serialization;
using System.Xml.Schema;

#endregion

namespace OBLENIA
{
    /// <summary>
    /// this class is to store information from template design screen.
    /// </summary>
    public partial class clsTemplateLabelXmlwork
    {
        /// <summary>
        /// Returns the header field named by id 1, or an empty string after showing an error box
        /// when any step throws.
        /// </summary>
        public string CreateTempFolder(string tempName)
        {
            try
            {

                string itemInv = string.Empty;
                string rectangle = string.Empty;
                string parentElement = string.Empty;
                string itemFieldFile = string.Empty;
                clsTemplateLabelXmlwork lobjTemplate = new clsTemplateLabelXmlwork();
                List<clsTemplateLabelXmlwork> fieldList = new List<clsTemplateLabelXmlwork>();
                List<QuickBooksField> labelPropertyList = new List<QuickBooksField>();
                foreach (QuickBooksField headerField in lobjTemplate.GetTemplateHeaderInfo(tempName))
                {
                    // Only header ids 1, 2 and 3 are used; other ids are ignored, and a later
                    // duplicate id overwrites an earlier one. If id 1 is absent, itemInv stays
                    // empty and the item file path ends in just ".xml".
                    if (headerField.ItemFieldId == 1)
                    {
                        itemInv = headerField.ItemFieldName;

                    }
                    else if (headerField.ItemFieldId == 2)
                    {
                        rectangle = headerField.ItemFieldName;

                    }
                    else if (headerField.ItemFieldId == 3)
                    {
                        parentElement = headerField.ItemFieldName;

                    }

                }
                fieldList = lobjTemplate.GetFieldPropertiesList(tempName.ToString(), string.Empty);
                labelPropertyList = new List<QuickBooksField>();
                // The choice rests on whether the Transxml folder exists, not the file. If that
                // folder exists but lacks the file, FieldPropertiesxml is not tried.
                if (new DirectoryInfo(Environment.ExpandEnvironmentVariables("%appdata%\\QuickBooks Label Connector\\Transxml\\")).Exists)
                {
                    itemFieldFile = Environment.ExpandEnvironmentVariables("%appdata%\\QuickBooks Label Connector\\Transxml\\" + itemInv.ToString() + ".xml");
                }
                else
                {
                    itemFieldFile = Environment.ExpandEnvironmentVariables("%appdata%\\QuickBooks Label Connector\\FieldPropertiesxml\\" + itemInv.ToString() + ".xml");
                }

                // When the item file is missing, labelPropertyList stays empty and the PDF is
                // still created or updated with no item fields.
                if (File.Exists(itemFieldFile))
                {
                    labelPropertyList = lobjTemplate.GetItemFieldListfromxml(itemFieldFile);
                }
                    // The parent element value is passed as both the third and fourth arguments.
                    lobjTemplate.CreateUpdateTemplatePDF(tempName, rectangle.ToString(), parentElement.ToString(), parentElement.ToString(), "", fieldList, labelPropertyList);
               return itemInv;
            }
            catch (Exception ex)
            {
                // Any exception ends up here and is swallowed after the message, so callers see
                // only the empty return value.
                MessageBox.Show(ex.Message, "Eorr", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return "";
            }
        }
        public bool CheckSpecialReportImportXmlFormat(string pstrTemplateName)
        {
            // Load is outside any try block, so a missing or malformed template XML throws to the
            // caller.
            XmlDocument xmldocument = new XmlDocument();
            xmldocument.Load(Environment.ExpandEnvironmentVariables("%appdata%\\QuickBooks Label Connector\\TemplateImageslist\\" + pstrTemplateName + ".xml"));
            using (XmlReader reader = XmlReader.Create(new StringReader(xmldocument.InnerXml.ToString())))
            {
                // MoveToContent skips the declaration and comments and stops on the root element,
                // so GetAttribute reads the root's Name attribute. The result is true only when it
                // equals "XtraReport" exactly.
                reader.MoveToContent();
                if (reader.GetAttribute("Name") == "XtraReport")
                {
                    return true;
                }
            }
            return false;
        }
        public bool DeleteAppTemplate(string tempName)
        {
            // Each path is checked before it is deleted, so templates missing some of these items
            // are handled. The method returns true whenever no IO call throws, and exceptions are
            // not caught here.
            string strFileName = Environment.ExpandEnvironmentVariables("%appdata%\\QuickBooks Label Connector\\TemplateImageslist\\" + tempName.ToString() + ".xml");
            string strZPLLocation = Environment.ExpandEnvironmentVariables("%appdata%\\QuickBooks Label Connector\\ZPLFormat\\" + tempName.ToString() + ".pdf");
            string tifflist = Environment.ExpandEnvironmentVariables("%appdata%\\QuickBooks Label Connector\\PdfImagesList\\" + tempName.ToString() + "\\" + tempName.ToString() + ".Tiff");
            string strOrignalImage = Environment.ExpandEnvironmentVariables("%appdata%\\QuickBooks Label Connector\\OriginalImages\\" + tempName.ToString());
            string strConvertImage = Environment.ExpandEnvironmentVariables("%appdata%\\QuickBooks Label Connector\\ResizeImages\\" + tempName.ToString());
            string strTempImage = Environment.ExpandEnvironmentVariables("%appdata%\\QuickBooks Label Connector\\TempImage\\" + tempName.ToString());
            if (File.Exists(strFileName))
            {
                File.Delete(strFileName);
            }
            if (File.Exists(strZPLLocation))
            {
                File.Delete(strZPLLocation);
            }
            if (File.Exists(tifflist))
            {
                // Forcing a collection and running pending finalizers lets unreferenced objects
                // that still hold the TIFF open release their handles before the delete.
                GC.Collect();
                GC.WaitForPendingFinalizers();
                File.Delete(tifflist);
            }
            if (Directory.Exists(strOrignalImage))
            {
                // A recursive delete removes the folder together with all its images and
                // subfolders.
                Directory.Delete(strOrignalImage, true);
            }
            if (Directory.Exists(strConvertImage))
            {
                Directory.Delete(strConvertImage, true);
            }
            if (Directory.Exists(strTempImage))
            {
                Directory.Delete(strTempImage, true);
            }

            return true;


        }
    }
}
