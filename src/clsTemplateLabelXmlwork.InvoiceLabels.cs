/*
 * Renders a label template as a one-page PDF, then passes the page size and printer name to
 * ConvertPdfToPrintImage. PrintTemplateForInvoiceMultiple walks the template elements in list
 * order and converts each element's position with inchesPerPoint. It reads each value from the
 * data rows by reflecting on clsInvoice properties, falling back to the lobjDataExtension
 * dictionary. It then draws the element on the PDF's direct content as an image, a barcode, a QR
 * code or text. Any earlier PDF and TIFF for the same template name are deleted before the new PDF
 * is written under ZPLPrint. Errors are not thrown: the method returns an empty string on success
 * or the exception message on failure.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.IO;
using System.Windows.Forms;
using System.Data;
using System.Reflection;
using System.Drawing.Printing;
using System.Drawing.Imaging;

using iTextSharp.text;
using iTextSharp.text.pdf;

namespace OBLENIA
{
    public partial class clsTemplateLabelXmlwork
    {
        /// <summary>
        /// This method is used to print Template with rotation for given data source  
        /// </summary>
        public string PrintTemplateForInvoiceMultiple(string Templatename, string templateheaderwidth, string templateheaderheight, string TransType, int IdenticalCopyofLabel, List<clsTemplateLabelXmlwork> objtemplatedetailslist, ArrayList objdatasource, Dictionary<string, string> lobjDataExtension, string PrinterName)
        {
            // Both start at 48 but are reassigned before they are read. The height is set from
            // templateheaderheight below, and the width variable only at the conversion step.
            float templateheaderwidths = 48;
            float templateheaderheights = 48;
            // Roughly 1/96. Positions and barcode sizes are divided by it, which multiplies them
            // by about 96.01, so an xposition of "1.5" becomes about 144.01 units on the page.
            float inchesPerPoint = 0.010416f;//  1/96;
            float XPositionValue, YPositionValue, ImgwidthValue;
            // Nullable in type only: every element assigns it a number, 0 when imgheight is empty,
            // so the later .Value reads never meet a null.
            float? ImgheightValue;
            string tempWordWrap = string.Empty;
            // Holds the return value. It stays empty on success and receives the exception message
            // if the outer catch runs.
            string wrappedText = string.Empty;
            // Receives double.TryParse output. Only whether parsing succeeded steers the code.
            double result;
            // These two hold the QR size calculation, which the QR branch takes from the first
            // qrcode element of the list.
            double ImgNewwidthValue = 0;
            System.Type objType;
            // Shared by all elements and rows. Each branch overwrites it with the value read for
            // the current row before using it.
            object temp = null;
            int intSizeModulusQRCode = 0;
            // Running x and y offsets for wrapped text lines. Each angle branch resets both to 0
            // before its loop, so the initial 48 is never used for drawing.
            float fteststr = 48;
            float x = 48;
            string strTiffFilePath = String.Empty;
            string strPdfFilePath = string.Empty;
            // Both output paths come from the template name under the application folder, so a
            // later print of the same template reuses the same file names.
            strTiffFilePath = System.Windows.Forms.Application.StartupPath + "\\PdfPrintImagesList\\" + Templatename + "\\" + Templatename + ".Tiff";
            strPdfFilePath = System.Windows.Forms.Application.StartupPath + "\\ZPLPrint\\" + Templatename + ".pdf";
            try
            {
                // Files left from an earlier run with this template name are removed. The forced
                // collection and the wait for finalizers run first, so that unreachable objects
                // still holding one of these files can release it before Delete.
                if (System.IO.File.Exists(strPdfFilePath))
                {
                    System.GC.Collect();
                    System.GC.WaitForPendingFinalizers();
                    System.IO.File.Delete(strPdfFilePath);
                }

                if (System.IO.File.Exists(strTiffFilePath))
                {
                    System.GC.Collect();
                    System.GC.WaitForPendingFinalizers();
                    System.IO.File.Delete(strTiffFilePath);
                }
                // The instance only supplies its Type. Property names from the template are looked
                // up on that Type by reflection, and each data row is later cast to clsInvoice
                // before its value is read.
                OBLENIA.clsInvoice objPurchaseorder = new OBLENIA.clsInvoice();
                objType = objPurchaseorder.GetType();

                // FileMode.Create below needs the folder to exist. Only ZPLPrint is created here,
                // not the folder of the TIFF path.
                if (!System.IO.Directory.Exists(System.Windows.Forms.Application.StartupPath + "\\ZPLPrint"))
                {
                    System.IO.Directory.CreateDirectory(System.Windows.Forms.Application.StartupPath + "\\ZPLPrint");
                }

                // Page width and height are the template header values times pointmultiplier. With
                // all margins set to 0 the whole page is drawable. A non-numeric size throws and
                // returns the error message.
                float resWidth = Convert.ToSingle(templateheaderwidth) * pointmultiplier;
                templateheaderheights = Convert.ToSingle(templateheaderheight) * pointmultiplier;
                iTextSharp.text.Rectangle blankSizes = new iTextSharp.text.Rectangle(resWidth, templateheaderheights);  //paper size also pg width & height
                iTextSharp.text.Document document1 = new iTextSharp.text.Document(blankSizes);
                document1.SetMargins(0, 0, 0, 0);
                // The writer gets a new FileStream that creates the PDF file, or truncates it if
                // present. Opening the document is required before the content byte below can be
                // used.
                iTextSharp.text.pdf.PdfWriter writer1 = iTextSharp.text.pdf.PdfWriter.GetInstance(document1, new System.IO.FileStream(strPdfFilePath, System.IO.FileMode.Create));
                document1.Open();

                // Drawing goes through DirectContent at absolute coordinates, where y counts up
                // from the bottom edge of the page as in any PDF.
                PdfContentByte canvas1 = writer1.DirectContent;

                    iTextSharp.text.Rectangle pagesize = new iTextSharp.text.Rectangle(document1.PageSize);
                    pagesize.Left = (pagesize.Left + document1.LeftMargin);
                    pagesize.Right = (pagesize.Right - document1.RightMargin);
                    pagesize.Top = (pagesize.Top - document1.TopMargin);
                    pagesize.Bottom = (pagesize.Bottom + document1.BottomMargin);

                    // With an empty element list nothing is drawn, and the conversion step after
                    // closing is skipped as well.
                    if (objtemplatedetailslist.Count > 0)
                    {

                        // Elements are painted in list order, so a later element covers an earlier
                        // one where they overlap.
                        foreach (OBLENIA.clsTemplateLabelXmlwork objism in objtemplatedetailslist)
                        {
                            // An empty or non-numeric xposition or yposition throws here. No catch
                            // inside the loop handles it, so the whole print ends with the error
                            // message.
                            XPositionValue = Convert.ToSingle(objism.xposition) / inchesPerPoint;
                            YPositionValue = Convert.ToSingle(objism.yposition) / inchesPerPoint;

                            // fontsize serves as both the text size and the barcode caption size.
                            // Empty means 0, which hides most barcode captions and gives text
                            // elements a font size of 0.
                            float HeightofTextforBarcode = (objism.fontsize != "" ? Convert.ToSingle(objism.fontsize) : 0);
                            // Empty image sizes become 0 instead of throwing. Barcodes are later
                            // stretched to these converted sizes.
                            ImgheightValue = (objism.imgheight != "" ? Convert.ToSingle(objism.imgheight) / inchesPerPoint : 0);
                            ImgwidthValue = Convert.ToSingle(objism.imgwidth != "" ? Convert.ToSingle(objism.imgwidth) / inchesPerPoint : 0);
                            if (objism.imgnewwidth != "")
                            {
                                var newWidthValue = Convert.ToSingle(objism.imgnewwidth) / inchesPerPoint;
                            }

                            // Image and line elements share this branch. The type is matched after
                            // lower-casing and trimming, so " Image " also matches.
                            if (objism.fieldtype.ToLower().Trim() == "image" || objism.fieldtype.ToLower().Trim() == "line")
                            {
                                // A file at resizeimgpath takes priority. Otherwise a line falls
                                // back to Images\bar.jpg and an image to Images\default.png, both
                                // under the application folder.
                                if (System.IO.File.Exists(objism.resizeimgpath))
                                {
                                    iTextSharp.text.Image newimage = iTextSharp.text.Image.GetInstance(objism.resizeimgpath);
                                    // Unlike the position, the size here is the raw imgwidth and
                                    // imgheight, not divided by inchesPerPoint. ScaleAbsolute
                                    // after ScaleToFit sets the final size, and an empty size
                                    // value throws and aborts the print.
                                    newimage.ScaleToFit(Convert.ToSingle(objism.imgwidth), Convert.ToSingle(objism.imgheight));
                                    newimage.ScaleAbsolute(Convert.ToSingle(objism.imgwidth), Convert.ToSingle(objism.imgheight));
                                    newimage.SetAbsolutePosition(XPositionValue, YPositionValue);
                                    // Rotation is in degrees from orientation, 0 when it is empty.
                                    // A non-numeric value throws and aborts the print.
                                    newimage.RotationDegrees = objism.orientation != "" ? Convert.ToSingle(objism.orientation) : 0;
                                    canvas1.AddImage(newimage);
                                }
                                else if (objism.fieldtype.ToLower().Trim() == "line")
                                {
                                    iTextSharp.text.Image newimage = iTextSharp.text.Image.GetInstance(System.Windows.Forms.Application.StartupPath + "\\Images\\" + "bar" + ".jpg");
                                    newimage.ScaleToFit(Convert.ToSingle(objism.imgwidth), Convert.ToSingle(objism.imgheight));
                                    newimage.ScaleAbsolute(Convert.ToSingle(objism.imgwidth), Convert.ToSingle(objism.imgheight));
                                    newimage.SetAbsolutePosition(XPositionValue, YPositionValue);
                                    newimage.RotationDegrees = objism.orientation != "" ? Convert.ToSingle(objism.orientation) : 0;
                                    canvas1.AddImage(newimage);
                                }
                                else
                                {
                                    iTextSharp.text.Image newimage = iTextSharp.text.Image.GetInstance(System.Windows.Forms.Application.StartupPath + "\\Images\\" + "default" + ".png");
                                    newimage.ScaleToFit(Convert.ToSingle(objism.imgwidth), Convert.ToSingle(objism.imgheight));
                                    newimage.ScaleAbsolute(Convert.ToSingle(objism.imgwidth), Convert.ToSingle(objism.imgheight));
                                    newimage.SetAbsolutePosition(XPositionValue, YPositionValue);
                                    newimage.RotationDegrees = objism.orientation != "" ? Convert.ToSingle(objism.orientation) : 0;
                                    canvas1.AddImage(newimage);
                                }

                            }
                            else if (objism.fieldtype.ToLower().Trim() == "barcode")
                            {
                                // Every barcode type reads its value the same way. For each data
                                // row, "static" takes testdata, and any other name reads that
                                // clsInvoice property. Any failure falls through to the
                                // lobjDataExtension lookup. Each row overwrites Code, so the
                                // barcode carries the value of the last row.
                                if (objism.barcodetype.ToString().ToLower() == "code128")
                                {
                                    iTextSharp.text.pdf.Barcode128 code128Code = new iTextSharp.text.pdf.Barcode128();
                                    code128Code.TextAlignment = iTextSharp.text.Element.ALIGN_CENTER;
                                    for (int i = 0; i < objdatasource.Count; i++)
                                    {
                                        // An unknown property name gives a null PropertyInfo.
                                        // GetValue on it then throws and goes to the catch below,
                                        // as does a row that is not a clsInvoice.
                                        System.Reflection.PropertyInfo propertyInfo = objType.GetProperty(objism.datasourcetext.ToString().Replace(Environment.NewLine, string.Empty).Trim());
                                        try
                                        {
                                            if (objism.datasourcetext.ToString().ToLower() == "static")
                                            {
                                                temp = objism.testdata.ToString();
                                            }
                                            else
                                            {
                                                temp = propertyInfo.GetValue((OBLENIA.clsInvoice)objdatasource[i], null);
                                            }
                                        }
                                        catch (System.Exception)
                                        {
                                            temp = string.Empty;
                                            try
                                            {
                                                string extensionValue = string.Empty;
                                                // The fallback key is the trimmed, upper-cased
                                                // datasourcetext, then the same form of datasource.
                                                // If neither key is present, temp stays empty and no
                                                // barcode is drawn.
                                                if (lobjDataExtension.ContainsKey(objism.datasourcetext.Trim().ToUpper()))
                                                {
                                                    lobjDataExtension.TryGetValue(objism.datasourcetext.Trim().ToUpper(), out extensionValue);
                                                    temp = extensionValue;
                                                }
                                                else if (lobjDataExtension.ContainsKey(objism.datasource.Trim().ToUpper()))
                                                {
                                                    lobjDataExtension.TryGetValue(objism.datasource.Trim().ToUpper(), out extensionValue);
                                                    temp = extensionValue;
                                                }
                                            }
                                            catch (Exception) { temp = string.Empty; }

                                        }
                                        // A salesprice value that parses as a number is written
                                        // with the N2 format of the current culture, so 1234.5
                                        // becomes "1,234.50" under en-US. Anything else is used as
                                        // plain text.
                                        if (objism.datasourcetext.ToLower().Trim() == "salesprice" & temp != null)
                                        {
                                            if (double.TryParse(temp.ToString(), out result))
                                            {
                                                code128Code.Code = Convert.ToDouble(temp.ToString()).ToString("N2");
                                            }
                                            else
                                                code128Code.Code = temp != null ? temp.ToString() : string.Empty;
                                        }
                                        else
                                            code128Code.Code = temp != null ? temp.ToString() : string.Empty;
                                    }
                                    code128Code.StartStopText = false;
                                    code128Code.CodeType = iTextSharp.text.pdf.Barcode.EAN13;
                                    code128Code.ChecksumText = true;
                                    code128Code.GenerateChecksum = true;
                                    code128Code.Extended = true;
                                    try
                                    {
                                        // Nothing is drawn for an empty value. A fontsize of 0
                                        // removes the caption by clearing Font. Otherwise the
                                        // caption uses Helvetica at that size, with the baseline
                                        // set to the same value.
                                        if (code128Code.Code != null && code128Code.Code != string.Empty)
                                        {
                                            if (HeightofTextforBarcode == 0)
                                            {
                                                code128Code.Font = null;
                                            }
                                            else
                                            {
                                                code128Code.Font = iTextSharp.text.pdf.BaseFont.CreateFont(iTextSharp.text.pdf.BaseFont.HELVETICA, iTextSharp.text.pdf.BaseFont.CP1252, false);
                                                code128Code.Size = HeightofTextforBarcode;
                                                code128Code.Baseline = HeightofTextforBarcode;
                                            }
                                            // The barcode image is stretched to the converted
                                            // imgwidth and imgheight, so an empty size gives a
                                            // zero dimension. Any failure while building or
                                            // drawing is swallowed: this element is missing, and
                                            // the other elements still print.
                                            iTextSharp.text.Image img = code128Code.CreateImageWithBarcode(canvas1, iTextSharp.text.BaseColor.BLACK, iTextSharp.text.BaseColor.BLACK);
                                            img.ScaleAbsolute(ImgwidthValue, ImgheightValue.Value);

                                            img.SetAbsolutePosition(XPositionValue, YPositionValue);
                                            img.RotationDegrees = objism.orientation != "" ? Convert.ToSingle(objism.orientation) : 0;
                                            canvas1.AddImage(img);
                                        }
                                    }
                                    catch (Exception) { }

                                }

                                // GS1 elements use CODE128_UCC and read rows like the branch
                                // above. The static case is different: it builds a new number with
                                // a fresh check digit.
                                if (objism.barcodetype.ToString().ToLower() == "gs1")
                                {
                                    iTextSharp.text.pdf.Barcode128 lobjBarcode = new iTextSharp.text.pdf.Barcode128();
                                    lobjBarcode.CodeType = iTextSharp.text.pdf.Barcode.CODE128_UCC;
                                    lobjBarcode.TextAlignment = iTextSharp.text.Element.ALIGN_CENTER;
                                    for (int i = 0; i < objdatasource.Count; i++)
                                    {
                                        // The property is looked up again on every row; only its
                                        // value depends on the row.
                                        PropertyInfo Barcodecode128propertyInfo = objType.GetProperty(objism.datasourcetext.ToString().Replace(Environment.NewLine, string.Empty).Trim());
                                        try
                                        {
                                            if (objism.datasourcetext.ToString().ToLower() == "static")
                                            {

                                                // In the static case the last character of testdata
                                                // is dropped and the labelincrement setting is
                                                // appended. An empty testdata makes Substring throw,
                                                // which sends the value to the dictionary fallback
                                                // below.
                                                string lastDigit = objism.testdata.Substring((objism.testdata.Length) - 1);
                                                string withoutLastDigit = objism.testdata.Remove(objism.testdata.Length - 1);
                                                // The setting is read again for every data row, and
                                                // the result replaces the removed last character.
                                                string labelIncrement = lobjSageConfiguration.GetLabelConfigSettings("labelincrement");
                                                // Example: testdata "12345" with labelincrement "7"
                                                // gives "1234" + "7" = "12347", which reverses to
                                                // "74321". Weights 3 and 1 alternate from the right:
                                                // 7*3 + 4 + 3*3 + 2 + 1*3 = 39.
                                                string incremented = withoutLastDigit + labelIncrement;
                                                char[] reversed = incremented.Reverse().ToArray();
                                                // Char.GetNumericValue returns -1 for a character
                                                // that is not a digit, and that -1 is weighted like
                                                // any digit.
                                                int sum = Enumerable.Sum(Enumerable.Range(0, reversed.Count()),
                                                                    n => (int)Char.GetNumericValue(reversed[n]) * (n % 2 == 0 ? 3 : 1));
                                                // The outer % 10 turns a sum ending in 0 into check
                                                // digit 0 rather than 10. For the sum 39 it gives
                                                // (10 - 9) % 10 = 1, so temp becomes "123471".
                                                int checkDigit = (10 - sum % 10) % 10;
                                                temp = incremented + checkDigit.ToString();
                                            }
                                            else
                                            {
                                                temp = Barcodecode128propertyInfo.GetValue((OBLENIA.clsInvoice)objdatasource[i], null);
                                            }
                                        }
                                        catch (System.Exception)
                                        {
                                            temp = string.Empty;
                                            try
                                            {
                                                string extensionValue = string.Empty;
                                                if (lobjDataExtension.ContainsKey(objism.datasourcetext.Trim().ToUpper()))
                                                {
                                                    lobjDataExtension.TryGetValue(objism.datasourcetext.Trim().ToUpper(), out extensionValue);
                                                    temp = extensionValue;
                                                }
                                                else if (lobjDataExtension.ContainsKey(objism.datasource.Trim().ToUpper()))
                                                {
                                                    lobjDataExtension.TryGetValue(objism.datasource.Trim().ToUpper(), out extensionValue);
                                                    temp = extensionValue;
                                                }
                                            }
                                            catch (Exception) { temp = string.Empty; }

                                        }
                                        // Sale prices are formatted as in the code128 branch
                                        // before they become the GS1 code.
                                        if (objism.datasourcetext.ToLower().Trim() == "salesprice" & temp != null)
                                        {
                                            if (double.TryParse(temp.ToString(), out result))
                                            {
                                                lobjBarcode.Code = Convert.ToDouble(temp.ToString()).ToString("N2");
                                            }
                                            else
                                                lobjBarcode.Code = temp != null ? temp.ToString() : string.Empty;
                                        }
                                        else
                                            lobjBarcode.Code = temp != null ? temp.ToString() : string.Empty;
                                    }
                                    lobjBarcode.StartStopText = false;
                                    lobjBarcode.ChecksumText = true;
                                    lobjBarcode.GenerateChecksum = true;
                                    lobjBarcode.Extended = true;
                                    try
                                    {
                                        // Drawing follows the same caption, scaling, position and
                                        // rotation rules as the code128 branch, with failures
                                        // swallowed in the same way.
                                        if (lobjBarcode.Code != null && lobjBarcode.Code  != string.Empty)
                                        {
                                            if (HeightofTextforBarcode == 0)
                                            {
                                                lobjBarcode.Font = null;
                                            }
                                            else
                                            {
                                                lobjBarcode.Font = iTextSharp.text.pdf.BaseFont.CreateFont(iTextSharp.text.pdf.BaseFont.HELVETICA, iTextSharp.text.pdf.BaseFont.CP1252, false);
                                                lobjBarcode.Size = HeightofTextforBarcode;
                                                lobjBarcode.Baseline = HeightofTextforBarcode;
                                            }
                                            iTextSharp.text.Image img = lobjBarcode.CreateImageWithBarcode(canvas1, iTextSharp.text.BaseColor.BLACK, iTextSharp.text.BaseColor.BLACK);
                                            img.ScaleAbsolute(ImgwidthValue, ImgheightValue.Value);

                                            img.SetAbsolutePosition(XPositionValue, YPositionValue);
                                            img.RotationDegrees = objism.orientation != "" ? Convert.ToSingle(objism.orientation) : 0;
                                            canvas1.AddImage(img);
                                        }
                                    }
                                    catch (Exception) { }

                                }

                                else if (objism.barcodetype.ToString().ToLower() == "qrcode")
                                {
                                    // A QR code can join several fields. datasource is split on
                                    // the delimiter, and each piece is read for every row.
                                    string qrText = string.Empty;
                                    // newStr is created once per QR element, outside the row loop,
                                    // so the values from all rows end up in one string.
                                    StringBuilder newStr = new StringBuilder();
                                    for (int i = 0; i < objdatasource.Count; i++)
                                    {
                                        // Without a delimiter nothing is collected, qrText stays
                                        // empty, and no QR code is drawn.
                                        if (objism.delimiter != null)
                                        {
                                            List<string> delemCollector;
                                            delemCollector = new List<string>();
                                            // Only the first character counts, so a delimiter of
                                            // "|;" splits on '|'. An empty delimiter string throws
                                            // here, outside the inner try, and aborts the whole
                                            // print.
                                            char myDel = objism.delimiter.ToCharArray()[0];

                                            List<string> ItemList = objism.datasource.Split(myDel).ToList();
                                            foreach (string strmulti in ItemList)
                                            {
                                                // Each piece is trimmed and stripped of line breaks
                                                // before it is used as a property name.
                                                PropertyInfo propertynewInfo = objType.GetProperty(strmulti.ToString().Replace(Environment.NewLine, string.Empty).Trim());
                                                try
                                                {
                                                    if (strmulti.ToString().ToLower() == "static")
                                                    {
                                                        temp = objism.testdata.ToString();
                                                    }
                                                    else if (strmulti.ToString().ToLower() == "timestamp")
                                                    {
                                                        // Twelve digits of local time: two each for year,
                                                        // month, day, hour, minute and second.
                                                        temp = DateTime.Now.ToString("yyMMddHHmmss");
                                                    }
                                                    else
                                                    {                                               
                                                            temp = propertynewInfo.GetValue((OBLENIA.clsInvoice)objdatasource[i], null);
                                                    }
                                                    // A property of any type, such as a number or date,
                                                    // is appended as its text. Empty values are left out so that no doubled
                                                    // delimiters appear.
                                                    if (!string.IsNullOrEmpty(Convert.ToString(temp)))
                                                    {
                                                        // Each kept value is followed by the delimiter. With
                                                        // delimiter "|", a first piece that reads "A1" and a
                                                        // static piece with testdata "X", newStr becomes
                                                        // "A1|X|", and qrText below becomes "A1|X".
                                                        newStr.Append(temp);
                                                        newStr.Append(myDel);
                                                    }
                                                }
                                                catch (System.Exception)
                                                {

                                                    try
                                                    {
                                                        string extensionValue = string.Empty;
                                                        // The fallback here uses only the piece's own
                                                        // trimmed, upper-cased name, with no second try on
                                                        // datasource. A piece with no value and no
                                                        // dictionary entry is simply left out.
                                                        if (lobjDataExtension.ContainsKey(strmulti.ToString().Trim().ToUpper()))
                                                        {
                                                            lobjDataExtension.TryGetValue(strmulti.ToString().Trim().ToUpper(), out extensionValue);
                                                            temp = extensionValue;
                                                        if (!string.IsNullOrEmpty(Convert.ToString(temp)))
                                                        {
                                                            newStr.Append(temp);
                                                            newStr.Append(myDel);
                                                        }
                                                    }

                                                    }
                                                    catch (Exception) { temp = string.Empty; }
                                                }
                                            }

                                            // This strips the trailing delimiter. It runs after
                                            // each row, so qrText holds all rows read so far. If
                                            // nothing has been appended yet, it is empty.
                                            qrText = newStr.Length > 0 ? newStr.ToString().Remove(newStr.Length - 1, 1) : string.Empty;                                          
                                        }

                                    }
                                    try
                                    {
                                        // A text of only white space draws nothing. This also
                                        // covers a missing delimiter, which leaves qrText empty.
                                        if (!string.IsNullOrWhiteSpace(qrText))
                                        {
                                            iTextSharp.text.Image qrimage;
                                            // The size comes from the first qrcode element in the
                                            // whole list, not necessarily this one, so every QR
                                            // code on the label is built at that size.
                                            foreach (OBLENIA.clsTemplateLabelXmlwork objQrTemplate in objtemplatedetailslist)
                                            {
                                                if (objQrTemplate.barcodetype != null && objQrTemplate.barcodetype.ToLower().Trim() == "qrcode")
                                                {
                                                    ImgNewwidthValue = Convert.ToDouble(objQrTemplate.imgwidth) + 0.25;
                                                    intSizeModulusQRCode = Convert.ToInt32(Math.Round(Convert.ToDecimal(objQrTemplate.imgwidth != "" ? ImgNewwidthValue / inchesPerPoint : 0)));
                                                    break;
                                                }
                                            }
                                            // The QR image is placed and rotated like the other
                                            // elements but not rescaled afterwards, so its size is
                                            // set by the width and height given to the
                                            // constructor.
                                            qrimage = new iTextSharp.text.pdf.BarcodeQRCode(qrText, intSizeModulusQRCode, intSizeModulusQRCode, null).GetImage();

                                            qrimage.SetAbsolutePosition(XPositionValue, YPositionValue);
                                            qrimage.RotationDegrees = objism.orientation != "" ? Convert.ToSingle(objism.orientation) : 0;
                                            canvas1.AddImage(qrimage);
                                        }
                                    }
                                    catch (Exception) { }

                                }
                                else if (objism.barcodetype.ToString().ToLower() == "upc-a")
                                {
                                    // UPC-A reads values like the other barcodes. It stores a
                                    // value only when ValidateChecksumDigit accepts it, so a
                                    // rejected row leaves Code as an earlier row set it.
                                    iTextSharp.text.pdf.BarcodeEAN eanCode = new iTextSharp.text.pdf.BarcodeEAN();
                                    eanCode.TextAlignment = iTextSharp.text.Element.ALIGN_CENTER;
                                    for (int i = 0; i < objdatasource.Count; i++)
                                    {
                                        PropertyInfo PropertyInfoupcA = objType.GetProperty(objism.datasourcetext.ToString().Replace(Environment.NewLine, string.Empty).Trim());
                                        try
                                        {
                                            if (objism.datasourcetext.ToString().ToLower() == "static")
                                            {
                                                temp = objism.testdata.ToString();
                                            }
                                            else
                                            {
                                                temp = PropertyInfoupcA.GetValue((OBLENIA.clsInvoice)objdatasource[i], null);
                                            }
                                        }
                                        catch (System.Exception)
                                        {
                                            temp = string.Empty;
                                            try
                                            {
                                                string extensionValue = string.Empty;
                                                if (lobjDataExtension.ContainsKey(objism.datasourcetext.Trim().ToUpper()))
                                                {
                                                    lobjDataExtension.TryGetValue(objism.datasourcetext.Trim().ToUpper(), out extensionValue);
                                                    temp = extensionValue;
                                                }
                                                else if (lobjDataExtension.ContainsKey(objism.datasource.Trim().ToUpper()))
                                                {
                                                    lobjDataExtension.TryGetValue(objism.datasource.Trim().ToUpper(), out extensionValue);
                                                    temp = extensionValue;
                                                }
                                            }
                                            catch (Exception) { temp = string.Empty; }

                                        }
                                        // The text of temp is checked, so a null value is passed
                                        // in as an empty string.
                                        if (ValidateChecksumDigit(Convert.ToString(temp)))
                                        {
                                            if (objism.datasourcetext.ToLower().Trim() == "salesprice")
                                            {
                                                if (double.TryParse(objism.testdata.Trim(), out result))
                                                {
                                                    eanCode.Code = Convert.ToDouble(temp.ToString()).ToString("N2");
                                                }
                                                else
                                                    eanCode.Code = temp != null ? temp.ToString() : string.Empty;
                                            }
                                            else
                                                eanCode.Code = temp != null ? temp.ToString() : string.Empty;
                                        }
                                    }
                                    // The caption font is always set here, unlike the other
                                    // barcodes. A fontsize of 0 still creates the Helvetica font,
                                    // only with size 0.
                                    eanCode.StartStopText = false;
                                    eanCode.CodeType = iTextSharp.text.pdf.Barcode.UPCA;
                                    eanCode.Extended = true;
                                    try
                                    {
                                        if (eanCode.Code != null && eanCode.Code != string.Empty)
                                        {
                                            eanCode.Font = iTextSharp.text.pdf.BaseFont.CreateFont(iTextSharp.text.pdf.BaseFont.HELVETICA, iTextSharp.text.pdf.BaseFont.CP1252, false);
                                            eanCode.Size = HeightofTextforBarcode;
                                            eanCode.Baseline = HeightofTextforBarcode;
                                            iTextSharp.text.Image img = eanCode.CreateImageWithBarcode(canvas1, iTextSharp.text.BaseColor.BLACK, iTextSharp.text.BaseColor.BLACK);
                                            img.ScaleAbsolute(ImgwidthValue, ImgheightValue.Value);

                                            img.SetAbsolutePosition(XPositionValue, YPositionValue);
                                            img.RotationDegrees = objism.orientation != "" ? Convert.ToSingle(objism.orientation) : 0;
                                            canvas1.AddImage(img);
                                        }
                                    }
                                    catch (Exception) { }

                                }

                                else if (objism.barcodetype.ToString().ToLower() == "code39")
                                {
                                    // Code 39 rows are read and sale prices formatted exactly as
                                    // in the code128 branch.
                                    iTextSharp.text.pdf.Barcode39 code39 = new iTextSharp.text.pdf.Barcode39();
                                    code39.TextAlignment = iTextSharp.text.Element.ALIGN_CENTER;
                                    for (int i = 0; i < objdatasource.Count; i++)
                                    {
                                        PropertyInfo PropertyInfoCode39 = objType.GetProperty(objism.datasourcetext.ToString().Replace(Environment.NewLine, string.Empty).Trim());
                                        try
                                        {
                                            if (objism.datasourcetext.ToString().ToLower() == "static")
                                            {
                                                temp = objism.testdata.ToString();
                                            }
                                            else
                                            {
                                                temp = PropertyInfoCode39.GetValue((OBLENIA.clsInvoice)objdatasource[i], null);
                                            }
                                        }
                                        catch (System.Exception)
                                        {
                                            temp = string.Empty;
                                            try
                                            {
                                                string extensionValue = string.Empty;
                                                if (lobjDataExtension.ContainsKey(objism.datasourcetext.Trim().ToUpper()))
                                                {
                                                    lobjDataExtension.TryGetValue(objism.datasourcetext.Trim().ToUpper(), out extensionValue);
                                                    temp = extensionValue;
                                                }
                                                else if (lobjDataExtension.ContainsKey(objism.datasource.Trim().ToUpper()))
                                                {
                                                    lobjDataExtension.TryGetValue(objism.datasource.Trim().ToUpper(), out extensionValue);
                                                    temp = extensionValue;
                                                }
                                            }
                                            catch (Exception) { temp = string.Empty; }

                                        }
                                        if (objism.datasourcetext.ToLower() == "salesprice" & temp != null)
                                        {
                                            if (double.TryParse(temp.ToString(), out result))
                                            {
                                                code39.Code = Convert.ToDouble(temp.ToString()).ToString("N2");
                                            }
                                            else
                                                code39.Code = temp != null ? temp.ToString() : string.Empty;
                                        }
                                        else
                                            code39.Code = temp != null ? temp.ToString() : string.Empty;
                                    }
                                    // StartStopText false hides the start and stop asterisks in
                                    // the caption. Extended lets lower-case letters and other
                                    // ASCII characters be encoded, not just the basic Code 39 set.
                                    code39.StartStopText = false;
                                    code39.Extended = true;
                                    try
                                    {
                                        if (code39.Code != null && code39.Code != string.Empty)
                                        {
                                            // As in the other branches, fontsize 0 drops the
                                            // caption and an empty value draws nothing.
                                            if (HeightofTextforBarcode == 0)
                                            {
                                                code39.Font = null;
                                            }
                                            else
                                            {
                                                code39.Font = iTextSharp.text.pdf.BaseFont.CreateFont(iTextSharp.text.pdf.BaseFont.HELVETICA, iTextSharp.text.pdf.BaseFont.CP1252, false);
                                                code39.Size = HeightofTextforBarcode;
                                                code39.Baseline = HeightofTextforBarcode;
                                            }
                                            iTextSharp.text.Image img = code39.CreateImageWithBarcode(canvas1, iTextSharp.text.BaseColor.BLACK, iTextSharp.text.BaseColor.BLACK);
                                            img.ScaleAbsolute(ImgwidthValue, ImgheightValue.Value);

                                            img.SetAbsolutePosition(XPositionValue, YPositionValue);
                                            img.RotationDegrees = objism.orientation != "" ? Convert.ToSingle(objism.orientation) : 0;
                                            canvas1.AddImage(img);
                                        }
                                    }
                                    catch (Exception) { }

                                }
                            }
                            else
                            {
                                // Text elements use one text block for all rows, with
                                // Helvetica-Bold at fontsize set once. Each row is drawn by
                                // ShowTextAligned at the element's own position and angle, so
                                // several rows overprint in the same spot.
                                canvas1.BeginText();
                                canvas1.SetFontAndSize(iTextSharp.text.FontFactory.GetFont(iTextSharp.text.FontFactory.HELVETICA_BOLD).BaseFont, HeightofTextforBarcode);
                                canvas1.SetTextMatrix(XPositionValue, YPositionValue);
                                for (int i = 0; i < objdatasource.Count; i++)
                                {
                                    // The property lookup and the "static" rule are the same as in
                                    // the barcode branches.
                                    PropertyInfo PropertyInfoUT = objType.GetProperty(objism.datasourcetext.ToString().Replace(Environment.NewLine, string.Empty).Trim());
                                    try
                                    {
                                        if (objism.datasourcetext.ToString().ToLower() == "static")
                                        {
                                            temp = objism.testdata.ToString();
                                        }
                                        else
                                        {
                                            temp = PropertyInfoUT.GetValue((OBLENIA.clsInvoice)objdatasource[i], null);
                                        }

                                    }
                                    catch (System.Exception)
                                    {
                                        temp = string.Empty;
                                        try
                                        {
                                            string extensionValue = string.Empty;
                                            // Unlike the barcode branches, a name missing from the
                                            // dictionary explicitly resets temp to empty, so an
                                            // empty string is drawn.
                                            if (lobjDataExtension.ContainsKey(objism.datasourcetext.Trim().ToUpper()))
                                            {
                                                lobjDataExtension.TryGetValue(objism.datasourcetext.Trim().ToUpper(), out extensionValue);
                                                temp = extensionValue;
                                            }
                                            else if (lobjDataExtension.ContainsKey(objism.datasource.Trim().ToUpper()))
                                            {
                                                lobjDataExtension.TryGetValue(objism.datasource.Trim().ToUpper(), out extensionValue);
                                                temp = extensionValue;
                                            }
                                            else { temp = string.Empty; }
                                        }
                                        catch (Exception) { temp = string.Empty; }

                                    }
                                    // Sale prices are formatted as in the barcodes and are never
                                    // wrapped, whatever wordwrap says.
                                    if (objism.datasourcetext.ToLower() == "salesprice" && temp != null)
                                    {
                                        if (double.TryParse(temp.ToString(), out result))
                                        {
                                            canvas1.ShowTextAligned(iTextSharp.text.pdf.PdfContentByte.ALIGN_LEFT, Convert.ToDouble(temp.ToString()).ToString("N2"), XPositionValue, YPositionValue,
                                           (objism.orientation != "" ? Convert.ToSingle(objism.orientation) : 0));
                                        }
                                        else
                                            canvas1.ShowTextAligned(iTextSharp.text.pdf.PdfContentByte.ALIGN_LEFT, temp.ToString(), XPositionValue, YPositionValue,
                                            (objism.orientation != "" ? Convert.ToSingle(objism.orientation) : 0));
                                    }
                                    else
                                    {
                                        // The wrap path runs when wordwrap or orientation is above
                                        // zero. Empty text counts as 0, and the orientation may
                                        // be any angle, such as "30.5".
                                        if ((objism.wordwrap != "" ? Convert.ToInt32(objism.wordwrap) : 0) > 0 || (objism.orientation != "" ? Convert.ToSingle(objism.orientation) : 0) > 0)
                                        {
                                            // A null value skips wrapping and draws an empty
                                            // string at the element position.
                                            if (temp != null)
                                            {
                                                // WordWrap receives the text, the wordwrap setting
                                                // (0 when empty) and the font size. Its result is
                                                // split on CRLF only, and each piece becomes one
                                                // drawn line.
                                                tempWordWrap = WordWrap(temp.ToString(), (objism.wordwrap != "" ? Convert.ToInt32(objism.wordwrap) : 0), HeightofTextforBarcode);
                                                string[] stringSeparators = new string[] { "\r\n" };
                                                string[] strTemparray = tempWordWrap.Split(stringSeparators, StringSplitOptions.None);
                                                // Each wrapped line is shifted by a fixed step per
                                                // angle, whatever the font size: 30 gives +5 x and
                                                // -8 y per line, so the third line lands at (X+10,
                                                // Y-16). 60 gives +8/-6, 45 gives +7/-7, 90 gives +9
                                                // x only, 270 gives -10 x only, 180 gives -9 y only,
                                                // and 0 or 360 gives -12 y only, as does any other
                                                // angle, such as 15.
                                                // Blank lines are not drawn but still move the next
                                                // line.
                                                if ((objism.orientation != "" ? Convert.ToSingle(objism.orientation) : 0) == 30)
                                                {
                                                    fteststr = 0;
                                                    x = 0;
                                                    foreach (string strTempR in strTemparray)
                                                    {
                                                        if (!string.IsNullOrWhiteSpace(strTempR))
                                                            canvas1.ShowTextAligned(iTextSharp.text.pdf.PdfContentByte.ALIGN_LEFT, strTempR,
                                                                XPositionValue + fteststr, (YPositionValue - x),
                                                                (objism.orientation != "" ? Convert.ToSingle(objism.orientation) : 0));
                                                        fteststr = fteststr + 5;
                                                        x = x + 8;
                                                    }

                                                }
                                                else if ((objism.orientation != "" ? Convert.ToSingle(objism.orientation) : 0) == 60)
                                                {
                                                    fteststr = 0;
                                                    x = 0;
                                                    foreach (string strTempR in strTemparray)
                                                    {
                                                        if (!string.IsNullOrWhiteSpace(strTempR))
                                                            canvas1.ShowTextAligned(iTextSharp.text.pdf.PdfContentByte.ALIGN_LEFT, strTempR,
                                                                XPositionValue + fteststr, (YPositionValue - x),
                                                                (objism.orientation != "" ? Convert.ToSingle(objism.orientation) : 0));
                                                        fteststr = fteststr + 8;
                                                        x = x + 6;
                                                    }

                                                }
                                                else if ((objism.orientation != "" ? Convert.ToSingle(objism.orientation) : 0) == 90)
                                                {
                                                    fteststr = 0;
                                                    x = 0;
                                                    foreach (string strTempR in strTemparray)
                                                    {
                                                        if (!string.IsNullOrWhiteSpace(strTempR))
                                                            canvas1.ShowTextAligned(iTextSharp.text.pdf.PdfContentByte.ALIGN_LEFT, strTempR,
                                                                XPositionValue + fteststr, (YPositionValue - x),
                                                                (objism.orientation != "" ? Convert.ToSingle(objism.orientation) : 0));
                                                        fteststr = fteststr + 9;
                                                        x = x + 0;
                                                    }

                                                }
                                                else if ((objism.orientation != "" ? Convert.ToSingle(objism.orientation) : 0) == 180)
                                                {
                                                    fteststr = 0;
                                                    x = 0;
                                                    // For 180 degrees the lines are reversed, so the
                                                    // last wrapped line is drawn at the element's Y and
                                                    // earlier ones step down 9 units each: lines A, B, C
                                                    // become C at Y, B at Y-9 and A at Y-18.
                                                    System.Array.Reverse(strTemparray);
                                                    foreach (string strTempR in strTemparray)
                                                    {
                                                        if (!string.IsNullOrWhiteSpace(strTempR))
                                                            canvas1.ShowTextAligned(iTextSharp.text.pdf.PdfContentByte.ALIGN_LEFT, strTempR,
                                                                XPositionValue + fteststr, (YPositionValue - x),
                                                                (objism.orientation != "" ? Convert.ToSingle(objism.orientation) : 0));
                                                        fteststr = fteststr + 0;
                                                        x = x + 9;
                                                    }
                                                }
                                                else if ((objism.orientation != "" ? Convert.ToSingle(objism.orientation) : 0) == 270)
                                                {
                                                    fteststr = 0;
                                                    x = 0;
                                                    foreach (string strTempR in strTemparray)
                                                    {
                                                        if (!string.IsNullOrWhiteSpace(strTempR))
                                                            canvas1.ShowTextAligned(iTextSharp.text.pdf.PdfContentByte.ALIGN_LEFT, strTempR,
                                                                XPositionValue - fteststr, (YPositionValue - x),
                                                                (objism.orientation != "" ? Convert.ToSingle(objism.orientation) : 0));
                                                        fteststr = fteststr + 10;
                                                        x = x + 0;
                                                    }

                                                }

                                                else if ((objism.orientation != "" ? Convert.ToSingle(objism.orientation) : 0) == 45)
                                                {
                                                    fteststr = 0;
                                                    x = 0;
                                                    foreach (string strTempR in strTemparray)
                                                    {
                                                        if (!string.IsNullOrWhiteSpace(strTempR))
                                                            canvas1.ShowTextAligned(iTextSharp.text.pdf.PdfContentByte.ALIGN_LEFT, strTempR,
                                                                XPositionValue + fteststr, (YPositionValue - x),
                                                                (objism.orientation != "" ? Convert.ToSingle(objism.orientation) : 0));
                                                        fteststr = fteststr + 7;
                                                        x = x + 7;
                                                    }

                                                }

                                                else
                                                {
                                                    fteststr = 0;
                                                    x = 0;
                                                    foreach (string strTempR in strTemparray)
                                                    {
                                                        if (!string.IsNullOrWhiteSpace(strTempR))
                                                            canvas1.ShowTextAligned(iTextSharp.text.pdf.PdfContentByte.ALIGN_LEFT, strTempR,
                                                                XPositionValue + fteststr, (YPositionValue - x),
                                                                (objism.orientation != "" ? Convert.ToSingle(objism.orientation) : 0));
                                                        fteststr = fteststr + 0;
                                                        x = x + 12;
                                                    }
                                                }
                                            }
                                            else
                                            {
                                                canvas1.ShowTextAligned(iTextSharp.text.pdf.PdfContentByte.ALIGN_LEFT, temp != null ? temp.ToString() : string.Empty, XPositionValue, YPositionValue,
                                               (objism.orientation != "" ? Convert.ToSingle(objism.orientation) : 0));
                                            }
                                        }
                                        else
                                        {
                                            // Reached when wordwrap is 0 or empty and the angle is
                                            // not above zero, such as 0 or -90. The value is drawn
                                            // as one unwrapped line.
                                            canvas1.ShowTextAligned(iTextSharp.text.pdf.PdfContentByte.ALIGN_LEFT, temp != null ? temp.ToString() : string.Empty, XPositionValue, YPositionValue,
                                               (objism.orientation != "" ? Convert.ToSingle(objism.orientation) : 0));
                                        }

                                    }
                                }

                                // Closes the text block opened before the row loop. It pairs with
                                // BeginText even when there are no rows and nothing was drawn.
                                canvas1.EndText();
                            }
                        }
                    }
                    // The document is closed before the next step, so the PDF file on disk is
                    // finished first. An exception before this point skips both closes and the
                    // conversion.
                    document1.Close();
                    writer1.Close();

                    // The size is recomputed the same way as the page size. Conversion runs only
                    // if the template had elements.
                    if (objtemplatedetailslist.Count > 0)
                    {
                        templateheaderwidths = Convert.ToSingle(templateheaderwidth) * pointmultiplier;
                        templateheaderheights = Convert.ToSingle(templateheaderheight)  * pointmultiplier ; 
                        ConvertPdfToPrintImage(Templatename, templateheaderwidths, templateheaderheights, PrinterName);
                    }
            }
            catch (Exception ex)
            {
                // Errors from setup, file handling, conversion, or an element step outside the
                // inner catch blocks all end the print here, and the message becomes the return
                // value.
                wrappedText = ex.Message;
            }

            // An empty string means no exception reached the outer catch. Errors swallowed inside
            // the element branches leave it empty too.
            return wrappedText;

        }
    }
}
