/*
 * Draws a sales order label as a PDF with one page per copy, then passes the finished PDF on for
 * conversion into print images. On each copy every template element is placed at its own position
 * as an image, a line, a barcode or text. Values come from clsSalesOrder properties by reflection,
 * template test data, the copy number or the arguments, and from lobjDataExtension by upper-cased
 * name when that lookup throws. A failing barcode is only left off, while other errors end the run
 * in the outer catch. Old output for the template is deleted first, and the PDF is closed before
 * conversion.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;

namespace OBLENIA
{
    public partial class clsTemplateLabelXmlwork
    {
        /// <summary>
        /// Generate the print template for Sales Order incrementing the counter
        /// </summary>
        public string PrintTemplateForSalesOrderIncrementCounter(string Templatename, string templateheaderwidth, string templateheaderheight, string TransType, Int32 SalesOrderQuantity, int SoQuantity, List<clsTemplateLabelXmlwork> objtemplatedetailslist, ArrayList objdatasource, string pstrQtyContainerCheck, string pstrdecnumber, string qtypercontianerField, string pstrbarcodevalue, String pstrcarrier, Dictionary<string, string> lobjDataExtension)
        {
            // Writes one PDF page per copy for Templatename and then converts that PDF into print
            // images. The return value carries no result; only the files written show whether the
            // run succeeded. The value 1 / 0.010416 is about 96.006, so dividing a template value
            // by inchesPerPoint comes out almost the same as multiplying it by pointmultiplier: 0.5
            // gives about 48.003 against 48. The starting values of 48 are always overwritten
            // before they are read.
            float pageheight = 48, pagewidth = 48, inchesPerPoint = 0.010416f;
            // Recomputed for each template element before anything is drawn. The values are PDF
            // points measured from the bottom-left corner of the page, because DirectContent works
            // in the PDF coordinate system, so a larger Y moves an element up the label, not down.
            float Xposition;
            float Yposition;
            // FontSize is nullable, but every assignment below gives it a value, so the (float)
            // casts further down never meet null. An empty fontsize gives 0, which removes the
            // human-readable text under most barcodes and gives the text branch a zero font size.
            float? FontSize, imgshrinkwidth = null, imgshrinkheight = null, imgnewwidth = null;
            // Edge length in points for a QR code, set only in the qrcode branch and used there as
            // both width and height. It is declared once for the whole run, so it keeps its last
            // value across elements and copies.
            Int32 pintimgheight = 0;
            // Receives only the output of Double.TryParse. The parsed number itself is never read;
            // the parse only decides whether a sales price is reformatted with two decimals or
            // printed as it stands.
            double number;
            // QR width in template units after 0.25 is added to imgwidth, before the division by
            // inchesPerPoint turns it into points.
            double pintimgwidth = 0d;
            // lstrValue holds the multi-line text built by WordWrap or LineBreakByChar before it
            // is split on CRLF. valuePrint starts empty and only the outer catch changes it, so it
            // ends up as either an empty string or an exception message.
            string lstrValue = String.Empty, valuePrint = String.Empty;
            //font adjustment variable
            float barcodetest_x_counter = 48, barcodetest_y_counter = 48;
            string tiffPath = string.Empty;
            string pdfPath = string.Empty;

            // Both output names depend only on Templatename, so every print with the same template
            // replaces the same files.
            tiffPath = Application.StartupPath + "\\PdfPrintImagesList\\" + Templatename + "\\" + Templatename + ".Tiff";
            pdfPath = Application.StartupPath + "\\ZPLPrint\\" + Templatename + ".pdf";

            // Covers the whole run. Any exception that no inner handler catches skips the rest of
            // the drawing, the closing of the PDF and the conversion, and goes straight to the
            // catch at the end.
            try
            {
                //In order to print for every sales order the file should be deleted first 
                if (File.Exists(pdfPath))
                {
                    // Forcing a collection and waiting for finalizers lets any unreachable object
                    // that still holds a handle on the file release it before the delete. If the
                    // file is still open elsewhere, File.Delete throws and the outer catch ends
                    // the run with nothing printed.
                    GC.Collect();
                    GC.WaitForPendingFinalizers();

                    File.Delete(pdfPath);
                }
                // Deleting the old image first means that, when this delete succeeds and the run
                // then fails before conversion, no image left by an earlier print of the same
                // template is still lying under this name.
                if (File.Exists(tiffPath))
                {
                    GC.Collect();
                    GC.WaitForPendingFinalizers();

                    File.Delete(tiffPath);
                }

                Type type;
                object objObject = null;
                // The instance is only used to get its Type, and every reflection lookup below
                // resolves property names against that type. Each entry of objdatasource is cast
                // to clsSalesOrder, so an entry of another type throws, and that sends the value
                // to the data extension fallback.
                clsSalesOrder itemclass = new clsSalesOrder();

                type = itemclass.GetType();


                // The PDF folder must exist before the FileStream below is created, or the
                // FileStream constructor throws DirectoryNotFoundException. Only this folder is
                // created here; the image folder from tiffPath is not.
                if (!Directory.Exists(Application.StartupPath + "\\ZPLPrint"))
                {
                    Directory.CreateDirectory(Application.StartupPath + "\\ZPLPrint");
                }

                // The header size is multiplied by pointmultiplier to give the page size in PDF points, so a
                // 4 by 6 header makes a 384 by 576 page. A non-numeric header value throws, and
                // the outer catch then ends the run with no output.
                pagewidth = Convert.ToSingle(templateheaderwidth) * pointmultiplier;
                pageheight = Convert.ToSingle(templateheaderheight) * pointmultiplier;

                // All four margins are zero, so template positions are measured from the edge of
                // the page itself and not from an inset content area.
                var document = new iTextSharp.text.Document(new iTextSharp.text.Rectangle(pagewidth, pageheight),
                    0, 0, 0, 0);

                // FileMode.Create makes a new file or truncates an existing one, so the PDF holds
                // only this run's pages. The writer is given the stream and writes every page
                // through it.
                var pdfWriter = iTextSharp.text.pdf.PdfWriter.GetInstance(document,
                    new FileStream(pdfPath, FileMode.Create));

                // The document must be open before anything is drawn. Opening starts the first
                // page at the size chosen above, and every page added later by NewPage keeps the
                // same size.
                document.Open();

                // DirectContent draws at absolute coordinates: nothing flows, wraps or moves
                // aside, so each element needs its own X and Y, and elements that overlap simply
                // draw over each other.
                var pdfContentByte = pdfWriter.DirectContent;

                iTextSharp.text.Rectangle apermenantrectangle = new iTextSharp.text.Rectangle(document.PageSize);
                apermenantrectangle.Left = apermenantrectangle.Left + document.LeftMargin;
                apermenantrectangle.Right = apermenantrectangle.Right - document.RightMargin;
                apermenantrectangle.Top = apermenantrectangle.Top - document.TopMargin;
                apermenantrectangle.Bottom = apermenantrectangle.Bottom + document.BottomMargin;

                // Copies are counted from 1. The counter is what itemincrement prints, so the
                // first page shows 1 and the third page shows 3.
                int copyNumber = 1;
                // With an empty template list no page is drawn here, and the conversion further
                // down is skipped as well.
                if (objtemplatedetailslist.Count > 0)
                {
                    // One page per copy. copyNumber runs from 1 to SalesOrderQuantity
                    // inclusive, and every template element is redrawn on each copy. A zero or
                    // negative quantity draws nothing.
                    while (copyNumber <= SalesOrderQuantity)
                    {
                        // Elements are drawn in list order, so where two elements overlap, the one
                        // later in the list ends up on top.
                        foreach (clsTemplateLabelXmlwork objTemplateLabelsettings in objtemplatedetailslist)
                        {
                            // Template positions are divided by inchesPerPoint rather than
                            // multiplied by pointmultiplier, so x "1.25" lands at about 120.0. Positions
                            // stay within about 0.006% of the page scale.
                            Xposition = Convert.ToSingle(objTemplateLabelsettings.xposition) / inchesPerPoint;
                            Yposition = Convert.ToSingle(objTemplateLabelsettings.yposition) / inchesPerPoint;

                            // An empty fontsize becomes 0. A value that is not numeric throws
                            // outside every inner try, so the outer catch ends the whole run.
                            FontSize = (objTemplateLabelsettings.fontsize != "") ? Convert.ToSingle(objTemplateLabelsettings.fontsize) : 0;

                            // These sizes are converted from template units to points like the
                            // positions: imgheight "0.75" gives about 72.0. They are used only to
                            // scale barcode images, and an empty value gives 0, which makes a
                            // zero-size barcode.
                            imgshrinkheight = (objTemplateLabelsettings.imgheight != "") ? Convert.ToSingle(objTemplateLabelsettings.imgheight) / inchesPerPoint : 0;
                            imgshrinkwidth = (objTemplateLabelsettings.imgwidth != "") ? Convert.ToSingle(objTemplateLabelsettings.imgwidth) / inchesPerPoint : 0;

                            imgnewwidth = (objTemplateLabelsettings.imgnewwidth != "") ? (Convert.ToSingle(objTemplateLabelsettings.imgnewwidth) / inchesPerPoint) : 0;

                            // Types are compared lower-cased and trimmed. Image and line share
                            // this branch. Anything that is not image, line or barcode, including
                            // an unknown type, falls through to the text branch at the end.
                            if (objTemplateLabelsettings.fieldtype.ToLower().Trim() == "image" || objTemplateLabelsettings.fieldtype.ToLower().Trim() == "line")
                            {
                                // A resized image file at resizeimgpath takes priority for both
                                // image and line elements. File.Exists returns false for a null or
                                // empty path, so such elements go on to the stock images below.
                                if (File.Exists(objTemplateLabelsettings.resizeimgpath))
                                {
                                    //passing the image path then place image at the defined X and Y position
                                    iTextSharp.text.Image imagn = iTextSharp.text.Image.GetInstance(objTemplateLabelsettings.resizeimgpath);
                                    // ScaleAbsolute below overrides ScaleToFit, so the image
                                    // always ends up exactly imgwidth by imgheight. Those are
                                    // taken as raw numbers, without the inchesPerPoint
                                    // conversion used for positions.
                                    imagn.ScaleToFit(Convert.ToSingle(objTemplateLabelsettings.imgwidth), Convert.ToSingle(objTemplateLabelsettings.imgheight));
                                    imagn.ScaleAbsolute(Convert.ToSingle(objTemplateLabelsettings.imgwidth), Convert.ToSingle(objTemplateLabelsettings.imgheight));

                                    // The absolute position sets the lower-left corner of the
                                    // image, so a Y of 0 puts the image's bottom edge on the
                                    // bottom edge of the label.
                                    imagn.SetAbsolutePosition(Xposition, Yposition);
                                    // An empty orientation means no rotation. A non-numeric
                                    // orientation throws outside any inner try, so the outer catch
                                    // ends the run.
                                    imagn.RotationDegrees = (objTemplateLabelsettings.orientation != "") ? Convert.ToSingle(objTemplateLabelsettings.orientation) : 0f;
                                    pdfContentByte.AddImage(imagn);
                                }
                                else if (objTemplateLabelsettings.fieldtype.ToLower().Trim() == "line")
                                {
                                    // A line with no resized image is drawn as the stock bar.jpg
                                    // from the Images folder, stretched to exactly imgwidth by
                                    // imgheight, so a small height gives a thin bar. A missing
                                    // bar.jpg makes GetInstance throw, and the outer catch ends
                                    // the run.
                                    iTextSharp.text.Image image2 = iTextSharp.text.Image.GetInstance(Application.StartupPath + "\\Images\\bar.jpg");
                                    image2.ScaleToFit(Convert.ToSingle(objTemplateLabelsettings.imgwidth), Convert.ToSingle(objTemplateLabelsettings.imgheight));
                                    image2.ScaleAbsolute(Convert.ToSingle(objTemplateLabelsettings.imgwidth), Convert.ToSingle(objTemplateLabelsettings.imgheight));

                                    image2.SetAbsolutePosition(Xposition, Yposition);
                                    image2.RotationDegrees = (objTemplateLabelsettings.orientation != "") ? Convert.ToSingle(objTemplateLabelsettings.orientation) : 0f;
                                    pdfContentByte.AddImage(image2);
                                }
                                else
                                {
                                    // An image element whose file is missing prints the
                                    // default.png placeholder at the same size and position, so
                                    // the label still shows where the image belongs. A missing
                                    // placeholder file ends the run as well.
                                    iTextSharp.text.Image image3 = iTextSharp.text.Image.GetInstance(Application.StartupPath + "\\Images\\default.png");
                                    image3.ScaleToFit(Convert.ToSingle(objTemplateLabelsettings.imgwidth), Convert.ToSingle(objTemplateLabelsettings.imgheight));
                                    image3.ScaleAbsolute(Convert.ToSingle(objTemplateLabelsettings.imgwidth), Convert.ToSingle(objTemplateLabelsettings.imgheight));

                                    image3.SetAbsolutePosition(Xposition, Yposition);

                                    image3.RotationDegrees = (objTemplateLabelsettings.orientation != "") ? Convert.ToSingle(objTemplateLabelsettings.orientation) : 0f;
                                    pdfContentByte.AddImage(image3);
                                }
                            }
                            else if (objTemplateLabelsettings.fieldtype.ToLower().Trim() == "barcode")
                            {
                                // The barcode types are code128, gs1, qrcode, upc-a, code39 and
                                // barcodeinter25, compared lower-cased but not trimmed. A null
                                // barcodetype throws here and ends the run; any other unknown
                                // value draws nothing for this element.
                                if (objTemplateLabelsettings.barcodetype.ToString().ToLower() == "code128")
                                {
                                    // A new barcode object is made for each element on each copy,
                                    // so no code from an earlier copy or element carries over into
                                    // this one.
                                    iTextSharp.text.pdf.Barcode128 code128 = new iTextSharp.text.pdf.Barcode128();
                                    code128.TextAlignment = iTextSharp.text.Element.ALIGN_CENTER;

                                    //update the code128 variable from the available data source
                                    for (int counter = 0; counter < objdatasource.Count; counter++)
                                    {
                                        // GetProperty looks for a public property with exactly
                                        // this name, case-sensitive, after line breaks and spaces
                                        // are trimmed. When none exists it returns null, and only
                                        // the final else below calls GetValue on it, which then
                                        // throws into the catch.
                                        PropertyInfo property = type.GetProperty(objTemplateLabelsettings.datasourcetext.ToString().Replace(Environment.NewLine, string.Empty).Trim());

                                        try
                                        {
                                            // The special names are compared lower-cased but
                                            // untrimmed, so " static" with a leading space is
                                            // treated as a property name and falls through to the
                                            // lookup.
                                            if (objTemplateLabelsettings.datasourcetext.ToString().ToLower() == "static")
                                            {
                                                objObject = objTemplateLabelsettings.testdata.ToString();
                                            }
                                            else if (objTemplateLabelsettings.datasourcetext.ToString().ToLower() == "routingno")
                                            {
                                                objObject = objTemplateLabelsettings.testdata.ToString();
                                            }
                                            else if (objTemplateLabelsettings.datasourcetext.ToString().ToLower() == "itemincrement")
                                            {
                                                // Gives the copy number as text, so copy 2 of 5
                                                // encodes "2".
                                                objObject = copyNumber.ToString();
                                            }
                                            else
                                            {
                                                // The value is read from the record at the current
                                                // index. A record that is not a clsSalesOrder, or a
                                                // name with no matching property, throws and the
                                                // value is taken from the catch below.
                                                objObject = property.GetValue((clsSalesOrder)objdatasource[counter], null);
                                            }

                                        }
                                        catch (Exception)
                                        {
                                            // The fallback tries the upper-cased, trimmed
                                            // datasourcetext first and then the datasource name,
                                            // so datasourcetext " lotno " is looked up as "LOTNO".
                                            // When neither key exists, or a null name makes Trim
                                            // throw, the value stays empty and nothing is drawn.
                                            objObject = string.Empty;
                                            try
                                            {
                                                string lstrdata = string.Empty;
                                                if (lobjDataExtension.ContainsKey(objTemplateLabelsettings.datasourcetext.Trim().ToUpper()))
                                                {
                                                    lobjDataExtension.TryGetValue(objTemplateLabelsettings.datasourcetext.Trim().ToUpper(), out lstrdata);
                                                    objObject = lstrdata;
                                                }
                                                else if (lobjDataExtension.ContainsKey(objTemplateLabelsettings.datasource.Trim().ToUpper()))
                                                {
                                                    lobjDataExtension.TryGetValue(objTemplateLabelsettings.datasource.Trim().ToUpper(), out lstrdata);
                                                    objObject = lstrdata;
                                                }
                                                else
                                                {
                                                    objObject = string.Empty;
                                                }
                                            }
                                            catch (Exception)
                                            {
                                                objObject = string.Empty;
                                            }
                                        }
                                        // Only salesprice gets number formatting. "1234.5" becomes
                                        // "1,234.50" under an en-US culture, because N2 uses the
                                        // current culture with two decimals and group separators.
                                        // A value that does not parse is used as plain text.
                                        if (objTemplateLabelsettings.datasourcetext.ToLower().Trim() == "salesprice" && objObject != null)
                                        {
                                            if (Double.TryParse(Convert.ToString(objObject), out number))
                                            {
                                                code128.Code = Convert.ToDouble(objObject.ToString()).ToString("N2");
                                            }
                                            else { code128.Code = objObject != null ? Convert.ToString(objObject) : string.Empty; }
                                        }
                                        else
                                        {
                                            // A null value becomes an empty string, which the
                                            // check further down treats as nothing to draw.
                                            code128.Code = objObject != null ? Convert.ToString(objObject) : string.Empty;
                                        }
                                    }

                                    // These settings are applied after the loop, so they act on
                                    // whatever Code the last record left.
                                    code128.StartStopText = false;
                                    code128.CodeType = iTextSharp.text.pdf.Barcode.EAN13;
                                    code128.ChecksumText = true;
                                    code128.GenerateChecksum = true;
                                    code128.Extended = true;
                                    // Any exception while building or placing the barcode, such as
                                    // characters the symbology cannot encode, is swallowed. The
                                    // element is simply missing from this copy, and the rest of
                                    // the label and later copies still print.
                                    try
                                    {
                                        if (code128.Code != null && code128.Code != string.Empty)
                                        {
                                            // A zero font size sets Font to null, which draws the
                                            // bars with no human-readable text under them. Any
                                            // other size prints the text in Helvetica at that
                                            // size.
                                            if (FontSize == 0)
                                            {
                                                code128.Font = null;
                                            }
                                            else
                                            {
                                                // Helvetica with the Cp1252 encoding is one of the
                                                // PDF base fonts, and the false argument leaves it
                                                // unembedded.
                                                code128.Font = iTextSharp.text.pdf.BaseFont.CreateFont("Helvetica", "Cp1252", false);
                                                code128.Size = (float)FontSize;
                                                // Size and Baseline both take the font size, so the
                                                // gap between the bars and the text grows with the
                                                // text size: a size of 8 gives a baseline of 8.
                                                code128.Baseline = (float)FontSize;
                                            }
                                            // The bars and the text are both drawn in black and
                                            // rendered into a single image tied to this page's
                                            // content.
                                            iTextSharp.text.Image cImg = code128.CreateImageWithBarcode(pdfContentByte, iTextSharp.text.BaseColor.BLACK, iTextSharp.text.BaseColor.BLACK);

                                            // The image is stretched to exactly the converted
                                            // imgwidth by imgheight, whatever its natural size: 2
                                            // by 0.75 in the template gives about 192 by 72
                                            // points.
                                            cImg.ScaleAbsolute((float)imgshrinkwidth, (float)imgshrinkheight);
                                            cImg.SetAbsolutePosition(Xposition, Yposition);
                                            cImg.RotationDegrees = (objTemplateLabelsettings.orientation != "") ? Convert.ToSingle(objTemplateLabelsettings.orientation) : 0f;
                                            pdfContentByte.AddImage(cImg);
                                        }
                                    }
                                    catch (Exception) { }
                                }
                                else if (objTemplateLabelsettings.barcodetype.ToString().ToLower() == "gs1")
                                {
                                    // The UCC form of Code 128 is set before the loop and not
                                    // changed afterwards, so it is the type this barcode is drawn
                                    // with.
                                    iTextSharp.text.pdf.Barcode128 code128 = new iTextSharp.text.pdf.Barcode128();
                                    code128.CodeType = iTextSharp.text.pdf.Barcode.CODE128_UCC;
                                    code128.TextAlignment = iTextSharp.text.Element.ALIGN_CENTER;

                                    //update the code128 variable from the available data source
                                    for (int counter = 0; counter < objdatasource.Count; counter++)
                                    {
                                        PropertyInfo property = type.GetProperty(objTemplateLabelsettings.datasourcetext.ToString().Replace(Environment.NewLine, string.Empty).Trim());

                                        try
                                        {
                                            // For static data this branch builds a new value: the
                                            // configured label increment is appended as text to
                                            // testdata, then a check digit is added.
                                            if (objTemplateLabelsettings.datasourcetext.ToString().ToLower() == "static")
                                            {
                                                var lastDigit = objTemplateLabelsettings.testdata.Substring(objTemplateLabelsettings.testdata.Length - 1);
                                                lastDigit.Remove(lastDigit.Length - 1);
                                                // The increment is joined with + onto a string, so
                                                // it is appended, not added: testdata "0001" and an
                                                // increment of "5" give "00015".
                                                var labelIncrement = lobjSageConfiguration.GetLabelConfigSettings("labelincrement");
                                                var incremented = objTemplateLabelsettings.testdata.ToString() + labelIncrement;
                                                // The digits are read from the right. The rightmost
                                                // one and every second one after it are weighted 3,
                                                // the rest 1. The check digit brings the sum up to
                                                // the next multiple of 10: "1234" gives 4×3 + 3 +
                                                // 2×3 + 1 = 22, so the check digit is 8.
                                                var reversed = incremented.Reverse().ToArray();
                                                int sum = Enumerable.Range(0, reversed.Count()).Sum((k) => (int)Char.GetNumericValue(reversed[k]) * ((k % 2 == 0) ? 3 : 1));
                                                int checkDigit = (10 - (sum % 10)) % 10;
                                                // With the example above the encoded value is
                                                // "12348". A character that is not a digit counts as
                                                // -1, because Char.GetNumericValue returns -1 for
                                                // it.
                                                objObject = incremented + checkDigit.ToString();
                                            }
                                            else if (objTemplateLabelsettings.datasourcetext.ToString().ToLower() == "routingno")
                                            {
                                                objObject = objTemplateLabelsettings.testdata.ToString();
                                            }
                                            else if (objTemplateLabelsettings.datasourcetext.ToString().ToLower() == "itemincrement")
                                            {
                                                // As in the other branches, itemincrement encodes
                                                // the current copy number.
                                                objObject = copyNumber.ToString();
                                            }
                                            else
                                            {
                                                objObject = property.GetValue((clsSalesOrder)objdatasource[counter], null);
                                            }

                                        }
                                        catch (Exception)
                                        {
                                            // The fallback is the same as in the code128 branch:
                                            // datasourcetext first, then datasource, both
                                            // upper-cased, and empty when neither key exists.
                                            objObject = string.Empty;
                                            try
                                            {
                                                string lstrdata = string.Empty;
                                                if (lobjDataExtension.ContainsKey(objTemplateLabelsettings.datasourcetext.Trim().ToUpper()))
                                                {
                                                    lobjDataExtension.TryGetValue(objTemplateLabelsettings.datasourcetext.Trim().ToUpper(), out lstrdata);
                                                    objObject = lstrdata;
                                                }
                                                else if (lobjDataExtension.ContainsKey(objTemplateLabelsettings.datasource.Trim().ToUpper()))
                                                {
                                                    lobjDataExtension.TryGetValue(objTemplateLabelsettings.datasource.Trim().ToUpper(), out lstrdata);
                                                    objObject = lstrdata;
                                                }
                                                else
                                                {
                                                    objObject = string.Empty;
                                                }
                                            }
                                            catch (Exception)
                                            {
                                                objObject = string.Empty;
                                            }
                                        }
                                        // Sales prices again get two decimals with group
                                        // separators, so a GS1 value built from a price carries a
                                        // comma once it passes a thousand.
                                        if (objTemplateLabelsettings.datasourcetext.ToLower().Trim() == "salesprice" && objObject != null)
                                        {
                                            if (Double.TryParse(Convert.ToString(objObject), out number))
                                            {
                                                code128.Code = Convert.ToDouble(objObject.ToString()).ToString("N2");
                                            }
                                            else { code128.Code = objObject != null ? Convert.ToString(objObject) : string.Empty; }
                                        }
                                        else
                                        {
                                            code128.Code = objObject != null ? Convert.ToString(objObject) : string.Empty;
                                        }
                                    }

                                    // Unlike the code128 branch, no CodeType is set after the
                                    // loop, so the UCC type chosen at creation stays in force.
                                    code128.StartStopText = false;
                                    code128.ChecksumText = true;
                                    code128.GenerateChecksum = true;
                                    code128.Extended = true;
                                    try
                                    {
                                        // An empty value skips the barcode, and any error while
                                        // drawing it is swallowed, just as for code128.
                                        if (code128.Code != null && code128.Code != string.Empty)
                                        {
                                            if (FontSize == 0)
                                            {
                                                code128.Font = null;
                                            }
                                            else
                                            {
                                                code128.Font = iTextSharp.text.pdf.BaseFont.CreateFont("Helvetica", "Cp1252", false);
                                                code128.Size = (float)FontSize;
                                                code128.Baseline = (float)FontSize;
                                            }
                                            iTextSharp.text.Image cImg = code128.CreateImageWithBarcode(pdfContentByte, iTextSharp.text.BaseColor.BLACK, iTextSharp.text.BaseColor.BLACK);
                                            // The QR code is the only barcode that does not use
                                            // this scaling; the other barcodes here are stretched
                                            // to the converted imgwidth and imgheight.
                                            cImg.ScaleAbsolute((float)imgshrinkwidth, (float)imgshrinkheight);

                                            cImg.SetAbsolutePosition(Xposition, Yposition);
                                            cImg.RotationDegrees = (objTemplateLabelsettings.orientation != "") ? Convert.ToSingle(objTemplateLabelsettings.orientation) : 0f;
                                            pdfContentByte.AddImage(cImg);
                                        }
                                    }
                                    catch (Exception) { }
                                }
                                else if (objTemplateLabelsettings.barcodetype.ToString().ToLower() == "qrcode")
                                {
                                    // The builder is created once per element and never cleared
                                    // between records, so values from every record pile up in it,
                                    // joined by the separator.
                                    string qrvalue = string.Empty;
                                    var qrTexts = new System.Text.StringBuilder();

                                    for (int counter = 0; counter < objdatasource.Count; counter++)
                                    {
                                        // Without a delimiter no value is gathered, qrvalue stays
                                        // empty and nothing is drawn for this element.
                                        if (objTemplateLabelsettings.delimiter != null)
                                        {
                                            // Only the first character of the delimiter is used,
                                            // so "|;" splits on '|'. An empty delimiter makes this
                                            // index throw outside any inner try, and the outer
                                            // catch ends the whole run.
                                            char separatorChar = objTemplateLabelsettings.delimiter.ToCharArray()[0];

                                            // The datasource holds several field names joined by
                                            // the separator, for example "ItemNo|LotNo". Each name
                                            // is resolved on its own, and the values are joined
                                            // again with the same separator.
                                            foreach (string qrsplit in objTemplateLabelsettings.datasource.Split(separatorChar).ToList())
                                            {
                                                // Each part is trimmed and stripped of line breaks
                                                // before the property lookup, so spaces around the
                                                // separator are allowed.
                                                PropertyInfo property = type.GetProperty(qrsplit.ToString().Replace(Environment.NewLine, string.Empty).Trim());

                                                try
                                                {
                                                    // The special names are compared lower-cased and
                                                    // untrimmed, so a part with a space next to the
                                                    // separator is not seen as special and goes to the
                                                    // property lookup instead.
                                                    if (qrsplit.ToString().ToLower() == "static")
                                                    {
                                                        objObject = objTemplateLabelsettings.testdata.ToString();
                                                    }
                                                    else if (qrsplit.ToString().ToLower() == "routingno")
                                                    {
                                                        objObject = objTemplateLabelsettings.testdata.ToString();
                                                    }
                                                    else if (qrsplit.ToString().ToLower() == "timestamp")
                                                    {
                                                        // The timestamp is twelve digits of local time: two
                                                        // each for year, month, day, hour, minute and
                                                        // second. Each page can therefore get a different
                                                        // value.
                                                        objObject = DateTime.Now.ToString("yyMMddHHmmss");
                                                    }
                                                    else if (qrsplit.ToString().ToLower() == "itemincrement")
                                                    {
                                                        objObject = copyNumber.ToString();
                                                    }
                                                    else
                                                    {
                                                        // The property value of the current record. A
                                                        // failing lookup goes to the catch below, which
                                                        // checks only the data extension under this part's
                                                        // own name.
                                                        objObject = property.GetValue((clsSalesOrder)objdatasource[counter], null);
                                                    }

                                                    // Empty values are skipped, so no empty slots appear
                                                    // between separators. A property of any type is
                                                    // appended as its text.
                                                    if (!string.IsNullOrEmpty(Convert.ToString(objObject)))
                                                    {
                                                        qrTexts.Append(objObject);
                                                        qrTexts.Append(separatorChar);
                                                    }
                                                }
                                                catch (Exception)
                                                {
                                                    // Unlike the single-value branches, the fallback
                                                    // here tries only the part's own upper-cased name,
                                                    // not datasource. A missing key adds nothing, so the
                                                    // value of that part is simply left out of the QR
                                                    // text.
                                                    try
                                                    {
                                                        string lstrdata = string.Empty;
                                                        if (lobjDataExtension.ContainsKey(qrsplit.ToString().Trim().ToUpper()))
                                                        {
                                                            lobjDataExtension.TryGetValue(qrsplit.ToString().Trim().ToUpper(), out lstrdata);
                                                            objObject = lstrdata;

                                                            if (!string.IsNullOrEmpty(Convert.ToString(objObject)))
                                                            {
                                                                qrTexts.Append(objObject);
                                                                qrTexts.Append(separatorChar);
                                                            }
                                                        }
                                                    }
                                                    catch (Exception)
                                                    {
                                                        objObject = string.Empty;
                                                    }
                                                }
                                            }

                                            // The trailing separator is removed: "A1|B2|" becomes
                                            // "A1|B2". The value is rebuilt after each record, so
                                            // after the last record it holds the values of all
                                            // records in one string.
                                            qrvalue = qrTexts.Length > 0 ? qrTexts.ToString().Remove(qrTexts.Length - 1, 1) : string.Empty;
                                        }
                                    }

                                    try
                                    {
                                        // A value that is empty or only whitespace draws nothing,
                                        // which also covers the case of no records.
                                        if (!string.IsNullOrWhiteSpace(qrvalue))
                                        {
                                            // The size comes from the first element in the whole
                                            // list whose trimmed barcodetype is qrcode. When a
                                            // template holds more than one QR code, every one of
                                            // them gets that first element's size.
                                            foreach (clsTemplateLabelXmlwork objtemplateLabelSettings in objtemplatedetailslist)
                                            {
                                                if (objtemplateLabelSettings.barcodetype != null)
                                                {
                                                    if (objtemplateLabelSettings.barcodetype.ToLower().Trim() == "qrcode")
                                                    {
                                                        // An empty imgwidth throws here, before the empty
                                                        // check on the next line is ever reached. The try
                                                        // around this block swallows the error, so the QR
                                                        // code is left off.
                                                        pintimgwidth = Convert.ToDouble(objtemplateLabelSettings.imgwidth) + 0.25;
                                                        // Example: imgwidth "1" gives 1.25 / 0.010416 ≈
                                                        // 120.01, which rounds to 120 points.
                                                        pintimgheight = (int)Math.Round(Convert.ToDecimal((objtemplateLabelSettings.imgwidth != "") ? pintimgwidth / (inchesPerPoint) : 0));
                                                        break;
                                                    }
                                                }
                                            }

                                            // The same value is requested for width and height, so
                                            // the code is square. No hints are passed, so the
                                            // generator's defaults apply.
                                            iTextSharp.text.Image img =
                                                (new iTextSharp.text.pdf.BarcodeQRCode(qrvalue, pintimgheight, pintimgheight, null)).GetImage();

                                            img.SetAbsolutePosition(Xposition, Yposition);
                                            img.RotationDegrees = (objTemplateLabelsettings.orientation != "") ? Convert.ToSingle(objTemplateLabelsettings.orientation) : 0f;
                                            pdfContentByte.AddImage(img);
                                        }
                                    }
                                    catch (Exception) { }
                                }
                                else if (objTemplateLabelsettings.barcodetype.ToString().ToLower() == "upc-a")
                                {
                                    // UPC-A is drawn with the EAN barcode class. Its type is set
                                    // only after the loop, just before drawing.
                                    iTextSharp.text.pdf.BarcodeEAN codeEAN = new iTextSharp.text.pdf.BarcodeEAN();
                                    codeEAN.TextAlignment = iTextSharp.text.Element.ALIGN_CENTER;

                                    for (int counter = 0; counter < objdatasource.Count; counter++)
                                    {
                                        PropertyInfo property = type.GetProperty(objTemplateLabelsettings.datasourcetext.ToString().Replace(Environment.NewLine, string.Empty).Trim());
                                        try
                                        {
                                            if (objTemplateLabelsettings.datasourcetext.ToString().ToLower() == "static")
                                            {
                                                objObject = objTemplateLabelsettings.testdata.ToString();
                                            }
                                            else if (objTemplateLabelsettings.datasourcetext.ToString().ToLower() == "routingno")
                                            {
                                                objObject = objTemplateLabelsettings.testdata.ToString();
                                            }
                                            else if (objTemplateLabelsettings.datasourcetext.ToString().ToLower() == "itemincrement")
                                            {
                                                objObject = copyNumber.ToString();
                                            }
                                            else
                                            {
                                                objObject = property.GetValue((clsSalesOrder)objdatasource[counter], null);
                                            }
                                        }
                                        catch (Exception)
                                        {
                                            objObject = string.Empty;
                                            try
                                            {
                                                string lstrdata = string.Empty;
                                                if (lobjDataExtension.ContainsKey(objTemplateLabelsettings.datasourcetext.Trim().ToUpper()))
                                                {
                                                    lobjDataExtension.TryGetValue(objTemplateLabelsettings.datasourcetext.Trim().ToUpper(), out lstrdata);
                                                    objObject = lstrdata;
                                                }
                                                else if (lobjDataExtension.ContainsKey(objTemplateLabelsettings.datasource.Trim().ToUpper()))
                                                {
                                                    lobjDataExtension.TryGetValue(objTemplateLabelsettings.datasource.Trim().ToUpper(), out lstrdata);
                                                    objObject = lstrdata;
                                                }
                                                else
                                                {
                                                    objObject = string.Empty;
                                                }
                                            }
                                            catch (Exception)
                                            {
                                                objObject = string.Empty;
                                            }
                                        }

                                        // Only values that pass ValidateChecksumDigit are used. A
                                        // record that fails leaves Code as it was: null when no
                                        // earlier record passed, so nothing is drawn, or the last
                                        // value that did pass.
                                        if (ValidateChecksumDigit(Convert.ToString(objObject)))
                                        {
                                            if (objTemplateLabelsettings.datasourcetext.ToLower().Trim() == "salesprice")
                                            {
                                                if (Double.TryParse(objTemplateLabelsettings.testdata.Trim(), out number))
                                                {
                                                    codeEAN.Code = Convert.ToDouble(objObject.ToString()).ToString("N2");
                                                }
                                                else { codeEAN.Code = objObject != null ? objObject.ToString() : string.Empty; }
                                            }
                                            else
                                            {
                                                codeEAN.Code = objObject != null ? objObject.ToString() : string.Empty;
                                            }
                                        }
                                    }

                                    codeEAN.StartStopText = false;
                                    // The UPCA type is set after the loop, so Code must already be
                                    // in a form that this type accepts; otherwise the swallowed
                                    // exception below leaves the barcode off.
                                    codeEAN.CodeType = iTextSharp.text.pdf.Barcode.UPCA;
                                    codeEAN.Extended = true;
                                    try
                                    {
                                        if (codeEAN.Code != null && codeEAN.Code != string.Empty)
                                        {
                                            // The font and size are set on the page content, not
                                            // on the barcode object, so the barcode's own Font,
                                            // Size and Baseline stay as the library sets them.
                                            // FontSize 0 is passed here unchanged.
                                            iTextSharp.text.pdf.BaseFont font = iTextSharp.text.pdf.BaseFont.CreateFont("Helvetica", "Cp1252", false);
                                            pdfContentByte.SetFontAndSize(font, (float)FontSize);
                                            iTextSharp.text.Image cImg = codeEAN.CreateImageWithBarcode(pdfContentByte, iTextSharp.text.BaseColor.BLACK, iTextSharp.text.BaseColor.BLACK);

                                            // Stretched to the converted imgwidth by imgheight,
                                            // like the other linear barcodes.
                                            cImg.ScaleAbsolute((float)imgshrinkwidth, (float)imgshrinkheight);
                                            cImg.SetAbsolutePosition(Xposition, Yposition);

                                            cImg.RotationDegrees = (objTemplateLabelsettings.orientation != "") ? Convert.ToSingle(objTemplateLabelsettings.orientation) : 0f;
                                            pdfContentByte.AddImage(cImg);
                                        }
                                    }
                                    catch (Exception) { }
                                }
                                else if (objTemplateLabelsettings.barcodetype.ToString().ToLower() == "code39")
                                {
                                    // Code 39 is built the same way as code128: a lookup per
                                    // record, the last one wins, and drawing happens only when a
                                    // value is left.
                                    iTextSharp.text.pdf.Barcode39 code39 = new iTextSharp.text.pdf.Barcode39();
                                    code39.TextAlignment = iTextSharp.text.Element.ALIGN_CENTER;

                                    for (int counter = 0; counter < objdatasource.Count; counter++)
                                    {
                                        PropertyInfo property = type.GetProperty(objTemplateLabelsettings.datasourcetext.ToString().Replace(Environment.NewLine, string.Empty).Trim());
                                        try
                                        {
                                            if (objTemplateLabelsettings.datasourcetext.ToString().ToLower() == "static")
                                            {
                                                objObject = objTemplateLabelsettings.testdata.ToString(); ;
                                            }
                                            else if (objTemplateLabelsettings.datasourcetext.ToString().ToLower() == "routingno")
                                            {
                                                objObject = objTemplateLabelsettings.testdata.ToString(); ;
                                            }
                                            else if (objTemplateLabelsettings.datasourcetext.ToString().ToLower() == "itemincrement")
                                            {
                                                objObject = copyNumber.ToString();
                                            }
                                            else
                                            {
                                                objObject = property.GetValue((clsSalesOrder)objdatasource[counter], null);
                                            }

                                        }
                                        catch (Exception)
                                        {
                                            objObject = string.Empty;
                                            try
                                            {
                                                string lstrdata = string.Empty;
                                                if (lobjDataExtension.ContainsKey(objTemplateLabelsettings.datasourcetext.Trim().ToUpper()))
                                                {
                                                    lobjDataExtension.TryGetValue(objTemplateLabelsettings.datasourcetext.Trim().ToUpper(), out lstrdata);
                                                    objObject = lstrdata;
                                                }
                                                else if (lobjDataExtension.ContainsKey(objTemplateLabelsettings.datasource.Trim().ToUpper()))
                                                {
                                                    lobjDataExtension.TryGetValue(objTemplateLabelsettings.datasource.Trim().ToUpper(), out lstrdata);
                                                    objObject = lstrdata;
                                                }
                                                else
                                                {
                                                    objObject = string.Empty;
                                                }
                                            }
                                            catch (Exception)
                                            {
                                                objObject = string.Empty;
                                            }
                                        }

                                        // Here salesprice is compared untrimmed, so a
                                        // datasourcetext of " salesprice " is encoded as plain
                                        // text without the two-decimal format.
                                        if (objTemplateLabelsettings.datasourcetext.ToLower() == "salesprice" && objObject != null)
                                        {
                                            if (Double.TryParse(Convert.ToString(objObject), out number))
                                            {
                                                code39.Code = Convert.ToDouble(objObject.ToString()).ToString("N2");
                                            }
                                            else { code39.Code = objObject != null ? Convert.ToString(objObject) : string.Empty; }
                                        }
                                        else
                                        {
                                            code39.Code = objObject != null ? Convert.ToString(objObject) : string.Empty;
                                        }
                                    }
                                    // StartStopText false keeps the start and stop characters out
                                    // of the printed text under the bars.
                                    code39.StartStopText = false;
                                    // Extended turns on full-ASCII Code 39, so lower-case letters
                                    // and punctuation can be encoded as character pairs.
                                    code39.Extended = true;
                                    try
                                    {
                                        // Empty values skip the barcode, a zero font size prints
                                        // it without text, and drawing errors are swallowed, as in
                                        // code128.
                                        if (code39.Code != null && code39.Code != string.Empty)
                                        {
                                            if (FontSize == 0)
                                            {
                                                code39.Font = null;
                                            }
                                            else
                                            {
                                                code39.Font = iTextSharp.text.pdf.BaseFont.CreateFont("Helvetica", "Cp1252", false);
                                                code39.Size = (float)FontSize;
                                                code39.Baseline = (float)FontSize;
                                            }
                                            iTextSharp.text.Image cImg = code39.CreateImageWithBarcode(pdfContentByte, iTextSharp.text.BaseColor.BLACK, iTextSharp.text.BaseColor.BLACK);

                                            cImg.ScaleAbsolute((float)imgshrinkwidth, (float)imgshrinkheight);
                                            cImg.SetAbsolutePosition(Xposition, Yposition);
                                            cImg.RotationDegrees = (objTemplateLabelsettings.orientation != "") ? Convert.ToSingle(objTemplateLabelsettings.orientation) : 0f;
                                            pdfContentByte.AddImage(cImg);
                                        }
                                    }
                                    catch (Exception) { }
                                }
                                else if (objTemplateLabelsettings.barcodetype.ToString().ToLower() == "barcodeinter25")
                                {
                                    // Interleaved 2 of 5 encodes digits only. The value is checked
                                    // by ValidateBarCodeInterChecksumDigit before it reaches the
                                    // barcode.
                                    iTextSharp.text.pdf.BarcodeInter25 code25inter = new iTextSharp.text.pdf.BarcodeInter25();
                                    code25inter.TextAlignment = iTextSharp.text.Element.ALIGN_CENTER;

                                    for (int counter = 0; counter < objdatasource.Count; counter++)
                                    {
                                        PropertyInfo property = type.GetProperty(objTemplateLabelsettings.datasourcetext.ToString().Replace(Environment.NewLine, string.Empty).Trim());

                                        try
                                        {
                                            if (objTemplateLabelsettings.datasourcetext.ToString().ToLower() == "static")
                                            {
                                                objObject = objTemplateLabelsettings.testdata.ToString();
                                            }
                                            else if (objTemplateLabelsettings.datasourcetext.ToString().ToLower() == "routingno")
                                            {
                                                // The first three characters of testdata become a
                                                // prefix. A testdata shorter than three characters
                                                // makes Substring throw, and the value then comes
                                                // from the data extension fallback.
                                                var prefix = objTemplateLabelsettings.testdata.ToString().Substring(0, 3);
                                                // Reads the property named by datasourcetext from
                                                // the record. A missing property or a null value
                                                // throws, which also sends the value to the
                                                // fallback.
                                                var lstrbankrouting = property.GetValue((clsSalesOrder)objdatasource[counter], null).ToString();
                                                var lstrfinalbankroutingno = prefix + lstrbankrouting;
                                                // Everything but digits is removed: prefix "001" and
                                                // routing "23-4" give "001234".
                                                string lstrvalidatevalues = System.Text.RegularExpressions.Regex.Replace(Convert.ToString(lstrfinalbankroutingno), "[^0-9]", "");

                                                // The same weighting as in the gs1 branch: "001234"
                                                // read from the right gives 4×3 + 3 + 2×3 + 1 + 0 +
                                                // 0 = 22, so the check digit is 8 and the value
                                                // becomes "0012348".
                                                var reversed = lstrvalidatevalues.Reverse().ToArray();
                                                int sum = Enumerable.Range(0, reversed.Count()).Sum((k) => (int)Char.GetNumericValue(reversed[k]) * ((k % 2 == 0) ? 3 : 1));
                                                int checkDigit = (10 - (sum % 10)) % 10;
                                                objObject = lstrvalidatevalues + checkDigit.ToString();
                                            }
                                            else
                                            {
                                                objObject = property.GetValue((clsSalesOrder)objdatasource[counter], null);
                                            }
                                        }
                                        catch (Exception)
                                        {
                                            objObject = string.Empty;
                                            try
                                            {
                                                string lstrdata = string.Empty;
                                                if (lobjDataExtension.ContainsKey(objTemplateLabelsettings.datasourcetext.Trim().ToUpper()))
                                                {
                                                    lobjDataExtension.TryGetValue(objTemplateLabelsettings.datasourcetext.Trim().ToUpper(), out lstrdata);
                                                    objObject = lstrdata;
                                                }
                                                else if (lobjDataExtension.ContainsKey(objTemplateLabelsettings.datasource.Trim().ToUpper()))
                                                {
                                                    lobjDataExtension.TryGetValue(objTemplateLabelsettings.datasource.Trim().ToUpper(), out lstrdata);
                                                    objObject = lstrdata;
                                                }
                                                else
                                                {
                                                    objObject = string.Empty;
                                                }
                                            }
                                            catch (Exception)
                                            {
                                                objObject = string.Empty;
                                            }
                                        }

                                        string lstrinternvalue;
                                        // Only when the validator accepts the trimmed value is the
                                        // code set, and then from its out value, not from the raw
                                        // one. A rejected record leaves Code as it was.
                                        if (ValidateBarCodeInterChecksumDigit(Convert.ToString(objObject).Trim(), out lstrinternvalue))
                                        {
                                            objObject = lstrinternvalue;
                                            if (objTemplateLabelsettings.datasourcetext.ToLower() == "salesprice" && objObject != null)
                                            {
                                                if (Double.TryParse(Convert.ToString(objObject), out number))
                                                {
                                                    code25inter.Code = Convert.ToDouble(objObject.ToString()).ToString("N2");
                                                }
                                                else { code25inter.Code = objObject != null ? Convert.ToString(objObject) : string.Empty; }
                                            }
                                            else
                                            {
                                                // The value is trimmed again so that spaces around
                                                // it never reach the barcode.
                                                code25inter.Code = objObject != null ? Convert.ToString(objObject).Trim() : string.Empty;
                                            }
                                        }
                                    }

                                    code25inter.StartStopText = false;
                                    code25inter.Extended = true;
                                    try
                                    {
                                        // Empty values skip the barcode, and errors while drawing
                                        // it are swallowed, as in the other linear barcodes.
                                        if (code25inter.Code != null && code25inter.Code != string.Empty)
                                        {
                                            if (FontSize == 0)
                                            {
                                                code25inter.Font = null;
                                            }
                                            else
                                            {
                                                code25inter.Font = iTextSharp.text.pdf.BaseFont.CreateFont("Helvetica", "Cp1252", false);
                                                code25inter.Size = (float)FontSize;
                                                code25inter.Baseline = (float)FontSize;
                                            }
                                            iTextSharp.text.Image cImg = code25inter.CreateImageWithBarcode(pdfContentByte, iTextSharp.text.BaseColor.BLACK, iTextSharp.text.BaseColor.BLACK);

                                            cImg.ScaleAbsolute((float)imgshrinkwidth, (float)imgshrinkheight);
                                            cImg.SetAbsolutePosition(Xposition, Yposition);
                                            cImg.RotationDegrees = (objTemplateLabelsettings.orientation != "") ? Convert.ToSingle(objTemplateLabelsettings.orientation) : 0f;
                                            pdfContentByte.AddImage(cImg);
                                        }
                                    }
                                    catch (Exception)
                                    {
                                    }
                                }
                            }
                            else
                            {
                                // Text is drawn between BeginText and EndText, which must stay
                                // paired. All records and lines of this element are drawn inside
                                // this one text block.
                                pdfContentByte.BeginText();
                                // Text elements always use Helvetica-Bold. An empty fontsize gives
                                // a size of 0 here.
                                pdfContentByte.SetFontAndSize(iTextSharp.text.FontFactory.GetFont("Helvetica-Bold").BaseFont, (float)FontSize);
                                pdfContentByte.SetTextMatrix(Xposition, Yposition);

                                // Each record draws at the same position, so with several records
                                // their texts print on top of each other.
                                for (int counter = 0; counter < objdatasource.Count; counter++)
                                {
                                    PropertyInfo property = type.GetProperty(objTemplateLabelsettings.datasourcetext.ToString().Replace(Environment.NewLine, string.Empty).Trim());

                                    try
                                    {
                                        // Values are looked up only when pstrQtyContainerCheck is
                                        // "1" or "0". For any other value nothing is assigned, and
                                        // objObject keeps what the previous element or record
                                        // left.
                                        if (pstrQtyContainerCheck == "1" || pstrQtyContainerCheck == "0")
                                        {
                                            if (objTemplateLabelsettings.datasourcetext.ToString().ToLower() == "entryone")
                                            {
                                                // A blank decimal number gives null. A null value is
                                                // then printed as empty text, or skipped by the
                                                // wrapping branches, which require a value.
                                                objObject = !string.IsNullOrWhiteSpace(pstrdecnumber) ? pstrdecnumber : null;
                                            }
                                            else if (objTemplateLabelsettings.datasourcetext.ToString().ToLower() == "entrytwo")
                                            {
                                                objObject = !string.IsNullOrWhiteSpace(pstrcarrier) ? pstrcarrier : null;
                                            }
                                            else if (objTemplateLabelsettings.datasourcetext.ToString().ToLower() == "itemincrement")
                                            {
                                                // The copy number is kept as an int and turned into
                                                // text only when it is printed, so copy 2 prints
                                                // "2".
                                                objObject = copyNumber;
                                            }
                                            else if (objTemplateLabelsettings.datasourcetext.ToString().ToLower() == "soqty")
                                            {
                                                // The total number of copies, the same on every
                                                // page: 3 on each of 3 pages.
                                                objObject = Convert.ToInt32(SalesOrderQuantity);
                                            }
                                            else if (objTemplateLabelsettings.datasourcetext.ToString().ToLower() == "barcodevalue")
                                            {
                                                // The barcode value argument is printed as plain
                                                // text here, not as a barcode.
                                                objObject = pstrbarcodevalue;
                                            }
                                            else if (objTemplateLabelsettings.datasourcetext.ToString().ToLower() == "static")
                                            {
                                                objObject = objTemplateLabelsettings.testdata.ToString();
                                            }
                                            else if (objTemplateLabelsettings.datasourcetext.ToString().ToLower() == "routingno")
                                            {
                                                objObject = objTemplateLabelsettings.testdata.ToString();
                                            }
                                            else
                                            {
                                                // Any other name reads the record's property. A
                                                // failure goes to the catch below, where the value
                                                // is looked up in the data extension.
                                                objObject = property.GetValue((clsSalesOrder)objdatasource[counter], null);
                                            }
                                        }
                                    }
                                    catch (Exception)
                                    {
                                        // The value is cleared first, so a failed lookup prints
                                        // nothing rather than a value left from an earlier
                                        // element.
                                        objObject = string.Empty;
                                        //this logic implemented for the label printing through system data extension
                                        try
                                        {
                                            string lstrdata = string.Empty;
                                            if (lobjDataExtension.ContainsKey(objTemplateLabelsettings.datasourcetext.Trim().ToUpper()))
                                            {
                                                lobjDataExtension.TryGetValue(objTemplateLabelsettings.datasourcetext.Trim().ToUpper(), out lstrdata);
                                                objObject = lstrdata;
                                            }
                                            else if (lobjDataExtension.ContainsKey(objTemplateLabelsettings.datasource.Trim().ToUpper()))
                                            {
                                                lobjDataExtension.TryGetValue(objTemplateLabelsettings.datasource.Trim().ToUpper(), out lstrdata);
                                                objObject = lstrdata;
                                            }
                                            else
                                            {
                                                objObject = string.Empty;
                                            }
                                        }
                                        catch (Exception)
                                        {
                                            objObject = string.Empty;
                                        }
                                    }

                                    // Sales prices are printed on a single line with two decimals
                                    // and the element's rotation, with no wrapping or line
                                    // breaking.
                                    if (objTemplateLabelsettings.datasourcetext.ToLower() == "salesprice" && objObject != null)
                                    {
                                        if (Double.TryParse(Convert.ToString(objObject), out number))
                                        {
                                            pdfContentByte.ShowTextAligned(iTextSharp.text.Element.ALIGN_LEFT, Convert.ToDouble(objObject.ToString()).ToString("N2"), Xposition, Yposition, (objTemplateLabelsettings.orientation != "") ? Convert.ToSingle(objTemplateLabelsettings.orientation) : 0f);
                                        }
                                        else { pdfContentByte.ShowTextAligned(iTextSharp.text.Element.ALIGN_LEFT, objObject.ToString(), Xposition, Yposition, (objTemplateLabelsettings.orientation != "") ? Convert.ToSingle(objTemplateLabelsettings.orientation) : 0f); }
                                    }
                                    else
                                    {
                                        // An empty wordwrap or orientation counts as 0, and the
                                        // orientation may be any angle, fractions included. Any
                                        // positive orientation sends the value through WordWrap
                                        // even when wordwrap is 0.
                                        if (((objTemplateLabelsettings.wordwrap != "" ? Convert.ToInt32(objTemplateLabelsettings.wordwrap) : 0) > 0 || (objTemplateLabelsettings.orientation != "" ? Convert.ToSingle(objTemplateLabelsettings.orientation) : 0) > 0) && objObject != null)
                                        {
                                            // WordWrap receives the text, the wordwrap width (0
                                            // when empty) and the font size. Its result is split
                                            // on "\r\n" below, so lines joined in any other way
                                            // come out as a single line.
                                            lstrValue = WordWrap(objObject.ToString(), (objTemplateLabelsettings.wordwrap != "" ? Convert.ToInt32(objTemplateLabelsettings.wordwrap) : 0), (float)FontSize);
                                            string[] delimiter = new string[] { "\r\n" };
                                            // StringSplitOptions.None keeps empty entries. Blank
                                            // entries are not drawn, but they still move the
                                            // position on, which leaves a gap in the output.
                                            string[] lstrQties = lstrValue.Split(delimiter, StringSplitOptions.None);

                                            // Each supported angle has a fixed step between lines.
                                            // At 0 or 360 each line sits 12 points lower, so Y 200
                                            // gives 200, 188, 176. Angles other than 30, 45, 60,
                                            // 90, 180 and 270 take the steps of 0.
                                            if ((objTemplateLabelsettings.orientation != "" ? Convert.ToSingle(objTemplateLabelsettings.orientation) : 0) == 30)
                                            {
                                                // At 30 degrees each line moves 5 right and 8 down:
                                                // from (100, 200) the lines sit at (100, 200), (105,
                                                // 192) and (110, 184).
                                                barcodetest_x_counter = 0f;
                                                barcodetest_y_counter = 0f;
                                                foreach (string qtyvalue in lstrQties)
                                                {
                                                    if (!string.IsNullOrWhiteSpace(qtyvalue))
                                                    {
                                                        pdfContentByte.ShowTextAligned(iTextSharp.text.Element.ALIGN_LEFT, qtyvalue, Xposition + barcodetest_x_counter, Yposition - barcodetest_y_counter, (objTemplateLabelsettings.orientation != "") ? Convert.ToSingle(objTemplateLabelsettings.orientation) : 0f);
                                                    }
                                                    barcodetest_x_counter = barcodetest_x_counter + 5;
                                                    barcodetest_y_counter = barcodetest_y_counter + 8;
                                                }
                                            }
                                            else if ((objTemplateLabelsettings.orientation != "" ? Convert.ToSingle(objTemplateLabelsettings.orientation) : 0) == 60)
                                            {
                                                // At 60 degrees each line moves 8 right and 6 down:
                                                // from (100, 200) the second line sits at (108,
                                                // 194).
                                                barcodetest_x_counter = 0f;
                                                barcodetest_y_counter = 0f;
                                                foreach (string qtyvalue in lstrQties)
                                                {
                                                    if (!string.IsNullOrWhiteSpace(qtyvalue))
                                                    {
                                                        pdfContentByte.ShowTextAligned(iTextSharp.text.Element.ALIGN_LEFT, qtyvalue, Xposition + barcodetest_x_counter, Yposition - barcodetest_y_counter, (objTemplateLabelsettings.orientation != "") ? Convert.ToSingle(objTemplateLabelsettings.orientation) : 0f);

                                                    }
                                                    barcodetest_x_counter = barcodetest_x_counter + 8;
                                                    barcodetest_y_counter = barcodetest_y_counter + 6;
                                                }
                                            }
                                            else if ((objTemplateLabelsettings.orientation != "" ? Convert.ToSingle(objTemplateLabelsettings.orientation) : 0) == 90)
                                            {
                                                // At 90 degrees the text runs upward, so lines stack
                                                // sideways: each one moves 9 to the right at the
                                                // same Y, giving (100, 200), (109, 200).
                                                barcodetest_x_counter = 0f;
                                                barcodetest_y_counter = 0f;
                                                foreach (string qtyvalue in lstrQties)
                                                {
                                                    if (!string.IsNullOrWhiteSpace(qtyvalue))
                                                    {
                                                        pdfContentByte.ShowTextAligned(iTextSharp.text.Element.ALIGN_LEFT, qtyvalue, Xposition + barcodetest_x_counter, Yposition - barcodetest_y_counter, (objTemplateLabelsettings.orientation != "") ? Convert.ToSingle(objTemplateLabelsettings.orientation) : 0f);

                                                    }
                                                    barcodetest_x_counter = barcodetest_x_counter + 9;
                                                    barcodetest_y_counter = barcodetest_y_counter + 0;
                                                }
                                            }
                                            else if ((objTemplateLabelsettings.orientation != "" ? Convert.ToSingle(objTemplateLabelsettings.orientation) : 0) == 180)
                                            {
                                                // At 180 degrees each line moves 9 down at the same
                                                // X. The lines keep the order WordWrap returned.
                                                barcodetest_x_counter = 0f;
                                                barcodetest_y_counter = 0f;
                                                foreach (string qtyvalue in lstrQties)
                                                {
                                                    if (!string.IsNullOrWhiteSpace(qtyvalue))
                                                    {
                                                        pdfContentByte.ShowTextAligned(iTextSharp.text.Element.ALIGN_LEFT, qtyvalue, Xposition + barcodetest_x_counter, Yposition - barcodetest_y_counter, (objTemplateLabelsettings.orientation != "") ? Convert.ToSingle(objTemplateLabelsettings.orientation) : 0f);

                                                    }
                                                    barcodetest_x_counter = barcodetest_x_counter + 0;
                                                    barcodetest_y_counter = barcodetest_y_counter + 9;
                                                }
                                            }
                                            else if ((objTemplateLabelsettings.orientation != "" ? Convert.ToSingle(objTemplateLabelsettings.orientation) : 0) == 270)
                                            {
                                                // At 270 degrees lines stack to the left: each one
                                                // moves 10 left at the same Y, so from X 100 the
                                                // lines sit at 100, 90 and 80.
                                                barcodetest_x_counter = 0f;
                                                barcodetest_y_counter = 0f;
                                                foreach (string qtyvalue in lstrQties)
                                                {
                                                    if (!string.IsNullOrWhiteSpace(qtyvalue))
                                                    {
                                                        pdfContentByte.ShowTextAligned(iTextSharp.text.Element.ALIGN_LEFT, qtyvalue, Xposition - barcodetest_x_counter, Yposition - barcodetest_y_counter, (objTemplateLabelsettings.orientation != "") ? Convert.ToSingle(objTemplateLabelsettings.orientation) : 0f);

                                                    }
                                                    barcodetest_x_counter = barcodetest_x_counter + 10;
                                                    barcodetest_y_counter = barcodetest_y_counter + 0;
                                                }
                                            }
                                            else if ((objTemplateLabelsettings.orientation != "" ? Convert.ToSingle(objTemplateLabelsettings.orientation) : 0) == 45)
                                            {
                                                // At 45 degrees each line moves 7 right and 7 down:
                                                // (100, 200), (107, 193), (114, 186).
                                                barcodetest_x_counter = 0f;
                                                barcodetest_y_counter = 0f;
                                                foreach (string qtyvalue in lstrQties)
                                                {
                                                    if (!string.IsNullOrWhiteSpace(qtyvalue))
                                                    {
                                                        pdfContentByte.ShowTextAligned(iTextSharp.text.Element.ALIGN_LEFT, qtyvalue, Xposition + barcodetest_x_counter, Yposition - barcodetest_y_counter, (objTemplateLabelsettings.orientation != "") ? Convert.ToSingle(objTemplateLabelsettings.orientation) : 0f);

                                                    }
                                                    barcodetest_x_counter = barcodetest_x_counter + 7;
                                                    barcodetest_y_counter = barcodetest_y_counter + 7;
                                                }
                                            }
                                            else
                                            {
                                                barcodetest_x_counter = 0f;
                                                barcodetest_y_counter = 0f;
                                                foreach (string qtyvalue in lstrQties)
                                                {
                                                    if (!string.IsNullOrWhiteSpace(qtyvalue))
                                                    {
                                                        pdfContentByte.ShowTextAligned(iTextSharp.text.Element.ALIGN_LEFT, qtyvalue, Xposition + barcodetest_x_counter, Yposition - barcodetest_y_counter, (objTemplateLabelsettings.orientation != "") ? Convert.ToSingle(objTemplateLabelsettings.orientation) : 0f);
                                                    }
                                                    barcodetest_x_counter = barcodetest_x_counter + 0;
                                                    barcodetest_y_counter = barcodetest_y_counter + 12;
                                                }
                                            }
                                        }
                                        else if ((!string.IsNullOrWhiteSpace(objTemplateLabelsettings.linebreak)) || ((objTemplateLabelsettings.orientation != "" ? Convert.ToSingle(objTemplateLabelsettings.orientation) : 0) > 0 && objObject != null))
                                        {
                                            // Reached when a linebreak is set and neither wordwrap
                                            // nor a positive orientation applied to a non-null
                                            // value above. All whitespace is removed first, so "AB
                                            // 12 C" is passed on as "AB12C". A null value becomes
                                            // an empty string.
                                            lstrValue = LineBreakByChar(System.Text.RegularExpressions.Regex.Replace(Convert.ToString(objObject), @"\s", ""), Convert.ToString(objTemplateLabelsettings.linebreak), (float)FontSize);
                                            string[] delimiter = new string[] { "\r\n" };
                                            // The output is split on CRLF, as in the wrapping
                                            // path, and empty entries are kept.
                                            string[] lstrQties = lstrValue.Split(delimiter, StringSplitOptions.None);

                                            // The steps between lines are the same per angle as in
                                            // the wrapping path; only 180 degrees differs, because
                                            // there the lines are reversed.
                                            if ((objTemplateLabelsettings.orientation != "" ? Convert.ToSingle(objTemplateLabelsettings.orientation) : 0) == 30)
                                            {
                                                barcodetest_x_counter = 0f;
                                                barcodetest_y_counter = 0f;
                                                foreach (string qtyvalue in lstrQties)
                                                {
                                                    if (!string.IsNullOrWhiteSpace(qtyvalue))
                                                    {
                                                        pdfContentByte.ShowTextAligned(iTextSharp.text.Element.ALIGN_LEFT, qtyvalue, Xposition + barcodetest_x_counter, Yposition - barcodetest_y_counter, (objTemplateLabelsettings.orientation != "") ? Convert.ToSingle(objTemplateLabelsettings.orientation) : 0f);
                                                    }
                                                    barcodetest_x_counter = barcodetest_x_counter + 5;
                                                    barcodetest_y_counter = barcodetest_y_counter + 8;
                                                }
                                            }
                                            else if ((objTemplateLabelsettings.orientation != "" ? Convert.ToSingle(objTemplateLabelsettings.orientation) : 0) == 60)
                                            {
                                                barcodetest_x_counter = 0f;
                                                barcodetest_y_counter = 0f;
                                                foreach (string qtyvalue in lstrQties)
                                                {
                                                    if (!string.IsNullOrWhiteSpace(qtyvalue))
                                                    {
                                                        pdfContentByte.ShowTextAligned(iTextSharp.text.Element.ALIGN_LEFT, qtyvalue, Xposition + barcodetest_x_counter, Yposition - barcodetest_y_counter, (objTemplateLabelsettings.orientation != "") ? Convert.ToSingle(objTemplateLabelsettings.orientation) : 0f);

                                                    }
                                                    barcodetest_x_counter = barcodetest_x_counter + 8;
                                                    barcodetest_y_counter = barcodetest_y_counter + 6;
                                                }
                                            }
                                            else if ((objTemplateLabelsettings.orientation != "" ? Convert.ToSingle(objTemplateLabelsettings.orientation) : 0) == 90)
                                            {
                                                barcodetest_x_counter = 0f;
                                                barcodetest_y_counter = 0f;
                                                foreach (string qtyvalue in lstrQties)
                                                {
                                                    if (!string.IsNullOrWhiteSpace(qtyvalue))
                                                    {
                                                        pdfContentByte.ShowTextAligned(iTextSharp.text.Element.ALIGN_LEFT, qtyvalue, Xposition + barcodetest_x_counter, Yposition - barcodetest_y_counter, (objTemplateLabelsettings.orientation != "") ? Convert.ToSingle(objTemplateLabelsettings.orientation) : 0f);

                                                    }
                                                    barcodetest_x_counter = barcodetest_x_counter + 9;
                                                    barcodetest_y_counter = barcodetest_y_counter + 0;
                                                }
                                            }
                                            else if ((objTemplateLabelsettings.orientation != "" ? Convert.ToSingle(objTemplateLabelsettings.orientation) : 0) == 180)
                                            {
                                                barcodetest_x_counter = 0f;
                                                barcodetest_y_counter = 0f;
                                                // At 180 degrees the lines are reversed before
                                                // drawing, so ["AB", "CD"] prints "CD" at Y and "AB"
                                                // 9 points lower, which reads in order once the text
                                                // is turned upside down.
                                                Array.Reverse(lstrQties);
                                                foreach (string qtyvalue in lstrQties)
                                                {
                                                    if (!string.IsNullOrWhiteSpace(qtyvalue))
                                                    {
                                                        pdfContentByte.ShowTextAligned(iTextSharp.text.Element.ALIGN_LEFT, qtyvalue, Xposition + barcodetest_x_counter, Yposition - barcodetest_y_counter, (objTemplateLabelsettings.orientation != "") ? Convert.ToSingle(objTemplateLabelsettings.orientation) : 0f);

                                                    }
                                                    barcodetest_x_counter = barcodetest_x_counter + 0;
                                                    barcodetest_y_counter = barcodetest_y_counter + 9;
                                                }
                                            }
                                            else if ((objTemplateLabelsettings.orientation != "" ? Convert.ToSingle(objTemplateLabelsettings.orientation) : 0) == 270)
                                            {
                                                barcodetest_x_counter = 0f;
                                                barcodetest_y_counter = 0f;
                                                foreach (string qtyvalue in lstrQties)
                                                {
                                                    if (!string.IsNullOrWhiteSpace(qtyvalue))
                                                    {
                                                        // At 270 degrees this path also steps 10 to the left
                                                        // for each line.
                                                        pdfContentByte.ShowTextAligned(iTextSharp.text.Element.ALIGN_LEFT, qtyvalue, Xposition - barcodetest_x_counter, Yposition - barcodetest_y_counter, (objTemplateLabelsettings.orientation != "") ? Convert.ToSingle(objTemplateLabelsettings.orientation) : 0f);

                                                    }
                                                    barcodetest_x_counter = barcodetest_x_counter + 10;
                                                    barcodetest_y_counter = barcodetest_y_counter + 0;
                                                }
                                            }
                                            else if ((objTemplateLabelsettings.orientation != "" ? Convert.ToSingle(objTemplateLabelsettings.orientation) : 0) == 45)
                                            {
                                                barcodetest_x_counter = 0f;
                                                barcodetest_y_counter = 0f;
                                                foreach (string qtyvalue in lstrQties)
                                                {
                                                    if (!string.IsNullOrWhiteSpace(qtyvalue))
                                                    {
                                                        pdfContentByte.ShowTextAligned(iTextSharp.text.Element.ALIGN_LEFT, qtyvalue, Xposition + barcodetest_x_counter, Yposition - barcodetest_y_counter, (objTemplateLabelsettings.orientation != "") ? Convert.ToSingle(objTemplateLabelsettings.orientation) : 0f);

                                                    }
                                                    barcodetest_x_counter = barcodetest_x_counter + 7;
                                                    barcodetest_y_counter = barcodetest_y_counter + 7;
                                                }
                                            }
                                            else
                                            {
                                                barcodetest_x_counter = 0f;
                                                barcodetest_y_counter = 0f;
                                                foreach (string qtyvalue in lstrQties)
                                                {
                                                    if (!string.IsNullOrWhiteSpace(qtyvalue))
                                                    {
                                                        pdfContentByte.ShowTextAligned(iTextSharp.text.Element.ALIGN_LEFT, qtyvalue, Xposition + barcodetest_x_counter, Yposition - barcodetest_y_counter, (objTemplateLabelsettings.orientation != "") ? Convert.ToSingle(objTemplateLabelsettings.orientation) : 0f);
                                                    }
                                                    barcodetest_x_counter = barcodetest_x_counter + 0;
                                                    barcodetest_y_counter = barcodetest_y_counter + 12;
                                                }
                                            }
                                        }
                                        else
                                        {
                                            // A single line with no wrapping. A null value prints
                                            // as empty text, so the element leaves no mark.
                                            pdfContentByte.ShowTextAligned(iTextSharp.text.Element.ALIGN_LEFT, objObject != null ? objObject.ToString() : string.Empty, Xposition, Yposition, (objTemplateLabelsettings.orientation != "") ? Convert.ToSingle(objTemplateLabelsettings.orientation) : 0f);
                                        }
                                    }
                                }

                                // Closes the text block opened for this element after all records
                                // have been drawn.
                                pdfContentByte.EndText();
                            }
                        }

                        // The counter moves on only after every element has been drawn, so all
                        // elements on one page share the same copy number.
                        copyNumber++;
                        // A new page is started after each copy, the last one included, but only
                        // when more than one copy is printed; a single copy stays on the first
                        // page.
                        if (SalesOrderQuantity > 1)
                        {
                            document.NewPage();
                        }
                    }
                }

                // Closing the document finishes the PDF, and the file has to be complete before
                // the conversion below runs on it.
                document.Close();
                pdfWriter.Close();

                // Conversion runs only when the template has elements, matching the drawing
                // condition above.
                if (objtemplatedetailslist.Count > 0)
                {
                    //Convert the PDF to Image after it is formatted and labeled
                    pagewidth = Convert.ToSingle(templateheaderwidth) * pointmultiplier;
                    pageheight = Convert.ToSingle(templateheaderheight) * pointmultiplier;

                    // Only the template name and the page size in points are passed on. The PDF
                    // written above is named after the same template name.
                    ConvertPdfToPrintMultipleImageCopies(Templatename, pagewidth, pageheight);
                }

            }
            catch (Exception ex)
            {
                // The exception message becomes the return value. Because the catch skips the
                // closing and conversion steps, a failed run leaves no new image.
                valuePrint = ex.Message;
            }
            // An empty string when no exception reached the outer catch, otherwise that
            // exception's message. Errors swallowed inside a barcode branch do not show up here.
            return valuePrint;
        }
    }
}
