/*
 * Builds and prints one label image for each sales order line whose item name matches a search
 * value, by drawing a template's fields onto a single-page PDF. For every matching line it deletes
 * the previous PDF and TIFF, places each template field as an image, a barcode, a QR code or text
 * at the field's position, and closes the PDF. It then passes the template name and page size to
 * ConvertPdfToPrintImage and sends tiffPath to PrintDateRangeUDFLabel once per matching line.
 * Field values come from a clsSalesOrder property found by reflection, from the template's test
 * data, or, for text fields only, from lobjDataExtension. The PDF and TIFF paths are the same for
 * every matching line, so each line's files replace the previous line's before it is printed.
 */
using System.Web.Services;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Xml.Serialization;
using System.IO;
using System.Data;
using System.Windows.Forms;
using System.Collections;
using iTextSharp.text.pdf;
using iTextSharp.text;
using iTextSharp.text.pdf.qrcode;
using Rectangle = iTextSharp.text.Rectangle;
using Image = iTextSharp.text.Image;

namespace OBLENIA
{
    public partial class clsTemplateLabelXmlwork
    {
        /// <summary>
        /// For each order line whose item name matches Invsearchno, draws every template field onto
        /// a one-page PDF sized to the label, converts it through ConvertPdfToPrintImage and prints
        /// it through PrintDateRangeUDFLabel. Returns the error of a label that could not be built,
        /// or an empty string. Template positions and sizes are read as inches at 96
        /// units each.
        /// </summary>
        public string GetSalesOrderUDFFilterOrders(string Invsearchno, string Templatename, string templateheaderwidth, string templateheaderheight,
        string TransType, List<clsTemplateLabelXmlwork> objtemplatedetailslist, System.Collections.ArrayList objdatasource, string pstrprintername, Dictionary<string, string> lobjDataExtension,
        string PrinterName)
        {
            // These starting values are replaced once a line matches: the page size becomes the
            // template width and height times the class field pointmultiplier, so 48 is only used
            // if no line matches.
            float pageWidth = 48, pageHeight = 48;
            // inchesPerPoint is close to 1/96, so dividing an inch value by it gives about 96 page units per
            // inch, the same scale as the *96 page size. Example: 0.5 / 0.010416 ≈ 48.0.
            float inchesPerPoint = 0.010416f;
            // Each of these four holds the value for the template field now being drawn and is
            // overwritten at the start of each pass of the field loop.
            float xposition;
            float yposition;
            float fontsize;
            float? imgwidth;
            float? imgheight;
            // Holds the message of the latest failure; a later line that builds without error does
            // not clear it, so an earlier error can still be returned.
            string errorMessage = string.Empty;
            string result = string.Empty;
            double number;
            // Template width in inches plus a quarter inch, used only to size a QR code.
            double imgwidth1 = 0;
            var imgNewWidth = string.Empty;
            // Offsets for stacking wrapped text lines; each angle branch below resets both to 0
            // before use, so these starting values are never drawn with.
            float setleft = 48;
            float settop = 48;
            string pdfPath = string.Empty;
            string tiffPath = string.Empty;
            // Edge length passed to BarcodeQRCode for both width and height; it stays 0 until a QR
            // field with text is found.
            int qrSize = 0;
            // Rebuilt for each row so that it holds at most the one matching order, which the
            // per-field loops over k read through reflection.
            List<clsSalesOrder> objlst = null;
            // Both paths are built only from the template name, so every matching line writes to
            // and prints from the same two files.
            tiffPath = System.Windows.Forms.Application.StartupPath + @"\PdfPrintImagesList\" + Templatename + @"\" + Templatename + ".Tiff";
            pdfPath = System.Windows.Forms.Application.StartupPath + @"\ZPLPrint\" + Templatename + ".pdf";
            // The foreach casts each ArrayList element to clsSalesOrder; an element of another
            // type throws InvalidCastException here, outside any try block, so the exception
            // leaves the method.
            foreach (clsSalesOrder orderList in objdatasource)
            {
                objlst = new List<clsSalesOrder>();

                // Both sides are trimmed before the exact, case-sensitive comparison, so " ABC "
                // matches "ABC" but "abc" does not. A null item name or Invsearchno throws here,
                // outside the try blocks.
                if (orderList.SalesOrderLineItemRefFullName.Trim() == Invsearchno.Trim())
                {
                    // The previous line's files are removed before new ones are written. The
                    // forced collection and wait for finalizers lets any unreachable object that
                    // still holds the file open release it before File.Delete runs.
                    if (File.Exists(pdfPath))
                    {
                        System.GC.Collect();
                        System.GC.WaitForPendingFinalizers();
                        File.Delete(pdfPath);
                    }
                    // Same deletion for the image file; this also runs outside the try blocks, so
                    // a failed delete ends the whole run.
                    if (File.Exists(tiffPath))
                    {
                        System.GC.Collect();
                        System.GC.WaitForPendingFinalizers();
                        File.Delete(tiffPath);
                    }
                    // Shared by all field branches below; each branch sets it before reading it,
                    // and the QR branch clears it first.
                    object value = null;
                    try
                    {
                        // From here on, objlst has exactly one element, so each loop over k below
                        // runs once, for this order.
                        objlst.Add(orderList);
                        var orderpref = new clsSalesOrder();
                        // The clsSalesOrder type is what template field names are looked up on
                        // through GetProperty.
                        System.Type type = orderpref.GetType();
                        try
                        {
                            var orderpref3 = new clsSalesOrder();
                            type = orderpref3.GetType();
                            // The folder must exist before the FileStream below creates the PDF in
                            // it.
                            if (!Directory.Exists(Application.StartupPath + "\\ZPLPrint"))
                            {
                                Directory.CreateDirectory(Application.StartupPath + "\\ZPLPrint");
                            }
                            // Width and height come from the template as text and are parsed with
                            // the current culture, so a malformed value throws and is caught below
                            // as this line's error.
                            pageWidth = Convert.ToSingle(templateheaderwidth) * pointmultiplier;
                            pageHeight = Convert.ToSingle(templateheaderheight) * pointmultiplier;
                            iTextSharp.text.Rectangle pageSize = new iTextSharp.text.Rectangle(pageWidth, pageHeight);
                            // All four margins are zero, so field positions are measured from the
                            // page edges themselves.
                            iTextSharp.text.Document doc = new iTextSharp.text.Document(pageSize, 0, 0, 0, 0);
                            // FileMode.Create replaces any file at pdfPath; the stream stays open
                            // until the writer is closed after the fields are drawn.
                            PdfWriter writer = PdfWriter.GetInstance(doc, new FileStream(pdfPath, FileMode.Create));
                            doc.Open();
                            // Every field is drawn straight onto this content layer at absolute
                            // coordinates, not through the document's flow layout.
                            PdfContentByte cb = writer.DirectContent;
                            Rectangle zplpdfrectangle = new Rectangle(doc.PageSize);
                            zplpdfrectangle.Left += doc.LeftMargin;
                            zplpdfrectangle.Right -= doc.RightMargin;
                            zplpdfrectangle.Top -= doc.TopMargin;
                            zplpdfrectangle.Bottom += doc.BottomMargin;
                            // With no template fields the page stays blank and no image conversion
                            // happens further down.
                            if (objtemplatedetailslist.Count > 0)
                            {
                                // Each template field is drawn independently; a failure while
                                // drawing a barcode or QR code skips only that field, while any
                                // other exception abandons the whole label.
                                foreach (var tempdetlist in objtemplatedetailslist)
                                {
                                    // Template positions are inches and become page units by the
                                    // division. Example: "1.25" / 0.010416 ≈ 120.0. The origin is
                                    // the lower-left corner of the page, so y counts upward from
                                    // the bottom edge.
                                    xposition = (Convert.ToSingle(tempdetlist.xposition) / inchesPerPoint);
                                    yposition = (Convert.ToSingle(tempdetlist.yposition) / inchesPerPoint);
                                    // The font size is used as given, with no inch conversion; an
                                    // empty value gives size 0.
                                    fontsize = (tempdetlist.fontsize != string.Empty) ? Convert.ToSingle(tempdetlist.fontsize) : 0;
                                    // Width and height are converted to page units like the
                                    // positions, and an empty value gives 0. These converted sizes
                                    // are used for the linear barcodes.
                                    imgheight = (tempdetlist.imgheight != string.Empty) ? Convert.ToSingle(tempdetlist.imgheight) / inchesPerPoint : 0;
                                    imgwidth = (tempdetlist.imgwidth != string.Empty) ? Convert.ToSingle(tempdetlist.imgwidth) / inchesPerPoint : 0;
                                    imgNewWidth = (tempdetlist.imgnewwidth != string.Empty) ? (Convert.ToSingle(tempdetlist.imgnewwidth) / inchesPerPoint).ToString() : string.Empty;

                                    // The type is compared after lowering and trimming, so " Image
                                    // " and "IMAGE" both select this branch. A null fieldtype
                                    // throws and ends this label.
                                    if (tempdetlist.fieldtype.ToLower().Trim() == "image"
                                        || tempdetlist.fieldtype.ToLower().Trim() == "line")
                                    {
                                        // A file at resizeimgpath wins for both image and line
                                        // fields, so a line field with an existing file draws that
                                        // file instead of the bar.
                                        if (File.Exists(tempdetlist.resizeimgpath))
                                        {
                                            iTextSharp.text.Image image = iTextSharp.text.Image.GetInstance(tempdetlist.resizeimgpath);
                                            // Here the width and height are passed as read from
                                            // the template, without the division by
                                            // inchesPerPoint. ScaleAbsolute sets the final size
                                            // exactly, without keeping the aspect ratio.
                                            image.ScaleToFit(Convert.ToSingle(tempdetlist.imgwidth), Convert.ToSingle(tempdetlist.imgheight));
                                            image.ScaleAbsolute(Convert.ToSingle(tempdetlist.imgwidth), Convert.ToSingle(tempdetlist.imgheight));
                                            image.SetAbsolutePosition(xposition, yposition);
                                            // An empty orientation means no rotation; otherwise
                                            // the value is an angle in degrees.
                                            image.RotationDegrees = tempdetlist.orientation != string.Empty ? Convert.ToSingle(tempdetlist.orientation) : 0;
                                            cb.AddImage(image);
                                        }
                                        else if (tempdetlist.fieldtype.ToLower().Trim() == "line")
                                        {
                                            // A line field with no image file draws a bar picture
                                            // from the Images folder under the program folder,
                                            // stretched to the field's width and height.
                                            iTextSharp.text.Image image = iTextSharp.text.Image.GetInstance(Application.StartupPath + @"\Images\bar.jpg");
                                            image.ScaleToFit(Convert.ToSingle(tempdetlist.imgwidth), Convert.ToSingle(tempdetlist.imgheight));
                                            image.ScaleAbsolute(Convert.ToSingle(tempdetlist.imgwidth), Convert.ToSingle(tempdetlist.imgheight));
                                            image.SetAbsolutePosition(xposition, yposition);
                                            image.RotationDegrees = tempdetlist.orientation != string.Empty ? Convert.ToSingle(tempdetlist.orientation) : 0;
                                            cb.AddImage(image);
                                        }
                                        else
                                        { 
                                            // An image field whose file is missing draws a default
                                            // picture instead, so the label still shows a
                                            // placeholder at that spot.
                                            iTextSharp.text.Image image = iTextSharp.text.Image.GetInstance(Application.StartupPath + @"\Images\default.png");
                                            image.ScaleToFit(Convert.ToSingle(tempdetlist.imgwidth), Convert.ToSingle(tempdetlist.imgheight));
                                            image.ScaleAbsolute(Convert.ToSingle(tempdetlist.imgwidth), Convert.ToSingle(tempdetlist.imgheight));
                                            image.SetAbsolutePosition(xposition, yposition);
                                            image.RotationDegrees = tempdetlist.orientation != string.Empty ? Convert.ToSingle(tempdetlist.orientation) : 0;
                                            cb.AddImage(image);
                                        }
                                    }
                                    else if (tempdetlist.fieldtype.ToLower().Trim() == "barcode")
                                    {
                                        // The barcode type is matched after lowering only, not
                                        // trimming, so a type with surrounding spaces matches no
                                        // branch and the field is left off the label.
                                        if (tempdetlist.barcodetype.ToString().ToLower() == "code128")
                                        {
                                            Barcode128 Code128 = new Barcode128();
                                            // Centers the human-readable text under the bars.
                                            Code128.TextAlignment = Element.ALIGN_CENTER;
                                            for (int k = 0; k < objlst.Count; k++)
                                            {
                                                // GetProperty looks for a public property with
                                                // exactly this name, after newlines and outer spaces
                                                // are removed; it returns null when there is none.
                                                System.Reflection.PropertyInfo pinfo = type.GetProperty(tempdetlist.datasourcetext.ToString().Replace(Environment.NewLine, string.Empty).Trim());
                                                try
                                                {
                                                    // "static" and "routingno" both print the template's
                                                    // test data rather than an order property.
                                                    if (tempdetlist.datasourcetext.ToString().ToLower() == "static")
                                                    {
                                                        value = tempdetlist.testdata.ToString();
                                                    }
                                                    else if (tempdetlist.datasourcetext.ToString().ToLower() == "routingno")
                                                    {
                                                        value = tempdetlist.testdata.ToString();
                                                    }
                                                    else
                                                    {
                                                        // When no property matched, pinfo is null and this
                                                        // throws, which the catch below turns into an empty
                                                        // value.
                                                        value = pinfo.GetValue(objlst[k], null);
                                                    }

                                                }
                                                catch (Exception ex)
                                                {
                                                    // An empty value leaves Code empty, so the check
                                                    // before drawing skips this barcode.
                                                    value = string.Empty;
                                                }
                                                // Only the salesprice field is reformatted. "N2"
                                                // gives two decimals plus the culture's group
                                                // separators, so 1234.5 becomes "1,234.50" under an
                                                // English culture.
                                                if (tempdetlist.datasourcetext.ToLower().Trim() == "salesprice" && value != null)
                                                {
                                                    if (double.TryParse(value.ToString(), out number) == true)
                                                    {
                                                        Code128.Code = Convert.ToDouble(value.ToString()).ToString("N2");
                                                    }
                                                    else
                                                    {
                                                        Code128.Code = value != null ? value.ToString() : string.Empty;
                                                    }
                                                }
                                                else
                                                {
                                                    Code128.Code = value != null ? value.ToString() : string.Empty;
                                                }
                                            }
                                            // StartStopText false keeps start and stop markers out
                                            // of the printed text; the checksum settings control
                                            // whether a check character is computed and shown.
                                            Code128.StartStopText = false;
                                            Code128.CodeType = Barcode.EAN13;
                                            Code128.ChecksumText = true;
                                            Code128.GenerateChecksum = true;
                                            Code128.Extended = true;
                                            try
                                            {
                                                // Nothing is drawn for an empty code, so an
                                                // unmatched property or a failed lookup leaves this
                                                // spot blank.
                                                if (Code128.Code != null && Code128.Code != string.Empty)
                                                {
                                                    // Helvetica is one of the standard PDF fonts, so it
                                                    // is referenced without being embedded; Cp1252 is
                                                    // its Western encoding.
                                                    Code128.Font = BaseFont.CreateFont("Helvetica", "Cp1252", BaseFont.NOT_EMBEDDED);
                                                    // Text size and baseline both follow the template
                                                    // font size; a size of 0 leaves the text with no
                                                    // height.
                                                    Code128.Size = fontsize;
                                                    Code128.Baseline = fontsize;
                                                    // The content layer is needed to build the bars;
                                                    // bars and text are both drawn black.
                                                    Image i = Code128.CreateImageWithBarcode(cb, BaseColor.BLACK, BaseColor.BLACK);
                                                    // The barcode is stretched to exactly the converted
                                                    // template width and height; the nullable sizes
                                                    // always hold a number here because empty values
                                                    // became 0.
                                                    i.ScaleAbsolute((float)imgwidth, (float)imgheight);
                                                    // The lower-left corner of the barcode goes at the
                                                    // field position.
                                                    i.SetAbsolutePosition(xposition, yposition);
                                                    i.RotationDegrees = tempdetlist.orientation != string.Empty ? Convert.ToSingle(tempdetlist.orientation) : 0;
                                                    cb.AddImage(i);
                                                }
                                            }
                                            catch (Exception ex)
                                            {
                                                // A barcode that cannot be built, for example
                                                // because its code contains characters the symbology
                                                // rejects, skips only this field; the label is still
                                                // finished and printed.
                                                continue;
                                            }
                                        }
                                        else if (tempdetlist.barcodetype.ToString().ToLower() == "gs1")
                                        {
                                            // CODE128_UCC produces a GS1-128 style barcode from
                                            // the same Barcode128 class.
                                            Barcode128 Code128 = new Barcode128();
                                            Code128.CodeType = Barcode.CODE128_UCC;
                                            Code128.TextAlignment = Element.ALIGN_CENTER;
                                            for (int k = 0; k < objlst.Count; k++)
                                            {
                                                System.Reflection.PropertyInfo pinfo = type.GetProperty(tempdetlist.datasourcetext.ToString().Replace(Environment.NewLine, string.Empty).Trim());
                                                try
                                                {
                                                    if (tempdetlist.datasourcetext.ToString().ToLower() == "static")
                                                    {
                                                        // Empty test data makes Substring throw, which the
                                                        // catch below turns into an empty value, so the
                                                        // barcode is skipped.
                                                        string lastDigit = tempdetlist.testdata.Substring(tempdetlist.testdata.Length - 1); //checkDegit
                                                        string withoutLastDigit = tempdetlist.testdata.Remove(tempdetlist.testdata.Length - 1);
                                                        // The increment is read from the label configuration
                                                        // held in lobjSageConfiguration, using the key
                                                        // "labelincrement".
                                                        string labelIncrement = lobjSageConfiguration.GetLabelConfigSettings("labelincrement");
                                                        // The increment is joined as text, not added as a
                                                        // number. Example: test data "12345678" loses its
                                                        // last digit to "1234567", and an increment "9"
                                                        // gives "12345679" before the new check digit is
                                                        // added.
                                                        string incremented = withoutLastDigit + labelIncrement;
                                                        char[] reversed = incremented.ToCharArray().Reverse().ToArray();
                                                        // Standard GS1 mod-10 check digit, with digits
                                                        // weighted 3,1,3,1… starting from the rightmost one.
                                                        // Example: incremented "12345" reversed is "54321",
                                                        // giving 15+4+9+2+3 = 33, so the check digit is (10
                                                        // - 3) % 10 = 7 and the value becomes "123457". A
                                                        // non-digit character gives -1 from
                                                        // Char.GetNumericValue and still counts in the sum.
                                                        int sum = Enumerable.Range(0, incremented.Count()).Sum(d => (int)Char.GetNumericValue(reversed[d]) * (d % 2 == 0 ? 3 : 1));

                                                        // The outer % 10 turns a remainder of 0 into a check
                                                        // digit of 0 instead of 10.
                                                        int checkDigit = (10 - ((sum) % 10)) % 10;
                                                        // The string concatenation appends the check digit
                                                        // as a single character, so the value gains exactly
                                                        // one character.
                                                        value = incremented + checkDigit;
                                                    }
                                                    else if (tempdetlist.datasourcetext.ToString().ToLower() == "routingno")
                                                    {
                                                        value = tempdetlist.testdata.ToString();
                                                    }
                                                    else
                                                    {
                                                        // Any other data source reads the matching order
                                                        // property, with no increment and no check digit
                                                        // added.
                                                        value = pinfo.GetValue(objlst[k], null);
                                                    }
                                                }
                                                catch (Exception ex)
                                                {
                                                    // A missing property, empty test data or a failed
                                                    // configuration read leaves the value empty, and the
                                                    // barcode is skipped.
                                                    value = string.Empty;
                                                }
                                                if (tempdetlist.datasourcetext.ToLower().Trim() == "salesprice" && value != null)
                                                {
                                                    if (double.TryParse(value.ToString(), out number) == true)
                                                    {
                                                        Code128.Code = Convert.ToDouble(value.ToString()).ToString("N2");
                                                    }
                                                    else
                                                    {
                                                        Code128.Code = value != null ? value.ToString() : string.Empty;
                                                    }
                                                }
                                                else
                                                {
                                                    // The value is used as text as it stands; a null
                                                    // value becomes an empty code.
                                                    Code128.Code = value != null ? value.ToString() : string.Empty;
                                                }
                                            }
                                            // These settings are applied after Code is set and
                                            // before the image is built, which is the point where
                                            // they take effect.
                                            Code128.StartStopText = false;
                                            Code128.ChecksumText = true;
                                            Code128.GenerateChecksum = true;
                                            Code128.Extended = true;
                                            try
                                            {
                                                // As with Code 128, an empty code means nothing is
                                                // drawn for this field.
                                                if (Code128.Code != null && Code128.Code != string.Empty)
                                                {
                                                    Code128.Font = BaseFont.CreateFont("Helvetica", "Cp1252", BaseFont.NOT_EMBEDDED);
                                                    Code128.Size = fontsize;
                                                    Code128.Baseline = fontsize;
                                                    Image i = Code128.CreateImageWithBarcode(cb, BaseColor.BLACK, BaseColor.BLACK);
                                                    i.ScaleAbsolute((float)imgwidth, (float)imgheight);
                                                    i.SetAbsolutePosition(xposition, yposition);
                                                    i.RotationDegrees = tempdetlist.orientation != string.Empty ? Convert.ToSingle(tempdetlist.orientation) : 0;
                                                    cb.AddImage(i);
                                                }
                                            }
                                            catch (Exception ex)
                                            {
                                                // A failure here skips only this field and moves on
                                                // to the next template field.
                                                continue;
                                            }
                                        }
                                        else if (tempdetlist.barcodetype.ToString().ToLower() == "qrcode")
                                        {
                                            // The value is cleared so a QR code never starts with
                                            // a value left over from an earlier field.
                                            value = string.Empty;
                                            var strText = string.Empty;
                                            // Collects every non-empty part, each followed by the
                                            // delimiter; the trailing delimiter is trimmed
                                            // afterwards.
                                            StringBuilder sb = new StringBuilder();
                                            for (int k = 0; k < objlst.Count; k++)
                                            {
                                                // Without a delimiter the loop builds nothing,
                                                // strText stays empty and no QR code is drawn.
                                                if (tempdetlist.delimiter != null)
                                                {
                                                    List<String> lst;
                                                    lst = new List<string>();
                                                    // Only the first character of the delimiter is used.
                                                    // An empty delimiter makes this indexing throw
                                                    // outside the inner try, which abandons the whole
                                                    // label.
                                                    char @qrdelimiter = tempdetlist.delimiter.ToCharArray()[0];
                                                    // The QR code reads the datasource list, not
                                                    // datasourcetext. Example: datasource
                                                    // "static|timestamp" with delimiter "|" and test
                                                    // data "ABC" gives "ABC", a "|" and twelve digits of
                                                    // the current time.
                                                    foreach (string parseDatasource in tempdetlist.datasource.Split(@qrdelimiter).ToList<string>())
                                                    {
                                                        // Each part is looked up on its own, so one unknown
                                                        // name only drops that part.
                                                        System.Reflection.PropertyInfo pinfo = type.GetProperty(parseDatasource.ToString().Replace(Environment.NewLine, string.Empty).Trim());
                                                        try
                                                        {
                                                            if (parseDatasource.ToString().ToLower() == "static")
                                                            {
                                                                value = tempdetlist.testdata.ToString();
                                                            }
                                                            else if (parseDatasource.ToString().ToLower() == "routingno")
                                                            {
                                                                value = tempdetlist.testdata.ToString();
                                                            }
                                                            else if (parseDatasource.ToString().ToLower() == "timestamp")
                                                            {
                                                                // The local clock is formatted as two-digit year,
                                                                // month, day, hour, minute and second, giving twelve
                                                                // digits.
                                                                value = DateTime.Now.ToString("yyMMddHHmmss");
                                                            }
                                                            else
                                                            {
                                                                // A null pinfo makes this throw, and the empty catch
                                                                // below simply leaves that part out.
                                                                value = pinfo.GetValue(objlst[k], null);
                                                            }
                                                            // A property of any type is appended as its text.
                                                            // Empty parts are
                                                            // left out, so no doubled delimiters appear.
                                                            if (!string.IsNullOrEmpty(Convert.ToString(value)))
                                                            {
                                                                sb.Append(value);
                                                                sb.Append(qrdelimiter);
                                                            }

                                                        }
                                                        catch (Exception ex)
                                                        {
                                                        }
                                                    }
                                                    // Removes the final delimiter added after the last
                                                    // part; with no parts at all the text stays empty.
                                                    strText = sb.Length > 0 ? sb.ToString().Remove(sb.Length - 1, 1) : string.Empty;
                                                }
                                            }
                                            try
                                            {
                                                // Blank text means no QR code is drawn for this
                                                // field.
                                                if (!string.IsNullOrWhiteSpace(strText))
                                                {
                                                    // The size is taken from the first QR field in the
                                                    // template, not necessarily this one, so all QR
                                                    // codes on the label share one size.
                                                    foreach (var datalist in objtemplatedetailslist)
                                                    {
                                                        if (datalist.barcodetype != null && datalist.barcodetype.ToLower().Trim() == "qrcode")
                                                        {
                                                            imgwidth1 = Convert.ToDouble(datalist.imgwidth) + 0.25;
                                                            // Example: width "1" gives 1.25 / 0.010416 ≈ 120.01,
                                                            // which rounds to 120 units for both sides.
                                                            qrSize = (int)Math.Round(Convert.ToDecimal(datalist.imgwidth != string.Empty ? (imgwidth1 / inchesPerPoint) : 0));
                                                            break;
                                                        }
                                                    }
                                                    // The QR image is used at its built size; unlike the
                                                    // linear barcodes it is not stretched to the
                                                    // template height.
                                                    Image i = new BarcodeQRCode(strText, qrSize, qrSize, null).GetImage();
                                                    // The lower-left corner of the QR image goes at the
                                                    // field position.
                                                    i.SetAbsolutePosition(xposition, yposition);
                                                    i.RotationDegrees = tempdetlist.orientation != string.Empty ? Convert.ToSingle(tempdetlist.orientation) : 0;
                                                    cb.AddImage(i);
                                                }
                                            }
                                            catch (Exception ex)
                                            {
                                                // A failure to build or place the QR code skips only
                                                // this field.
                                                continue;
                                            }
                                        }
                                        else if (tempdetlist.barcodetype.ToString().ToLower() == "upc-a")
                                        {
                                            // UPC-A is drawn through the EAN barcode class with
                                            // its type set to UPCA further down.
                                            var codeEAN = new BarcodeEAN();
                                            codeEAN.TextAlignment = Element.ALIGN_CENTER;
                                            for (int k = 0; k < objlst.Count; k++)
                                            {
                                                System.Reflection.PropertyInfo pinfo = type.GetProperty(tempdetlist.datasourcetext.ToString().Replace(Environment.NewLine, string.Empty).Trim());
                                                try
                                                {
                                                    if (tempdetlist.datasourcetext.ToString().ToLower() == "static")
                                                    {
                                                        value = tempdetlist.testdata.ToString();
                                                    }
                                                    else if (tempdetlist.datasourcetext.ToString().ToLower() == "routingno")
                                                    {
                                                        value = tempdetlist.testdata.ToString();
                                                    }
                                                    else
                                                    {
                                                        value = pinfo.GetValue(objlst[k], null);
                                                    }

                                                }
                                                catch (Exception ex)
                                                {
                                                    value = string.Empty;
                                                }
                                                // The code is set only when ValidateChecksumDigit
                                                // accepts the text; otherwise Code stays unset and
                                                // the check before drawing skips the barcode.
                                                if (ValidateChecksumDigit(Convert.ToString(value)))
                                                {
                                                    if (tempdetlist.datasourcetext.ToLower().Trim() == "salesprice")
                                                    {
                                                        if (double.TryParse(value.ToString().Trim(), out number) == true)
                                                        {
                                                            codeEAN.Code = Convert.ToDouble(value.ToString()).ToString("N2");
                                                        }
                                                        else
                                                        {
                                                            codeEAN.Code = value != null ? value.ToString() : string.Empty;
                                                        }
                                                    }
                                                    else
                                                    {
                                                        codeEAN.Code = value != null ? value.ToString() : string.Empty;
                                                    }
                                                }
                                            }
                                            // The type is set after Code is assigned and before
                                            // the image is built, which is when it is used.
                                            codeEAN.StartStopText = false;
                                            codeEAN.CodeType = Barcode.UPCA;
                                            codeEAN.Extended = true;
                                            try
                                            {
                                                // No code means the value was rejected or empty, and
                                                // nothing is drawn.
                                                if (codeEAN.Code != null && codeEAN.Code != string.Empty)
                                                {
                                                    codeEAN.Font = BaseFont.CreateFont("Helvetica", "Cp1252", BaseFont.NOT_EMBEDDED);
                                                    codeEAN.Size = fontsize;
                                                    codeEAN.Baseline = fontsize;
                                                    Image i = codeEAN.CreateImageWithBarcode(cb, BaseColor.BLACK, BaseColor.BLACK);
                                                    // The barcode is stretched to the converted template
                                                    // width and height like the other linear types.
                                                    i.ScaleAbsolute((float)imgwidth, (float)imgheight);
                                                    i.SetAbsolutePosition(xposition, yposition);
                                                    i.RotationDegrees = tempdetlist.orientation != string.Empty ? Convert.ToSingle(tempdetlist.orientation) : 0;
                                                    cb.AddImage(i);
                                                }
                                            }
                                            catch (Exception ex)
                                            {
                                                // A code that the UPC-A builder rejects skips only
                                                // this field.
                                                continue;
                                            }

                                        }
                                        else if (tempdetlist.barcodetype.ToString().ToLower() == "code39")
                                        {
                                            // Code 39 uses the same value lookup and salesprice
                                            // formatting as Code 128.
                                            Barcode39 Code128 = new Barcode39();
                                            Code128.TextAlignment = Element.ALIGN_CENTER;
                                            for (int k = 0; k < objlst.Count; k++)
                                            {
                                                System.Reflection.PropertyInfo pinfo = type.GetProperty(tempdetlist.datasourcetext.ToString().Replace(Environment.NewLine, string.Empty).Trim());
                                                try
                                                {
                                                    if (tempdetlist.datasourcetext.ToString().ToLower() == "static")
                                                    {
                                                        value = tempdetlist.testdata.ToString();
                                                    }
                                                    else if (tempdetlist.datasourcetext.ToString().ToLower() == "routingno")
                                                    {
                                                        value = tempdetlist.testdata.ToString();
                                                    }
                                                    else
                                                    {
                                                        value = pinfo.GetValue(objlst[k], null);
                                                    }
                                                }
                                                catch (Exception ex)
                                                {
                                                    value = string.Empty;
                                                }
                                                // Unlike the other branches, this test does not trim
                                                // datasourcetext, so "salesprice " with a trailing
                                                // space is not reformatted.
                                                if (tempdetlist.datasourcetext.ToLower() == "salesprice" && value != null)
                                                {
                                                    if (double.TryParse(value.ToString(), out number) == true)
                                                    {
                                                        Code128.Code = Convert.ToDouble(value.ToString()).ToString("N2");
                                                    }
                                                    else
                                                    {
                                                        Code128.Code = value != null ? value.ToString() : string.Empty;
                                                    }
                                                }
                                                else
                                                {
                                                    Code128.Code = value != null ? value.ToString() : string.Empty;
                                                }
                                            }
                                            // Extended turns on Code 39's full character set mode,
                                            // so lower-case letters and other characters beyond
                                            // its basic set can be encoded.
                                            Code128.StartStopText = false;
                                            Code128.Extended = true;
                                            try
                                            {
                                                if (Code128.Code != null && Code128.Code != string.Empty)
                                                {
                                                    // The text below the bars uses the same non-embedded
                                                    // Helvetica as the other barcodes.
                                                    Code128.Font = BaseFont.CreateFont("Helvetica", "Cp1252", BaseFont.NOT_EMBEDDED);
                                                    Code128.Size = fontsize;
                                                    Code128.Baseline = fontsize;
                                                    Image i = Code128.CreateImageWithBarcode(cb, BaseColor.BLACK, BaseColor.BLACK);
                                                    i.ScaleAbsolute((float)imgwidth, (float)imgheight);
                                                    i.SetAbsolutePosition(xposition, yposition);
                                                    i.RotationDegrees = tempdetlist.orientation != string.Empty ? Convert.ToSingle(tempdetlist.orientation) : 0;
                                                    // The empty catch below has the same effect as
                                                    // continue here, since this is the last branch for
                                                    // the field.
                                                    cb.AddImage(i);
                                                }
                                            }
                                            catch (Exception ex)
                                            {
                                            }
                                        }

                                    }
                                    else
                                    {

                                        // Any field type other than image, line or barcode is
                                        // drawn as text inside this text block, which must be
                                        // closed by EndText below.
                                        cb.BeginText();
                                        // Text fields use bold Helvetica at the template font
                                        // size, with no conversion from inches.
                                        cb.SetFontAndSize(FontFactory.GetFont("Helvetica-Bold").BaseFont, fontsize);
                                        // Each ShowTextAligned call below places its own text at
                                        // its own position, so the matrix set here is only a
                                        // starting point.
                                        cb.SetTextMatrix(xposition, yposition);
                                        for (int k = 0; k < objlst.Count; k++)
                                        {
                                            // As in the barcode branches, a field name with no
                                            // matching public property gives a null pinfo.
                                            System.Reflection.PropertyInfo pinfo = type.GetProperty(tempdetlist.datasourcetext.ToString().Replace(Environment.NewLine, string.Empty).Trim());
                                            try
                                            {
                                                if (tempdetlist.datasourcetext.ToString().ToLower() == "static")
                                                {
                                                    value = tempdetlist.testdata.ToString();
                                                }
                                                else if (tempdetlist.datasourcetext.ToString().ToLower() == "routingno")
                                                {
                                                    value = tempdetlist.testdata.ToString();
                                                }
                                                else
                                                {
                                                    // A property that exists but returns null leaves
                                                    // value null; only a thrown exception leads to the
                                                    // extension lookup below.
                                                    value = pinfo.GetValue(objlst[k], null);
                                                }
                                            }
                                            catch (Exception ex)
                                            {
                                                // The extension values are tried only when the
                                                // property read fails, keyed by the field name
                                                // trimmed and upper-cased. Example: "Color " looks
                                                // up "COLOR".
                                                value = string.Empty;
                                                try
                                                {
                                                    string strVal = string.Empty;
                                                    // When the key is absent the value stays empty and
                                                    // an empty string is drawn.
                                                    if (lobjDataExtension.ContainsKey(tempdetlist.datasourcetext.Trim().ToUpper()))
                                                    {
                                                        lobjDataExtension.TryGetValue(tempdetlist.datasourcetext.Trim().ToUpper(), out strVal);
                                                        // An extension value may itself be null, which then
                                                        // draws nothing in the wrapped path and an empty
                                                        // string otherwise.
                                                        value = strVal;
                                                    }
                                                    else
                                                    {
                                                        value = string.Empty;
                                                    }
                                                }
                                                catch (Exception ex1)
                                                {
                                                    value = string.Empty;
                                                }
                                            }
                                            // Prices are printed with two decimals, so 12.5
                                            // becomes "12.50". An empty orientation means none.
                                            if (tempdetlist.datasourcetext.ToLower() == "salesprice" && value != null)
                                            {
                                                // A price that does not parse as a number is drawn
                                                // as its raw text.
                                                if (double.TryParse(value.ToString(), out number) == true)
                                                {
                                                    cb.ShowTextAligned(Element.ALIGN_LEFT, Convert.ToDouble(value.ToString()).ToString("N2"), xposition, yposition, tempdetlist.orientation != "" ? Convert.ToSingle(tempdetlist.orientation) : 0);
                                                }
                                                else
                                                {
                                                    cb.ShowTextAligned(Element.ALIGN_LEFT, value.ToString(), xposition, yposition, tempdetlist.orientation != string.Empty ? Convert.ToSingle(tempdetlist.orientation) : 0);
                                                }
                                            }
                                            else
                                            {
                                                // A null or empty wordwrap or orientation counts as
                                                // 0. The multi-line path is
                                                // taken when either is positive, so any rotated text
                                                // goes through it even with wordwrap 0.
                                                if ((tempdetlist.wordwrap != "" ? Convert.ToInt32(tempdetlist.wordwrap) : 0) > 0 || ((tempdetlist.orientation != "" ? Convert.ToSingle(tempdetlist.orientation) : 0)) > 0)
                                                {
                                                    // A null value draws nothing in the multi-line path.
                                                    if (value != null)
                                                    {
                                                        // The value, line width and font size go to
                                                        // WordWrap, and the lines are taken as the pieces
                                                        // between CRLF pairs in its result. A wordwrap of 0
                                                        // is still passed when only the orientation is
                                                        // positive.
                                                        result = WordWrap(value.ToString(), (tempdetlist.wordwrap != "" ? Convert.ToInt32(tempdetlist.wordwrap) : 0), fontsize);
                                                        // StringSplitOptions.None keeps empty pieces, so
                                                        // blank lines still advance the offset.
                                                        string[] words = result.Split(new[] { "\r\n" }, StringSplitOptions.None);
                                                        // The step per line depends on the angle, in page
                                                        // units: 30 gives 5 right and 8 down, 60 gives 8 and
                                                        // 6, 90 gives 9 right, 180 gives 9 down, 270 gives
                                                        // 10 left, 45 gives 7 and 7, and any other angle
                                                        // gives 12 down. Blank lines are not drawn but still advance
                                                        // the offset, so they leave a gap.
                                                        if ((tempdetlist.orientation != "" ? Convert.ToSingle(tempdetlist.orientation) : 0) == 30)
                                                        {
                                                            // Example at 30 degrees with three lines: they start
                                                            // at (x, y), (x+5, y-8) and (x+10, y-16).
                                                            setleft = 0;
                                                            settop = 0;
                                                            foreach (string word in words)
                                                            {
                                                                if (!string.IsNullOrWhiteSpace(word))
                                                                {
                                                                    cb.ShowTextAligned(Element.ALIGN_LEFT, word, xposition + setleft, yposition - settop, tempdetlist.orientation != string.Empty ? Convert.ToSingle(tempdetlist.orientation) : 0);
                                                                }
                                                                setleft += 5;
                                                                settop += 8;
                                                            }
                                                        }
                                                        else if ((tempdetlist.orientation != "" ? Convert.ToSingle(tempdetlist.orientation) : 0) == 60)
                                                        {
                                                            setleft = 0;
                                                            settop = 0;
                                                            foreach (string word in words)
                                                            {
                                                                if (!string.IsNullOrWhiteSpace(word))
                                                                {
                                                                    cb.ShowTextAligned(Element.ALIGN_LEFT, word, xposition + setleft, yposition - settop, tempdetlist.orientation != string.Empty ? Convert.ToSingle(tempdetlist.orientation) : 0);
                                                                }
                                                                setleft += 8;
                                                                settop += 6;
                                                            }
                                                        }
                                                        else if ((tempdetlist.orientation != "" ? Convert.ToSingle(tempdetlist.orientation) : 0) == 90)
                                                        {
                                                            setleft = 0;
                                                            settop = 0;
                                                            foreach (string word in words)
                                                            {
                                                                if (!string.IsNullOrWhiteSpace(word))
                                                                {
                                                                    cb.ShowTextAligned(Element.ALIGN_LEFT, word, xposition + setleft, yposition - settop, tempdetlist.orientation != string.Empty ? Convert.ToSingle(tempdetlist.orientation) : 0);
                                                                }
                                                                setleft += 9;
                                                                settop += 0;
                                                            }
                                                        }
                                                        else if ((tempdetlist.orientation != "" ? Convert.ToSingle(tempdetlist.orientation) : 0) == 180)
                                                        {
                                                            setleft = 0;
                                                            settop = 0;
                                                            // At 180 degrees the lines are reversed first, so
                                                            // with lines A, B, C the last line C is drawn at y,
                                                            // B at y-9 and A at y-18.
                                                            Array.Reverse(words);
                                                            foreach (string word in words)
                                                            {
                                                                if (!string.IsNullOrWhiteSpace(word))
                                                                {
                                                                    cb.ShowTextAligned(Element.ALIGN_LEFT, word, xposition + setleft, yposition - settop, tempdetlist.orientation != string.Empty ? Convert.ToSingle(tempdetlist.orientation) : 0);
                                                                }
                                                                setleft += 0;
                                                                settop += 9;
                                                            }

                                                        }
                                                        else if ((tempdetlist.orientation != "" ? Convert.ToSingle(tempdetlist.orientation) : 0) == 270)
                                                        {
                                                            setleft = 0;
                                                            settop = 0;
                                                            foreach (string word in words)
                                                            {
                                                                if (!string.IsNullOrWhiteSpace(word))
                                                                {
                                                                    // Only this branch subtracts the horizontal offset:
                                                                    // three lines at 270 degrees start at x, x-10 and
                                                                    // x-20, all at the same height.
                                                                    cb.ShowTextAligned(Element.ALIGN_LEFT, word, xposition - setleft, yposition - settop, tempdetlist.orientation != string.Empty ? Convert.ToSingle(tempdetlist.orientation) : 0);
                                                                }
                                                                setleft += 10;
                                                                settop += 0;
                                                            }

                                                        }
                                                        else if ((tempdetlist.orientation != "" ? Convert.ToSingle(tempdetlist.orientation) : 0) == 45)
                                                        {
                                                            setleft = 0;
                                                            settop = 0;
                                                            foreach (string word in words)
                                                            {
                                                                if (!string.IsNullOrWhiteSpace(word))
                                                                {
                                                                    cb.ShowTextAligned(Element.ALIGN_LEFT, word, xposition + setleft, yposition - settop, tempdetlist.orientation != string.Empty ? Convert.ToSingle(tempdetlist.orientation) : 0);
                                                                }
                                                                setleft += 7;
                                                                settop += 7;
                                                            }
                                                        }
                                                        else
                                                        {
                                                                // This branch covers wordwrap without rotation and
                                                                // any angle not listed above; each line sits 12
                                                                // units below the previous one, whatever the font
                                                                // size.
                                                                setleft = 0;
                                                                settop = 0;
                                                                foreach (string word in words)
                                                                {
                                                                    if (!string.IsNullOrWhiteSpace(word))
                                                                    {
                                                                        cb.ShowTextAligned(Element.ALIGN_LEFT, word, xposition + setleft, yposition - settop, tempdetlist.orientation != string.Empty ? Convert.ToSingle(tempdetlist.orientation) : 0);
                                                                    }
                                                                    setleft += 0;
                                                                    settop += 12;
                                                                }
                                                        }
                                                    }

                                                }
                                                else
                                                {
                                                    // Without wrapping or positive rotation the value is
                                                    // drawn as one line, and a null value prints as an
                                                    // empty string; a negative orientation still rotates
                                                    // the text here.
                                                    cb.ShowTextAligned(Element.ALIGN_LEFT, value != null ? value.ToString() : string.Empty, xposition, yposition, tempdetlist.orientation != string.Empty ? Convert.ToSingle(tempdetlist.orientation) : 0);
                                                }
                                            }
                                        }
                                        // Closes the text block opened for this field before the
                                        // next field draws images or starts its own block.
                                        cb.EndText();
                                    }
                                }
                            }
                            // Closing the document writes out the page and the writer, which also
                            // closes the file stream, so the PDF is complete before it is
                            // converted.
                            doc.Close();
                            writer.Close();
                            // With no fields no conversion runs, yet the print call below still
                            // runs with tiffPath, which was deleted above if it existed.
                            if (objtemplatedetailslist.Count > 0)
                            {
                                pageWidth = Convert.ToSingle(templateheaderwidth) * pointmultiplier;
                                pageHeight = Convert.ToSingle(templateheaderheight) * pointmultiplier;
                                // ConvertPdfToPrintImage gets only the template name and the page
                                // size; tiffPath is built from the same template name.
                                ConvertPdfToPrintImage(Templatename, pageWidth, pageHeight, PrinterName);
                            }
                        }
                        catch (Exception ex1)
                        {
                            // Records the message and moves to the next order line, so this line
                            // is not printed and the rest of its fields are not drawn.
                            errorMessage = ex1.Message;
                            continue;
                        }
                    }
                    catch (Exception ex)
                    {
                        // Same handling for a failure outside the inner block: the message is kept
                        // and the next order line is tried.
                        errorMessage = ex.Message;
                        continue;
                    }
                    // A line whose label could not be built is not
                    // printed, and the error is returned. The ordered quantity is passed
                    // as the count. This call is outside the try blocks, so a quantity that will
                    // not convert to int ends the run.
                    PrintDateRangeUDFLabel(tiffPath, Convert.ToInt32(orderList.SalesOrderLineQuantity), pstrprintername);
                }
            }
            // Returns the latest error message, or an empty string if every matching line was
            // built, including when no line matched.
            return errorMessage;
        }
    }
}
