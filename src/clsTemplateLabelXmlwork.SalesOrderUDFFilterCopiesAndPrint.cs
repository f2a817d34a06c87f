/*
 * Turns matching sales-order lines into printed labels. For each row whose item name equals
 * Invsearchno, GetSalesOrderUDFFilterOrders draws the template elements onto a one-page PDF with
 * iTextSharp. Values come from clsSalesOrder properties by reflection, from template test data or,
 * for text, from lobjDataExtension. The PDF goes to ConvertPdfToPrintImage, and
 * PrintDateRangeUDFLabel prints the resulting TIFF once per requested copy, with the line quantity
 * as printer copies. Both files sit at fixed per-template paths, so each line deletes and rebuilds
 * them, after a forced collection that releases the TIFF the print handler opened. A failed label
 * records its message and that line is skipped.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.IO;
using System.Windows.Forms;

using System.Xml.Xsl;
using System.Data;
using System.Drawing.Printing;
using iTextSharp.text;
using iTextSharp.text.pdf;
using Document = iTextSharp.text.Document;
using System.Xml.Linq;
using System.Windows.Forms.VisualStyles;
using System.Collections;
using static System.Collections.Specialized.BitVector32;
using System.Linq;
namespace OBLENIA
{
    public partial class clsTemplateLabelXmlwork
    {
        /// <summary>
        /// For every order line whose item name matches Invsearchno, this builds a one-page PDF
        /// from the template elements and converts it to an image. It then prints that image.
        /// PrinterName goes to the conversion step and pstrprintername to the actual print. Returns
        /// the error of a label that could not be built, or an empty string.
        /// </summary>
        public string GetSalesOrderUDFFilterOrders(string copies, string Invsearchno, string Templatename, string templateheaderwidth, string templateheaderheight, string TransType, List<clsTemplateLabelXmlwork> objtemplatedetailslist, ArrayList objdatasource, string pstrprintername, Dictionary<string, string> lobjDataExtension, string PrinterName)
        {
            // The starting value is never read: pageHeight is reassigned from the template height
            // before the document is created.
            float pageHeight = 48;
            // Template coordinates are divided by this factor, which is close to multiplying by
            // 96. That matches the factor applied to the page size at 95. Example: x "0.5" gives
            // 0.5 / 0.010416 ≈ 48.003 points, against 0.5 × 96 = 48.
            float inchesPerPoint = 0.010416f;
            // Position and font size of the element being drawn, in points. They are recomputed at
            // the start of every template element, so no value carries from one element to the
            // next.
            float stragepointx;
            float stragepointy;
            float stragefontsize;
            // Declared nullable, but both are always given a number (the converted size or 0)
            // before any barcode branch reads them. The later .Value calls therefore never meet a
            // null.
            float? imageHeight;
            float? imageWidth;
            // Only the most recent failure survives. A later failing line overwrites an earlier
            // message, and a later successful line does not clear it, so a non-empty result means
            // at least one line was skipped.
            string strPrintLabelError = string.Empty;
            double number;
            // qrWidth and qrSize are assigned only when a QR code is drawn, and they keep their
            // last values across elements and rows because they are declared outside both loops.
            double qrWidth = 0;
            string wrappedText = string.Empty;
            // The starting values of az and bz do not matter: every wrapped-text branch resets
            // both to 0 before using them as line offsets.
            float az = 48;
            float bz = 48;
            int qrSize = 0;

            // Replaced with a fresh one-item list for every source row. Its null starting value is
            // never read.
            List<clsSalesOrder> objOrders = null;
            // Both output paths depend only on Templatename. Each matching order line overwrites
            // the files written for the previous one.
            string tiffPath = Application.StartupPath + "\\PdfPrintImagesList\\" + Templatename + "\\" + Templatename + ".Tiff";
            // Both paths sit under the application's startup folder, which must therefore be
            // writable for labels to be built.
            string pdfPath = Application.StartupPath + "\\ZPLPrint\\" + Templatename + ".pdf";

            // The ArrayList is cast element by element. A row that is not a clsSalesOrder throws
            // InvalidCastException here, outside every try block, and ends the whole run instead
            // of skipping that row.
            foreach (clsSalesOrder lobjvalidat in objdatasource)
            {
                // The list is recreated for each source row, so it holds exactly one order. Every
                // "for i < objOrders.Count" loop below therefore runs once.
                objOrders = new List<clsSalesOrder>();
                // The comparison is trimmed on both sides but case-sensitive. A null item name
                // throws here, outside the try blocks, and ends the whole run.
                if (lobjvalidat.SalesOrderLineItemRefFullName.Trim() == Invsearchno.Trim())
                {
                    // Forcing a collection and waiting for finalizers releases file handles still
                    // held by unreleased objects. The print handler below loads the TIFF with
                    // Image.FromFile, which keeps the file locked until the image is finalized.
                    // Without this step the delete can fail with a sharing violation.
                    if (File.Exists(pdfPath))
                    {
                        System.GC.Collect();
                        System.GC.WaitForPendingFinalizers();
                        File.Delete(pdfPath);
                    }
                    // The TIFF is deleted as well, so an old image is not printed again for this
                    // line. When no conversion follows, Image.FromFile in the print handler finds
                    // no file, and PrintDateRangeUDFLabel logs the exception.
                    if (File.Exists(tiffPath))
                    {
                        System.GC.Collect();
                        System.GC.WaitForPendingFinalizers();
                        File.Delete(tiffPath);

                    }
                    // Holds the value for the element being drawn. Each barcode and text branch
                    // assigns it in its try or catch before reading it. The QR loop's empty catch
                    // leaves it unchanged but also skips the append that would read it.
                    object Odtvalue = null;


                    // Both this try and the inner one catch everything. They record the message
                    // and continue with the next row, so nothing after them (the printing) runs
                    // for a line whose label failed.
                    try
                    {

                        objOrders.Add(lobjvalidat);

                        // Only the runtime type is used from this new object. Values are always
                        // read from objOrders[i], the current row, never from these empty
                        // instances.
                        clsSalesOrder objOrdersObj = new clsSalesOrder();
                        Type objType = objOrdersObj.GetType();


                        try
                        {
                            clsSalesOrder objInvoice = new clsSalesOrder();
                            // Template field names are looked up as clsSalesOrder properties by
                            // reflection. GetProperty is case-sensitive, and an unknown name
                            // returns null. The GetValue calls below then throw, and their catch
                            // blocks substitute an empty value.
                            objType = objInvoice.GetType();



                            // The PDF FileStream below cannot create its file in a missing folder,
                            // so the folder is created first.
                            if (!Directory.Exists(Application.StartupPath + "\\ZPLPrint"))
                            {
                                Directory.CreateDirectory(Application.StartupPath + "\\ZPLPrint");
                            }

                            // The page is the template size times 96 points, with zero margins.
                            // Example: 4 × 2 gives a 384 × 192 point page.
                            float pageWidth = Convert.ToSingle(templateheaderwidth) * pointmultiplier;
                            pageHeight = Convert.ToSingle(templateheaderheight) * pointmultiplier;
                            // Elements are later placed in absolute PDF user space, whose origin
                            // is the page's bottom-left corner. A larger template y value
                            // therefore places an element higher on the label.
                            Document document = new Document(new Rectangle(pageWidth, pageHeight), 0, 0, 0, 0);
                            // FileMode.Create creates the file or truncates an existing one. The
                            // writer takes the stream and writes the page into it as the document
                            // is built.
                            PdfWriter writer = PdfWriter.GetInstance(document, new FileStream(pdfPath, FileMode.Create));

                            // The document has to be open before content is added. The page that
                            // DirectContent draws on exists only after this call.
                            document.Open();

                            // The direct content layer bypasses iTextSharp's document flow. Every
                            // element below is positioned only by its own absolute coordinates.
                            PdfContentByte cb = writer.DirectContent;

                            Rectangle r = new Rectangle(document.PageSize);
                            r.Left += document.LeftMargin;
                            r.Right -= document.RightMargin;
                            r.Top -= document.TopMargin;
                            r.Bottom += document.BottomMargin;
                            // With no template elements, a blank page is still written, but no
                            // image conversion happens at 684.
                            if (objtemplatedetailslist.Count > 0)
                            {
                                // Elements are drawn in list order. Where two overlap, the one
                                // later in the list paints over the earlier one.
                                foreach (clsTemplateLabelXmlwork tm in objtemplatedetailslist)

                                {
                                    // Convert.ToSingle parses with the current culture, so the
                                    // decimal separator must match the machine's settings. An
                                    // empty or non-numeric position throws, the inner catch
                                    // records the error, and the whole label for this line is
                                    // skipped. Example: "1" becomes 1 / 0.010416 ≈ 96.006 points.
                                    stragepointx = Convert.ToSingle(tm.xposition) / inchesPerPoint;
                                    stragepointy = Convert.ToSingle(tm.yposition) / inchesPerPoint;
                                    // An empty fontsize gives 0. Convert.ToSingle also returns 0
                                    // for a null string, so a missing value behaves like an empty
                                    // one.
                                    stragefontsize = tm.fontsize != "" ? Convert.ToSingle(tm.fontsize) : 0;
                                    // An empty imgheight or imgwidth gives 0. A barcode scaled
                                    // with that value is drawn with no size.
                                    imageHeight = tm.imgheight != "" ? Convert.ToSingle(tm.imgheight) / inchesPerPoint : 0;
                                    // As with the height, a null imgwidth also passes the != ""
                                    // test and converts to 0.
                                    imageWidth = tm.imgwidth != "" ? Convert.ToSingle(tm.imgwidth) / inchesPerPoint : 0;
                                    // The value is parsed even though nothing else here reads it.
                                    // A non-numeric imgnewwidth therefore still throws and
                                    // abandons this line's label.
                                    if (tm.imgnewwidth != "")
                                    {
                                        float strnewimgwidth = Convert.ToSingle(tm.imgnewwidth) / inchesPerPoint;
                                    }
                                    // Any fieldtype other than image, line or barcode is drawn as
                                    // text in the final else branch.
                                    if (tm.fieldtype.ToLower().Trim() == "image" || tm.fieldtype.ToLower().Trim() == "line")
                                    {
                                        // A resized image file takes precedence even for line
                                        // elements. Without one, a line is drawn by stretching
                                        // bar.jpg, and any other image by showing default.png.
                                        if (File.Exists(tm.resizeimgpath))
                                        {
                                            // GetInstance reads and decodes the file. An
                                            // unreadable or unsupported image throws, and the
                                            // whole label for this line is skipped.
                                            iTextSharp.text.Image imgLogo = iTextSharp.text.Image.GetInstance(tm.resizeimgpath);
                                            // ScaleAbsolute runs last and decides the final size,
                                            // so the aspect ratio is not kept. Image elements use
                                            // the raw imgwidth/imgheight values, unlike barcodes,
                                            // which use the converted values from 117–118.
                                            imgLogo.ScaleToFit(Convert.ToSingle(tm.imgwidth), Convert.ToSingle(tm.imgheight));
                                            imgLogo.ScaleAbsolute(Convert.ToSingle(tm.imgwidth), Convert.ToSingle(tm.imgheight));
                                            // SetAbsolutePosition puts the image's lower-left
                                            // corner at the element's converted point.
                                            imgLogo.SetAbsolutePosition(stragepointx, stragepointy);
                                            imgLogo.RotationDegrees = tm.orientation != "" ? Convert.ToSingle(tm.orientation) : 0;
                                            cb.AddImage(imgLogo);
                                        }
                                        else if (tm.fieldtype.ToLower().Trim() == "line")
                                        {
                                            // The fallback artwork is loaded from the Images
                                            // folder under the startup path. If bar.jpg is
                                            // missing, GetInstance throws and the label for this
                                            // line is not built.
                                            iTextSharp.text.Image imgLogo = iTextSharp.text.Image.GetInstance(Application.StartupPath + "\\Images\\bar.jpg");
                                            imgLogo.ScaleToFit(Convert.ToSingle(tm.imgwidth), Convert.ToSingle(tm.imgheight));
                                            imgLogo.ScaleAbsolute(Convert.ToSingle(tm.imgwidth), Convert.ToSingle(tm.imgheight));
                                            imgLogo.SetAbsolutePosition(stragepointx, stragepointy);
                                            imgLogo.RotationDegrees = tm.orientation != "" ? Convert.ToSingle(tm.orientation) : 0;

                                            cb.AddImage(imgLogo);
                                        }
                                        else
                                        {
                                            // default.png is the placeholder for an image element
                                            // whose resized file does not exist. It is also
                                            // required under Images, or the label fails.
                                            iTextSharp.text.Image imgLogo = iTextSharp.text.Image.GetInstance(Application.StartupPath + "\\Images\\default.png");
                                            imgLogo.ScaleToFit(Convert.ToSingle(tm.imgwidth), Convert.ToSingle(tm.imgheight));
                                            imgLogo.ScaleAbsolute(Convert.ToSingle(tm.imgwidth), Convert.ToSingle(tm.imgheight));
                                            imgLogo.SetAbsolutePosition(stragepointx, stragepointy);
                                            imgLogo.RotationDegrees = tm.orientation != "" ? Convert.ToSingle(tm.orientation) : 0;
                                            cb.AddImage(imgLogo);

                                        }
                                    }
                                    else if (tm.fieldtype.ToLower().Trim() == "barcode")
                                    {
                                        // The type test lowercases but does not trim, unlike the
                                        // fieldtype test. A barcodetype with stray spaces, or one
                                        // not matched by any branch, draws nothing for the
                                        // element. A null barcodetype throws and abandons the
                                        // label.
                                        if (tm.barcodetype.ToString().ToLower() == "code128")
                                        {
                                            iTextSharp.text.pdf.Barcode128 code128 = new iTextSharp.text.pdf.Barcode128();
                                            code128.TextAlignment = Element.ALIGN_CENTER;
                                            for (int i = 0; i < objOrders.Count; i++)
                                            {
                                                // GetProperty returns null for an unknown or keyword
                                                // name. For static and routingno that null is never
                                                // used. For any other name, GetValue throws and the
                                                // catch substitutes an empty value.
                                                System.Reflection.PropertyInfo property = objType.GetProperty(tm.datasourcetext.ToString().Replace(Environment.NewLine, string.Empty).Trim());
                                                try
                                                {
                                                    // static and routingno both take the literal
                                                    // testdata from the template instead of reading the
                                                    // order.
                                                    if (tm.datasourcetext.ToString().ToLower() == "static")
                                                    {
                                                        // Keywords are compared in lower case, so "Static"
                                                        // and "STATIC" both take testdata. A null testdata
                                                        // throws here and falls into the catch as an empty
                                                        // value.
                                                        Odtvalue = tm.testdata.ToString();
                                                    }

                                                    else if (tm.datasourcetext.ToString().ToLower() == "routingno")
                                                    {
                                                        Odtvalue = tm.testdata.ToString();
                                                    }
                                                    else
                                                    {
                                                        Odtvalue = property.GetValue(objOrders[i], null);
                                                    }
                                                }
                                                catch (System.Exception ex)
                                                {
                                                    Odtvalue = string.Empty;
                                                }
                                                // "N2" uses the current culture, so group separators
                                                // are included. In en-US, 1234.5 becomes "1,234.50",
                                                // and that is what gets encoded in the barcode.
                                                if (tm.datasourcetext.ToLower().Trim() == "salesprice" && Odtvalue != null)
                                                {
                                                    // Only a salesprice value that parses as a number is
                                                    // reformatted. Text that does not parse is encoded
                                                    // as it stands.
                                                    if (Double.TryParse(Odtvalue.ToString(), out number))
                                                    {
                                                        code128.Code = (Convert.ToDouble(Odtvalue.ToString()).ToString("N2"));
                                                    }
                                                    else
                                                    {
                                                        code128.Code = (Odtvalue != null ? Odtvalue.ToString() : string.Empty);
                                                    }
                                                }
                                                else
                                                {
                                                    code128.Code = (Odtvalue != null ? Odtvalue.ToString() : string.Empty);
                                                }
                                            }
                                            // These properties are set after Code is assigned.
                                            // They take effect when CreateImageWithBarcode builds
                                            // the image below.
                                            code128.StartStopText = false;
                                            code128.CodeType = Barcode.EAN13;
                                            code128.ChecksumText = true;
                                            code128.GenerateChecksum = true;
                                            code128.Extended = true;
                                            try
                                            {
                                                // An empty value draws nothing. Any exception while
                                                // building the barcode is dropped, and the element
                                                // is simply missing from the label.
                                                if (code128.Code != null && code128.Code != string.Empty)
                                                {
                                                    // Helvetica with CP1252 is one of the standard PDF
                                                    // fonts, so it is referenced without embedding (the
                                                    // false argument).
                                                    code128.Font = BaseFont.CreateFont(BaseFont.HELVETICA, BaseFont.CP1252, false);
                                                    // The font size also serves as the barcode baseline,
                                                    // so an empty fontsize gives zero-size text with no
                                                    // gap under the bars.
                                                    code128.Size = stragefontsize;
                                                    code128.Baseline = stragefontsize;

                                                    // Bars and the human-readable text are both drawn in
                                                    // black.
                                                    iTextSharp.text.Image img = code128.CreateImageWithBarcode(cb, iTextSharp.text.BaseColor.BLACK, iTextSharp.text.BaseColor.BLACK);
                                                    // ScaleAbsolute stretches the generated barcode to
                                                    // the element box whatever its natural width. A long
                                                    // value is squeezed into the same width as a short
                                                    // one.
                                                    img.ScaleAbsolute(imageWidth.Value, imageHeight.Value);
                                                    img.SetAbsolutePosition(stragepointx, stragepointy);
                                                    img.RotationDegrees = tm.orientation != "" ? Convert.ToSingle(tm.orientation) : 0;
                                                    cb.AddImage(img);
                                                }
                                            }
                                            catch (Exception ex) { }
                                        }
                                        else if (tm.barcodetype.ToString().ToLower() == "gs1")
                                        {
                                            // GS1 labels use Barcode128 with the UCC code type,
                                            // set here before the value is assigned.
                                            iTextSharp.text.pdf.Barcode128 code128 = new iTextSharp.text.pdf.Barcode128();
                                            code128.CodeType = Barcode.CODE128_UCC;
                                            code128.TextAlignment = Element.ALIGN_CENTER;
                                            for (int i = 0; i < objOrders.Count; i++)
                                            {
                                                System.Reflection.PropertyInfo property = objType.GetProperty(tm.datasourcetext.ToString().Replace(Environment.NewLine, string.Empty).Trim());
                                                try
                                                {
                                                    if (tm.datasourcetext.ToString().ToLower() == "static")
                                                    {
                                                        // The last character of testdata is dropped, the
                                                        // configured label increment is appended, and a
                                                        // fresh mod-10 check digit is computed over the
                                                        // result. Weights 3,1,3,… run from the rightmost
                                                        // digit. Example: testdata "12349" with suffix "5"
                                                        // gives "12345"; reversed 5,4,3,2,1 weighted
                                                        // 15+4+9+2+3 = 33, check (10-3)%10 = 7, so the
                                                        // result is "123457".
                                                        string lastDigit = tm.testdata.Substring(tm.testdata.Length - 1);
                                                        // A testdata of length zero makes the Substring call
                                                        // above throw. The catch then gives an empty value
                                                        // and the GS1 barcode is left off the label.
                                                        string withoutLastDigit = tm.testdata.Remove(tm.testdata.Length - 1);
                                                        // The suffix is read from configuration every time a
                                                        // static GS1 element is drawn. It is appended as
                                                        // text, so its digits take part in the check-digit
                                                        // sum.
                                                        string labelIncrement = lobjSageConfiguration.GetLabelConfigSettings("labelincrement");
                                                        string incremented = withoutLastDigit + labelIncrement;
                                                        // LINQ Reverse over the string's characters puts the
                                                        // rightmost digit at index 0, which gets weight 3.
                                                        var reversed = incremented.Reverse().ToArray();

                                                        // char.GetNumericValue returns -1 for a non-digit,
                                                        // so any non-digit character in testdata or the
                                                        // suffix enters the sum as -1 times its weight.
                                                        var sum = Enumerable.Range(0, reversed.Count())
                                                            .Sum(d => ((int)char.GetNumericValue(reversed[d])) * (d % 2 == 0 ? 3 : 1));

                                                        // The outer %10 turns a sum that is already a
                                                        // multiple of 10 into check digit 0 rather than 10.
                                                        // Because the outer modulo wraps the result, it also
                                                        // stays a single digit when the sum is negative.
                                                        var checkDigit = (10 - sum % 10) % 10;
                                                        // The int check digit is concatenated as text.
                                                        // Example: "12345" and 7 give "123457".
                                                        Odtvalue = incremented+ checkDigit;
                                                    }

                                                    else if (tm.datasourcetext.ToString().ToLower() == "routingno")
                                                    {
                                                        Odtvalue = tm.testdata.ToString();
                                                    }
                                                    else
                                                    {
                                                        Odtvalue = property.GetValue(objOrders[i], null);
                                                    }
                                                }
                                                catch (System.Exception ex)
                                                {
                                                    Odtvalue = string.Empty;
                                                }
                                                // The salesprice test is trimmed here. An
                                                // N2-formatted price keeps its separators in the
                                                // encoded value.
                                                if (tm.datasourcetext.ToLower().Trim() == "salesprice" && Odtvalue != null)
                                                {
                                                    if (Double.TryParse(Odtvalue.ToString(), out number))
                                                    {
                                                        code128.Code = (Convert.ToDouble(Odtvalue.ToString()).ToString("N2"));
                                                    }
                                                    else
                                                    {
                                                        code128.Code = (Odtvalue != null ? Odtvalue.ToString() : string.Empty);
                                                    }
                                                }
                                                else
                                                {
                                                    code128.Code = (Odtvalue != null ? Odtvalue.ToString() : string.Empty);
                                                }
                                            }
                                            // The checksum flags make the library add and print a
                                            // check character when the image is created.
                                            code128.StartStopText = false;
                                            code128.ChecksumText = true;
                                            code128.GenerateChecksum = true;
                                            code128.Extended = true;

                                            try
                                            {
                                                if (code128.Code != null && code128.Code != string.Empty)
                                                {
                                                    code128.Font = BaseFont.CreateFont(BaseFont.HELVETICA, BaseFont.CP1252, false);
                                                    code128.Size = stragefontsize;
                                                    code128.Baseline = stragefontsize;
                                                    iTextSharp.text.Image img = code128.CreateImageWithBarcode(cb, iTextSharp.text.BaseColor.BLACK, iTextSharp.text.BaseColor.BLACK);
                                                    img.ScaleAbsolute(imageWidth.Value, imageHeight.Value);
                                                    img.SetAbsolutePosition(stragepointx, stragepointy);
                                                    img.RotationDegrees = tm.orientation != "" ? Convert.ToSingle(tm.orientation) : 0;
                                                    cb.AddImage(img);
                                                }
                                            }
                                            catch (Exception ex) { }

                                        }
                                        else if (tm.barcodetype.ToString().ToLower() == "qrcode")
                                        {
                                            // Reset for each QR element, so a QR code never shows
                                            // content gathered for an earlier element.
                                            string qrText = string.Empty;
                                            // The payload is the non-empty values joined by the
                                            // delimiter character, in the order they appear in
                                            // datasource.
                                            StringBuilder datacolumn = new StringBuilder();
                                            for (int i = 0; i < objOrders.Count; i++)
                                            {
                                                // The outer loop runs once because objOrders holds
                                                // only the current row.
                                                if (tm.delimiter != null)
                                                {
                                                    // Only the first character of delimiter is used. A
                                                    // null delimiter skips the QR code entirely. An
                                                    // empty delimiter throws here, outside the inner
                                                    // try, and abandons the rest of the label.
                                                    char splitChar = Convert.ToChar(tm.delimiter.ToCharArray()[0]);
                                                    // QR content is built from tm.datasource, not
                                                    // datasourcetext. Each part is a clsSalesOrder
                                                    // property name or one of the keywords static,
                                                    // routingno or timestamp.
                                                    string[] strings = tm.datasource.Split(splitChar);
                                                    // Split keeps empty parts. They match no property,
                                                    // so GetValue throws and the empty catch skips them.
                                                    List<string> values = strings.ToList();
                                                    foreach (var xmldataValues in values)
                                                    {
                                                        // Names are trimmed and stripped of line breaks
                                                        // before lookup, but GetProperty still matches case
                                                        // exactly.
                                                        System.Reflection.PropertyInfo property = objType.GetProperty(xmldataValues.ToString().Replace(Environment.NewLine, string.Empty).Trim());
                                                        try
                                                        {
                                                            if (xmldataValues.ToString().ToLower() == "static")
                                                            {
                                                                Odtvalue = tm.testdata.ToString();
                                                            }
                                                            else if (xmldataValues.ToString().ToLower() == "routingno")
                                                            {
                                                                Odtvalue = tm.testdata.ToString();
                                                            }
                                                            else if (xmldataValues.ToString().ToLower() == "timestamp")
                                                            {
                                                                // timestamp is the current local time as 12 digits,
                                                                // two per part from year down to second. It differs
                                                                // on every call.
                                                                Odtvalue = DateTime.Now.ToString("yyMMddHHmmss");
                                                            }
                                                            else
                                                            {
                                                                // A null property value becomes an empty string
                                                                // under Convert.ToString and is left out by the
                                                                // check below.
                                                                Odtvalue = property.GetValue(objOrders[i], null);
                                                            }
                                                            // A property value of any type, such as a number,
                                                            // is appended as its text. Empty values are left
                                                            // out, so the payload has no empty slot and later
                                                            // fields move up.
                                                            if (!string.IsNullOrEmpty(Convert.ToString(Odtvalue)))
                                                            {
                                                                // StringBuilder.Append(object) writes the value's
                                                                // ToString text, so numbers and dates follow the
                                                                // current culture's format.
                                                                datacolumn.Append(Odtvalue);
                                                                datacolumn.Append(splitChar);
                                                            }
                                                        }
                                                        catch (Exception ex)
                                                        {
                                                        }
                                                    }
                                                    // This removes the trailing delimiter. With nothing
                                                    // appended the value is empty.
                                                    qrText = datacolumn.Length > 0 ? datacolumn.ToString().Remove(datacolumn.Length - 1, 1) : string.Empty;
                                                }
                                            }

                                            try
                                            {
                                                // A payload that is empty or only whitespace draws
                                                // no QR code and leaves the element off the label.
                                                if (!(string.IsNullOrWhiteSpace(qrText)))
                                                {
                                                    iTextSharp.text.Image imgqr;
                                                    // The size comes from the first QR element in the
                                                    // whole template, not necessarily from tm. When a
                                                    // template has several QR elements, all of them take
                                                    // the first one's width. Unlike the type test above,
                                                    // this loop guards against a null barcodetype.
                                                    foreach (clsTemplateLabelXmlwork tmpre in objtemplatedetailslist)
                                                    {
                                                        if (tmpre.barcodetype != null && tmpre.barcodetype.ToLower().Trim() == "qrcode")
                                                        {
                                                            // A quarter inch is added to the stored width before
                                                            // conversion. An empty imgwidth throws in this parse
                                                            // before the empty check on the next line, and the
                                                            // catch below leaves the QR code off.
                                                            qrWidth = Convert.ToDouble(tmpre.imgwidth) + 0.25;
                                                            // Example: imgwidth "1" gives 1.25 / 0.010416 ≈
                                                            // 120.01, rounded to 120. Math.Round on a decimal
                                                            // rounds midpoints to the even neighbour.
                                                            qrSize = (int)Math.Round(Convert.ToDecimal(tmpre.imgwidth != "" ? qrWidth / inchesPerPoint : 0));
                                                            break;
                                                        }
                                                    }
                                                    // The QR image is placed at its generated size.
                                                    // Unlike the other barcodes it is not passed through
                                                    // ScaleAbsolute.
                                                    imgqr = new BarcodeQRCode(qrText, qrSize, qrSize, null).GetImage();
                                                    // The generated image's lower-left corner is placed
                                                    // at the element's point.
                                                    imgqr.SetAbsolutePosition(stragepointx, stragepointy);
                                                    imgqr.RotationDegrees = tm.orientation != "" ? Convert.ToSingle(tm.orientation) : 0;
                                                    cb.AddImage(imgqr);
                                                }
                                            }
                                            catch (Exception e) { }
                                        }
                                        else if (tm.barcodetype.ToString().ToLower() == "upc-a")
                                        {
                                            // UPC-A uses the EAN barcode class, with the code type
                                            // set to UPCA below.
                                            BarcodeEAN codeEAN = new BarcodeEAN();
                                            codeEAN.TextAlignment = Element.ALIGN_CENTER;

                                            for (int i = 0; i < objOrders.Count; i++)
                                            {
                                                System.Reflection.PropertyInfo property = objType.GetProperty(tm.datasourcetext.ToString().Replace(Environment.NewLine, string.Empty).Trim());
                                                try
                                                {
                                                    if (tm.datasourcetext.ToString().ToLower() == "static")
                                                    {
                                                        Odtvalue = tm.testdata.ToString();
                                                    }

                                                    else if (tm.datasourcetext.ToString().ToLower() == "routingno")
                                                    {
                                                        Odtvalue = tm.testdata.ToString();
                                                    }
                                                    else
                                                    {
                                                        Odtvalue = property.GetValue(objOrders[i], null);
                                                    }
                                                }
                                                catch (System.Exception ex)
                                                {
                                                    Odtvalue = string.Empty;
                                                }
                                                // A value that fails ValidateChecksumDigit is never
                                                // assigned to the barcode. The emptiness check at
                                                // 418 then leaves the element off the label.
                                                if (ValidateChecksumDigit(Convert.ToString(Odtvalue)))
                                                {
                                                    // Only values accepted by ValidateChecksumDigit
                                                    // reach this point.
                                                    if (tm.datasourcetext.ToLower().Trim() == "salesprice")
                                                    {
                                                        if (Double.TryParse(Odtvalue.ToString().Trim(), out number))
                                                        {
                                                            codeEAN.Code = (Convert.ToDouble(Odtvalue.ToString()).ToString("N2"));
                                                        }
                                                        else
                                                        {
                                                            codeEAN.Code = (Odtvalue != null ? Odtvalue.ToString() : string.Empty);
                                                        }
                                                    }
                                                    else
                                                    {
                                                        codeEAN.Code = (Odtvalue != null ? Odtvalue.ToString() : string.Empty);
                                                    }
                                                }
                                            }
                                            // If the library rejects the value while creating the
                                            // image, the catch below drops the element without an
                                            // error.
                                            codeEAN.StartStopText = false;
                                            codeEAN.CodeType = Barcode.UPCA;
                                            codeEAN.Extended = true;
                                            try
                                            {
                                                if (codeEAN.Code != null && codeEAN.Code != string.Empty)
                                                {
                                                    codeEAN.Font = BaseFont.CreateFont(BaseFont.HELVETICA, BaseFont.CP1252, false);
                                                    codeEAN.Size = stragefontsize;
                                                    codeEAN.Baseline = stragefontsize;
                                                    iTextSharp.text.Image img = codeEAN.CreateImageWithBarcode(cb, iTextSharp.text.BaseColor.BLACK, iTextSharp.text.BaseColor.BLACK);
                                                    img.ScaleAbsolute(imageWidth.Value, imageHeight.Value);
                                                    img.SetAbsolutePosition(stragepointx, stragepointy);
                                                    img.RotationDegrees = tm.orientation != "" ? Convert.ToSingle(tm.orientation) : 0;
                                                    cb.AddImage(img);
                                                }
                                            }
                                            catch (Exception ex) { }
                                        }
                                        else if (tm.barcodetype.ToString().ToLower() == "code39")
                                        {
                                            // Code 39 follows the same value lookup as Code 128.
                                            iTextSharp.text.pdf.Barcode39 code39 = new iTextSharp.text.pdf.Barcode39();
                                            code39.TextAlignment = Element.ALIGN_CENTER;
                                            for (int i = 0; i < objOrders.Count; i++)
                                            {
                                                System.Reflection.PropertyInfo property = objType.GetProperty(tm.datasourcetext.ToString().Replace(Environment.NewLine, string.Empty).Trim());
                                                try
                                                {
                                                    if (tm.datasourcetext.ToString().ToLower() == "static")
                                                    {
                                                        Odtvalue = tm.testdata.ToString();
                                                    }

                                                    else if (tm.datasourcetext.ToString().ToLower() == "routingno")
                                                    {
                                                        Odtvalue = tm.testdata.ToString();
                                                    }
                                                    else
                                                    {
                                                        Odtvalue = property.GetValue(objOrders[i], null);
                                                    }
                                                }
                                                catch (System.Exception ex)
                                                {
                                                    Odtvalue = string.Empty;
                                                }
                                                // Unlike the Code 128 and GS1 branches,
                                                // datasourcetext is not trimmed here. "salesprice "
                                                // with a trailing space is therefore encoded without
                                                // N2 formatting.
                                                if (tm.datasourcetext.ToLower() == "salesprice" && Odtvalue != null)
                                                {
                                                    if (Double.TryParse(Odtvalue.ToString(), out number))
                                                    {
                                                        code39.Code = (Convert.ToDouble(Odtvalue.ToString()).ToString("N2"));
                                                    }
                                                    else
                                                    {
                                                        code39.Code = (Odtvalue != null ? Odtvalue.ToString() : string.Empty);
                                                    }
                                                }
                                                else
                                                {
                                                    code39.Code = (Odtvalue != null ? Odtvalue.ToString() : string.Empty);
                                                }

                                            }
                                            // Extended lets Code 39 encode full ASCII.
                                            // StartStopText false keeps the start/stop characters
                                            // out of the printed text.
                                            code39.StartStopText = false;
                                            code39.Extended = true;
                                            try
                                            {
                                                if (code39.Code != null && code39.Code != string.Empty)
                                                {
                                                    code39.Font = BaseFont.CreateFont(BaseFont.HELVETICA, BaseFont.CP1252, false);
                                                    code39.Size = stragefontsize;
                                                    code39.Baseline = stragefontsize;
                                                    iTextSharp.text.Image img = code39.CreateImageWithBarcode(cb, iTextSharp.text.BaseColor.BLACK, iTextSharp.text.BaseColor.BLACK);
                                                    img.ScaleAbsolute(imageWidth.Value, imageHeight.Value);
                                                    img.SetAbsolutePosition(stragepointx, stragepointy);
                                                    img.RotationDegrees = tm.orientation != "" ? Convert.ToSingle(tm.orientation) : 0;
                                                    cb.AddImage(img);
                                                }
                                            }
                                            catch (Exception ex) { }
                                        }
                                    }
                                    else
                                    {
                                        // All text for this element is drawn between BeginText and
                                        // EndText. ShowTextAligned places each string itself, so
                                        // the text matrix set at 499 is only a starting position.
                                        cb.BeginText();
                                        // Text always uses bold Helvetica. An empty fontsize gives
                                        // size 0, so the text takes no visible space.
                                        cb.SetFontAndSize(FontFactory.GetFont(FontFactory.HELVETICA_BOLD).BaseFont, stragefontsize);
                                        cb.SetTextMatrix(stragepointx, stragepointy);

                                        // The loop runs once, for the current row.
                                        for (int i = 0; i < objOrders.Count; i++)
                                        {
                                            System.Reflection.PropertyInfo property = objType.GetProperty(tm.datasourcetext.ToString().Replace(Environment.NewLine, string.Empty).Trim());
                                            try
                                            {
                                                if (tm.datasourcetext.ToString().ToLower() == "static")
                                                {
                                                    Odtvalue = tm.testdata.ToString();
                                                }

                                                else if (tm.datasourcetext.ToString().ToLower() == "routingno")
                                                {
                                                    Odtvalue = tm.testdata.ToString();
                                                }
                                                else
                                                {
                                                    Odtvalue = property.GetValue(objOrders[i], null);
                                                }


                                            }
                                            catch (System.Exception ex)
                                            {
                                                // Extension lookup is tried only for text elements
                                                // and only after the property read fails. That
                                                // happens for an unknown property name, a throwing
                                                // getter, or a null testdata with the static and
                                                // routingno keywords.
                                                Odtvalue = string.Empty;
                                                try
                                                {
                                                    string extensionValue = string.Empty;
                                                    // Keys are matched against the trimmed, upper-cased
                                                    // element name, so the dictionary must hold
                                                    // upper-case keys. A null dictionary throws, and the
                                                    // nested catch leaves the value empty.
                                                    if (lobjDataExtension.ContainsKey(tm.datasourcetext.Trim().ToUpper()))
                                                    {
                                                        lobjDataExtension.TryGetValue(tm.datasourcetext.Trim().ToUpper(), out extensionValue);
                                                        Odtvalue = extensionValue;
                                                    }
                                                    else
                                                        Odtvalue = string.Empty;
                                                }
                                                catch (Exception exp)
                                                {

                                                    Odtvalue = string.Empty;
                                                }
                                            }
                                            // This salesprice test is not trimmed, unlike the
                                            // barcode value tests.
                                            if (tm.datasourcetext.ToLower() == "salesprice" && Odtvalue != null)
                                            {
                                                if (Double.TryParse(Odtvalue.ToString(), out number))
                                                {
                                                    cb.ShowTextAligned(PdfContentByte.ALIGN_LEFT, Convert.ToDouble(Odtvalue.ToString()).ToString("N2"), stragepointx, stragepointy, tm.orientation != "" ? Convert.ToSingle(tm.orientation) : 0);
                                                }
                                                else
                                                {
                                                    // Odtvalue is known to be non-null here because of
                                                    // the enclosing test.
                                                    cb.ShowTextAligned(PdfContentByte.ALIGN_LEFT, Odtvalue.ToString(), stragepointx, stragepointy, tm.orientation != "" ? Convert.ToSingle(tm.orientation) : 0);
                                                }
                                            }
                                            else
                                            {
                                                // A null or empty wordwrap or orientation counts as
                                                // 0, and the orientation may be any angle, fractions
                                                // included.
                                                if ((tm.wordwrap != "" ? Convert.ToInt32(tm.wordwrap) : 0) > 0 || (tm.orientation != "" ? Convert.ToSingle(tm.orientation) : 0) > 0)
                                                {
                                                    if (Odtvalue != null)
                                                    {
                                                        // Values are wrapped only when wordwrap or
                                                        // orientation is positive. Each resulting line is
                                                        // then drawn separately.
                                                        wrappedText = WordWrap(Odtvalue.ToString(), (tm.wordwrap != "" ? Convert.ToInt32(tm.wordwrap) : 0), stragefontsize);
                                                        // Lines are split only on CRLF.
                                                        // StringSplitOptions.None keeps empty entries, so
                                                        // the line steps below count them.
                                                        string[] arrrows = new string[] { "\r\n" };
                                                        string[] split = wrappedText.Split(arrrows, StringSplitOptions.None);
                                                        // Each wrapped line is stepped roughly one line
                                                        // height along the rotated "down" direction. At 30°
                                                        // the step is (+5, -8) ≈ 10 × (sin 30°, -cos 30°).
                                                        // The step is in fixed points and does not follow
                                                        // the font size. An angle not matched by any branch
                                                        // takes the steps of 0°.
                                                        if ((tm.orientation != "" ? Convert.ToSingle(tm.orientation) : 0) == 30)
                                                        {
                                                            az = 0;
                                                            bz = 0;
                                                            foreach (var chrvalue in split)
                                                            {
                                                                if (!string.IsNullOrWhiteSpace(chrvalue))
                                                                {
                                                                    cb.ShowTextAligned(PdfContentByte.ALIGN_LEFT, chrvalue, stragepointx + az, stragepointy - bz, tm.orientation != "" ? Convert.ToSingle(tm.orientation) : 0);
                                                                }
                                                                az = az + (5);
                                                                bz = bz + (8);

                                                            }
                                                        }
                                                        else if ((tm.orientation != "" ? Convert.ToSingle(tm.orientation) : 0) == 60)
                                                        {
                                                            // At 60° the step is (+8, -6), near 10 × (sin 60°,
                                                            // -cos 60°) ≈ (8.7, -5).
                                                            az = 0;
                                                            bz = 0;
                                                            foreach (var chrvalue in split)
                                                            {
                                                                if (!string.IsNullOrWhiteSpace(chrvalue))
                                                                {
                                                                    cb.ShowTextAligned(PdfContentByte.ALIGN_LEFT, chrvalue, stragepointx + az, stragepointy - bz, tm.orientation != "" ? Convert.ToSingle(tm.orientation) : 0);
                                                                }
                                                                az = az + (8);
                                                                bz = bz + (6);

                                                            }
                                                        }
                                                        else if ((tm.orientation != "" ? Convert.ToSingle(tm.orientation) : 0) == 90)
                                                        {
                                                            // At 90° every line moves 9 points to the right and
                                                            // keeps the same y.
                                                            az = 0;
                                                            bz = 0;
                                                            foreach (var chrvalue in split)
                                                            {
                                                                if (!string.IsNullOrWhiteSpace(chrvalue))
                                                                {
                                                                    cb.ShowTextAligned(PdfContentByte.ALIGN_LEFT, chrvalue, stragepointx + az, stragepointy - bz, tm.orientation != "" ? Convert.ToSingle(tm.orientation) : 0);
                                                                }
                                                                az = az + (9);
                                                                bz = bz + (0);

                                                            }
                                                        }
                                                        else if ((tm.orientation != "" ? Convert.ToSingle(tm.orientation) : 0) == 180)
                                                        {
                                                            // The 180° step is 9 points, smaller than the 12
                                                            // points used for unrotated text.
                                                            az = 0;
                                                            bz = 0;
                                                            // At 180° the text is upside down, so lines are
                                                            // drawn in reverse order, each 9 points lower. The
                                                            // first line then lands lowest on the page and reads
                                                            // as the top line.
                                                            Array.Reverse(split);
                                                            foreach (var chrvalue in split)
                                                            {
                                                                if (!string.IsNullOrWhiteSpace(chrvalue))
                                                                {
                                                                    cb.ShowTextAligned(PdfContentByte.ALIGN_LEFT, chrvalue, stragepointx + az, stragepointy - bz, tm.orientation != "" ? Convert.ToSingle(tm.orientation) : 0);
                                                                }
                                                                az = az + (0);
                                                                bz = bz + (9);

                                                            }
                                                        }
                                                        else if ((tm.orientation != "" ? Convert.ToSingle(tm.orientation) : 0) == 270)
                                                        {
                                                            az = 0;
                                                            bz = 0;
                                                            foreach (var chrvalue in split)
                                                            {
                                                                if (!string.IsNullOrWhiteSpace(chrvalue))
                                                                {
                                                                    // At 270° the rotated "down" direction points to -x,
                                                                    // so each line moves 10 points left. At 90° it
                                                                    // points to +x instead.
                                                                    cb.ShowTextAligned(PdfContentByte.ALIGN_LEFT, chrvalue, stragepointx - az, stragepointy - bz, tm.orientation != "" ? Convert.ToSingle(tm.orientation) : 0);
                                                                }
                                                                az = az + (10);
                                                                bz = bz + (0);

                                                            }
                                                        }
                                                        else if ((tm.orientation != "" ? Convert.ToSingle(tm.orientation) : 0) == 45)
                                                        {
                                                            // At 45° the step is (+7, -7), near 10 × (sin 45°,
                                                            // -cos 45°) ≈ (7.1, -7.1).
                                                            az = 0;
                                                            bz = 0;
                                                            foreach (var chrvalue in split)
                                                            {
                                                                if (!string.IsNullOrWhiteSpace(chrvalue))
                                                                {
                                                                    cb.ShowTextAligned(PdfContentByte.ALIGN_LEFT, chrvalue, stragepointx + az, stragepointy - bz, tm.orientation != "" ? Convert.ToSingle(tm.orientation) : 0);
                                                                }
                                                                az = az + (7);
                                                                bz = bz + (7);

                                                            }
                                                        }
                                                        else
                                                        {
                                                            // Used when wordwrap is positive with no rotation,
                                                            // and for any positive angle not listed above, such
                                                            // as 15°.
                                                            az = 0;
                                                            bz = 0;
                                                            foreach (var chrvalue in split)
                                                            {
                                                                if (!string.IsNullOrWhiteSpace(chrvalue))
                                                                {
                                                                    cb.ShowTextAligned(PdfContentByte.ALIGN_LEFT, chrvalue, stragepointx + az, stragepointy - bz, tm.orientation != "" ? Convert.ToSingle(tm.orientation) : 0);
                                                                }
                                                                az = az + (0);
                                                                // Unrotated lines step 12 points down. Example:
                                                                // three lines starting at y = 100 sit at 100, 88 and
                                                                // 76. A blank line is not drawn but still advances
                                                                // the position.
                                                                bz = bz + (12);

                                                            }
                                                        }
                                                    }
                                                }
                                                else
                                                {
                                                    // Unwrapped text, with wordwrap and orientation both
                                                    // 0 or less, is drawn in one call at the element's
                                                    // point. A negative orientation also lands here, so
                                                    // text with a negative angle is rotated but never
                                                    // wrapped.
                                                    cb.ShowTextAligned(PdfContentByte.ALIGN_LEFT, Odtvalue != null ? Odtvalue.ToString() : string.Empty, stragepointx, stragepointy, tm.orientation != "" ? Convert.ToSingle(tm.orientation) : 0);
                                                }

                                            }
                                        }
                                        // Every BeginText needs a matching EndText before other
                                        // content is added. Without it the element stays inside an
                                        // open text block.
                                        cb.EndText();

                                    }
                                }
                            }
                            // Closing the document writes the PDF trailer and, with iTextSharp's
                            // default, closes the underlying FileStream. The file must be complete
                            // and released before it is converted at 689.
                            document.Close();
                            // The document has already been closed, so this call comes after the
                            // PDF is finished.
                            writer.Close();
                            // Conversion to TIFF is skipped when the template has no elements, so
                            // there is then no image for the print step.
                            if (objtemplatedetailslist.Count > 0)
                            {
                                // The page size is recomputed with the same formula used to create
                                // the document.
                                pageWidth = Convert.ToSingle(templateheaderwidth) * pointmultiplier;
                                pageHeight = Convert.ToSingle(templateheaderheight) * pointmultiplier;

                                // PrinterName is passed to the conversion, while the print step
                                // below uses pstrprintername.
                                ConvertPdfToPrintImage(Templatename, pageWidth, pageHeight, PrinterName);

                            }


                        }
                        catch (Exception ex)
                        {
                            // continue skips the print loop, so a line whose label failed is not
                            // printed at all.
                            strPrintLabelError = ex.Message;
                            continue;
                        }


                    }
                    catch (System.Exception ex)
                    {
                        // This outer catch handles the same way any failure that escapes the inner
                        // try.
                        strPrintLabelError = ex.Message;
                        continue;
                    }
                    // A line whose label could not be built is not printed, and the error is
                    // returned.
                    // copies is the number of print jobs, and the line quantity is the printer
                    // copy count of each job. Example: copies "2" with quantity 3 yields 6 labels.
                    // A copies value of "0" or less prints nothing.
                    for (int i = 0; i < Convert.ToInt32(copies); i++)
                    {
                        // copies is parsed again on every pass of the loop. A non-numeric copies
                        // value throws outside every try and ends the whole run. Each call starts
                        // a separate print job of the same TIFF.
                        PrintDateRangeUDFLabel(tiffPath, Convert.ToInt32(lobjvalidat.SalesOrderLineQuantity), pstrprintername);
                    }
                }
            }

            // Empty when every matching line was built, or when no row matched Invsearchno.
            return strPrintLabelError;
        }

        /// <summary>
        /// Prints the single image file, scaled to fit the page while keeping its aspect ratio,
        /// with pintprintqty printer copies. Errors are written to the log instead of being thrown.
        /// </summary>
        public void PrintDateRangeUDFLabel(string FileName, int pintprintqty, string printername)
        {
            // Created only after the file name check, inside the try, so any failure from here on
            // is caught and logged.
            PrintDocument pd;

            // Collects only the end marker written in the finally block.
            StringBuilder strLog = new StringBuilder();
            try
            {
                // The finally block still runs after this early return and writes the end marker
                // to the log.
                if (string.IsNullOrWhiteSpace(FileName))
                    return;


                pd = new PrintDocument();



                // StandardPrintController sends the job without showing the progress dialog.
                PrintController printController = new StandardPrintController();
                // The dialog is suppressed, so the job goes to the printer without user
                // interaction.
                pd.PrintController = printController;

                pd.DefaultPageSettings.PrinterSettings.PrinterName = printername;
                
                // Convert.ToInt16 throws for quantities above 32767. The catch then logs the error
                // and nothing is printed.
                pd.PrinterSettings.Copies = Convert.ToInt16(pintprintqty);
                // With zero margins, MarginBounds covers the whole page, so the image fills as
                // much of the label as its ratio allows.
                pd.DefaultPageSettings.Margins = new System.Drawing.Printing.Margins(0, 0, 0, 0);
                // Margins are cleared on both page settings objects, so neither adds a margin.
                pd.PrinterSettings.DefaultPageSettings.Margins = new System.Drawing.Printing.Margins(0, 0, 0, 0);
                // Runs for the single page of this job. The image is opened inside the handler, so
                // a missing or locked file fails only when printing starts.
                pd.PrintPage += delegate (object sndr, PrintPageEventArgs args)
                {
                    // Image.FromFile keeps the file locked until the image is released. That is
                    // why the caller forces garbage collection before deleting the TIFF.
                    System.Drawing.Image i = System.Drawing.Image.FromFile(FileName.Replace('\\', Path.DirectorySeparatorChar));
                    // MarginBounds is in hundredths of an inch, the default unit of a printer
                    // Graphics, so the image is sized in that unit.
                    System.Drawing.Rectangle m = args.MarginBounds;
                    // This fits the image inside the bounds. Example: a 400 × 200 image in 300 ×
                    // 300 bounds is wider in ratio (2 > 1), so the height becomes 200/400 × 300 =
                    // 150, drawn at 300 × 150.
                    if ((double)i.Width / (double)i.Height > (double)m.Width / (double)m.Height)
                    { // image is wider
                        // m keeps its top-left corner, so the fitted image is anchored at the
                        // top-left of the printable area rather than centred.
                        m.Height = (int)((double)i.Height / (double)i.Width * (double)m.Width);
                    }
                    else
                    { // image is taller
                        // Example: a 200 × 400 image in 300 × 300 bounds gives width 200/400 × 300
                        // = 150, drawn at 150 × 300.
                        m.Width = (int)((double)i.Width / (double)i.Height * (double)m.Height);
                    }

                    // Example: a fitted 300 × 150 rectangle sets Landscape to true, and 150 × 300
                    // sets it to false.
                    pd.DefaultPageSettings.Landscape = m.Width > m.Height ? true : false;
                    // DrawImage scales the image into the fitted rectangle.
                    args.Graphics.DrawImage(i, m);
                };

                // HasMorePages is never set, so each job is one page that the printer repeats
                // Copies times. An unknown printer name throws here and is logged.
                pd.Print();
                
            }
            catch (Exception ex)
            {
                // Exceptions from Print, including those raised inside the PrintPage handler, are
                // logged here and not rethrown. The caller's copies loop therefore goes on to the
                // next job.
                SageHelper.WriteLog("ErrorCatch : {0}" + ex.ToString());
            }
            finally
            {
                // This end marker is logged on every call, whether printing succeeded, failed or
                // returned early.
                strLog.AppendLine(string.Format(System.Globalization.CultureInfo.InvariantCulture, "-------------------[ END  - {0} - {1} -------------------]", System.Reflection.MethodBase.GetCurrentMethod().Name, System.DateTime.Now.ToShortDateString()));
                // The end marker names this method and the current date in short format. The log
                // helper receives it together with the fixed prefix.
                SageHelper.WriteLog("ErrorFinally : {0}" + strLog.ToString());
            }

        }
    }
}
