/*
 * Builds a PDF of numbered labels from a template, one page per unit of itemquantity, and then
 * passes the template name and page size on to an image conversion step. The single method first
 * deletes the previous PDF and TIFF for the template, makes sure the ZPLPrint folder exists, and
 * opens an iTextSharp document sized from the template header. For each label number it walks the
 * template elements and draws each one as an image, a barcode (Code 128, GS1-128, Data Matrix,
 * UPC-A or Code 39) or a line of text. Values come from fixed test data, the running label number,
 * reflected LineItem properties or LineItem custom fields. The variables value, ret, wrappedText
 * and the two line offsets live across all elements and pages, so a branch reads whatever the last
 * assignment left unless it sets them first.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using iTextSharp.text;
using iTextSharp.text.pdf;
using System.Drawing;
using System.Drawing.Imaging;
using System.Drawing.Printing;
using System.IO;
using System.Collections;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using SageLC;

namespace OBLENIA
{
    public partial class clsTemplateLabelXmlwork
    {
        /// <summary>
        /// Returns pstrBarcode, which nothing in the method reassigns, so callers always get an
        /// empty string; the real output is the PDF written under ZPLPrint. itemquantity sets how
        /// many pages are drawn. objdatasource must hold only LineItem objects, because every
        /// reflected or custom-field lookup casts its items to LineItem. templateheaderwidth and
        /// templateheaderheight are parsed with Convert.ToSingle and scaled by pointmultiplier to
        /// give the page size. pstrlotno and pstrqtyonlable are printed as given for text elements
        /// whose data source is lotno or qtyonlabel.
        /// </summary>
        public string PrintTemplateForItemIncrementCounter(string Templatename, string templateheaderwidth, string templateheaderheight, string TransType, string pstrlotno, string pstrqtyonlable, int itemquantity, List<OBLENIA.clsTemplateLabelXmlwork> objtemplatedetailslist, ArrayList objdatasource)
        {
            // The starting value 48 is replaced from templateheaderheight before anything reads
            // it, at the page-size step below.
            float pageHeight = 48;
            // Every position and barcode size read from the template is divided by this factor.
            // Since 1 / 0.010416 is about 96.0, an entry of 0.5 becomes about 48.0 page units, and
            // an entry of 2 becomes about 192.0.
            float inchesPerPoint = 0.010416f;
            float xPosition, yPosition;
            float fontsize;
            float? imgnewheight;
            float? imgheight;
            float? imgwidth;
            string pstrBarcode = string.Empty;
            string imgoutpath = string.Empty;
            string wrappedText = string.Empty;
            // Holds the Data Matrix Generate status. It is declared here, outside every loop, so
            // it keeps its last value across elements and across label pages.
            int ret = 0;
            double pdouble;

            string tiffPath = string.Empty;
            string pdfPath = string.Empty;
            // Both start at 48, but every text-drawing path resets them to 0 before its first
            // line, so the starting values never reach the page.
            float llxoffset = 48;
            float llyoffset = 48;


            // Built from Templatename used both as a folder name and as a file name under
            // PdfPrintImagesList. In this method it is used only to delete a TIFF left from an
            // earlier run.
            tiffPath = Application.StartupPath + "\\PdfPrintImagesList\\" + Templatename + "\\" + Templatename + ".Tiff";


            pdfPath = Application.StartupPath + "\\ZPLPrint\\" + Templatename + ".pdf";


            // Forcing a collection and waiting for pending finalizers lets any unreachable object
            // that still holds the old PDF open release its handle before File.Delete runs. If
            // live code still holds the file, File.Delete throws IOException, and nothing here
            // catches it.
            if (File.Exists(pdfPath))
            {
                GC.Collect();
                GC.WaitForPendingFinalizers();
                File.Delete(pdfPath);
            }

            // Same clean-up for the TIFF, so after this point neither file from a previous run of
            // this template exists.
            if (File.Exists(tiffPath))
            {
                GC.Collect();
                GC.WaitForPendingFinalizers();
                File.Delete(tiffPath);
            }

            Type ObjType;
            // The LineItem instance only supplies its Type. ObjType is then used in every branch
            // to look up a property named by an element's datasourcetext.
            LineItem ojbLineItemReflaction = new LineItem();
            ObjType = ojbLineItemReflaction.GetType();
            object value = null;
            // This is the same path as pdfPath, so the file deleted above is the one the writer
            // now recreates.
            imgoutpath = Application.StartupPath + "\\ZPLPrint\\" + Templatename + ".pdf";

            // The folder must exist before the FileStream below is opened, otherwise the
            // FileStream constructor throws DirectoryNotFoundException.
            if (!Directory.Exists(Application.StartupPath + "\\ZPLPrint"))
            {
                Directory.CreateDirectory(Application.StartupPath + "\\ZPLPrint");
            }

            // pointmultiplier is a member of the class. Both header strings are parsed with the
            // current culture, so a value such as "4.5" needs a culture whose decimal separator is
            // a point.
            float pageWidth = Convert.ToSingle(templateheaderwidth) * pointmultiplier;
            pageHeight = Convert.ToSingle(templateheaderheight) * pointmultiplier;

            // All four margins are zero, so element coordinates are measured against the full page
            // rectangle.
            Document pdfDoc = new Document(new iTextSharp.text.Rectangle(pageWidth, pageHeight), 0, 0, 0, 0);
            // FileMode.Create creates the file, or truncates it if it already exists.
            PdfWriter writer = PdfWriter.GetInstance(pdfDoc, new FileStream(imgoutpath, FileMode.Create));
            pdfDoc.Open();
            // DirectContent draws at absolute coordinates with the origin at the bottom-left
            // corner of the page. A larger yposition therefore places an element higher on the
            // label.
            PdfContentByte cb = writer.DirectContent;
            // With all four margins at 0, these adjustments leave pageSize equal to the page
            // rectangle.
            iTextSharp.text.Rectangle pageSize = new iTextSharp.text.Rectangle(pdfDoc.PageSize);
            pageSize.Left += pdfDoc.LeftMargin;
            pageSize.Right -= pdfDoc.RightMargin;
            pageSize.Top -= pdfDoc.TopMargin;
            pageSize.Bottom += pdfDoc.BottomMargin;
            // Label counter starting at 1. Fields whose data source is itemincrement print this
            // number, and it advances once per page.
            int labelincrement = 1;


            // With an empty template list, no page is drawn and the conversion below is not
            // called.
            if (objtemplatedetailslist.Count > 0)
            {
                // One pass per label. An itemquantity of 3 gives pages numbered 1, 2 and 3, while
                // zero or a negative quantity draws nothing.
                while (labelincrement <= itemquantity)
                {
                    // Elements are drawn onto the current page in list order. Where two elements
                    // overlap, the later one paints over the earlier one.
                    foreach (OBLENIA.clsTemplateLabelXmlwork lobjclsTemplateLabelXmlwork in objtemplatedetailslist)
                        {
                        // Template coordinates are divided by inchesPerPoint, so an xposition of
                        // 1.25 lands about 120.0 units from the left edge. An empty xposition,
                        // yposition or fontsize makes Convert.ToSingle throw FormatException, and
                        // that exception leaves the method.
                        xPosition = Convert.ToSingle(lobjclsTemplateLabelXmlwork.xposition) / inchesPerPoint;
                        yPosition = Convert.ToSingle(lobjclsTemplateLabelXmlwork.yposition) / inchesPerPoint;
                        fontsize = Convert.ToSingle(lobjclsTemplateLabelXmlwork.fontsize);
                        // An empty size becomes 0; any other size is scaled the same way as the
                        // positions. These three values size only the barcodes, while image
                        // elements scale by the raw imgwidth and imgheight text. imgnewheight is
                        // read from imgnewwidth and sets both sides of a Data Matrix.
                        imgheight = lobjclsTemplateLabelXmlwork.imgheight != "" ? Convert.ToSingle(lobjclsTemplateLabelXmlwork.imgheight) / inchesPerPoint : 0;
                        imgwidth = lobjclsTemplateLabelXmlwork.imgwidth != "" ? Convert.ToSingle(lobjclsTemplateLabelXmlwork.imgwidth) / inchesPerPoint : 0;
                        imgnewheight = lobjclsTemplateLabelXmlwork.imgnewwidth != "" ? Convert.ToSingle(lobjclsTemplateLabelXmlwork.imgnewwidth) / inchesPerPoint : 0;


                        // Image and line elements share one path. A fieldtype that is not image,
                        // line or barcode falls through to the text branch at the end.
                        if (lobjclsTemplateLabelXmlwork.fieldtype.ToLower().Trim() == "image" || lobjclsTemplateLabelXmlwork.fieldtype.ToLower().Trim() == "line")
                        {
                            // A prepared picture at resizeimgpath is used when that file exists.
                            // If it is missing, a line element uses bar.jpg and an image element
                            // uses default.png from the Images folder.
                            if (File.Exists(lobjclsTemplateLabelXmlwork.resizeimgpath))
                            {
                                iTextSharp.text.Image imageLalone = iTextSharp.text.Image.GetInstance(lobjclsTemplateLabelXmlwork.resizeimgpath);
                                imageLalone.ScaleToFit(Convert.ToSingle(lobjclsTemplateLabelXmlwork.imgwidth), Convert.ToSingle(lobjclsTemplateLabelXmlwork.imgheight));
                                // ScaleAbsolute overrides ScaleToFit, so the final size is exactly
                                // imgwidth by imgheight as entered. Unlike the barcode sizes,
                                // these are not divided by inchesPerPoint, and an empty string is not
                                // mapped to 0.
                                imageLalone.ScaleAbsolute(Convert.ToSingle(lobjclsTemplateLabelXmlwork.imgwidth), Convert.ToSingle(lobjclsTemplateLabelXmlwork.imgheight));
                                // SetAbsolutePosition places the bottom-left corner of the image,
                                // using the divided template positions.
                                imageLalone.SetAbsolutePosition(xPosition, yPosition);//bottom left position
                                // Orientation is given in degrees, and an empty value means no
                                // rotation. The same empty-means-0 rule is applied every time
                                // orientation is read in this method.
                                imageLalone.RotationDegrees = lobjclsTemplateLabelXmlwork.orientation != "" ? Convert.ToSingle(lobjclsTemplateLabelXmlwork.orientation) : 0;
                                cb.AddImage(imageLalone);
                            }
                            else
                            {
                                if (lobjclsTemplateLabelXmlwork.fieldtype.ToLower().Trim() == "line")
                                {
                                    // The stock bar image is stretched to exactly imgwidth by
                                    // imgheight, so a long, thin entry draws a ruled line of that
                                    // size.
                                    iTextSharp.text.Image image = iTextSharp.text.Image.GetInstance(Application.StartupPath + "\\Images\\bar.jpg");
                                    image.ScaleToFit(Convert.ToSingle(lobjclsTemplateLabelXmlwork.imgwidth), Convert.ToSingle(lobjclsTemplateLabelXmlwork.imgheight));
                                    image.ScaleAbsolute(Convert.ToSingle(lobjclsTemplateLabelXmlwork.imgwidth), Convert.ToSingle(lobjclsTemplateLabelXmlwork.imgheight));
                                    image.SetAbsolutePosition(xPosition, yPosition);
                                    image.RotationDegrees = lobjclsTemplateLabelXmlwork.orientation != "" ? Convert.ToSingle(lobjclsTemplateLabelXmlwork.orientation) : 0;
                                    cb.AddImage(image);
                                }
                                else
                                {
                                    // Placeholder drawn when an image element's prepared file is
                                    // missing. It uses the same size, position and rotation the
                                    // picture would have had.
                                    iTextSharp.text.Image image = iTextSharp.text.Image.GetInstance(Application.StartupPath + "\\Images\\default.png");
                                    image.ScaleToFit(Convert.ToSingle(lobjclsTemplateLabelXmlwork.imgwidth), Convert.ToSingle(lobjclsTemplateLabelXmlwork.imgheight));
                                    image.ScaleAbsolute(Convert.ToSingle(lobjclsTemplateLabelXmlwork.imgwidth), Convert.ToSingle(lobjclsTemplateLabelXmlwork.imgheight));
                                    image.SetAbsolutePosition(xPosition, yPosition);
                                    image.RotationDegrees = lobjclsTemplateLabelXmlwork.orientation != "" ? Convert.ToSingle(lobjclsTemplateLabelXmlwork.orientation) : 0;
                                    cb.AddImage(image);
                                }
                            }
                        }
                        else if (lobjclsTemplateLabelXmlwork.fieldtype.ToLower().Trim() == "barcode")
                        {
                            if (lobjclsTemplateLabelXmlwork.barcodetype.ToString().ToLower() == "code128")
                            {
                                // Code 128 branch. The barcode object is built once per element,
                                // its Code is set inside the data-source loop, and it is drawn
                                // once after that loop.
                                Barcode128 code128 = new Barcode128();
                                code128.TextAlignment = Element.ALIGN_CENTER;
                                // Helvetica at the element's fontsize is set on the content byte
                                // before the barcode is built. The human-readable text is centered
                                // under the bars.
                                BaseFont baseFont = BaseFont.CreateFont(BaseFont.HELVETICA, BaseFont.CP1252, false);
                                cb.SetFontAndSize(baseFont, fontsize);
                                // Every pass overwrites Code, so with several LineItems only the
                                // value from the last one is encoded. With an empty objdatasource,
                                // Code is never set and the empty-code check below skips drawing.
                                for (int i = 0; i < objdatasource.Count; i++)
                                {
                                    PropertyInfo pinfo;
                                    // GetProperty(string) matches names case-sensitively and
                                    // returns null when nothing matches. A datasourcetext with no
                                    // public LineItem property of that exact lower-case spelling
                                    // therefore leaves pinfo null, the GetValue call below throws,
                                    // and the catch falls back to custom fields.
                                    pinfo = ObjType.GetProperty(lobjclsTemplateLabelXmlwork.datasourcetext.ToString().Replace(Environment.NewLine, string.Empty).Trim().ToLower());
                                    try
                                    {
                                        // Both static and routingno print the element's own
                                        // testdata as entered. itemincrement prints the current
                                        // page's label number as text.
                                        if (lobjclsTemplateLabelXmlwork.datasourcetext.ToString().ToLower() == "static")
                                        {
                                            value = lobjclsTemplateLabelXmlwork.testdata.ToString();
                                        }
                                        else if (lobjclsTemplateLabelXmlwork.datasourcetext.ToString().ToLower() == "routingno")
                                        {
                                            value = lobjclsTemplateLabelXmlwork.testdata.ToString();
                                        }
                                        else if (lobjclsTemplateLabelXmlwork.datasourcetext.ToString().ToLower() == "itemincrement")
                                        {
                                            value = labelincrement.ToString();
                                        }
                                        else
                                        {
                                            // Reads the named property from the i-th LineItem. The
                                            // cast throws InvalidCastException for any other item
                                            // type, and that also lands in the catch.
                                            value = pinfo.GetValue((LineItem)objdatasource[i], null);
                                        }
                                    }
                                    catch (Exception ex)
                                    {
                                        // Any failure above ends here, including a null pinfo.
                                        // value is cleared, and the custom fields are then
                                        // searched using the trimmed, upper-cased datasourcetext
                                        // as the key.
                                        value = string.Empty;
                                        string customfieldvalue = string.Empty;

                                        try
                                        {
                                            // Every LineItem is checked and each one overwrites
                                            // value. The result is the last item's custom field,
                                            // or empty when the last item lacks the key, even if
                                            // an earlier item had it.
                                            foreach (LineItem obj in objdatasource)
                                            {
                                                if (obj.CustomItem.ContainsKey(lobjclsTemplateLabelXmlwork.datasourcetext.ToString().Trim().ToUpper()))
                                                {
                                                    obj.CustomItem.TryGetValue(lobjclsTemplateLabelXmlwork.datasourcetext.ToString().Trim().ToUpper(), out customfieldvalue);
                                                    value = customfieldvalue;
                                                }
                                                else
                                                {
                                                    value = string.Empty;
                                                }
                                            }

                                        }
                                        catch (Exception ex1)
                                        {
                                            // A failure during the search, such as a null
                                            // CustomItem, leaves value empty.
                                            value = string.Empty;
                                        }
                                    }

                                    // A salesprice value that parses as a number is encoded with
                                    // two decimals and the current culture's group separator, so
                                    // 1234.5 becomes "1,234.50" under en-US. Any other value is
                                    // encoded as its plain text.
                                    if (lobjclsTemplateLabelXmlwork.datasourcetext.ToLower().Trim() == "salesprice" && value != null)
                                    {
                                        if (Double.TryParse(value.ToString().Trim(), out pdouble))
                                        {
                                            code128.Code = (Convert.ToDouble(value.ToString())).ToString("N2");
                                        }
                                        else
                                        {
                                            code128.Code = value != null ? value.ToString() : string.Empty;
                                        }
                                    }
                                    else
                                    {
                                        // A null value is encoded as an empty string, which makes
                                        // the check below skip drawing this element.
                                        code128.Code = value != null ? value.ToString() : string.Empty;
                                    }


                                }


                                // These options are set after the loop but before
                                // CreateImageWithBarcode, so they apply to whatever Code the last
                                // pass left.
                                code128.StartStopText = false;
                                code128.CodeType = Barcode.EAN13;
                                code128.ChecksumText = true;
                                code128.GenerateChecksum = true;
                                code128.Extended = true;

                                // Any exception from building or placing the barcode is swallowed,
                                // and the element is simply left off this page.
                                try
                                {

                                    if (code128.Code != null && code128.Code != string.Empty)
                                    {
                                        iTextSharp.text.Image image = code128.CreateImageWithBarcode(cb, BaseColor.BLACK, BaseColor.BLACK);
                                        // The image is stretched to exactly imgwidth by imgheight,
                                        // both already divided by inchesPerPoint. A size left
                                        // empty in the template gives 0 on that side.
                                        image.ScaleAbsolute((float)imgwidth, (float)imgheight);
                                        image.SetAbsolutePosition(xPosition, yPosition);
                                        image.RotationDegrees = lobjclsTemplateLabelXmlwork.orientation != "" ? Convert.ToSingle(lobjclsTemplateLabelXmlwork.orientation) : 0;
                                        cb.AddImage(image);
                                    }

                                }
                                catch (Exception ex)
                                {

                                }

                            }
                            else if (lobjclsTemplateLabelXmlwork.barcodetype.ToString().ToLower() == "gs1")
                            {
                                Barcode128 gs1 = new Barcode128();
                                // GS1 branch. It follows the same flow as Code 128, but encodes
                                // with CODE128_UCC and computes a number for static data.
                                gs1.CodeType = Barcode.CODE128_UCC;
                                gs1.TextAlignment = Element.ALIGN_CENTER;
                                BaseFont baseFont = BaseFont.CreateFont(BaseFont.HELVETICA, BaseFont.CP1252, false);
                                cb.SetFontAndSize(baseFont, fontsize);
                                for (int i = 0; i < objdatasource.Count; i++)
                                {
                                    PropertyInfo pinfo;
                                    pinfo = ObjType.GetProperty(lobjclsTemplateLabelXmlwork.datasourcetext.ToString().Replace(Environment.NewLine, string.Empty).Trim().ToLower());
                                    try
                                    {
                                        // For static data, the last character of testdata is
                                        // dropped, the labelincrement setting is appended and a
                                        // new check digit is added. An empty testdata makes
                                        // Substring(-1) throw ArgumentOutOfRangeException, which
                                        // sends the element to the custom-field fallback.
                                        if (lobjclsTemplateLabelXmlwork.datasourcetext.ToString().ToLower() == "static")
                                        {
                                            string lastDigit;
                                            lastDigit = lobjclsTemplateLabelXmlwork.testdata.Substring(lobjclsTemplateLabelXmlwork.testdata.Length - 1);
                                            string withoutLastDigit = lobjclsTemplateLabelXmlwork.testdata.Remove(lobjclsTemplateLabelXmlwork.testdata.Length - 1); // withoutLastDigit = 123456

                                            string labelIncrement;
                                            // The setting is read again on every pass for every
                                            // label. A null result concatenates as nothing,
                                            // leaving just the shortened testdata before the check
                                            // digit.
                                            labelIncrement = lobjSageConfiguration.GetLabelConfigSettings("labelincrement");
                                            string incremented = withoutLastDigit + labelIncrement; // value = 1234567
                                            char[] reversed = incremented.Reverse().ToArray();
                                            // Digits are weighted from the right: reversed index 0
                                            // gets 3, index 1 gets 1, and so on. For "1234567" the
                                            // reversed "7654321" sums to 7*3 + 6 + 5*3 + 4 + 3*3 +
                                            // 2 + 1*3 = 60. A non-digit counts as -1 times its
                                            // weight, because Char.GetNumericValue returns -1 for
                                            // it.
                                            int sum = Enumerable.Range(0, reversed.Count()).Sum(f => ((int)Char.GetNumericValue(reversed[f]) * ((f % 2 == 0) ? 3 : 1)));
                                            // The outer % 10 turns a remainder of 0 into a check
                                            // digit of 0, not 10, so the result is always one
                                            // digit from 0 to 9. With sum 60 the digit is 0, and
                                            // "1234567" becomes "12345670".
                                            int checkDigit = ((10 - (sum % 10)) % 10);
                                            value = incremented + checkDigit;
                                        }
                                        else if (lobjclsTemplateLabelXmlwork.datasourcetext.ToString().ToLower() == "routingno")
                                        {
                                            value = lobjclsTemplateLabelXmlwork.testdata.ToString();
                                        }
                                        else if (lobjclsTemplateLabelXmlwork.datasourcetext.ToString().ToLower() == "itemincrement")
                                        {
                                            // As in the other branches, itemincrement supplies the
                                            // current label number as text.
                                            value = labelincrement.ToString();
                                        }
                                        else
                                        {
                                            value = pinfo.GetValue((LineItem)objdatasource[i], null);
                                        }
                                    }
                                    catch (Exception ex)
                                    {
                                        // Same fallback as in Code 128: value is cleared, and the
                                        // last LineItem's custom field with the upper-cased key
                                        // decides the result.
                                        value = string.Empty;
                                        string customfieldvalue = string.Empty;

                                        try
                                        {
                                            foreach (LineItem obj in objdatasource)
                                            {
                                                if (obj.CustomItem.ContainsKey(lobjclsTemplateLabelXmlwork.datasourcetext.ToString().Trim().ToUpper()))
                                                {
                                                    obj.CustomItem.TryGetValue(lobjclsTemplateLabelXmlwork.datasourcetext.ToString().Trim().ToUpper(), out customfieldvalue);
                                                    value = customfieldvalue;
                                                }
                                                else
                                                {
                                                    value = string.Empty;
                                                }
                                            }

                                        }
                                        catch (Exception ex1)
                                        {
                                            value = string.Empty;
                                        }
                                    }

                                    // Numeric salesprice values get two decimals, as in the Code
                                    // 128 branch. A computed static value is not named salesprice,
                                    // so it always takes the plain path.
                                    if (lobjclsTemplateLabelXmlwork.datasourcetext.ToLower().Trim() == "salesprice" && value != null)
                                    {
                                        if (Double.TryParse(value.ToString().Trim(), out pdouble))
                                        {
                                            gs1.Code = (Convert.ToDouble(value.ToString())).ToString("N2");
                                        }
                                        else
                                        {
                                            gs1.Code = value != null ? value.ToString() : string.Empty;
                                        }
                                    }
                                    else
                                    {
                                        gs1.Code = value != null ? value.ToString() : string.Empty;
                                    }

                                }

                                // Applied after the loop, so they govern the last Code written.
                                // The empty-code check below still skips the element when no value
                                // was found.
                                gs1.StartStopText = false;
                                gs1.ChecksumText = true;
                                gs1.GenerateChecksum = true;
                                gs1.Extended = true;

                                try
                                {

                                    if (gs1.Code != null && gs1.Code != string.Empty)
                                    {
                                        iTextSharp.text.Image image = gs1.CreateImageWithBarcode(cb, BaseColor.BLACK, BaseColor.BLACK);
                                        // Sized like Code 128: exactly imgwidth by imgheight in
                                        // page units, and 0 on any side left empty in the
                                        // template.
                                        image.ScaleAbsolute((float)imgwidth, (float)imgheight);
                                        image.SetAbsolutePosition(xPosition, yPosition);
                                        image.RotationDegrees = lobjclsTemplateLabelXmlwork.orientation != "" ? Convert.ToSingle(lobjclsTemplateLabelXmlwork.orientation) : 0;
                                        cb.AddImage(image);
                                    }

                                }
                                catch (Exception ex)
                                {

                                }

                            }
                            else if (lobjclsTemplateLabelXmlwork.barcodetype.ToString().ToLower() == "datamatrix")
                            {
                                // Data Matrix branch. Generate encodes the text into the symbol
                                // and returns a status, and only a status of 0 lets the image be
                                // drawn after the loop.
                                BarcodeDatamatrix datamatrix = new BarcodeDatamatrix();
                                // DM_AUTO lets the encoder choose how the text is encoded.
                                datamatrix.Options = BarcodeDatamatrix.DM_AUTO;
                                // Each pass calls Generate again, so the status and symbol come
                                // from the last LineItem. With an empty objdatasource, ret is not
                                // set here and keeps whatever value it had before.
                                for (int i = 0; i < objdatasource.Count; i++)
                                {
                                    PropertyInfo pinfo;
                                    pinfo = ObjType.GetProperty(lobjclsTemplateLabelXmlwork.datasourcetext.ToString().Replace(Environment.NewLine, string.Empty).Trim().ToLower());
                                    try
                                    {
                                        if (lobjclsTemplateLabelXmlwork.datasourcetext.ToString().ToLower() == "static")
                                        {
                                            value = lobjclsTemplateLabelXmlwork.testdata.ToString();
                                        }
                                        else if (lobjclsTemplateLabelXmlwork.datasourcetext.ToString().ToLower() == "routingno")
                                        {
                                            value = lobjclsTemplateLabelXmlwork.testdata.ToString();
                                        }
                                        else if (lobjclsTemplateLabelXmlwork.datasourcetext.ToString().ToLower() == "itemincrement")
                                        {
                                            value = labelincrement.ToString();
                                        }
                                        else
                                        {
                                            // Reflected lookup as in the other branches. A missing
                                            // property or a wrong item type goes to the
                                            // custom-field search.
                                            value = pinfo.GetValue((LineItem)objdatasource[i], null);
                                        }
                                    }
                                    catch (Exception ex)
                                    {
                                        value = string.Empty;
                                        string customfieldvalue = string.Empty;

                                        try
                                        {
                                            foreach (LineItem obj in objdatasource)
                                            {
                                                if (obj.CustomItem.ContainsKey(lobjclsTemplateLabelXmlwork.datasourcetext.ToString().Trim().ToUpper()))
                                                {
                                                    obj.CustomItem.TryGetValue(lobjclsTemplateLabelXmlwork.datasourcetext.ToString().Trim().ToUpper(), out customfieldvalue);
                                                    value = customfieldvalue;
                                                }
                                                else
                                                {
                                                    value = string.Empty;
                                                }
                                            }

                                        }
                                        catch (Exception ex1)
                                        {
                                            value = string.Empty;
                                        }
                                    }

                                    if (lobjclsTemplateLabelXmlwork.datasourcetext.ToLower().Trim() == "salesprice" && value != null)
                                    {
                                        if (Double.TryParse(value.ToString().Trim(), out pdouble))
                                        {
                                            try
                                            {
                                                ret = datamatrix.Generate((Convert.ToDouble(value)).ToString("N2"));
                                            }
                                            catch (IndexOutOfRangeException ex)
                                            {
                                                ret = 1; // to throw form else condition  to prevent lablel printing
                                                // continue moves on to the next LineItem, where
                                                // Generate runs again and replaces ret. Only when
                                                // this happens on the last item does ret stay at 1.
                                                continue;
                                            }

                                        }
                                        else
                                        {
                                            try
                                            {
                                                ret = datamatrix.Generate(value != null ? value.ToString() : string.Empty);
                                            }
                                            catch (IndexOutOfRangeException ex)
                                            {
                                                ret = 1; // to throw form else condition  to prevent lablel printing
                                                continue;
                                            }
                                        }
                                    }
                                    else
                                    {
                                        try
                                        {
                                            // Non-price values are encoded as their text, and a
                                            // null value is encoded as an empty string.
                                            ret = datamatrix.Generate(value != null ? value.ToString() : string.Empty);
                                        }
                                        catch (IndexOutOfRangeException ex)
                                        {
                                            ret = 1; // to throw form else condition  to prevent lablel printing
                                        }
                                    }
                                }

                                try
                                {
                                    // Only a successful final Generate draws the symbol. Any other
                                    // status, including the 1 set after a caught
                                    // IndexOutOfRangeException, leaves the element off this page.
                                    if (ret == 0)
                                    {
                                        iTextSharp.text.Image img = null;
                                        img = datamatrix.CreateImage();
                                        // Both sides use imgnewheight, so the symbol is always
                                        // square and sized from the template's imgnewwidth. An
                                        // empty imgnewwidth gives 0.
                                        img.ScaleAbsolute((float)imgnewheight, (float)imgnewheight);
                                        img.SetAbsolutePosition(xPosition, yPosition);
                                        img.RotationDegrees = lobjclsTemplateLabelXmlwork.orientation != "" ? Convert.ToSingle(lobjclsTemplateLabelXmlwork.orientation) : 0;
                                        cb.AddImage(img);
                                    }

                                }
                                catch (Exception ex)
                                {

                                }
                            }
                            else if (lobjclsTemplateLabelXmlwork.barcodetype.ToString().ToLower() == "upc-a")
                            {
                                // The UPC-A element is drawn only when ValidateChecksumDigit
                                // accepts the trimmed testdata. This check applies even when the
                                // encoded value comes from a LineItem; when it fails, nothing is
                                // drawn for the element.
                                if (ValidateChecksumDigit(lobjclsTemplateLabelXmlwork.testdata.Trim()))
                                {
                                    // A BarcodeEAN encoder is used, and CodeType switches it to
                                    // UPC-A after the loop. The text is centered under the bars at
                                    // the element's font size.
                                    BarcodeEAN upca = new BarcodeEAN();
                                    upca.TextAlignment = Element.ALIGN_CENTER;
                                    BaseFont baseFont = BaseFont.CreateFont(BaseFont.HELVETICA, BaseFont.CP1252, false);
                                    cb.SetFontAndSize(baseFont, fontsize);
                                    for (int i = 0; i < objdatasource.Count; i++)
                                    {
                                        PropertyInfo pinfo;
                                        pinfo = ObjType.GetProperty(lobjclsTemplateLabelXmlwork.datasourcetext.ToString().Replace(Environment.NewLine, string.Empty).Trim().ToLower());
                                        try
                                        {
                                            if (lobjclsTemplateLabelXmlwork.datasourcetext.ToString().ToLower() == "static")
                                            {
                                                value = lobjclsTemplateLabelXmlwork.testdata.ToString();
                                            }
                                            else if (lobjclsTemplateLabelXmlwork.datasourcetext.ToString().ToLower() == "routingno")
                                            {
                                                value = lobjclsTemplateLabelXmlwork.testdata.ToString();
                                            }
                                            else if (lobjclsTemplateLabelXmlwork.datasourcetext.ToString().ToLower() == "itemincrement")
                                            {
                                                value = labelincrement.ToString();
                                            }
                                            else
                                            {
                                                // Reflected read from the i-th LineItem. Any failure
                                                // here falls to the custom-field search below.
                                                value = pinfo.GetValue((LineItem)objdatasource[i], null);
                                            }
                                        }
                                        catch (Exception ex)
                                        {
                                            // Same fallback as the other barcodes: the result is
                                            // the last LineItem's custom field, or empty.
                                            value = string.Empty;
                                            string customfieldvalue = string.Empty;

                                            try
                                            {
                                                foreach (LineItem obj in objdatasource)
                                                {
                                                    if (obj.CustomItem.ContainsKey(lobjclsTemplateLabelXmlwork.datasourcetext.ToString().Trim().ToUpper()))
                                                    {
                                                        obj.CustomItem.TryGetValue(lobjclsTemplateLabelXmlwork.datasourcetext.ToString().Trim().ToUpper(), out customfieldvalue);
                                                        value = customfieldvalue;
                                                    }
                                                    else
                                                    {
                                                        value = string.Empty;
                                                    }
                                                }

                                            }
                                            catch (Exception ex1)
                                            {
                                                value = string.Empty;
                                            }
                                        }


                                        // Convert.ToString turns a null value into an empty
                                        // string. A null therefore fails TryParse and ends up as
                                        // an empty Code, which skips drawing below.
                                        if (lobjclsTemplateLabelXmlwork.datasourcetext.ToLower().Trim() == "salesprice")
                                        {
                                            if (Double.TryParse(Convert.ToString(value).Trim(), out pdouble))
                                            {
                                                upca.Code = (Convert.ToDouble(value.ToString())).ToString("N2");
                                            }
                                            else
                                            {
                                                upca.Code = Convert.ToString(value);
                                            }

                                        }
                                        else
                                        {
                                            upca.Code = Convert.ToString(value);
                                        }
                                    }


                                    upca.StartStopText = false;
                                    // CodeType is set after Code, just before the image is built,
                                    // so it governs the final value.
                                    upca.CodeType = Barcode.UPCA;
                                    upca.Extended = true;
                                    try
                                    {

                                        if (upca.Code != null && upca.Code != string.Empty)
                                        {
                                            iTextSharp.text.Image image = upca.CreateImageWithBarcode(cb, BaseColor.BLACK, BaseColor.BLACK);
                                            // Sized, placed and rotated like the other linear
                                            // barcodes.
                                            image.ScaleAbsolute((float)imgwidth, (float)imgheight);
                                            image.SetAbsolutePosition(xPosition, yPosition);
                                            image.RotationDegrees = lobjclsTemplateLabelXmlwork.orientation != "" ? Convert.ToSingle(lobjclsTemplateLabelXmlwork.orientation) : 0;
                                            cb.AddImage(image);
                                        }

                                    }
                                    catch (Exception ex)
                                    {

                                    }
                                }


                            }
                            else if (lobjclsTemplateLabelXmlwork.barcodetype.ToString().ToLower() == "code39")
                            {

                                // Code 39 branch. It follows the same flow as Code 128, with no
                                // checksum options set.
                                Barcode39 code39 = new Barcode39();
                                code39.TextAlignment = Element.ALIGN_CENTER;
                                BaseFont baseFont = BaseFont.CreateFont(BaseFont.HELVETICA, BaseFont.CP1252, false);
                                cb.SetFontAndSize(baseFont, fontsize);
                                for (int i = 0; i < objdatasource.Count; i++)
                                {
                                    PropertyInfo pinfo;
                                    pinfo = ObjType.GetProperty(lobjclsTemplateLabelXmlwork.datasourcetext.ToString().Replace(Environment.NewLine, string.Empty).Trim().ToLower());

                                    try
                                    {
                                        if (lobjclsTemplateLabelXmlwork.datasourcetext.ToString().ToLower() == "static")
                                        {

                                            value = lobjclsTemplateLabelXmlwork.testdata.ToString();
                                        }
                                        else if (lobjclsTemplateLabelXmlwork.datasourcetext.ToString().ToLower() == "routingno")
                                        {
                                            value = lobjclsTemplateLabelXmlwork.testdata.ToString();
                                        }
                                        else if (lobjclsTemplateLabelXmlwork.datasourcetext.ToString().ToLower() == "itemincrement")
                                        {
                                            value = labelincrement.ToString();
                                        }
                                        else
                                        {
                                            // Reflected read, with the same fallback to custom
                                            // fields on any failure.
                                            value = pinfo.GetValue((LineItem)objdatasource[i], null);
                                        }

                                    }
                                    catch (Exception ex)
                                    {
                                        value = string.Empty;
                                        string customfieldvalue = string.Empty;

                                        try
                                        {
                                            foreach (LineItem obj in objdatasource)
                                            {
                                                if (obj.CustomItem.ContainsKey(lobjclsTemplateLabelXmlwork.datasourcetext.ToString().Trim().ToUpper()))
                                                {
                                                    obj.CustomItem.TryGetValue(lobjclsTemplateLabelXmlwork.datasourcetext.ToString().Trim().ToUpper(), out customfieldvalue);
                                                    value = customfieldvalue;
                                                }
                                                else
                                                {
                                                    value = string.Empty;
                                                }
                                            }

                                        }
                                        catch (Exception ex1)
                                        {
                                            value = string.Empty;
                                        }
                                    }



                                    // Here datasourcetext is lower-cased without trimming, so "
                                    // salesprice" with a leading space takes the plain-text path
                                    // instead.
                                    if (lobjclsTemplateLabelXmlwork.datasourcetext.ToLower() == "salesprice" && value != null)
                                    {
                                        if (Double.TryParse(value.ToString(), out pdouble))
                                        {
                                            code39.Code = (Convert.ToDouble(value.ToString())).ToString("N2");
                                        }
                                        else
                                        {
                                            code39.Code = value != null ? value.ToString() : string.Empty;
                                        }
                                    }
                                    else
                                    {
                                        code39.Code = value != null ? value.ToString() : string.Empty;
                                    }
                                }

                                code39.StartStopText = false;
                                // Extended mode lets Code 39 carry the full ASCII set by pairing
                                // characters. Without it, only the basic Code 39 set can be
                                // encoded.
                                code39.Extended = true;

                                try
                                {
                                    // An empty or null Code skips drawing, and any exception while
                                    // building the image leaves the element off the page.
                                    if (code39.Code != null && code39.Code != string.Empty)
                                    {
                                        iTextSharp.text.Image image = code39.CreateImageWithBarcode(cb, BaseColor.BLACK, BaseColor.BLACK);
                                        image.ScaleAbsolute((float)imgwidth, (float)imgheight);
                                        image.SetAbsolutePosition(xPosition, yPosition);
                                        image.RotationDegrees = lobjclsTemplateLabelXmlwork.orientation != "" ? Convert.ToSingle(lobjclsTemplateLabelXmlwork.orientation) : 0;
                                        cb.AddImage(image);
                                    }
                                }
                                catch (Exception ex)
                                {

                                }
                            }


                        }
                        else
                        {

                            // Text elements are drawn inside a text block that BeginText opens and
                            // EndText closes after the loop. The two calls must stay paired around
                            // every ShowTextAligned call in this branch.
                            cb.BeginText();
                            int i;
                            // Text always uses Helvetica-Bold at the element's fontsize.
                            cb.SetFontAndSize(FontFactory.GetFont("Helvetica-Bold").BaseFont, fontsize);
                            //Looping for datasize
                            cb.SetTextMatrix(xPosition, yPosition);
                            // Text is drawn once per LineItem at the same position, so with
                            // several items each one prints on top of the previous one.
                            for (i = 0; i < objdatasource.Count; i++)
                            {
                                PropertyInfo pinfo;
                                pinfo = ObjType.GetProperty(lobjclsTemplateLabelXmlwork.datasourcetext.ToString().Replace(Environment.NewLine, string.Empty).Trim().ToLower());

                                try
                                {
                                    if (lobjclsTemplateLabelXmlwork.datasourcetext.ToString().ToLower() == "static")
                                    {
                                        value = lobjclsTemplateLabelXmlwork.testdata.ToString();
                                    }
                                    else if (lobjclsTemplateLabelXmlwork.datasourcetext.ToString().ToLower() == "routingno")
                                    {
                                        value = lobjclsTemplateLabelXmlwork.testdata.ToString();
                                    }
                                    else if (lobjclsTemplateLabelXmlwork.datasourcetext.ToString().ToLower() == "itemincrement")
                                    {
                                        // Here itemincrement stays an int. quantityonhand, handled
                                        // only in this branch, prints the itemquantity passed in
                                        // rather than a LineItem property.
                                        value = labelincrement;
                                    }

                                    else if (lobjclsTemplateLabelXmlwork.datasourcetext.ToString().ToLower() == "quantityonhand")
                                    {
                                        value = Convert.ToInt32(itemquantity);
                                    }
                                    else
                                    {
                                        // Any other data source is read by reflection, with the
                                        // custom-field fallback in the catch below.
                                        value = pinfo.GetValue((LineItem)objdatasource[i], null);
                                    }
                                }
                                catch (Exception ex)
                                {
                                    // Same fallback as the barcodes: the last LineItem decides
                                    // whether a custom field or an empty string is printed.
                                    value = string.Empty;
                                    string customfieldvalue = string.Empty;

                                    try
                                    {
                                        foreach (LineItem obj in objdatasource)
                                        {
                                            if (obj.CustomItem.ContainsKey(lobjclsTemplateLabelXmlwork.datasourcetext.ToString().Trim().ToUpper()))
                                            {
                                                obj.CustomItem.TryGetValue(lobjclsTemplateLabelXmlwork.datasourcetext.ToString().Trim().ToUpper(), out customfieldvalue);
                                                value = customfieldvalue;
                                            }
                                            else
                                            {
                                                value = string.Empty;
                                            }
                                        }

                                    }
                                    catch (Exception ex1)
                                    {
                                        value = string.Empty;
                                    }
                                }

                                // Numeric salesprice text is shown with two decimals, and
                                // non-numeric text is shown as is. Neither path wraps, whatever
                                // wordwrap says.
                                if (lobjclsTemplateLabelXmlwork.datasourcetext.ToLower() == "salesprice" && value != null)
                                {
                                    if (Double.TryParse(value.ToString(), out pdouble))
                                    {
                                        cb.ShowTextAligned(PdfContentByte.ALIGN_LEFT, Convert.ToDouble(value.ToString()).ToString("N2"), xPosition, yPosition, lobjclsTemplateLabelXmlwork.orientation != "" ? Convert.ToSingle(lobjclsTemplateLabelXmlwork.orientation) : 0);
                                    }
                                    else
                                    {
                                        cb.ShowTextAligned(PdfContentByte.ALIGN_LEFT, value.ToString(), xPosition, yPosition, lobjclsTemplateLabelXmlwork.orientation != "" ? Convert.ToSingle(lobjclsTemplateLabelXmlwork.orientation) : 0);
                                    }

                                }
                                else
                                {
                                    // An empty wordwrap or orientation counts as 0, and the
                                    // orientation may be any angle, fractions included. Any
                                    // positive orientation routes the text through WordWrap even
                                    // when wordwrap is 0.
                                    if (((lobjclsTemplateLabelXmlwork.wordwrap != "" ? Convert.ToInt32(lobjclsTemplateLabelXmlwork.wordwrap) : 0) > 0 || (lobjclsTemplateLabelXmlwork.orientation != "" ? Convert.ToSingle(lobjclsTemplateLabelXmlwork.orientation) : 0) > 0) && value != null)
                                    {
                                            // WordWrap receives the value text, the wordwrap count
                                            // (0 when empty) and fontsize. Its result is split on
                                            // CRLF below, one drawn line per piece, and empty
                                            // pieces still count as lines.
                                            wrappedText = WordWrap(value.ToString(), (lobjclsTemplateLabelXmlwork.wordwrap != "" ? Convert.ToInt32(lobjclsTemplateLabelXmlwork.wordwrap) : 0), fontsize);
                                            string[] someStrings = wrappedText.Split(new[] { "\r\n" }, StringSplitOptions.None);

                                            // 30, 60, 90, 180, 270 and 45 have steps of their
                                            // own, as exact float matches. Any other angle takes
                                            // the steps of 0.
                                            if ((lobjclsTemplateLabelXmlwork.orientation != "" ? Convert.ToSingle(lobjclsTemplateLabelXmlwork.orientation) : 0) == 30)
                                            {
                                                // At 30 degrees, each line moves 5 right and 8 down
                                                // from the one before, so the third line starts at
                                                // xPosition + 10, yPosition - 16.
                                                llxoffset = 0f;
                                                llyoffset = 0f;
                                                foreach (string str in someStrings)
                                                {

                                                      if (!string.IsNullOrWhiteSpace(str))
                                                    {
                                                      
                                                        cb.ShowTextAligned(PdfContentByte.ALIGN_LEFT, str, xPosition + llxoffset, yPosition - llyoffset, lobjclsTemplateLabelXmlwork.orientation != "" ? Convert.ToSingle(lobjclsTemplateLabelXmlwork.orientation) : 0);
                                                    }
                                                    // The offsets grow after every piece, blank or not,
                                                    // so a blank piece still leaves a gap in the layout.
                                                    llxoffset += 5;
                                                    llyoffset += 8;
                                                }
                                            }
                                            else if ((lobjclsTemplateLabelXmlwork.orientation != "" ? Convert.ToSingle(lobjclsTemplateLabelXmlwork.orientation) : 0) == 60)
                                            {
                                                // At 60 degrees, each step is 8 right and 6 down.
                                                llxoffset = 0f;
                                                llyoffset = 0f;
                                                foreach (string str in someStrings)
                                                {

                                                      if (!string.IsNullOrWhiteSpace(str))
                                                    {
                                                       
                                                        cb.ShowTextAligned(PdfContentByte.ALIGN_LEFT, str, xPosition + llxoffset, yPosition - llyoffset, lobjclsTemplateLabelXmlwork.orientation != "" ? Convert.ToSingle(lobjclsTemplateLabelXmlwork.orientation) : 0);
                                                    }
                                                    llxoffset += 8;
                                                    llyoffset += 6;
                                                }
                                            }
                                            else if ((lobjclsTemplateLabelXmlwork.orientation != "" ? Convert.ToSingle(lobjclsTemplateLabelXmlwork.orientation) : 0) == 90)
                                            {
                                                // At 90 degrees the text runs upward, and successive
                                                // lines step 9 to the right with no vertical shift.
                                                llxoffset = 0f;
                                                llyoffset = 0f;
                                                foreach (string str in someStrings)
                                                {
                                                    if (!string.IsNullOrWhiteSpace(str))
                                                    {
                                                        cb.ShowTextAligned(PdfContentByte.ALIGN_LEFT, str, xPosition + llxoffset, yPosition - llyoffset, lobjclsTemplateLabelXmlwork.orientation != "" ? Convert.ToSingle(lobjclsTemplateLabelXmlwork.orientation) : 0);
                                                    }
                                                    llxoffset += 9;
                                                    llyoffset += 0;
                                                }
                                            }
                                            else if ((lobjclsTemplateLabelXmlwork.orientation != "" ? Convert.ToSingle(lobjclsTemplateLabelXmlwork.orientation) : 0) == 180)
                                            {
                                                llxoffset = 0f;
                                                llyoffset = 0f;
                                                // At 180 degrees the pieces are reversed before
                                                // drawing and then stepped 9 down each, so the last
                                                // wrapped piece is drawn at yPosition itself.
                                                Array.Reverse(someStrings);
                                                foreach (string str in someStrings)
                                                {

                                                    if (!string.IsNullOrWhiteSpace(str))
                                                    {

                                                        cb.ShowTextAligned(PdfContentByte.ALIGN_LEFT, str, xPosition + llxoffset, yPosition - llyoffset, lobjclsTemplateLabelXmlwork.orientation != "" ? Convert.ToSingle(lobjclsTemplateLabelXmlwork.orientation) : 0);
                                                    }
                                                    llxoffset += 0;
                                                    llyoffset += 9;
                                                }
                                            }
                                            else if ((lobjclsTemplateLabelXmlwork.orientation != "" ? Convert.ToSingle(lobjclsTemplateLabelXmlwork.orientation) : 0) == 270)
                                            {
                                                // At 270 degrees, lines step 10 to the left, because
                                                // this case subtracts llxoffset from xPosition.
                                                llxoffset = 0f;
                                                llyoffset = 0f;
                                                foreach (string str in someStrings)
                                                {

                                                    if (!string.IsNullOrWhiteSpace(str))
                                                    {
                                                        cb.ShowTextAligned(PdfContentByte.ALIGN_LEFT, str, xPosition - llxoffset, yPosition - llyoffset, lobjclsTemplateLabelXmlwork.orientation != "" ? Convert.ToSingle(lobjclsTemplateLabelXmlwork.orientation) : 0);
                                                    }
                                                    llxoffset += 10;
                                                    llyoffset += 0;
                                                }
                                            }
                                            else if ((lobjclsTemplateLabelXmlwork.orientation != "" ? Convert.ToSingle(lobjclsTemplateLabelXmlwork.orientation) : 0) == 45)
                                            {
                                                // At 45 degrees, each step is 7 right and 7 down.
                                                llxoffset = 0f;
                                                llyoffset = 0f;
                                                foreach (string str in someStrings)
                                                {

                                                    if (!string.IsNullOrWhiteSpace(str))
                                                    {
                                                        cb.ShowTextAligned(PdfContentByte.ALIGN_LEFT, str, xPosition + llxoffset, yPosition - llyoffset, lobjclsTemplateLabelXmlwork.orientation != "" ? Convert.ToSingle(lobjclsTemplateLabelXmlwork.orientation) : 0);
                                                    }
                                                    llxoffset += 7;
                                                    llyoffset += 7;
                                                }
                                            }
                                            else
                                            {
                                                llxoffset = 0f;
                                                llyoffset = 0f;
                                                foreach (string str in someStrings)
                                                {

                                                    if (!string.IsNullOrWhiteSpace(str))
                                                    {
                                                        cb.ShowTextAligned(PdfContentByte.ALIGN_LEFT, str, xPosition + llxoffset, yPosition - llyoffset, lobjclsTemplateLabelXmlwork.orientation != "" ? Convert.ToSingle(lobjclsTemplateLabelXmlwork.orientation) : 0);
                                                    }
                                                    llxoffset += 0;
                                                    llyoffset += 12;
                                                }
                                            }

                                    }
                                    else if (!string.IsNullOrWhiteSpace(lobjclsTemplateLabelXmlwork.linebreak) || ((lobjclsTemplateLabelXmlwork.orientation != "" ? Convert.ToSingle(lobjclsTemplateLabelXmlwork.orientation) : 0) > 0 && value != null))
                                    { 
                                        // All whitespace is stripped from the value before
                                        // LineBreakByChar receives it along with linebreak and
                                        // fontsize, so "AB 12" is passed as "AB12".
                                        // Convert.ToString turns a null value into an empty
                                        // string.
                                        wrappedText = LineBreakByChar(Regex.Replace(Convert.ToString(value), @"\s", ""), Convert.ToString(lobjclsTemplateLabelXmlwork.linebreak), fontsize);
                                        string[] someStrings = wrappedText.Split(new[] { "\r\n" }, StringSplitOptions.None);

                                        // The angle cases use the same steps as the wrapped path
                                        // above for 30, 60, 90, 180, 270 and 45, and 12 down for
                                        // any other angle.
                                        if ((lobjclsTemplateLabelXmlwork.orientation != "" ? Convert.ToSingle(lobjclsTemplateLabelXmlwork.orientation) : 0) == 30)
                                        {
                                            llxoffset = 0f;
                                            llyoffset = 0f;
                                            foreach (string str in someStrings)
                                            {

                                                if (!string.IsNullOrWhiteSpace(str))
                                                {


                                                    cb.ShowTextAligned(PdfContentByte.ALIGN_LEFT, str, xPosition + llxoffset, yPosition - llyoffset, lobjclsTemplateLabelXmlwork.orientation != "" ? Convert.ToSingle(lobjclsTemplateLabelXmlwork.orientation) : 0);
                                                }
                                                llxoffset += 5;
                                                llyoffset += 8;
                                            }
                                        }
                                        else if ((lobjclsTemplateLabelXmlwork.orientation != "" ? Convert.ToSingle(lobjclsTemplateLabelXmlwork.orientation) : 0) == 60)
                                        {
                                            llxoffset = 0f;
                                            llyoffset = 0f;
                                            foreach (string str in someStrings)
                                            {

                                                if (!string.IsNullOrWhiteSpace(str))
                                                {


                                                    cb.ShowTextAligned(PdfContentByte.ALIGN_LEFT, str, xPosition + llxoffset, yPosition - llyoffset, lobjclsTemplateLabelXmlwork.orientation != "" ? Convert.ToSingle(lobjclsTemplateLabelXmlwork.orientation) : 0);
                                                }
                                                llxoffset += 8;
                                                llyoffset += 6;
                                            }
                                        }
                                        else if ((lobjclsTemplateLabelXmlwork.orientation != "" ? Convert.ToSingle(lobjclsTemplateLabelXmlwork.orientation) : 0) == 90)
                                        {
                                            llxoffset = 0f;
                                            llyoffset = 0f;
                                            foreach (string str in someStrings)
                                            {

                                                if (!string.IsNullOrWhiteSpace(str))
                                                {
                                                    cb.ShowTextAligned(PdfContentByte.ALIGN_LEFT, str, xPosition + llxoffset, yPosition - llyoffset, lobjclsTemplateLabelXmlwork.orientation != "" ? Convert.ToSingle(lobjclsTemplateLabelXmlwork.orientation) : 0);
                                                }
                                                llxoffset += 9;
                                                llyoffset += 0;
                                            }
                                        }
                                        else if ((lobjclsTemplateLabelXmlwork.orientation != "" ? Convert.ToSingle(lobjclsTemplateLabelXmlwork.orientation) : 0) == 180)
                                        {
                                            llxoffset = 0f;
                                            llyoffset = 0f;
                                            // Reversing first puts the final piece at yPosition,
                                            // with each earlier piece drawn 9 lower.
                                            Array.Reverse(someStrings);
                                            foreach (string str in someStrings)
                                            {

                                                if (!string.IsNullOrWhiteSpace(str))
                                                {
                                                 
                                                    cb.ShowTextAligned(PdfContentByte.ALIGN_LEFT, str, xPosition + llxoffset, yPosition - llyoffset, lobjclsTemplateLabelXmlwork.orientation != "" ? Convert.ToSingle(lobjclsTemplateLabelXmlwork.orientation) : 0);
                                                }
                                                llxoffset += 0;
                                                llyoffset += 9;
                                            }
                                        }
                                        else if ((lobjclsTemplateLabelXmlwork.orientation != "" ? Convert.ToSingle(lobjclsTemplateLabelXmlwork.orientation) : 0) == 270)
                                        {
                                            llxoffset = 0f;
                                            llyoffset = 0f;
                                            foreach (string str in someStrings)
                                            {

                                                if (!string.IsNullOrWhiteSpace(str))
                                                {
                                                  

                                                    // As in the wrapped path, only the 270 case moves
                                                    // left, by subtracting the offset from xPosition.
                                                    cb.ShowTextAligned(PdfContentByte.ALIGN_LEFT, str, xPosition - llxoffset, yPosition - llyoffset, lobjclsTemplateLabelXmlwork.orientation != "" ? Convert.ToSingle(lobjclsTemplateLabelXmlwork.orientation) : 0);
                                                }
                                                llxoffset += 10;
                                                llyoffset += 0;
                                            }
                                        }
                                        else if ((lobjclsTemplateLabelXmlwork.orientation != "" ? Convert.ToSingle(lobjclsTemplateLabelXmlwork.orientation) : 0) == 45)
                                        {
                                            llxoffset = 0f;
                                            llyoffset = 0f;
                                            foreach (string str in someStrings)
                                            {

                                                if (!string.IsNullOrWhiteSpace(str))
                                                {
                                                 
                                                    cb.ShowTextAligned(PdfContentByte.ALIGN_LEFT, str, xPosition + llxoffset, yPosition - llyoffset, lobjclsTemplateLabelXmlwork.orientation != "" ? Convert.ToSingle(lobjclsTemplateLabelXmlwork.orientation) : 0);
                                                }
                                                llxoffset += 7;
                                                llyoffset += 7;
                                            }
                                        }
                                        else
                                        {
                                            // Default layout: pieces are stacked 12 down with no
                                            // sideways shift.
                                            llxoffset = 0f;
                                            llyoffset = 0f;
                                            foreach (string str in someStrings)
                                            {

                                                if (!string.IsNullOrWhiteSpace(str))
                                                {

                                                 
                                                    cb.ShowTextAligned(PdfContentByte.ALIGN_LEFT, str, xPosition + llxoffset, yPosition - llyoffset, lobjclsTemplateLabelXmlwork.orientation != "" ? Convert.ToSingle(lobjclsTemplateLabelXmlwork.orientation) : 0);
                                                }
                                                llxoffset += 0;
                                                llyoffset += 12;
                                            }
                                        }

                                    }

                                    else if (lobjclsTemplateLabelXmlwork.datasourcetext.ToLower() == "lotno")
                                    {
                                        // lotno and qtyonlabel print the strings passed into the
                                        // method, not value. They are reached only when neither
                                        // wrapping path applied, so such a field with wordwrap or
                                        // linebreak set prints value instead.
                                        cb.ShowTextAligned(PdfContentByte.ALIGN_LEFT, pstrlotno, xPosition, yPosition, lobjclsTemplateLabelXmlwork.orientation != "" ? Convert.ToSingle(lobjclsTemplateLabelXmlwork.orientation) : 0);
                                    }
                                    else if (lobjclsTemplateLabelXmlwork.datasourcetext.ToLower() == "qtyonlabel")
                                    {
                                        cb.ShowTextAligned(PdfContentByte.ALIGN_LEFT, pstrqtyonlable, xPosition, yPosition, lobjclsTemplateLabelXmlwork.orientation != "" ? Convert.ToSingle(lobjclsTemplateLabelXmlwork.orientation) : 0);
                                    }
                                    else
                                    {
                                        // Every other text field prints value on one line at the
                                        // given angle, and a null value prints as an empty string.
                                        cb.ShowTextAligned(PdfContentByte.ALIGN_LEFT, value != null ? value.ToString() : string.Empty, xPosition, yPosition, lobjclsTemplateLabelXmlwork.orientation != "" ? Convert.ToSingle(lobjclsTemplateLabelXmlwork.orientation) : 0);
                                    }

                                }


                            }

                            // Closes the text block opened by BeginText, after all LineItems have
                            // been drawn.
                            cb.EndText();

                        }

                    
                        }

                    // The counter moves on only after every element has been drawn, so all
                    // itemincrement fields on one page show the same number.
                    labelincrement = labelincrement + 1;
                    // Each label number gets its own page in the same document.
                    pdfDoc.NewPage();

                }

            }
            // The document and writer are both closed before the conversion call, so the PDF is
            // complete before its name is passed on.
            pdfDoc.Close();
            writer.Close();

            if (objtemplatedetailslist.Count > 0)
            {
                // Recomputes the same page size as at the start from the same header strings, and
                // passes it with the template name to ConvertPdfToPrintMultipleImageCopies.
                pageWidth = Convert.ToSingle(templateheaderwidth) * pointmultiplier;
                pageHeight = Convert.ToSingle(templateheaderheight) * pointmultiplier;

                ConvertPdfToPrintMultipleImageCopies(Templatename, pageWidth, pageHeight);
            }

            return pstrBarcode;
        }

    }

}
