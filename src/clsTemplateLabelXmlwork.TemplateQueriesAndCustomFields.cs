/*
 * Reads and edits label template XML files kept under TemplateImageslist in the application
 * folder, each named after its template plus .xml, with a root element holding template elements
 * and their field children. Most methods build the path from a template name, load or stream the
 * file, and find the template by its templatename or DisplayName attribute. They then either
 * return lists of keyed name and value pairs, or change the document and save it back.
 * XPathLiteral quotes caller text placed into XPath queries. ItemFieldList writes a
 * CustomItemFields block, Deletecustomfieldxmlnode removes such blocks, and the
 * GetItemFieldListfromxml family reads element name and text pairs back.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using System.Windows.Forms;
using System.IO;
using System.Text.RegularExpressions;
namespace OBLENIA
{
    public partial class clsTemplateLabelXmlwork
    {
        #region update resized image details 
        /// <summary>
        /// Updates one text field of a template, found by Id, after checking that a changed field
        /// name is not already used by another field. Returns false on a duplicate name or an
        /// XmlException. Otherwise it returns true when a text field with that Id was updated. The
        /// file is saved after the checks, also when nothing changed.
        /// </summary>
        public bool UpdateResizeImageDetails(clsTemplateLabelXmlwork pobjTemplatexml, string pstrgridfieldname)
        {
            bool flag = false;

            // The file name comes from the template name: the startup folder, then
            // TemplateImageslist, then the name with .xml added. A missing file throws
            // FileNotFoundException, which the XmlException catch below does not handle, so it
            // reaches the caller.
            string templateName = Application.StartupPath + "\\TemplateImageslist\\" + pobjTemplatexml.TemplateName.ToString() + ".xml";
            bool isduplicatefieldname = false;
            var xmldoc = new XmlDocument();
            try
            {
                xmldoc.Load(templateName);

                // XPathLiteral wraps the name in a quote it does not contain, so a name with an
                // apostrophe still forms a valid query. When no template element carries this
                // name, both loops are skipped, flag stays false and the unchanged document is
                // still saved.
                if (xmldoc.SelectSingleNode("/Sage100/template[@templatename=" + XPathLiteral(pobjTemplatexml.TemplateName.ToString()) + "]") != null)
                {
                    // ".//field" collects every field element in the document at any depth, not
                    // only those inside the matched template element, and both passes below use
                    // this same list.
                    var nodelist = xmldoc.SelectNodes(".//field");
                    foreach (XmlNode node in nodelist)
                    {
                        if (node != null)
                        {
                            // The duplicate check runs only when the new name differs from the
                            // grid's current name, compared lowercased and trimmed. Renaming
                            // "Price" to "price " counts as unchanged and skips the check; without
                            // this test the field being edited would find its own stored name and
                            // be rejected.
                            if (pobjTemplatexml.fieldname.ToString().ToLower().Trim() != pstrgridfieldname.ToLower().Trim())
                            {
                                // Any field whose stored name equals the new name, ignoring case
                                // and surrounding spaces, stops the search. The update pass is
                                // then skipped and the method returns false, though the file is
                                // still saved.
                                if (node["fieldname"].InnerText.ToString().ToLower().Trim() == pobjTemplatexml.fieldname.ToString().ToLower().Trim())
                                {
                                    isduplicatefieldname = true;
                                    flag = false;
                                    break;
                                }
                            }
                        }
                    }
                    // flag becomes true only inside this pass, and only when an id match is found.
                    if (!isduplicatefieldname)
                    {
                        foreach (XmlNode node in nodelist)
                        {
                            if (node != null)
                            {
                                // The Id is matched against each field's id text, ignoring case
                                // and spaces. The fieldtype tested is the passed object's, not the
                                // node's, so an object whose type is not text updates nothing and
                                // the method returns false. If several nodes share the Id, all of
                                // them are updated.
                                if (node["id"].InnerText.ToString().ToLower().Trim() == pobjTemplatexml.Id.ToString().ToLower().Trim() && pobjTemplatexml.fieldtype.ToString().ToLower().Trim() == "text")
                                {
                                    node["fieldname"].InnerText = pobjTemplatexml.fieldname.ToString();
                                    node["datasource"].InnerText = pobjTemplatexml.datasource.ToString();
                                    node["datasourcetext"].InnerText = pobjTemplatexml.datasourcetext.ToString();
                                    node["testdata"].InnerText = pobjTemplatexml.testdata.ToString();
                                    // An empty wordwrap or orientation is written as "0", so this
                                    // method does not store empty text in these two elements.
                                    node["wordwrap"].InnerText = pobjTemplatexml.wordwrap != "" ? pobjTemplatexml.wordwrap.ToString() : "0";
                                    node["orientation"].InnerText = pobjTemplatexml.orientation != "" ? pobjTemplatexml.orientation.ToString() : "0";
                                    // Positions and font size are written as the object's strings,
                                    // with no conversion or range check.
                                    node["xposition"].InnerText = pobjTemplatexml.xposition.ToString();
                                    node["yposition"].InnerText = pobjTemplatexml.yposition.ToString();
                                    node["fontsize"].InnerText = pobjTemplatexml.fontsize.ToString();
                                    flag = true;
                                }
                            }
                        }
                    }
                }
                xmldoc.Save(templateName);
            }
            catch (XmlException ex)
            {
                // Only XML parse errors become false here. I/O and other exceptions propagate to
                // the caller.
                flag = false;
            }
            return flag;
        }
        #endregion
        #region autoincrement
        /// <summary>
        /// Builds a text key from today's date, formatted as day, month and four-digit year joined
        /// by hyphens, then a hyphen and the millisecond part of the current time. The millisecond
        /// is a number from 0 to 999 written without padding. Only that millisecond part varies
        /// within one day, so a day has at most 1000 distinct values.
        /// </summary>
        public static string AutoIncrement()
        {
            string orders = DateTime.Today.ToString("dd-MM-yyyy") + "-" + DateTime.Now.Millisecond.ToString();
            return orders;
        }
        #endregion
        #region isTemplateFieldInXml
        /// <summary>
        /// Streams the template file and returns true at the first element whose element name
        /// equals the template name and whose templatename attribute matches it, ignoring case and
        /// surrounding spaces. The element-name test is exact and case-sensitive. Returning inside
        /// the using block still disposes the reader, and a missing file throws to the caller.
        /// </summary>
        public bool IsTemplateFieldInXml1(string pstrTemplateName)
        {
            bool flag = false;
            string filename = "";
            using (XmlReader reader = XmlReader.Create(Application.StartupPath + "\\TemplateImageslist\\" + pstrTemplateName + ".xml"))
            {
                while (reader.Read())
                {
                    if (reader.NodeType == XmlNodeType.Element)
                    {
                        if (reader.Name == pstrTemplateName)
                        {
                            if (reader.GetAttribute("templatename").ToLower().Trim() == pstrTemplateName.ToLower().Trim())
                            {
                                flag = true;
                                return flag;
                            }
                        }
                    }
                }
            }
            return flag;
        }

        /// <summary>
        /// Loads the template file and reports whether any template element under the root carries
        /// a templatename attribute equal to the given name, compared lowercased and trimmed. Any
        /// exception gives false instead of propagating, whether from a missing or malformed file
        /// or a template element without the attribute. So false does not separate an absent
        /// template from an unreadable file.
        /// </summary>
        public bool IsTemplateFieldInXml(string pstrTemplateName)
        {
            bool flag = false;
            string fileName = string.Empty;
            string nodeAttributeValue = string.Empty;
            string path = string.Empty;
            path = Application.StartupPath + "\\TemplateImageslist\\" + pstrTemplateName + ".xml";
            XmlDocument doc = new XmlDocument();
            try
            {
                doc.Load(path);
                if (doc.SelectNodes("//Sage100/template").Cast<XmlNode>().Where(nd => nd.Attributes["templatename"].Value.ToLower().Trim() == pstrTemplateName.ToLower().Trim()).Count() > 0)
                {
                    flag = true;
                }
                else
                {
                    flag = false;
                }

            }
            catch (Exception exe)
            {
                flag = false;
            }
            return flag;
        }

        /// <summary>
        /// Performs the same check as IsTemplateFieldInXml, but against the DisplayName attribute.
        /// The file is still found by appending .xml to the given text, so the argument serves as
        /// both the file name and the display name compared.
        /// </summary>
        public bool IsSpclTemplateFieldInXml(string pstrTemplateName)
        {
            bool flag = false;
            string fileName = string.Empty;
            string nodeAttributeValue = string.Empty;
            string path = string.Empty;
            path = Application.StartupPath + "\\TemplateImageslist\\" + pstrTemplateName + ".xml";
            XmlDocument doc = new XmlDocument();
            try
            {
                doc.Load(path);
                if (doc.SelectNodes("//Sage100/template").Cast<XmlNode>().Where(nd => nd.Attributes["DisplayName"].Value.ToLower().Trim() == pstrTemplateName.ToLower().Trim()).Count() > 0)
                {
                    flag = true;
                }
                else
                {
                    flag = false;
                }

            }
            catch (Exception exe)
            {
                flag = false;
            }
            return flag;

        }
        #endregion

        #region GetDataFromXml
        /// <summary>
        /// Streams the whole file and returns, in document order, one pair per element named
        /// exactly transtype (key 1), width (key 2) or height (key 3), valued with its text. Names
        /// compare case-sensitively. Repeated elements give repeated entries and absent ones give
        /// none, so callers cannot rely on position: a file with width before transtype yields keys
        /// 2 then 1. Errors reading the file are not caught.
        /// </summary>
        public List<QuickBooksField> GetTemplateHeaderInfo(string pstrTemplateName)
        {
            List<QuickBooksField> getheadervalue = new List<QuickBooksField>();
            using (XmlReader reader = XmlReader.Create(Application.StartupPath + "\\TemplateImageslist\\" + pstrTemplateName + ".xml"))
            {
                while (reader.Read())
                {
                    if (reader.NodeType == XmlNodeType.Element)
                    {
                        if (reader.Name == "transtype")
                        {
                            // ReadString consumes the element's text and leaves the reader on its
                            // end tag, so the next Read moves past this element.
                            getheadervalue.Add(new QuickBooksField(1, reader.ReadString())); //"transtype";
                        }
                        else if (reader.Name == "width")
                        {
                            getheadervalue.Add(new QuickBooksField(2, reader.ReadString())); // "width";
                        }
                        else if (reader.Name == "height")
                        {
                            getheadervalue.Add(new QuickBooksField(3, reader.ReadString())); // "height";
                        }
                    }
                }
            }

            return getheadervalue;
        }

        /// <summary>
        /// Flattens the template file into keyed pairs in document order. Key 1 holds the given
        /// name, added for each element whose templatename attribute matches it ignoring case. Keys
        /// 2 to 4 carry transtype, width and height, key 5 marks each field element, and keys 6 to
        /// 16 carry a field's children from id to fontsize. A template with one field holding id
        /// and fieldname, in that order, yields keys 1, 2, 3, 4, 5, 6, 8. Exceptions propagate.
        /// </summary>
        public List<QuickBooksField> CheckImportXmlFormat(string pstrTemplateName)
        {
            List<QuickBooksField> getheadervalue = new List<QuickBooksField>();

            using (XmlReader reader = XmlReader.Create(Application.StartupPath + "\\TemplateImageslist\\" + pstrTemplateName + ".xml"))
            {
                while (reader.Read())
                {

                    if (reader.NodeType == XmlNodeType.Element)
                    {
                        // The attribute test is separate from the name chain below, so one element
                        // can add key 1 and also a key for its name.
                        if (reader.HasAttributes && reader.GetAttribute("templatename") != null)
                        {
                            if (reader.GetAttribute("templatename").ToString().ToLower().Trim() == pstrTemplateName.ToLower().Trim())
                            {
                                getheadervalue.Add(new QuickBooksField(1, pstrTemplateName));
                            }
                        }

                        // Element names are lowercased and trimmed before comparison, so Width or
                        // WIDTH also match. Element names not listed add nothing.
                        if (reader.Name.ToLower().Trim() == "transtype")
                        {
                            getheadervalue.Add(new QuickBooksField(2, reader.ReadString())); //"transtype";
                        }
                        else if (reader.Name.ToLower().Trim() == "width")
                        {
                            getheadervalue.Add(new QuickBooksField(3, reader.ReadString())); // "width";
                        }
                        else if (reader.Name.ToLower().Trim() == "height")
                        {
                            getheadervalue.Add(new QuickBooksField(4, reader.ReadString())); // "height";
                        }
                        else if (reader.Name == "field")
                        {
                            // "field" is compared as written, so unlike the other names it must be
                            // lowercase. Its value is not read, so that its first child, id, is
                            // reported next.
                            getheadervalue.Add(new QuickBooksField(5, reader.Value)); // "field";
                        }
                        else if (reader.Name.ToLower().Trim() == "id")
                        {
                            getheadervalue.Add(new QuickBooksField(6, reader.ReadString())); // " id";
                        }
                        else if (reader.Name.ToLower().Trim() == "fieldtype")
                        {
                            getheadervalue.Add(new QuickBooksField(7, reader.ReadString())); //  "fieldtype";
                        }
                        else if (reader.Name.ToLower().Trim() == "fieldname")
                        {
                            getheadervalue.Add(new QuickBooksField(8, reader.ReadString())); //"fieldname";
                        }
                        else if (reader.Name.ToLower().Trim() == "datasource")
                        {
                            getheadervalue.Add(new QuickBooksField(9, reader.ReadString()));// "datasource";
                        }
                        else if (reader.Name.ToLower().Trim() == "testdata")
                        {
                            getheadervalue.Add(new QuickBooksField(10, reader.ReadString())); // "testdata";
                        }
                        else if (reader.Name.ToLower().Trim() == "datasourcetext")
                        {
                            getheadervalue.Add(new QuickBooksField(11, reader.ReadString())); // "datasourcetext";
                        }
                        else if (reader.Name.ToLower().Trim() == "wordwrap")
                        {
                            getheadervalue.Add(new QuickBooksField(12, reader.ReadString()));
                        }
                        else if (reader.Name.ToLower().Trim() == "orientation")
                        {
                            getheadervalue.Add(new QuickBooksField(13, reader.ReadString()));
                        }
                        else if (reader.Name.ToLower().Trim() == "xposition")
                        {
                            getheadervalue.Add(new QuickBooksField(14, reader.ReadString()));
                        }
                        else if (reader.Name.ToLower().Trim() == "yposition")
                        {
                            getheadervalue.Add(new QuickBooksField(15, reader.ReadString()));
                        }
                        else if (reader.Name.ToLower().Trim() == "fontsize")
                        {
                            getheadervalue.Add(new QuickBooksField(16, reader.ReadString())); // " fontsize";
                        }
                    }
                }
            }
            return getheadervalue;
        }

        /// <summary>
        /// Unlike the other readers, this uses the argument as the full file name, so it must
        /// include its extension. It adds one entry, key 1 with the given name, for each element
        /// that has a DisplayName attribute, whatever the value. An empty list means no such
        /// element, and exceptions propagate.
        /// </summary>
        public List<QuickBooksField> CheckSpclImportXmlFormat(string pstrTemplateName)
        {
            List<QuickBooksField> getheadervalue = new List<QuickBooksField>();

            using (XmlReader reader = XmlReader.Create(Application.StartupPath + "\\TemplateImageslist\\" + pstrTemplateName))
            {

                while (reader.Read())
                {

                    if (reader.NodeType == XmlNodeType.Element)
                    {
                        if (reader.HasAttributes && (reader.GetAttribute("DisplayName") != null))
                        {
                                getheadervalue.Add(new QuickBooksField(1, pstrTemplateName));
                        }

                    }
                }
            }
            return getheadervalue;
        }

        /// <summary>
        /// Returns one entry, key 1 with the given name, for each element that carries a
        /// templatename attribute of any value. The attribute's value is not compared with the
        /// name. The file is found by appending .xml, and an empty list means no element has the
        /// attribute.
        /// </summary>
        public List<QuickBooksField> CheckPrintImportXmlFormat(string pstrTemplateName)
        {
            List<QuickBooksField> getheadervalue = new List<QuickBooksField>();

            using (XmlReader reader = XmlReader.Create(Application.StartupPath + "\\TemplateImageslist\\" + pstrTemplateName + ".xml"))
            {

                while (reader.Read())
                {

                    if (reader.NodeType == XmlNodeType.Element)
                    {
                        if (reader.HasAttributes && (reader.GetAttribute("templatename") != null))
                        {
                                getheadervalue.Add(new QuickBooksField(1, pstrTemplateName));
                        }

                    }
                }
            }
            return getheadervalue;
        }

        #endregion
        #region GetAllFiles
        /// <summary>
        /// Lists the PDF files in the ZPLFormat folder, creating the folder first so that GetFiles
        /// does not fail on a missing directory. Key 0 holds the "---Select Template---"
        /// placeholder, and each file follows with the next integer key and its name without
        /// extension. Two files a.pdf and b.pdf give keys 0, 1 and 2. File order is whatever
        /// Directory.GetFiles returns.
        /// </summary>
        public List<QuickBooksField> GetTemplateNameList()
        {
            int i = 0;
            var lstDetails = new List<QuickBooksField>();
            if (!Directory.Exists(Application.StartupPath + "\\ZPLFormat"))
            {
                Directory.CreateDirectory(Application.StartupPath + "\\ZPLFormat");
            }

            // GetFileNameWithoutExtension strips both the folder and the .pdf ending, so only bare
            // template names enter the list.
            string[] fileLists = Directory.GetFiles(Application.StartupPath + "\\ZPLFormat\\", "*.pdf").Select(fileName => Path.GetFileNameWithoutExtension(fileName)).ToArray();
            lstDetails.Add(new QuickBooksField(i++, "---Select Template---"));
            if (fileLists.Length > 0)
            {
                foreach (string filename in fileLists)
                {
                    lstDetails.Add(new QuickBooksField(i++, filename));
                }
            }
            return lstDetails;
        }
        #endregion
        #region GetItemCustomFieldsList

        /// <summary>
        /// Returns a new list with no entries. The loop walks a list created empty just above, so
        /// it runs zero times, and the catch only rethrows.
        /// </summary>
        public List<QuickBooksField> GetItemCustomFieldsList()
        {
             var lstDetails = new List<QuickBooksField>();
            try
            {
                object itemcustomfieldname = new object();
                List<object> lstdetailsOfitmecustomname = new List<object>();
                string strqry = string.Empty;

                for (int i = 0; i < lstdetailsOfitmecustomname.Count; i++)
                {
                    itemcustomfieldname = lstdetailsOfitmecustomname[i];
                }
                return lstDetails;
            }
            catch (Exception ex)
            {
                throw;
            }
        }
        /// <summary>
        /// Returns a new, empty list on each call.
        /// </summary>
        public List<QuickBooksField> GetItemCustomForInvoiceSetting()
        {
             var lstDetails = new List<QuickBooksField>();
            try
            {
              return lstDetails;
            }
            catch (Exception ex)
            {
                throw;
            }
        }

        /// <summary>
        /// Returns a new, empty list on each call.
        /// </summary>
        public List<QuickBooksField> GetCustomCustomForInvoiceSetting()
        {
             var lstDetails = new List<QuickBooksField>();
            try
            {
               return lstDetails;
            }
            catch (Exception ex)
            {
                throw;
            }
        }
        #endregion
        #region GetFieldPropertiesList
        /// <summary>
        /// Returns the properties of fields in the named template as new instances of this class. A
        /// non-blank id returns the field whose id text matches it, ignoring case and spaces. A
        /// blank or whitespace id returns every field. The constructor arguments depend on the
        /// field's fieldtype: image, line, or any other type. Absent child elements are passed as
        /// null. Any exception ends the scan and returns the list built so far, so an empty list
        /// can mean no match, no template or an unreadable file.
        /// </summary>
        public List<clsTemplateLabelXmlwork> GetFieldPropertiesList(string pstrTemplateName, string pstrfieldId)
        {
            var lstDetails = new List<clsTemplateLabelXmlwork>();
            string templateName = Application.StartupPath + "\\TemplateImageslist\\" + pstrTemplateName + ".xml";
            var xmldoc = new XmlDocument();
            try
            {
                xmldoc.Load(templateName);
                // If no template element carries this templatename, nothing is added and an empty
                // list is returned.
                if (xmldoc.SelectSingleNode("/Sage100/template[@templatename=" + XPathLiteral(pstrTemplateName) + "]") != null)
                {
                    var nodelist = xmldoc.SelectNodes(".//field");
                    foreach (XmlNode node in nodelist)
                    {
                        if (node != null)
                        {
                            // The fieldtype test lowercases and trims, so "Image" also selects
                            // this branch. Image fields pass imgpath, resizeimgpath and
                            // aspectratio along with orientation, size and position.
                            if (node["fieldtype"].InnerText.ToString().ToLower().Trim() == "image")
                            {
                                if (node["id"].InnerText.ToString().ToLower().Trim() == pstrfieldId.ToLower().Trim())
                                {
                                    clsTemplateLabelXmlwork clsdetails = new clsTemplateLabelXmlwork(pstrTemplateName,
                                        node["id"] != null ? node["id"].InnerText.ToString() : null,
                                        node["fieldtype"] != null ? node["fieldtype"].InnerText.ToString() : null,
                                        node["fieldname"] != null ? node["fieldname"].InnerText.ToString() : null,
                                        node["imgpath"] != null ? node["imgpath"].InnerText.ToString() : null,
                                        node["resizeimgpath"] != null ? node["resizeimgpath"].InnerText.ToString() : null,
                                        node["aspectratio"] != null ? node["aspectratio"].InnerText.ToString() : null,
                                        node["orientation"] != null ? node["orientation"].InnerText.ToString() : null,
                                        node["imgwidth"] != null ? node["imgwidth"].InnerText.ToString() : null,
                                        node["imgheight"] != null ? node["imgheight"].InnerText.ToString() : null,
                                        node["xposition"] != null ? node["xposition"].InnerText.ToString() : null,
                                        node["yposition"] != null ? node["yposition"].InnerText.ToString() : null

                                        );
                                    lstDetails.Add(clsdetails);
                                }
                                else if (string.IsNullOrWhiteSpace(pstrfieldId))
                                {
                                    // This repeats the call above so that every image field is
                                    // returned when no id is given.
                                    clsTemplateLabelXmlwork clsdetails = new clsTemplateLabelXmlwork(pstrTemplateName,
                                     node["id"] != null ? node["id"].InnerText.ToString() : null,
                                     node["fieldtype"] != null ? node["fieldtype"].InnerText.ToString() : null,
                                     node["fieldname"] != null ? node["fieldname"].InnerText.ToString() : null,
                                     node["imgpath"] != null ? node["imgpath"].InnerText.ToString() : null,
                                     node["resizeimgpath"] != null ? node["resizeimgpath"].InnerText.ToString() : null,
                                     node["aspectratio"] != null ? node["aspectratio"].InnerText.ToString() : null,
                                     node["orientation"] != null ? node["orientation"].InnerText.ToString() : null,
                                     node["imgwidth"] != null ? node["imgwidth"].InnerText.ToString() : null,
                                     node["imgheight"] != null ? node["imgheight"].InnerText.ToString() : null,
                                     node["xposition"] != null ? node["xposition"].InnerText.ToString() : null,
                                     node["yposition"] != null ? node["yposition"].InnerText.ToString() : null

                                     );
                                    lstDetails.Add(clsdetails);
                                }

                            }
                            else if (node["fieldtype"].InnerText.ToString().ToLower().Trim() == "line")
                            {
                                if (node["id"].InnerText.ToString().ToLower().Trim() == pstrfieldId.ToLower().Trim())
                                {
                                    clsTemplateLabelXmlwork clsdetails = new clsTemplateLabelXmlwork(pstrTemplateName,
                                        node["id"] != null ? node["id"].InnerText.ToString() : null,
                                        node["fieldtype"] != null ? node["fieldtype"].InnerText.ToString() : null,
                                        node["fieldname"] != null ? node["fieldname"].InnerText.ToString() : null,
                                        node["imgpath"] != null ? node["imgpath"].InnerText.ToString() : null,
                                        node["resizeimgpath"] != null ? node["resizeimgpath"].InnerText.ToString() : null,
                                        node["orientation"] != null ? node["orientation"].InnerText.ToString() : null,
                                        node["imgwidth"] != null ? node["imgwidth"].InnerText.ToString() : null,
                                        node["imgheight"] != null ? node["imgheight"].InnerText.ToString() : null,
                                        node["xposition"] != null ? node["xposition"].InnerText.ToString() : null,
                                        node["yposition"] != null ? node["yposition"].InnerText.ToString() : null

                                        );
                                    lstDetails.Add(clsdetails);
                                }
                                else if (string.IsNullOrWhiteSpace(pstrfieldId))
                                {
                                    clsTemplateLabelXmlwork clsdetails = new clsTemplateLabelXmlwork(pstrTemplateName,
                                     node["id"] != null ? node["id"].InnerText.ToString() : null,
                                     node["fieldtype"] != null ? node["fieldtype"].InnerText.ToString() : null,
                                     node["fieldname"] != null ? node["fieldname"].InnerText.ToString() : null,
                                     node["imgpath"] != null ? node["imgpath"].InnerText.ToString() : null,
                                     node["resizeimgpath"] != null ? node["resizeimgpath"].InnerText.ToString() : null,
                                     node["orientation"] != null ? node["orientation"].InnerText.ToString() : null,
                                     node["imgwidth"] != null ? node["imgwidth"].InnerText.ToString() : null,
                                     node["imgheight"] != null ? node["imgheight"].InnerText.ToString() : null,
                                     node["xposition"] != null ? node["xposition"].InnerText.ToString() : null,
                                     node["yposition"] != null ? node["yposition"].InnerText.ToString() : null

                                     );
                                    lstDetails.Add(clsdetails);
                                }
                            }
                            else
                            { 
                            // Every other fieldtype, including text, passes data source, data
                            // source text, test data, barcode type, word wrap, line break, font
                            // size and delimiter, as well as sizes and positions.
                            if (node["id"].InnerText.ToString().ToLower().Trim() == pstrfieldId.ToLower().Trim())
                            {

                                clsTemplateLabelXmlwork clsdetails = new clsTemplateLabelXmlwork(pstrTemplateName,
                                    node["id"] != null ? node["id"].InnerText.ToString() : null,
                                     node["fieldtype"] != null ? node["fieldtype"].InnerText.ToString() : null,
                                    node["fieldname"] != null ? node["fieldname"].InnerText.ToString() : null,
                                    node["datasource"] != null ? node["datasource"].InnerText.ToString() : null,
                                    node["datasourcetext"] != null ? node["datasourcetext"].InnerText.ToString() : null,
                                    node["testdata"] != null ? node["testdata"].InnerText.ToString() : null,
                                    node["barcodetype"] != null ? node["barcodetype"].InnerText.ToString() : null,
                                     node["wordwrap"] != null ? node["wordwrap"].InnerText.ToString() : null,
                                     node["linebreak"] != null ? node["linebreak"].InnerText.ToString() : null,
                                    node["orientation"] != null ? node["orientation"].InnerText.ToString() : null,
                                    node["imgwidth"] != null ? node["imgwidth"].InnerText.ToString() : null,
                                    node["imgheight"] != null ? node["imgheight"].InnerText.ToString() : null,
                                    node["imgnewwidth"] != null ? node["imgnewwidth"].InnerText.ToString() : null,
                                    node["xposition"] != null ? node["xposition"].InnerText.ToString() : null,
                                    node["yposition"] != null ? node["yposition"].InnerText.ToString() : null,
                                    node["fontsize"] != null ? node["fontsize"].InnerText.ToString() : null,
                                    node["delimiter"] != null ? node["delimiter"].InnerText.ToString() : null


                                    );
                                lstDetails.Add(clsdetails);
                            }
                            else if (string.IsNullOrWhiteSpace(pstrfieldId))
                            {
                                clsTemplateLabelXmlwork clsdetails = new clsTemplateLabelXmlwork(pstrTemplateName,
                                    node["id"] != null ? node["id"].InnerText.ToString() : null,
                                     node["fieldtype"] != null ? node["fieldtype"].InnerText.ToString() : null,
                                    node["fieldname"] != null ? node["fieldname"].InnerText.ToString() : null,
                                    node["datasource"] != null ? node["datasource"].InnerText.ToString() : null,
                                    node["datasourcetext"] != null ? node["datasourcetext"].InnerText.ToString() : null,
                                    node["testdata"] != null ? node["testdata"].InnerText.ToString() : null,
                                    node["barcodetype"] != null ? node["barcodetype"].InnerText.ToString() : null,
                                     node["wordwrap"] != null ? node["wordwrap"].InnerText.ToString() : null,
                                     node["linebreak"] != null ? node["linebreak"].InnerText.ToString() : null,
                                    node["orientation"] != null ? node["orientation"].InnerText.ToString() : null,
                                    node["imgwidth"] != null ? node["imgwidth"].InnerText.ToString() : null,
                                    node["imgheight"] != null ? node["imgheight"].InnerText.ToString() : null,
                                    node["imgnewwidth"] != null ? node["imgnewwidth"].InnerText.ToString() : null,
                                    node["xposition"] != null ? node["xposition"].InnerText.ToString() : null,
                                    node["yposition"] != null ? node["yposition"].InnerText.ToString() : null,
                                    node["fontsize"] != null ? node["fontsize"].InnerText.ToString() : null,
                                        node["delimiter"] != null ? node["delimiter"].InnerText.ToString() : null

                                    );
                                lstDetails.Add(clsdetails);
                            }
                            }

                        }
                    }
                }
            }
            catch (Exception ex)
            {
                ;
            }
            return lstDetails;
        }
        #endregion
        #region UpdateTemplateAttribute
        /// <summary>
        /// Sets the templatename attribute of every template element under the root to the given
        /// name, then saves. Returns true when at least one template element had the attribute;
        /// elements without it are left without one. The file is found by this same name, so it
        /// must already exist under that name with .xml added. Only XmlException is caught, so a
        /// missing file propagates.
        /// </summary>
        public bool UpdateTemplateAttribute(string pstrTemplateName)
        {
            bool flag = false;
            string nodeAttributeValue = string.Empty;
            string path = Application.StartupPath + "\\TemplateImageslist\\" + pstrTemplateName + ".xml";
            var xmldoc = new XmlDocument();
            try
            {
                xmldoc.Load(path);
                foreach (XmlNode node in xmldoc.SelectNodes("/Sage100/template"))
                {
                    XmlAttribute objAttrib = node.Attributes["templatename"];
                    if (objAttrib != null)
                    {
                        nodeAttributeValue = objAttrib.Value;
                        objAttrib.Value = pstrTemplateName;
                        flag = true; ;
                    }

                }
                xmldoc.Save(path);
            }
            catch (XmlException ex)
            {
                flag = false;
            }
            return flag;
        }
        #endregion
        #region ItemFieldList
        /// <summary>
        /// Appends one new CustomItemFields element as the last child of the document root. Each
        /// item becomes a child whose element name is the item's name reduced to letters, digits,
        /// underscore and period, and whose text is the original name trimmed. So "Unit Price"
        /// becomes an element UnitPrice holding "Unit Price". Each call appends another block;
        /// Deletecustomfieldxmlnode clears earlier ones. Any exception is swallowed and the file is
        /// left unsaved.
        /// </summary>
        public void ItemFieldList(List<QuickBooksField> customitemQuickBooksField, string pstrfilepath)
        {
            var xmldoc = new XmlDocument();

            string path = string.Empty;
            try
            {
                xmldoc.Load(pstrfilepath);

                // The block is filled before it is attached, so a failure partway through leaves
                // the loaded document, and the file, without a partial block.
                XmlNode mainnode = xmldoc.CreateNode(XmlNodeType.Element, "CustomItemFields", null);
                foreach (QuickBooksField clscs in customitemQuickBooksField)
                {
                    // A reduced name that is empty or begins with a digit or period is not a valid
                    // XML name, so CreateElement throws and the whole block is abandoned. Two
                    // items with the same reduced name produce two elements with that name.
                    XmlNode newNode = xmldoc.CreateElement(Regex.Replace(RemoveSpecialCharacters(clscs.ItemFieldName.ToString()), @"\s+", "").Replace("/", ""));
                    newNode.InnerText = clscs.ItemFieldName.ToString().Trim();
                    mainnode.AppendChild(newNode);
                }
                xmldoc.DocumentElement.AppendChild(mainnode);
                xmldoc.Save(pstrfilepath);
            }
            catch (Exception ex)
            {

            }

        }
        #endregion
        #region RemoveSpecialCharacters
        /// <summary>
        /// Removes each run of characters other than ASCII letters, digits, underscore and period,
        /// spaces included. "Qty/Box #1" becomes "QtyBox1". A null argument makes Regex.Replace
        /// throw ArgumentNullException.
        /// </summary>
        public string RemoveSpecialCharacters(string str)
        {
            return Regex.Replace(str, "[^a-zA-Z0-9_.]+", "", RegexOptions.Compiled);
        }
        #endregion
        #region EscapeXmlCharecters
        /// <summary>
        /// Replaces the five XML special characters and the forward slash with entities, and
        /// returns null or empty input unchanged. For example, x/'y' becomes
        /// x&amp;#47;&amp;apos;y&amp;apos;, with no raw quote, slash or angle bracket left.
        /// </summary>
        public string EscapeXml(string s)
        {
            string toxml = s;
            // Ampersands are escaped first because every entity produced later starts with &.
            // Escaping & afterwards would turn < into &amp;lt;. For a<b&c the result is
            // a&lt;b&amp;c.
            if (!string.IsNullOrEmpty(toxml))
            {
                //replace in specific order
                toxml = toxml.Replace("&", "&amp;");
                toxml = toxml.Replace("'", "&apos;");
                toxml = toxml.Replace("\"", "&quot;");
                toxml = toxml.Replace("/", "&#47;");
                toxml = toxml.Replace(">", "&gt;");
                toxml = toxml.Replace("<", "&lt;");

            }
            return toxml;
        }
        #endregion
        #region UnescapeXmlCharecters
        /// <summary>
        /// Reverses EscapeXml: for any string it produced, the original comes back, because each
        /// &amp; in such text starts one of the six entities it writes. Null or empty input is
        /// returned unchanged, and other entities are left as they are. For example,
        /// a&amp;#47;b&amp;amp;gt; becomes a/b&amp;gt;.
        /// </summary>
        public static string UnescapeXml(string s)
        {
            string unxml = s;
            if (!string.IsNullOrEmpty(unxml))
            {
                //replace in specific order
                unxml = unxml.Replace("&apos;", "'");
                unxml = unxml.Replace("&quot;", "\"");
                unxml = unxml.Replace("&#47;", "/");
                unxml = unxml.Replace("&gt;", ">");
                unxml = unxml.Replace("&lt;", "<");
                // &amp; is decoded last so that text escaped once is decoded only once. For
                // example, &amp;lt; becomes &lt;, not <.
                unxml = unxml.Replace("&amp;", "&");
            }
            return unxml;
        }

        #endregion
        #region DeletePropertiesField
        /// <summary>
        /// Loads the file at the full path given, removes the first field element under a root
        /// template element whose id text equals the value exactly, and saves. Case and spaces
        /// count in this match. When no field matches, the document is saved unchanged. Errors
        /// while loading or saving are not caught.
        /// </summary>
        public void DeletePropertiesField(string path, string searchconditionAttributevalue)
        {
            XmlDocument doc = new XmlDocument();
            doc.Load(path);

            // XPath's = compares the id child's text with the literal, and XPathLiteral lets
            // values that contain quotes form a valid query.
            XmlElement elm = (XmlElement)doc.SelectSingleNode("/Sage100/template/field[id=" + XPathLiteral(searchconditionAttributevalue) + "]");
            try
            {
                if (elm != null)
                {
                    elm.ParentNode.RemoveChild(elm);
                }

            }
            catch (XmlException ex)
            {
            }

            doc.Save(path);
        }

        /// <summary>
        /// Builds an XPath 1.0 string literal, which has no escape character, by choosing a quote
        /// the value does not contain. Null becomes ''. A value such as it's is wrapped in double
        /// quotes. When a value holds both kinds of quote, it is split at each apostrophe inside a
        /// concat call, so a'b"c becomes concat('a',"'",'b"c').
        /// </summary>
        private static string XPathLiteral(string value)
        {
            if (value == null)
            {
                value = string.Empty;
            }
            if (!value.Contains("'"))
            {
                return "'" + value + "'";
            }
            if (!value.Contains("\""))
            {
                return "\"" + value + "\"";
            }
            return "concat('" + value.Replace("'", "',\"'\",'") + "')";
        }
        #endregion
        #region Delete custom field nodes

        /// <summary>
        /// Removes every CustomItemFields element the query finds, then saves the file. All
        /// exceptions are discarded, leaving the file as it was.
        /// </summary>
        public void Deletecustomfieldxmlnode(string pstrfilepath)
        {
            var xmldoc = new XmlDocument();
            try
            {
                xmldoc.Load(pstrfilepath);
                var nodelist = xmldoc.SelectNodes("//Sage100/CustomItemFields");
                // The matches are copied into a List first, so that removing nodes does not
                // disturb the collection being enumerated.
                foreach (XmlNode node in nodelist.Cast<XmlNode>().ToList())
                {
                    node.ParentNode.RemoveChild(node);
                }
                xmldoc.Save(pstrfilepath);
            }
            catch (Exception ex)
            {

            }
        }
        #endregion

        #region Get Itemfield list from xml
        /// <summary>
        /// Streams the file, ignoring whitespace-only text. It returns a placeholder ("0",
        /// "---Select field---") followed by one name and text pair per element, except the root,
        /// template and CustomItemFields elements; children of those three are still visited.
        /// ItemFieldList's UnitPrice element holding "Unit Price" yields ("UnitPrice", "Unit
        /// Price"). Exceptions reach the caller.
        /// </summary>
        public List<QuickBooksField> GetItemFieldListfromxml(string pstrfilepath)
        {
            string name = string.Empty;
            string value = string.Empty;
            string typeName = string.Empty;
            List<QuickBooksField> lstdetailsOfitmecustomname = new List<QuickBooksField>();

            XmlReaderSettings settings = new XmlReaderSettings();
            settings.IgnoreWhitespace = true;
            settings.ConformanceLevel = ConformanceLevel.Document;
            using (XmlReader reader = XmlReader.Create(pstrfilepath, settings))
            {
                // The placeholder is added before reading, so the list holds it even when the file
                // has no other elements.
                lstdetailsOfitmecustomname.Add(new QuickBooksField("0", "---Select field---"));
                while (reader.Read())
                {
                    // IsStartElement moves to the next content node before testing, which skips
                    // comments and processing instructions. The MoveToContent test runs only when
                    // the first test is false.
                    if (reader.IsStartElement() || reader.MoveToContent() == XmlNodeType.Element)
                    {
                        // Names compare exactly after trimming. Only these three container names
                        // are skipped, so in a template file the field elements and their children
                        // are added too.
                        if (reader.Name.Trim() != "Sage100" && reader.Name.Trim() != "template" && reader.Name.Trim() != "CustomItemFields")
                        {
                            name = reader.Name.ToString().Trim();
                            value = reader.ReadString().Trim();

                            lstdetailsOfitmecustomname.Add(new QuickBooksField(name, value));
                        }

                    }
                }
            }
            return lstdetailsOfitmecustomname;
        }

        /// <summary>
        /// Performs the same scan as GetItemFieldListfromxml, but the first entry is a pair of
        /// single spaces, giving a blank first choice.
        /// </summary>
        public List<QuickBooksField> FillCustomfieldListfromxml(string pstrfilepath)
        {
            string name = string.Empty;
            string value = string.Empty;
            string typeName = string.Empty;
            List<QuickBooksField> lstdetailsOfitmecustomname = new List<QuickBooksField>();

            XmlReaderSettings settings = new XmlReaderSettings();
            settings.IgnoreWhitespace = true;
            settings.ConformanceLevel = ConformanceLevel.Document;
            using (XmlReader reader = XmlReader.Create(pstrfilepath, settings))
            {
                lstdetailsOfitmecustomname.Add(new QuickBooksField(" ", " "));
                while (reader.Read())
                {
                    if (reader.IsStartElement() || reader.MoveToContent() == XmlNodeType.Element)
                    {
                        if (reader.Name.Trim() != "Sage100" && reader.Name.Trim() != "template" && reader.Name.Trim() != "CustomItemFields")
                        {
                            name = reader.Name.ToString().Trim();
                            value = reader.ReadString().Trim();

                            lstdetailsOfitmecustomname.Add(new QuickBooksField(name, value));
                        }

                    }
                }
            }
            return lstdetailsOfitmecustomname;
        }

        /// <summary>
        /// Performs the same scan again with the three-argument constructor. The first entry holds
        /// three single spaces, and each element adds its name, its text and an empty string.
        /// </summary>
        public List<QuickBooksField> FillCustomfieldListSingleInvoice(string pstrfilepath)
        {
            string name = string.Empty;
            string value = string.Empty;
            string typeName = string.Empty;
            List<QuickBooksField> lstdetailsOfitmecustomname = new List<QuickBooksField>();

            XmlReaderSettings settings = new XmlReaderSettings();
            settings.IgnoreWhitespace = true;
            settings.ConformanceLevel = ConformanceLevel.Document;
            using (XmlReader reader = XmlReader.Create(pstrfilepath, settings))
            {
                lstdetailsOfitmecustomname.Add(new QuickBooksField(" ", " ", " "));
                while (reader.Read())
                {
                    if (reader.IsStartElement() || reader.MoveToContent() == XmlNodeType.Element)
                    {
                        if (reader.Name.Trim() != "Sage100" && reader.Name.Trim() != "template" && reader.Name.Trim() != "CustomItemFields")
                        {
                            name = reader.Name.ToString().Trim();
                            value = reader.ReadString().Trim();

                            lstdetailsOfitmecustomname.Add(new QuickBooksField(name, value, string.Empty));
                        }

                    }
                }
            }
            return lstdetailsOfitmecustomname;
        }
        #endregion

        #region Delete data in steadof image

        /// <summary>
        /// Deletes a template's generated files, the PDF in ZPLFormat and the TIFF in
        /// PdfImagesList, each only if it exists. The PdfImagesList folder is created if absent,
        /// but the subfolder named after the template is not.
        /// </summary>
        private void pdfImageDelete(string pstrTemplatename)
        {
            if (!Directory.Exists(Application.StartupPath + "\\PdfImagesList"))
            {
                Directory.CreateDirectory(Application.StartupPath + "\\PdfImagesList");
            }
            // The TIFF is expected in a subfolder named after the template, with the template name
            // and .Tiff as its file name.
            string modifiedPathTiff = Application.StartupPath + "\\PdfImagesList\\" + pstrTemplatename + "\\" + pstrTemplatename + ".Tiff";
            string filename = Application.StartupPath + "\\ZPLFormat\\" + pstrTemplatename + ".pdf";

            if (File.Exists(filename))
            {
                // A forced collection followed by WaitForPendingFinalizers lets the finalizers of
                // unreachable objects that still hold the file, such as undisposed streams or
                // images, release their handles. Without this, File.Delete can fail because the
                // file is still in use.
                GC.Collect();
                GC.WaitForPendingFinalizers();
                File.Delete(filename);
            }

            if (File.Exists(@modifiedPathTiff))
            {
                // The same collection runs again before the TIFF is deleted, since a different
                // object may still hold that file.
                GC.Collect();
                GC.WaitForPendingFinalizers();
                File.Delete(@modifiedPathTiff);
            }
        }
        #endregion

    }
}
