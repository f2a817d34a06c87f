/*
 * Draws one purchase-order label template as a single-page PDF at
 * StartupPath\ZPLPrint\<Templatename>.pdf, then passes the template name, page size and printer
 * name to ConvertPdfToPrintImage. PrintTemplateForPOMultiple walks the template's field list once
 * and draws each field at absolute positions on the page's direct content. A field is an image or
 * line, one of five barcode kinds (Code 128, GS1-128, QR, UPC-A, Code 39), or text. Its value is
 * read by reflection from a clsPurchaseOrder property named by the field, taken from testdata for
 * "static", or looked up in the lobjDataExtension dictionary when that read throws. It relies on
 * the class members pointmultiplier, lobjSageConfiguration, WordWrap, ValidateChecksumDigit and
 * ConvertPdfToPrintImage, and a drawing error inside a barcode is swallowed so the other fields
 * still draw.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Reflection;
using System.Drawing;
using System.Drawing.Imaging;
using System.Drawing.Printing;
using System.IO;
using iTextSharp.text;
using iTextSharp.text.pdf;
using System.Windows.Forms;
using System.Collections;
using NReco.PdfRenderer;

namespace OBLENIA
{
    public partial class clsTemplateLabelXmlwork
    {
        /// <summary>
        /// Builds the label from two inputs: objtemplatedetailslist, one entry per field with its
        /// position, size, font, orientation and data source held as strings, and objdatasource,
        /// whose elements are read as clsPurchaseOrder. The returned string is the caller's only
        /// error signal. It is empty after a full run, conversion included. Otherwise it is the
        /// message of the exception that stopped the run, and if that happened before the end of
        /// drawing the conversion call is never reached.
        /// </summary>
        public string PrintTemplateForPOMultiple(string Templatename, string templateheaderwidth, string templateheaderheight, string TransType, int
                                                    IdenticalCopyofLabel, List<clsTemplateLabelXmlwork> objtemplatedetailslist, ArrayList objdatasource, Dictionary<string, string> lobjDataExtension, string PrinterName)
        {
            // These starting sizes are replaced from the template strings before the page is
            // created, so 48 is never used as a page size.
            float HeaderWidth = 48;
            float HeaderHeight = 48;
            float newWidth = 48;
            float inchesPerPoint = 0.010416f;
            float x_coordinate, y_coordinate, FontSize;
            float? barHeight;
            float? barWidth;
            int barcodewidth = 0;
            double qrWidth = 0;
            string errorMessage = string.Empty;
            string wrappedText = string.Empty;
            double result;
            // s2 and x2 are the per-line horizontal and vertical offsets for wrapped text. Every
            // orientation branch resets both to 0 before its loop, so nothing carries over from
            // one field to the next.
            float s2 = 48;
            float x2 = 48;
            string tiffPath = string.Empty;
            string pdfPath = string.Empty;
            // Both paths depend only on Templatename, so each run for a template replaces the
            // previous output for that same template.
            tiffPath = Application.StartupPath + "\\PdfPrintImagesList\\" + Templatename + "\\" + Templatename + ".Tiff";
            pdfPath = Application.StartupPath + "\\ZPLPrint\\" + Templatename + ".pdf";
            try
            {
                // GC.Collect followed by WaitForPendingFinalizers lets the finalizers of
                // unreferenced objects run first. A handle still held on the file by such an
                // object can then be released before File.Delete runs.
                if (File.Exists(pdfPath))
                {
                    GC.Collect();
                    GC.WaitForPendingFinalizers();
                    File.Delete(pdfPath);
                }
                // The stale TIFF is removed the same way. Only its path is built here; this method
                // never creates its folder.
                if (File.Exists(tiffPath))
                {
                    GC.Collect();
                    GC.WaitForPendingFinalizers();
                    File.Delete(tiffPath);
                }
                Type oType;
                object strBarcode = null;
                // An empty clsPurchaseOrder exists only to supply oType. Every property below is
                // looked up on this type and read from the objdatasource elements, each cast to
                // clsPurchaseOrder.
                clsPurchaseOrder oJob = new clsPurchaseOrder();
                oType = oJob.GetType();
                // The ZPLPrint folder has to exist before the FileStream below opens the PDF
                // inside it.
                if (!System.IO.Directory.Exists(Application.StartupPath + "\\ZPLPrint"))
                {
                    System.IO.Directory.CreateDirectory(Application.StartupPath + "\\ZPLPrint");
                }
                // Template sizes arrive as strings. A value that doesn't parse makes
                // Convert.ToSingle throw, and the outer catch returns its message before the new
                // PDF is created.
                HeaderWidth = Convert.ToSingle(templateheaderwidth) * pointmultiplier;
                HeaderHeight = Convert.ToSingle(templateheaderheight) * pointmultiplier;
                // Zero margins on all four sides, so every field coordinate is measured from the
                // page's own edges.
                iTextSharp.text.Rectangle oPageSizeRectangle = new iTextSharp.text.Rectangle(HeaderWidth, HeaderHeight);
                Document document = new Document(oPageSizeRectangle, 0.0f, 0.0f, 0.0f, 0.0f);
                // FileMode.Create creates pdfPath or truncates an existing file. The stream goes
                // to the writer, and closing the document at the end closes it.
                PdfWriter writer = PdfWriter.GetInstance(document, new FileStream(pdfPath, FileMode.Create));
                document.Open();
                // DirectContent draws at absolute coordinates with no layout or page flow. Fields
                // can therefore overlap, and anything placed beyond the page rectangle falls
                // outside the visible page.
                PdfContentByte cb = writer.DirectContent;
                // With no template fields the page stays blank, and the conversion after drawing
                // is skipped as well.
                if (objtemplatedetailslist.Count > 0)
                {
                    foreach (clsTemplateLabelXmlwork item in objtemplatedetailslist)
                    {
                        // Dividing by inchesPerPoint, about 1/96, multiplies by roughly 96: xposition "0.5"
                        // gives 0.5 / 0.010416 ≈ 48.0. iTextSharp measures y from the bottom edge
                        // of the page, so yposition counts upward.
                        x_coordinate = Convert.ToSingle(item.xposition) / inchesPerPoint;
                        y_coordinate = Convert.ToSingle(item.yposition) / inchesPerPoint;
                        // An empty fontsize gives 0. For Code 128, GS1 and Code 39 barcodes, a
                        // size of 0 means no human-readable text.
                        FontSize = item.fontsize != "" ? Convert.ToSingle(item.fontsize) : 0;
                        // Barcode sizes use the same divisor as positions: imgheight "0.5" gives
                        // about 48.0 and imgwidth "2" about 192.0. Both values stay non-null, so
                        // the .Value reads further down do not throw.
                        barHeight = item.imgheight != "" ? Convert.ToSingle(item.imgheight) / inchesPerPoint : 0;
                        barWidth = item.imgwidth != "" ? Convert.ToSingle(item.imgwidth) / inchesPerPoint : 0;
                        if (item.imgnewwidth != "")
                        {
                            newWidth = Convert.ToSingle(item.imgnewwidth) / inchesPerPoint;
                        }
                        // fieldtype is lower-cased and trimmed, so "Image " and "IMAGE" both
                        // match. A null fieldtype throws here and ends the run through the outer
                        // catch.
                        if (item.fieldtype.ToLower().Trim() == "image" || item.fieldtype.ToLower().Trim() == "line")
                        {
                            // The order of checks matters. A readable resizeimgpath always wins,
                            // even for a "line". A line without one gets bar.jpg stretched to its
                            // size, and an image without one gets default.png in its place.
                            if (File.Exists(item.resizeimgpath))
                            {
                                iTextSharp.text.Image image_Company_Logoqrcode = iTextSharp.text.Image.GetInstance(item.resizeimgpath);
                                // ScaleAbsolute replaces the ScaleToFit result, so the image ends
                                // up exactly imgwidth by imgheight. These sizes use the template
                                // values as they stand, not divided by inchesPerPoint like the position.
                                image_Company_Logoqrcode.ScaleToFit(Convert.ToSingle(item.imgwidth), Convert.ToSingle(item.imgheight));
                                image_Company_Logoqrcode.ScaleAbsolute(Convert.ToSingle(item.imgwidth), Convert.ToSingle(item.imgheight));
                                image_Company_Logoqrcode.SetAbsolutePosition(x_coordinate, y_coordinate);
                                image_Company_Logoqrcode.RotationDegrees = item.orientation != "" ? Convert.ToSingle(item.orientation) : 0;
                                cb.AddImage(image_Company_Logoqrcode);
                            }
                            else if (item.fieldtype.ToLower().Trim() == "line")
                            {
                                // If bar.jpg or default.png is missing from the Images folder,
                                // GetInstance throws outside any inner handler and the whole run
                                // stops with that message.
                                iTextSharp.text.Image image_Company_Logoqrcode = iTextSharp.text.Image.GetInstance(Application.StartupPath + "\\Images\\bar.jpg");
                                image_Company_Logoqrcode.ScaleToFit(Convert.ToSingle(item.imgwidth), Convert.ToSingle(item.imgheight));
                                image_Company_Logoqrcode.ScaleAbsolute(Convert.ToSingle(item.imgwidth), Convert.ToSingle(item.imgheight));
                                image_Company_Logoqrcode.SetAbsolutePosition(x_coordinate, y_coordinate);
                                image_Company_Logoqrcode.RotationDegrees = item.orientation != "" ? Convert.ToSingle(item.orientation) : 0;
                                cb.AddImage(image_Company_Logoqrcode);
                            }
                            else
                            {
                                iTextSharp.text.Image image_Company_Logoqrcode = iTextSharp.text.Image.GetInstance(Application.StartupPath + "\\Images\\default.png");
                                image_Company_Logoqrcode.ScaleToFit(Convert.ToSingle(item.imgwidth), Convert.ToSingle(item.imgheight));
                                image_Company_Logoqrcode.ScaleAbsolute(Convert.ToSingle(item.imgwidth), Convert.ToSingle(item.imgheight));
                                image_Company_Logoqrcode.SetAbsolutePosition(x_coordinate, y_coordinate);
                                image_Company_Logoqrcode.RotationDegrees = item.orientation != "" ? Convert.ToSingle(item.orientation) : 0;
                                cb.AddImage(image_Company_Logoqrcode);
                            }
                        }
                        else if (item.fieldtype.ToLower().Trim() == "barcode")
                        {
                            // The five barcode checks are separate if statements rather than an
                            // else-if chain. At most one can match, because each compares the same
                            // lower-cased barcodetype, and an unknown type draws nothing. A null
                            // barcodetype throws here and ends the run.
                            if (item.barcodetype.ToString().ToLower() == "code128")
                            {
                                Barcode128 barcode128 = new Barcode128();
                                barcode128.TextAlignment = Element.ALIGN_CENTER;
                                // Every row of objdatasource is read, but each pass overwrites
                                // barcode128.Code, so the barcode carries the last row's value.
                                // With an empty objdatasource the loop assigns no Code at all.
                                for (int i = 0; i < objdatasource.Count; i++)
                                {
                                    // GetProperty matches the exact, case-sensitive public
                                    // property name after newlines are removed and the ends
                                    // trimmed. A name with no match gives null, and the GetValue
                                    // call then throws into the catch below; this is how the
                                    // dictionary fallback is reached.
                                    PropertyInfo PropValue = oType.GetProperty(item.datasourcetext.ToString().Replace(Environment.NewLine, string.Empty).Trim());
                                    try
                                    {
                                        // Unlike the property lookup, this comparison does not
                                        // trim, so " static" is treated as a property name.
                                        if (item.datasourcetext.ToString().ToLower() == "static")
                                        {
                                            strBarcode = item.testdata.ToString();
                                        }
                                        else
                                        {
                                            strBarcode = PropValue.GetValue((clsPurchaseOrder)objdatasource[i], null);
                                        }
                                    }
                                    catch (Exception ex)
                                    {
                                        // Reached when the property is missing, the element is not
                                        // a clsPurchaseOrder, or the getter throws. The dictionary
                                        // is searched with the trimmed, upper-cased datasourcetext
                                        // first and then datasource. A key found in neither leaves
                                        // an empty value.
                                        strBarcode = string.Empty;
                                        try
                                        {
                                            string extensionValue = string.Empty;
                                            if (lobjDataExtension.ContainsKey(item.datasourcetext.Trim().ToUpper()))
                                            {
                                                lobjDataExtension.TryGetValue(item.datasourcetext.Trim().ToUpper(), out extensionValue);
                                                strBarcode = extensionValue;
                                            }
                                            else if (lobjDataExtension.ContainsKey(item.datasource.Trim().ToUpper()))
                                            {
                                                lobjDataExtension.TryGetValue(item.datasource.Trim().ToUpper(), out extensionValue);
                                                strBarcode = extensionValue;
                                            }
                                            else
                                            {
                                                strBarcode = string.Empty;
                                            }

                                        }
                                        catch (Exception exe)
                                        {
                                            strBarcode = string.Empty;
                                        }
                                    }
                                    // Only a salesprice field gets number formatting. "N2" follows
                                    // the current culture, so 1234.5 becomes "1,234.50" where the
                                    // group separator is a comma and the decimal mark a dot. Text
                                    // that doesn't parse passes through unchanged.
                                    if (item.datasourcetext.ToLower().Trim() == "salesprice" && strBarcode != null)
                                    {
                                        if (double.TryParse(strBarcode.ToString(), out result))
                                        {
                                            barcode128.Code = Convert.ToDouble(strBarcode.ToString()).ToString("N2");
                                        }
                                        else
                                        {
                                            barcode128.Code = strBarcode != null ? strBarcode.ToString() : string.Empty;
                                        }
                                    }
                                    else
                                    {
                                        barcode128.Code = strBarcode != null ? strBarcode.ToString() : string.Empty;
                                    }
                                }
                                barcode128.StartStopText = false;
                                barcode128.ChecksumText = true;
                                barcode128.GenerateChecksum = true;
                                barcode128.CodeType = Barcode.EAN13;
                                barcode128.Extended = true;
                                // Any exception from building or placing this barcode image is
                                // swallowed. This one field is left off the label while the other
                                // fields still draw.
                                try
                                {
                                    // A null or empty value draws no barcode at all rather than an
                                    // empty symbol.
                                    if (barcode128.Code != null && barcode128.Code != string.Empty)
                                    {
                                        // FontSize 0 sets Font to null, which draws bars only.
                                        // Otherwise Helvetica is used at FontSize, and a positive
                                        // Baseline of the same value places that text below the
                                        // bars at that distance.
                                        if (FontSize == 0)
                                            barcode128.Font = null;
                                        else
                                        {
                                            barcode128.Font = BaseFont.CreateFont("Helvetica", "Cp1252", false);
                                            barcode128.Size = FontSize;
                                            barcode128.Baseline = FontSize;
                                        }
                                        iTextSharp.text.Image image128 = barcode128.CreateImageWithBarcode(cb, BaseColor.BLACK, BaseColor.BLACK);
                                        // The generated image is stretched to barWidth by
                                        // barHeight whatever its natural size. A longer value
                                        // therefore gets narrower bars within the same box.
                                        image128.ScaleAbsolute((float)barWidth.Value, (float)barHeight.Value);
                                        image128.SetAbsolutePosition(x_coordinate, y_coordinate);
                                        image128.RotationDegrees = item.orientation != "" ? Convert.ToSingle(item.orientation) : 0;
                                        cb.AddImage(image128);
                                    }
                                }
                                catch (Exception Ex)
                                {
                                }
                            }
                            // GS1 resolves its value like Code 128, with one difference: a
                            // "static" field gets a computed check digit appended instead of using
                            // its testdata verbatim.
                            if (item.barcodetype.ToString().ToLower() == "gs1")
                            {
                                Barcode128 barcode1281 = new Barcode128();
                                // CODE128_UCC makes iTextSharp treat the value as GS1 (UCC/EAN)
                                // data rather than plain Code 128 text.
                                barcode1281.CodeType = Barcode.CODE128_UCC;
                                barcode1281.TextAlignment = Element.ALIGN_CENTER;
                                for (int i = 0; i < objdatasource.Count; i++)
                                {
                                    PropertyInfo PropValue = oType.GetProperty(item.datasourcetext.ToString().Replace(Environment.NewLine, string.Empty).Trim());
                                    try
                                    {
                                        if (item.datasourcetext.ToString().ToLower() == "static")
                                        {
                                            // testdata must hold at least one character. An empty
                                            // one makes Substring throw, and the catch then falls
                                            // back to the dictionary lookup.
                                            string lastDigit = (item.testdata.Substring(item.testdata.Length - 1));
                                            string withoutLastDigit = item.testdata.Remove(item.testdata.Length - 1);
                                            // The increment is joined as text, not added: withoutLastDigit
                                            // "1234" with "labelincrement" "7" becomes "12347".
                                            string labelIncrement = lobjSageConfiguration.GetLabelConfigSettings("labelincrement");
                                            string incremented = withoutLastDigit + labelIncrement;
                                            // Char.GetNumericValue returns -1 for a non-digit, so
                                            // letters or separators in incremented still count
                                            // toward the sum, each with the value -1.
                                            char[] reversed = incremented.Reverse().ToArray();
                                            // Weighted mod-10 check digit over the reversed
                                            // string: digits at even index from the right weigh 3,
                                            // the others 1. Example: testdata "12345" with
                                            // increment "7" gives incremented "12347"; reversed
                                            // 7,4,3,2,1 sums 21+4+9+2+3 = 39, so the digit is (10
                                            // - 9) % 10 = 1 and the code becomes "123471".
                                            int sum = Enumerable.Sum(Enumerable.Range(0, reversed.Count()),
                                            l => (int)Char.GetNumericValue(reversed[l]) * (l % 2 == 0 ? 3 : 1));
                                            // The outer % 10 maps a sum already divisible by 10 to
                                            // 0 instead of 10: a sum of 40 gives (10 - 0) % 10 =
                                            // 0.
                                            int checkDigit = (10 - (sum % 10)) % 10;
                                            strBarcode = incremented + checkDigit;
                                        }
                                        else
                                        {
                                            // Values read from a property are used as they are.
                                            // Only the static path computes a check digit here.
                                            strBarcode = PropValue.GetValue((clsPurchaseOrder)objdatasource[i], null);
                                        }
                                    }
                                    catch (Exception ex)
                                    {
                                        strBarcode = string.Empty;
                                        try
                                        {
                                            string extensionValue = string.Empty;
                                            if (lobjDataExtension.ContainsKey(item.datasourcetext.Trim().ToUpper()))
                                            {
                                                lobjDataExtension.TryGetValue(item.datasourcetext.Trim().ToUpper(), out extensionValue);
                                                strBarcode = extensionValue;
                                            }
                                            else if (lobjDataExtension.ContainsKey(item.datasource.Trim().ToUpper()))
                                            {
                                                lobjDataExtension.TryGetValue(item.datasource.Trim().ToUpper(), out extensionValue);
                                                strBarcode = extensionValue;
                                            }
                                            else
                                            {
                                                strBarcode = string.Empty;
                                            }
                                        }
                                        catch (Exception exe)
                                        {
                                            strBarcode = string.Empty;
                                        }
                                    }
                                    if (item.datasourcetext.ToLower().Trim() == "salesprice" && strBarcode != null)
                                    {
                                        if (double.TryParse(strBarcode.ToString(), out result))
                                        {
                                            barcode1281.Code = Convert.ToDouble(strBarcode.ToString()).ToString("N2");
                                        }
                                        else
                                        {
                                            barcode1281.Code = strBarcode != null ? strBarcode.ToString() : string.Empty;
                                        }
                                    }
                                    else
                                    {
                                        barcode1281.Code = strBarcode != null ? strBarcode.ToString() : string.Empty;
                                    }
                                }
                                barcode1281.StartStopText = false;
                                barcode1281.ChecksumText = true;
                                barcode1281.GenerateChecksum = true;
                                barcode1281.Extended = true;
                                try
                                {
                                    if (barcode1281.Code != null && barcode1281.Code != string.Empty)
                                    {
                                        if (FontSize == 0)
                                            barcode1281.Font = null;
                                        else
                                        {
                                            barcode1281.Font = BaseFont.CreateFont("Helvetica", "Cp1252", false);
                                            barcode1281.Size = FontSize;
                                            barcode1281.Baseline = FontSize;
                                        }
                                        iTextSharp.text.Image image1281 = barcode1281.CreateImageWithBarcode(cb, BaseColor.BLACK, BaseColor.BLACK);
                                        image1281.ScaleAbsolute((float)barWidth.Value, (float)barHeight.Value);
                                        image1281.SetAbsolutePosition(x_coordinate, y_coordinate);
                                        image1281.RotationDegrees = item.orientation != "" ? Convert.ToSingle(item.orientation) : 0;
                                        cb.AddImage(image1281);
                                    }
                                }
                                catch (Exception ex)
                                {
                                }
                            }
                            // The QR value can combine several sources: datasource is split on the
                            // delimiter, and each non-empty part is joined back with that same
                            // delimiter.
                            if (item.barcodetype.ToString().ToLower() == "qrcode")
                            {
                                string barcodevalue = string.Empty;
                                StringBuilder sb = new StringBuilder();
                                // sb is created once, outside the row loop. With several rows,
                                // every row's parts accumulate in one string, and barcodevalue
                                // after the last row holds all of them.
                                for (int k = 0; k < objdatasource.Count; k++)
                                {
                                    // A null delimiter skips value building, so barcodevalue stays
                                    // empty and no QR code is drawn.
                                    if (item.delimiter != null)
                                    {
                                        List<string> objlist = new List<string>();
                                        // Only the delimiter's first character is used. An empty
                                        // delimiter makes this index throw outside the inner try,
                                        // which ends the whole run through the outer catch.
                                        char delimiter2 = item.delimiter.ToCharArray()[0];
                                        // The parts come from datasource, not from datasourcetext
                                        // as in the other barcode kinds.
                                        foreach (var st in item.datasource.Split(delimiter2).ToList())
                                        {
                                            PropertyInfo PropValue = oType.GetProperty(st.ToString().Replace(Environment.NewLine, string.Empty).Trim());

                                            try
                                            {
                                                if (st.ToString().ToLower() == "static")
                                                {
                                                    strBarcode = item.testdata.ToString();
                                                }
                                                else if (st.ToString().ToLower() == "timestamp")
                                                {
                                                    // "timestamp" yields the local time as 12 digits,
                                                    // two each for year, month, day, hour, minute and
                                                    // second.
                                                    strBarcode = DateTime.Now.ToString("yyMMddHHmmss");
                                                }
                                                else
                                                {
                                                    strBarcode = PropValue.GetValue((clsPurchaseOrder)objdatasource[k], null);
                                                }
                                                // A property of any type is appended as its text.
                                                if (!string.IsNullOrEmpty(Convert.ToString(strBarcode)))
                                                {

                                                    // Empty or null parts are skipped entirely, so they
                                                    // leave no empty slot between delimiters.
                                                    sb.Append(strBarcode);
                                                    sb.Append(delimiter2);
                                                }
                                            }
                                            catch (Exception ex)
                                            {
                                                // This fallback searches only the part's own
                                                // upper-cased name. A part missing from the
                                                // dictionary adds nothing.
                                                try
                                                {
                                                    string extensionValue = string.Empty;
                                                    if (lobjDataExtension.ContainsKey(st.ToString().Trim().ToUpper()))
                                                    {
                                                        lobjDataExtension.TryGetValue(st.ToString().Trim().ToUpper(), out extensionValue);
                                                        strBarcode = extensionValue;
                                                        if (!string.IsNullOrEmpty(Convert.ToString(strBarcode)))
                                                        {
                                                            sb.Append(strBarcode);
                                                            sb.Append(delimiter2);
                                                        }
                                                    }
                                                }
                                                catch (Exception exe)
                                                {
                                                    strBarcode = string.Empty;
                                                }
                                            }
                                        }
                                        // The trailing delimiter is dropped: parts "AB" and "CD"
                                        // with delimiter ';' build "AB;CD;" and give "AB;CD".
                                        barcodevalue = sb.Length > 0 ? sb.ToString().Remove(sb.Length - 1, 1) : string.Empty;
                                    }
                                }
                                try
                                {
                                    if (!string.IsNullOrWhiteSpace(barcodevalue))
                                    {
                                        // The size comes from the first field in the whole
                                        // template whose barcodetype is qrcode, which is not
                                        // necessarily this one. Several QR fields therefore all
                                        // share that field's width.
                                        foreach (clsTemplateLabelXmlwork str in objtemplatedetailslist)
                                        {
                                            if (str.barcodetype != null && str.barcodetype.ToLower().Trim() == "qrcode")
                                            {
                                                qrWidth = Convert.ToDouble(str.imgwidth) + 0.25;
                                                // Example: imgwidth "1" gives qrWidth 1.25, and 1.25
                                                // / 0.010416 ≈ 120.008, which rounds to 120.
                                                barcodewidth = Convert.ToInt32(Math.Round(Convert.ToDecimal(str.imgwidth != "" ? qrWidth/inchesPerPoint: 0),0));
                                                break;
                                            }
                                        }
                                        // The same number is passed as width and height, so the QR
                                        // image is square. Null hints keep the library's default
                                        // encoding options.
                                        iTextSharp.text.Image qrimage = new BarcodeQRCode(barcodevalue, barcodewidth, barcodewidth, null).GetImage();
                                        // Unlike the linear barcodes, the QR image is not scaled
                                        // to barWidth and barHeight. Its size comes only from
                                        // barcodewidth.
                                        qrimage.SetAbsolutePosition(x_coordinate, y_coordinate);
                                        qrimage.RotationDegrees = item.orientation != "" ? Convert.ToSingle(item.orientation) : 0;
                                        cb.AddImage(qrimage);
                                    }
                                }
                                catch (Exception ex)
                                {
                                }
                            }
                            // UPC-A goes through BarcodeEAN with a UPCA code type. It also has a
                            // checksum gate that the other kinds lack.
                            if (item.barcodetype.ToString().ToLower() == "upc-a")
                            {
                                BarcodeEAN barcodeEAN13 = new BarcodeEAN();
                                barcodeEAN13.TextAlignment = Element.ALIGN_CENTER;
                                for (int i = 0; i < objdatasource.Count; i++)
                                {
                                    PropertyInfo PropValue = oType.GetProperty(item.datasourcetext.ToString().Replace(Environment.NewLine, string.Empty).Trim());
                                    try
                                    {
                                        if (item.datasourcetext.ToString().ToLower() == "static")
                                        {
                                            strBarcode = item.testdata.ToString();
                                        }
                                        else
                                        {
                                            strBarcode = PropValue.GetValue((clsPurchaseOrder)objdatasource[i], null);
                                        }
                                    }
                                    catch (Exception ex)
                                    {
                                        strBarcode = string.Empty;
                                        try
                                        {
                                            string extensionValue = string.Empty;
                                            if (lobjDataExtension.ContainsKey(item.datasourcetext.Trim().ToUpper()))
                                            {
                                                lobjDataExtension.TryGetValue(item.datasourcetext.Trim().ToUpper(), out extensionValue);
                                                strBarcode = extensionValue;
                                            }
                                            else if (lobjDataExtension.ContainsKey(item.datasource.Trim().ToUpper()))
                                            {
                                                lobjDataExtension.TryGetValue(item.datasource.Trim().ToUpper(), out extensionValue);
                                                strBarcode = extensionValue;
                                            }
                                            else
                                            {
                                                strBarcode = string.Empty;
                                            }
                                        }
                                        catch (Exception exe)
                                        {
                                            strBarcode = string.Empty;
                                        }
                                    }
                                    // A value is taken only when ValidateChecksumDigit accepts it.
                                    // A rejected row leaves Code as an earlier row set it, so the
                                    // last accepted row wins; if no row is accepted, the loop
                                    // assigns no Code.
                                    if (ValidateChecksumDigit(Convert.ToString(strBarcode)))
                                    {
                                        if (item.datasourcetext.ToLower().Trim() == "salesprice")
                                        {
                                            if (double.TryParse(item.testdata.Trim(), out result))
                                            {
                                                barcodeEAN13.Code = Convert.ToDouble(strBarcode.ToString()).ToString("N2");
                                            }
                                            else
                                            {
                                                barcodeEAN13.Code = strBarcode != null ? strBarcode.ToString() : string.Empty;
                                            }
                                        }
                                        else
                                        {
                                            barcodeEAN13.Code = strBarcode != null ? strBarcode.ToString() : string.Empty;
                                        }
                                    }
                                }
                                barcodeEAN13.StartStopText = false;
                                barcodeEAN13.CodeType = Barcode.UPCA;
                                barcodeEAN13.Extended = true;
                                try
                                {
                                    if (barcodeEAN13.Code != null && barcodeEAN13.Code != string.Empty)
                                    {
                                        // Unlike the other linear codes, the text font is set even
                                        // when FontSize is 0, so this kind has no bars-only path.
                                        barcodeEAN13.Font = BaseFont.CreateFont("Helvetica", "Cp1252", false);
                                        barcodeEAN13.Size = FontSize;
                                        barcodeEAN13.Baseline = FontSize;
                                        iTextSharp.text.Image image13 = barcodeEAN13.CreateImageWithBarcode(cb, BaseColor.BLACK, BaseColor.BLACK);
                                        image13.ScaleAbsolute((float)barWidth.Value, (float)barHeight.Value);
                                        image13.SetAbsolutePosition(x_coordinate, y_coordinate);
                                        image13.RotationDegrees = item.orientation != "" ? Convert.ToSingle(item.orientation) : 0;
                                        cb.AddImage(image13);
                                    }
                                }
                                catch (Exception ex)
                                {
                                }
                            }
                            if (item.barcodetype.ToString().ToLower() == "code39")
                            {
                                Barcode39 barcode39 = new Barcode39();
                                barcode39.TextAlignment = Element.ALIGN_CENTER;
                                for (int i = 0; i < objdatasource.Count; i++)
                                {
                                    PropertyInfo PropValue = oType.GetProperty(item.datasourcetext.ToString().Replace(Environment.NewLine, string.Empty).Trim());
                                    try
                                    {
                                        if (item.datasourcetext.ToString().ToLower() == "static")
                                        {
                                            strBarcode = item.testdata.ToString();
                                        }
                                        else
                                        {
                                            strBarcode = PropValue.GetValue((clsPurchaseOrder)objdatasource[i], null);
                                        }
                                    }
                                    catch (Exception ex)
                                    {
                                        strBarcode = string.Empty;
                                        try
                                        {
                                            string extensionValue = string.Empty;
                                            if (lobjDataExtension.ContainsKey(item.datasourcetext.Trim().ToUpper()))
                                            {
                                                lobjDataExtension.TryGetValue(item.datasourcetext.Trim().ToUpper(), out extensionValue);
                                                strBarcode = extensionValue;
                                            }
                                            else if (lobjDataExtension.ContainsKey(item.datasource.Trim().ToUpper()))
                                            {
                                                lobjDataExtension.TryGetValue(item.datasource.Trim().ToUpper(), out extensionValue);
                                                strBarcode = extensionValue;
                                            }
                                            else
                                            {
                                                strBarcode = string.Empty;
                                            }
                                        }
                                        catch (Exception exe)
                                        {
                                            strBarcode = string.Empty;
                                        }
                                    }
                                    // Here datasourcetext is lower-cased but not trimmed, so "
                                    // salesprice" is not formatted as a price.
                                    if (item.datasourcetext.ToLower() == "salesprice" && strBarcode != null)
                                    {
                                        if (double.TryParse(strBarcode.ToString(), out result))
                                        {
                                            barcode39.Code = Convert.ToDouble(strBarcode.ToString()).ToString("N2");
                                        }
                                        else
                                        {
                                            barcode39.Code = strBarcode != null ? strBarcode.ToString() : string.Empty;
                                        }
                                    }
                                    else
                                    {
                                        barcode39.Code = strBarcode != null ? strBarcode.ToString() : string.Empty;
                                    }
                                }
                                // Extended lets Code 39 encode full ASCII input, and StartStopText
                                // false keeps the start and stop asterisks out of the printed
                                // text.
                                barcode39.StartStopText = false;
                                barcode39.Extended = true;
                                try
                                {
                                    if (barcode39.Code != null && barcode39.Code != string.Empty)
                                    {
                                        if (FontSize == 0)
                                            barcode39.Font = null;
                                        else
                                        {
                                            barcode39.Font = BaseFont.CreateFont("Helvetica", "Cp1252", false);
                                            barcode39.Size = FontSize;
                                            barcode39.Baseline = FontSize;
                                        }
                                        iTextSharp.text.Image image39 = barcode39.CreateImageWithBarcode(cb, BaseColor.BLACK, BaseColor.BLACK);
                                        image39.ScaleAbsolute((float)barWidth.Value, (float)barHeight.Value);
                                        image39.SetAbsolutePosition(x_coordinate, y_coordinate);
                                        image39.RotationDegrees = item.orientation != "" ? Convert.ToSingle(item.orientation) : 0;
                                        cb.AddImage(image39);
                                    }
                                }
                                catch (Exception ex)
                                {
                                }
                            }
                        }
                        else
                        {
                            // Text fields: BeginText opens a text block that EndText below closes,
                            // and each ShowTextAligned inside it draws one string at its own
                            // position and angle.
                            cb.BeginText();
                            // FontFactory.GetFont with the name of a built-in font returns its
                            // BaseFont without needing any font file.
                            cb.SetFontAndSize(FontFactory.GetFont("Helvetica-Bold").BaseFont, FontSize);
                            cb.SetTextMatrix(x_coordinate, y_coordinate);
                            // Unlike the barcode kinds, every row is drawn here, all at the same
                            // position. With several rows, the strings print on top of each other.
                            for (int i = 0; i < objdatasource.Count; i++)
                            {
                                PropertyInfo PropValue = oType.GetProperty(item.datasourcetext.ToString().Replace(Environment.NewLine, string.Empty).Trim());
                                try
                                {
                                    if (item.datasourcetext.ToString().ToLower() == "static")
                                    {
                                        strBarcode = item.testdata.ToString();
                                    }
                                    else
                                    {
                                        strBarcode = PropValue.GetValue((clsPurchaseOrder)objdatasource[i], null);
                                    }
                                }
                                catch (Exception ex)
                                {
                                    strBarcode = string.Empty;
                                    try
                                    {
                                        string extensionValue = string.Empty;
                                        if (lobjDataExtension.ContainsKey(item.datasourcetext.Trim().ToUpper()))
                                        {
                                            lobjDataExtension.TryGetValue(item.datasourcetext.Trim().ToUpper(), out extensionValue);
                                            strBarcode = extensionValue;
                                        }
                                        else if (lobjDataExtension.ContainsKey(item.datasource.Trim().ToUpper()))
                                        {
                                            lobjDataExtension.TryGetValue(item.datasource.Trim().ToUpper(), out extensionValue);
                                            strBarcode = extensionValue;
                                        }
                                        else
                                        {
                                            strBarcode = string.Empty;
                                        }
                                    }
                                    catch (Exception exe)
                                    {
                                        strBarcode = string.Empty;
                                    }
                                }
                                // A salesprice value that parses is printed in "N2" form on a
                                // single line, with no wrapping, at the field's orientation.
                                if (item.datasourcetext.ToLower() == "salesprice" && strBarcode != null)
                                {
                                    if (double.TryParse(strBarcode.ToString(), out result))
                                    {
                                        cb.ShowTextAligned(Element.ALIGN_LEFT, Convert.ToDouble(strBarcode.ToString()).ToString("N2"), x_coordinate, y_coordinate, item.orientation != "" ? Convert.ToSingle(item.orientation) : 0);
                                    }
                                    else
                                    {
                                        cb.ShowTextAligned(Element.ALIGN_LEFT, strBarcode.ToString(), x_coordinate, y_coordinate, item.orientation != "" ? Convert.ToSingle(item.orientation) : 0);
                                    }
                                }
                                else
                                {
                                    // An empty or null wordwrap or orientation counts as 0, and the
                                    // orientation may be any angle, fractions included.
                                    if ((item.wordwrap != "" ? Convert.ToInt32(item.wordwrap) : 0) > 0 || (item.orientation != "" ? Convert.ToSingle(item.orientation) : 0) > 0)
                                    {
                                        if (strBarcode != null)
                                        {
                                            // WordWrap is a class member. The split here expects
                                            // its lines to be joined by "\r\n".
                                            wrappedText = WordWrap(strBarcode.ToString(), (item.wordwrap != "" ? Convert.ToInt32(item.wordwrap) : 0), FontSize);
                                            string[] lines = wrappedText.Split(new string[] { "\r\n" }, StringSplitOptions.None);
                                            // 30, 45, 60, 90, 180 and 270 have steps of their
                                            // own. Any other angle takes the steps of 0.
                                            if ((item.orientation != "" ? Convert.ToSingle(item.orientation) : 0) == 30)
                                            {
                                                s2 = 0;
                                                x2 = 0;
                                                foreach (var wordwrp in lines)
                                                {
                                                    // A blank line draws nothing but still advances the
                                                    // offsets, which leaves a gap where it would have
                                                    // been.
                                                    if (!string.IsNullOrWhiteSpace(wordwrp))
                                                    {
                                                        cb.ShowTextAligned(Element.ALIGN_LEFT, wordwrp, x_coordinate + s2, y_coordinate - x2, item.orientation != "" ? Convert.ToSingle(item.orientation) : 0);
                                                    }
                                                    s2 = s2 + 5f;
                                                    x2 = x2 + 8f;
                                                }
                                            }
                                            else if ((item.orientation != "" ? Convert.ToSingle(item.orientation) : 0) == 60)
                                            {
                                                s2 = 0;
                                                x2 = 0;
                                                foreach (var wordwrp in lines)
                                                {
                                                    if (!string.IsNullOrWhiteSpace(wordwrp))
                                                    {
                                                        cb.ShowTextAligned(Element.ALIGN_LEFT, wordwrp, x_coordinate + s2, y_coordinate - x2, item.orientation != "" ? Convert.ToSingle(item.orientation) : 0);
                                                    }
                                                    s2 = s2 + 8f;
                                                    x2 = x2 + 6f;
                                                }
                                            }
                                            else if ((item.orientation != "" ? Convert.ToSingle(item.orientation) : 0) == 90)
                                            {
                                                s2 = 0;
                                                x2 = 0;
                                                foreach (var wordwrp in lines)
                                                {
                                                    if (!string.IsNullOrWhiteSpace(wordwrp))
                                                    {
                                                        cb.ShowTextAligned(Element.ALIGN_LEFT, wordwrp, x_coordinate + s2, y_coordinate - x2, item.orientation != "" ? Convert.ToSingle(item.orientation) : 0);
                                                    }
                                                    s2 = s2 + 9f;
                                                    x2 = x2 + 0f;
                                                }
                                            }
                                            else if ((item.orientation != "" ? Convert.ToSingle(item.orientation) : 0) == 180)
                                            {
                                                s2 = 0;
                                                x2 = 0;
                                                // At 180 the lines are drawn in reverse order, each
                                                // 9 units below the one before.
                                                Array.Reverse(lines);
                                                foreach (var wordwrp in lines)
                                                {
                                                    if (!string.IsNullOrWhiteSpace(wordwrp))
                                                    {
                                                        cb.ShowTextAligned(Element.ALIGN_LEFT, wordwrp, x_coordinate + s2, y_coordinate - x2, item.orientation != "" ? Convert.ToSingle(item.orientation) : 0);
                                                    }
                                                    s2 = s2 + 0;
                                                    x2 = x2 + 9f;
                                                }
                                            }
                                            else if ((item.orientation != "" ? Convert.ToSingle(item.orientation) : 0) == 270)
                                            {
                                                s2 = 0;
                                                x2 = 0;
                                                foreach (var wordwrp in lines)
                                                {
                                                    if (!string.IsNullOrWhiteSpace(wordwrp))
                                                    {
                                                        // At 270 the step moves left instead: each line
                                                        // starts 10 units left of the one before, at the
                                                        // same height.
                                                        cb.ShowTextAligned(Element.ALIGN_LEFT, wordwrp, x_coordinate - s2, y_coordinate - x2, item.orientation != "" ? Convert.ToSingle(item.orientation) : 0);
                                                    }
                                                    s2 = s2 + 10f;
                                                    x2 = x2 + 0f;
                                                }
                                            }
                                            else if ((item.orientation != "" ? Convert.ToSingle(item.orientation) : 0) == 45)
                                            {
                                                s2 = 0;
                                                x2 = 0;
                                                foreach (var wordwrp in lines)
                                                {
                                                    if (!string.IsNullOrWhiteSpace(wordwrp))
                                                    {
                                                        cb.ShowTextAligned(Element.ALIGN_LEFT, wordwrp, x_coordinate + s2, y_coordinate - x2, item.orientation != "" ? Convert.ToSingle(item.orientation) : 0);
                                                    }
                                                    s2 = s2 + 7f;
                                                    x2 = x2 + 7f;
                                                }
                                            }
                                            else
                                            {
                                                s2 = 0;
                                                x2 = 0;
                                                foreach (var wordwrp in lines)
                                                {
                                                    if (!string.IsNullOrWhiteSpace(wordwrp))
                                                    {
                                                        cb.ShowTextAligned(Element.ALIGN_LEFT, wordwrp, x_coordinate + s2, y_coordinate - x2, item.orientation != "" ? Convert.ToSingle(item.orientation) : 0);
                                                    }
                                                    s2 = s2 + 0f;
                                                    x2 = x2 + 12f;
                                                }
                                            }
                                        }
                                        else
                                        {
                                            // A null value still goes through ShowTextAligned,
                                            // with an empty string.
                                            cb.ShowTextAligned(Element.ALIGN_LEFT, string.Empty, x_coordinate, y_coordinate, item.orientation != "" ? Convert.ToSingle(item.orientation) : 0);
                                        }
                                    }
                                    else
                                    {
                                        cb.ShowTextAligned(Element.ALIGN_LEFT, strBarcode != null ? strBarcode.ToString() : string.Empty, x_coordinate, y_coordinate, item.orientation != "" ? Convert.ToSingle(item.orientation) : 0);
                                    }
                                }
                            }
                            // EndText has to match the BeginText above even when no row was drawn.
                            // Without it, the content stream would keep an open text block.
                            cb.EndText();

                        }
                    }
                }
                // Closing the document writes out the PDF and closes its FileStream. This must
                // happen before the conversion, so that the file on disk is complete when it is
                // read.
                document.Close();
                writer.Close();
                if (objtemplatedetailslist.Count > 0)
                {
                    // These recompute the same values used for the page. Nothing in the loop
                    // changes the header strings.
                    HeaderWidth = Convert.ToSingle(templateheaderwidth) * pointmultiplier;
                    HeaderHeight = Convert.ToSingle(templateheaderheight) * pointmultiplier;
                    // ConvertPdfToPrintImage is a class member. It receives the template name
                    // rather than pdfPath, along with the page size in the same units as the PDF
                    // page.
                    ConvertPdfToPrintImage(Templatename,HeaderWidth, HeaderHeight,PrinterName);
                }
            }
            catch (Exception ex)
            {
                // Only the message is kept; the exception's type and stack trace are dropped.
                errorMessage = ex.Message;
            }
            // An empty string here means every step ran, including the conversion.
            return errorMessage;
        }
    }
}
