/*
 * Renders one label as a single-page PDF from a list of template elements and then hands the
 * finished file to ConvertPdfToPrintImage, returning an empty string on success or the exception
 * message on failure. Each element is read in list order and dispatched by fieldtype to image
 * drawing, one of six barcode encoders, or text drawing on one shared PdfContentByte. Element
 * values come from static test data, the method's string parameters, reflected clsSalesOrder
 * properties of the records in objdatasource, or the upper-cased keys of lobjDataExtension when
 * reflection fails. The local stringvalue is shared by every element and record, so each branch
 * must assign it before use.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text;
using System.IO;
using System.Windows.Forms;
using System.Data;
using System.Drawing.Printing;
using iTextSharp.text;
using iTextSharp.text.pdf;
using NReco.PdfRenderer;
using Barcode = iTextSharp.text.pdf.Barcode;
using Image = iTextSharp.text.Image;

namespace OBLENIA
{
    public partial class clsTemplateLabelXmlwork
    {
       
 // Print the salesorder Line Quantity Label
        public string PrintTemplateForSalesOrderMultiple(string Templatename, string templateheaderwidth, string templateheaderheight,
 string TransType, int SalesOrderQuantity, List<clsTemplateLabelXmlwork> objtemplatedetailslist,
         ArrayList objdatasource, string pstrQtyContainerCheck, string pstrdecnumber, string qtypercontianerField, string pstrbarcodevalue, string pstrcarrier, Dictionary<string, string> lobjDataExtension, string PrinterName)
        {
            // Placeholder page size; both values are replaced from the template header once inside
            // the try.
            float pageHeight = 48;
            float pageWidth = 48;

            // Element positions and barcode sizes are divided by this value, which multiplies them
            // by about 96.006. For example, an xposition of "1.5" becomes 1.5 / 0.010416 ≈ 144.01
            // points.
            float inchesPerPoint = 0.010416f;
            float pdfxpos;
            float pdfypos;
            float pdffontsize;
            // Nullable only because of their declared type; every element assigns a number here
            // before any barcode branch reads .Value.
            float? imageheight;
            float? imagewidth;
            // Holds the output of WordWrap for the current text element; it is split on CRLF into
            // the lines that are drawn.
            string wrappedText = string.Empty;
            double value;
            // This is the method's result. It stays empty unless the outer catch stores an
            // exception message, so callers check for a non-empty string to detect failure.
            string errorMessage = string.Empty;
            // Running x and y offsets between wrapped lines of text. Each orientation block resets
            // them to zero before its first line, so these starting values never reach the page.
            float wrappingWidth = 48;
            float wrappingheight = 48;
            string tiffPath = string.Empty;
            string pdfPath = string.Empty;

            // Requested pixel width and height of the QR code. It is recomputed from the first
            // qrcode element each time a QR code is drawn.
            int salesorderbarcodequantity = 0;
            // The TIFF and PDF paths are built from Templatename, so a new print of the same
            // template reuses and replaces the same files.
            tiffPath = Application.StartupPath + "\\PdfPrintImagesList\\" + Templatename + "\\" + Templatename + ".Tiff";
            // Every call for the same template writes this same file under the ZPLPrint folder,
            // and FileMode.Create further down truncates it.
            pdfPath = Application.StartupPath + "\\ZPLPrint\\" + Templatename + ".pdf";
          
            
            try
            {

                // Stale output from a previous print is deleted before writing. A delete failure,
                // such as a file still locked, jumps to the outer catch, and nothing is rendered.
                if (File.Exists(pdfPath))
                {
                    // Forces a collection and runs pending finalizers, so an unreferenced object
                    // that still holds the file open can release it before File.Delete runs.
                    GC.Collect();
                    GC.WaitForPendingFinalizers();
                    File.Delete(pdfPath);
                }
                // The previous image output for this template is removed so a stale picture cannot
                // survive if the conversion later in this method fails.
                if (File.Exists(tiffPath))
                {
                    GC.Collect();
                    GC.WaitForPendingFinalizers();
                    File.Delete(tiffPath);
                }
                Type type;
                // Declared once for the whole method, so its value carries over from one element
                // and record to the next unless a branch overwrites it.
                object stringvalue = null;
                clsSalesOrder SOLine = new clsSalesOrder();
                // This Type is used for every reflection lookup below, so datasourcetext and
                // datasource names must match public clsSalesOrder property names exactly.
                // GetProperty is case-sensitive here.
                type = SOLine.GetType();

                // The folder must exist before the FileStream below is opened, because
                // FileMode.Create creates the file but not its directory.
                if (!Directory.Exists(Application.StartupPath + "\\ZPLPrint"))
                    Directory.CreateDirectory(Application.StartupPath + "\\ZPLPrint");
                // Template header dimensions are strings scaled by the class's pointmultiplier. A
                // non-numeric or empty value makes Convert.ToSingle throw, and the method returns
                // that message without drawing.
                pageWidth = System.Convert.ToSingle(templateheaderwidth) * pointmultiplier;
                pageHeight = System.Convert.ToSingle(templateheaderheight) * pointmultiplier;
                // All four margins are zero, so element coordinates are absolute page points
                // measured from the bottom-left corner, as PDF coordinates are.
                Document doc = new Document(new Rectangle(pageWidth, pageHeight), 0f, 0f, 0f, 0f);
                // FileMode.Create truncates any existing file of the same name, and PdfWriter
                // takes this stream as the PDF destination.
                var outFile = new FileStream(pdfPath, FileMode.Create);
                PdfWriter wri = PdfWriter.GetInstance(doc, outFile);

                // The document must be opened before DirectContent is used. Until then the page
                // that all elements are drawn on does not exist.
                doc.Open();
                // Every image, barcode and text element is placed directly on this one content
                // layer at absolute positions, not through iTextSharp's flowing layout.
                PdfContentByte dc = wri.DirectContent;

                Rectangle rect = new Rectangle(doc.PageSize);
                rect.Left += doc.LeftMargin;
                rect.Right -= doc.RightMargin;
                rect.Top -= doc.TopMargin;
                rect.Bottom += doc.BottomMargin;

                // With no elements the document is opened and closed with nothing drawn, and the
                // print-image conversion further down is skipped as well.
                if (objtemplatedetailslist.Count > 0)
                {
                    // Elements are handled in list order, and later elements are drawn over
                    // earlier ones wherever they overlap.
                    foreach (clsTemplateLabelXmlwork lobjtemplatedetailslist in objtemplatedetailslist)
                    {
                       // These conversions are outside any inner try, so a non-numeric position
                       // throws, skips every remaining element, and ends in the outer catch.
                       pdfxpos = System.Convert.ToSingle(lobjtemplatedetailslist.xposition) / inchesPerPoint;
                        pdfypos = System.Convert.ToSingle(lobjtemplatedetailslist.yposition) / inchesPerPoint;
                        // An empty fontsize becomes 0. For barcodes, 0 means the bars are drawn
                        // without human-readable text.
                        pdffontsize = lobjtemplatedetailslist.fontsize != "" ? System.Convert.ToSingle(lobjtemplatedetailslist.fontsize) : 0;
                        // Image sizes are scaled by the same factor as positions. For example,
                        // imgwidth "2" gives 2 / 0.010416 ≈ 192.01 points, and an empty string
                        // gives 0.
                        imageheight = lobjtemplatedetailslist.imgheight != "" ? (System.Convert.ToSingle(lobjtemplatedetailslist.imgheight)) / inchesPerPoint : 0;
                        imagewidth = lobjtemplatedetailslist.imgwidth != "" ? (System.Convert.ToSingle(lobjtemplatedetailslist.imgwidth)) / inchesPerPoint : 0;
                        if (lobjtemplatedetailslist.imgnewwidth != "")
                        {
                            float imagenewwidth = System.Convert.ToSingle(lobjtemplatedetailslist.imgnewwidth) / inchesPerPoint;
                        }

                        // Type names are compared after lower-casing and trimming, so "Image " and
                        // "LINE" both match. Any type not matched here or as barcode is drawn as
                        // text.
                        if ((lobjtemplatedetailslist.fieldtype.ToLower().Trim() == "image" || lobjtemplatedetailslist.fieldtype.ToLower().Trim() == "line"))
                        {
                            // A prepared image file on disk takes priority for both image and line
                            // elements. Only when it is missing does the code pick a bundled
                            // fallback picture.
                            if (File.Exists(lobjtemplatedetailslist.resizeimgpath))
                            {
                                iTextSharp.text.Image imgJpeg = iTextSharp.text.Image.GetInstance(lobjtemplatedetailslist.resizeimgpath);
                                // The final size comes from ScaleAbsolute using the raw imgwidth
                                // and imgheight, which are not divided by inchesPerPoint the way positions
                                // are. The ScaleToFit result is replaced by it.
                                imgJpeg.ScaleToFit(System.Convert.ToSingle(lobjtemplatedetailslist.imgwidth), System.Convert.ToSingle(lobjtemplatedetailslist.imgheight));
                                imgJpeg.ScaleAbsolute(System.Convert.ToSingle(lobjtemplatedetailslist.imgwidth), System.Convert.ToSingle(lobjtemplatedetailslist.imgheight));
                                imgJpeg.SetAbsolutePosition(pdfxpos, pdfypos);
                                // Orientation is a rotation in degrees; an empty string gives no
                                // rotation.
                                imgJpeg.RotationDegrees = lobjtemplatedetailslist.orientation != "" ? System.Convert.ToSingle(lobjtemplatedetailslist.orientation) : 0;
                                dc.AddImage(imgJpeg);
                            }
                            else if (lobjtemplatedetailslist.fieldtype.ToLower().Trim() == "line")
                            {
                                // A line element with no image file is drawn by stretching the
                                // bundled bar.jpg to the element's width and height.
                                iTextSharp.text.Image imgJpeg = iTextSharp.text.Image.GetInstance(Application.StartupPath + "\\Images\\bar.jpg");
                                imgJpeg.ScaleToFit(System.Convert.ToSingle(lobjtemplatedetailslist.imgwidth), System.Convert.ToSingle(lobjtemplatedetailslist.imgheight));
                                imgJpeg.ScaleAbsolute(System.Convert.ToSingle(lobjtemplatedetailslist.imgwidth), System.Convert.ToSingle(lobjtemplatedetailslist.imgheight));
                                imgJpeg.SetAbsolutePosition(pdfxpos, pdfypos);
                                imgJpeg.RotationDegrees = lobjtemplatedetailslist.orientation != "" ? System.Convert.ToSingle(lobjtemplatedetailslist.orientation) : 0;
                                dc.AddImage(imgJpeg);
                            }
                            else
                            {
                                // An image element whose file is missing shows the bundled
                                // default.png at the element's size and position.
                                iTextSharp.text.Image imgJpeg = iTextSharp.text.Image.GetInstance(Application.StartupPath + "\\Images\\default.png");
                                imgJpeg.ScaleToFit(System.Convert.ToSingle(lobjtemplatedetailslist.imgwidth), System.Convert.ToSingle(lobjtemplatedetailslist.imgheight));
                                imgJpeg.ScaleAbsolute(System.Convert.ToSingle(lobjtemplatedetailslist.imgwidth), System.Convert.ToSingle(lobjtemplatedetailslist.imgheight));
                                imgJpeg.SetAbsolutePosition(pdfxpos, pdfypos);
                                imgJpeg.RotationDegrees = lobjtemplatedetailslist.orientation != "" ? System.Convert.ToSingle(lobjtemplatedetailslist.orientation) : 0;
                                dc.AddImage(imgJpeg);
                            }

                        }
                        else if (lobjtemplatedetailslist.fieldtype.ToLower().Trim() == "barcode")
                        {
                            // Barcode types are only lower-cased, not trimmed, so padding in
                            // barcodetype matches none of these branches and draws nothing. A null
                            // barcodetype throws here and ends the method through the outer catch.
                            if (lobjtemplatedetailslist.barcodetype.ToString().ToLower() == "code128")
                            {
                                // A fresh encoder is made for each element, so no Code or font
                                // settings carry over between barcode elements.
                                Barcode128 barcodeObject = new Barcode128();
                                barcodeObject.TextAlignment = Element.ALIGN_CENTER;

                                // Every record overwrites Code, so with several records in
                                // objdatasource only the last record's value is encoded. With no
                                // records, Code is never assigned here.
                                for (int i = 0; i < objdatasource.Count; ++i)
                                {
                                    // GetProperty returns null when no property has this name.
                                    // GetValue then throws, and the catch falls back to
                                    // lobjDataExtension.
                                    PropertyInfo PrPropertyInfo = type.GetProperty(lobjtemplatedetailslist.datasourcetext.ToString().Replace(Environment.NewLine, string.Empty).Trim());
                                    try
                                    {
                                        // "static" and "routingno" both encode the template's
                                        // testdata and never read the record.
                                        if (lobjtemplatedetailslist.datasourcetext.ToString().ToLower() == "static")
                                        {
                                            stringvalue = lobjtemplatedetailslist.testdata.ToString();
                                        }

                                        else if (lobjtemplatedetailslist.datasourcetext.ToString().ToLower() == "routingno")
                                        {
                                            stringvalue = lobjtemplatedetailslist.testdata.ToString();
                                        }
                                        else
                                        {
                                            // The cast throws if the record is not a
                                            // clsSalesOrder, which routes it to the same
                                            // lobjDataExtension fallback as a missing property.
                                            stringvalue = PrPropertyInfo.GetValue((clsSalesOrder)objdatasource[i], null);
                                        }
                                    }
                                    catch (Exception)
                                    {
                                        // The fallback tries the trimmed, upper-cased
                                        // datasourcetext first, then datasource, so extension keys
                                        // must already be upper case. With no match the value is
                                        // empty, and nothing is drawn.
                                        stringvalue = string.Empty;
                                        try
                                        {
                                            string lstrExtensionVaue = string.Empty;
                                            if (lobjDataExtension.ContainsKey(lobjtemplatedetailslist.datasourcetext.Trim().ToUpper()))
                                            {
                                                lobjDataExtension.TryGetValue(lobjtemplatedetailslist.datasourcetext.Trim().ToUpper(), out lstrExtensionVaue);
                                                stringvalue = lstrExtensionVaue;
                                            }
                                            else if(lobjDataExtension.ContainsKey(lobjtemplatedetailslist.datasource.Trim().ToUpper()))
                                            {
                                                lobjDataExtension.TryGetValue(lobjtemplatedetailslist.datasource.Trim().ToUpper(), out lstrExtensionVaue);
                                                stringvalue = lstrExtensionVaue;
                                            }
                                            else
                                            {
                                                stringvalue = string.Empty;
                                            }
                                             
                                        }
                                        catch (Exception)
                                        {
                                            stringvalue = string.Empty;
                                        }
                                    }
                                    // Only a value that parses as a double is reformatted; other
                                    // text is encoded as it is.
                                    if (lobjtemplatedetailslist.datasourcetext.ToLower().Trim() == "salesprice" && stringvalue != null)
                                    {
                                        if (double.TryParse(stringvalue.ToString(), out value))
                                        {
                                            // "N2" uses the current culture. With a culture that
                                            // groups by comma, 1234.5 is encoded as "1,234.50".
                                            barcodeObject.Code = Convert.ToDouble(stringvalue.ToString()).ToString("N2");
                                        }
                                        else
                                        {
                                            barcodeObject.Code = stringvalue != null ? stringvalue.ToString() : string.Empty;
                                        }

                                    }
                                    else
                                    {
                                        barcodeObject.Code = stringvalue != null ? stringvalue.ToString() : string.Empty;
                                    }
                                }

                                //Add Barcode Parameter
                                barcodeObject.StartStopText = false;
                                barcodeObject.CodeType = Barcode128.EAN13;// Set Barcode Type
                                barcodeObject.ChecksumText = true;
                                barcodeObject.GenerateChecksum = true;
                                barcodeObject.Extended = true;
                                try
                                {
                                    // An empty or unassigned Code skips drawing for this element
                                    // without reporting an error.
                                    if (barcodeObject.Code != null && barcodeObject.Code != string.Empty)
                                    {
                                        // With no font size the bars are drawn without the
                                        // human-readable text.
                                        if (pdffontsize == 0)
                                        {
                                            barcodeObject.Font = null;
                                        }
                                        else
                                        {
                                            // Standard Helvetica in the CP1252 encoding, not
                                            // embedded in the PDF, is used for the text under the
                                            // bars.
                                            barcodeObject.Font = iTextSharp.text.pdf.BaseFont.CreateFont(iTextSharp.text.pdf.BaseFont.HELVETICA, iTextSharp.text.pdf.BaseFont.CP1252, false);
                                            barcodeObject.Size = pdffontsize;
                                            // Size is the text's font size, and a positive
                                            // Baseline puts the text below the bars at that
                                            // distance.
                                            barcodeObject.Baseline = pdffontsize;
                                        }

                                        // The barcode is rendered against the page's content byte,
                                        // with both bars and text in black, and becomes an image
                                        // that can be scaled and rotated.
                                        iTextSharp.text.Image i128 = barcodeObject.CreateImageWithBarcode(dc, BaseColor.BLACK, BaseColor.BLACK);

                                        // Modify Barcode Size
                                        i128.ScaleAbsolute(imagewidth.Value, imageheight.Value);

                                        //Modify Barcode Postion
                                        i128.SetAbsolutePosition(pdfxpos, pdfypos);
                                        i128.RotationDegrees = lobjtemplatedetailslist.orientation != "" ? System.Convert.ToSingle(lobjtemplatedetailslist.orientation) : 0;
                                        //Place Barcode on page
                                        dc.AddImage(i128);
                                    }
                                }
                                catch (Exception)
                                {
                                    // A drawing failure skips only this element; the outer loop
                                    // moves on to the next one.
                                    continue;
                                }
                            }
                            else if (lobjtemplatedetailslist.barcodetype.ToString().ToLower() == "gs1")
                            {
                                // CODE128_UCC makes the encoder treat Code as GS1-128 data rather
                                // than plain Code 128.
                                Barcode128 barcodeObject = new Barcode128();
                                barcodeObject.CodeType = Barcode128.CODE128_UCC;// Set Barcode Type
                                barcodeObject.TextAlignment = Element.ALIGN_CENTER;

                                for (int i = 0; i < objdatasource.Count; ++i)
                                {
                                    PropertyInfo PrPropertyInfo = type.GetProperty(lobjtemplatedetailslist.datasourcetext.ToString().Replace(Environment.NewLine, string.Empty).Trim());
                                    try
                                    {
                                        if (lobjtemplatedetailslist.datasourcetext.ToString().ToLower() == "static")
                                        {
                                            var lastDigit = lobjtemplatedetailslist.testdata.Substring(lobjtemplatedetailslist.testdata.Length - 1);
                                            // Drops the last character of testdata before the
                                            // increment is appended. An empty testdata makes
                                            // Substring and Remove throw, which sends the value to
                                            // the extension fallback.
                                            var withoutLastDigit = lobjtemplatedetailslist.testdata.Remove(lobjtemplatedetailslist.testdata.Length - 1);

                                            // The increment text comes from the label
                                            // configuration setting "labelincrement" and is read
                                            // again for each record.
                                            string labelIncrement = lobjSageConfiguration.GetLabelConfigSettings("labelincrement");

                                            // This is string concatenation, not arithmetic. For
                                            // example, testdata "0001231" and increment "4" give
                                            // "000123" + "4" = "0001234".
                                            string incremented = withoutLastDigit + labelIncrement;
                                            char[] reversed = incremented.Reverse().ToArray();
                                            // GS1 mod-10 check digit. Digits are weighted 3, 1, 3,
                                            // 1, … starting from the rightmost digit of incremented.
                                            // Example: incremented = "0001234" reversed is 4,3,2,1,0,0,0,
                                            // which weighs to 12+3+6+1 = 22, so the check digit is
                                            // (10 - 2) % 10 = 8 and the value becomes "00012348".
                                            // char.GetNumericValue returns -1 for a non-digit, so
                                            // incremented must be all digits for the result to be a valid
                                            // check digit.
                                            int sum = Enumerable.Range(0, reversed.Count()).Sum((int k) => (int)char.GetNumericValue(reversed[k]) * (k % 2 == 0 ? 3 : 1));
                                            // The outer % 10 maps a sum that is already a multiple
                                            // of ten to a check digit of 0 instead of 10.
                                            int checkDigit = (10 - sum % 10) % 10;


                                            // The check digit is appended after the incremented
                                            // digits to give the encoded value.
                                            stringvalue = incremented.ToString() + checkDigit.ToString();
                                        }

                                        else if (lobjtemplatedetailslist.datasourcetext.ToString().ToLower() == "routingno")
                                        {
                                            stringvalue = lobjtemplatedetailslist.testdata.ToString();
                                        }
                                        else
                                        {
                                            // Any other datasourcetext is read from the record by
                                            // reflection, as in the Code 128 branch.
                                            stringvalue = PrPropertyInfo.GetValue((clsSalesOrder)objdatasource[i], null);
                                        }
                                    }
                                    catch (Exception)
                                    {
                                        stringvalue = string.Empty;
                                        try
                                        {
                                            string lstrExtensionVaue = string.Empty;
                                            if (lobjDataExtension.ContainsKey(lobjtemplatedetailslist.datasourcetext.Trim().ToUpper()))
                                            {
                                                lobjDataExtension.TryGetValue(lobjtemplatedetailslist.datasourcetext.Trim().ToUpper(), out lstrExtensionVaue);
                                               stringvalue = lstrExtensionVaue;
                                            }
                                            else if (lobjDataExtension.ContainsKey(lobjtemplatedetailslist.datasource.Trim().ToUpper()))
                                            {
                                                lobjDataExtension.TryGetValue(lobjtemplatedetailslist.datasource.Trim().ToUpper(), out lstrExtensionVaue);
                                                stringvalue = lstrExtensionVaue;
                                            }
                                            else
                                            {
                                                stringvalue = string.Empty;
                                            }

                                        }
                                        catch (Exception)
                                        {
                                            stringvalue = string.Empty;
                                        }
                                    }
                                    // As in the Code 128 branch, a numeric salesprice is encoded
                                    // with the culture's "N2" format.
                                    if (lobjtemplatedetailslist.datasourcetext.ToLower().Trim() == "salesprice" && stringvalue != null)
                                    {
                                        if (double.TryParse(stringvalue.ToString(), out value))
                                        {
                                            barcodeObject.Code = Convert.ToDouble(stringvalue.ToString()).ToString("N2");
                                        }
                                        else
                                        {
                                            barcodeObject.Code = stringvalue != null ? stringvalue.ToString() : string.Empty;
                                        }

                                    }
                                    else
                                    {
                                        barcodeObject.Code = stringvalue != null ? stringvalue.ToString() : string.Empty;
                                    }
                                }

                                //Add Barcode Parameter
                                barcodeObject.StartStopText = false;
                                barcodeObject.ChecksumText = true;
                                barcodeObject.GenerateChecksum = true;
                                barcodeObject.Extended = true;
                                try
                                {
                                    // Drawing is skipped when no value was produced for this GS1
                                    // element.
                                    if (barcodeObject.Code != null && barcodeObject.Code != string.Empty)
                                    {
                                        if (pdffontsize == 0)
                                        {
                                            barcodeObject.Font = null;
                                        }
                                        else
                                        {
                                            barcodeObject.Font = iTextSharp.text.pdf.BaseFont.CreateFont(iTextSharp.text.pdf.BaseFont.HELVETICA, iTextSharp.text.pdf.BaseFont.CP1252, false);
                                            barcodeObject.Size = pdffontsize;
                                            barcodeObject.Baseline = pdffontsize;
                                        }

                                        iTextSharp.text.Image i128 = barcodeObject.CreateImageWithBarcode(dc, BaseColor.BLACK, BaseColor.BLACK);

                                        // Modify Barcode Size
                                        i128.ScaleAbsolute(imagewidth.Value, imageheight.Value);

                                        //Modify Barcode Postion
                                        i128.SetAbsolutePosition(pdfxpos, pdfypos);
                                        i128.RotationDegrees = lobjtemplatedetailslist.orientation != "" ? System.Convert.ToSingle(lobjtemplatedetailslist.orientation) : 0;
                                        //Place Barcode on page
                                        dc.AddImage(i128);
                                    }
                                }
                                catch (Exception)
                                {
                                    // Only this element is skipped if the GS1 value cannot be
                                    // encoded or placed.
                                    continue;
                                }
                            }
                            else if (lobjtemplatedetailslist.barcodetype.ToString().ToLower() == "qrcode")
                            {

                                // Stays empty when delimiter is null, and in that case no QR code
                                // is drawn.
                                string joinText = string.Empty;
                                // The builder is created once, outside the record loop, so fields
                                // from every record accumulate into one QR payload.
                                StringBuilder sb = new StringBuilder();
                                for (int i = 0; i < objdatasource.Count; ++i)
                                {
                                    // A QR element needs a delimiter; without one its fields are
                                    // never read.
                                    if(lobjtemplatedetailslist.delimiter!=null)
                                    {
                                    List<string> arrlist = new List<string>();
                                    // Only the first character of delimiter is used, both to split
                                    // the names and to join the values. An empty delimiter makes
                                    // [0] throw outside any inner try, which ends the whole
                                    // method.
                                    var delimiter = lobjtemplatedetailslist.delimiter.ToCharArray()[0];
                                    // The field names are taken from datasource, not
                                    // datasourcetext, so one QR code can carry several record
                                    // properties.
                                    var fieldNames = lobjtemplatedetailslist.datasource.Split(delimiter).ToList();

                                    foreach (string currentString in fieldNames)
                                    {
                                        // Each field name is looked up on its own, so one missing
                                        // property affects only that field.
                                        PropertyInfo PrPropertyInfo = type.GetProperty(currentString.ToString().Replace(Environment.NewLine, string.Empty).Trim());
                                        try
                                        {
                                            if (currentString.ToString().ToLower() == "static")
                                            {
                                                stringvalue = lobjtemplatedetailslist.testdata.ToString();
                                            }
                                            else if (lobjtemplatedetailslist.datasourcetext.ToString().ToLower() == "routingno")
                                            {
                                                // This test reads the element's datasourcetext, not
                                                // the current field name, so a "routingno" element
                                                // puts testdata in for every field that is not
                                                // "static" or "timestamp".
                                                stringvalue = lobjtemplatedetailslist.testdata.ToString();
                                            }
                                            else if(currentString.ToString().ToLower() == "timestamp")
                                            {
                                                // The time at drawing is written as 12 digits:
                                                // two-digit year, month, day, 24-hour hour, minute
                                                // and second.
                                                stringvalue = System.DateTime.Now.ToString("yyMMddHHmmss");
                                            }
                                            else
                                            {
                                                // Reflected values of any type are appended through
                                                // their string form.
                                                stringvalue = PrPropertyInfo.GetValue((clsSalesOrder)objdatasource[i], null);
                                            }
                                            // A property of any type, such as a number or date, is
                                            // appended as its text. Empty values are left out together with their delimiter.
                                            if (!String.IsNullOrEmpty(Convert.ToString(stringvalue)))
                                            {
                                                sb.Append(stringvalue);
                                                sb.Append(delimiter);
                                            }
                                        }
                                        catch (Exception)
                                        {
                                            // The fallback checks only the field name's
                                            // upper-cased key. A missing key adds nothing to the
                                            // payload, and the delimiter is not added either.
                                            try
                                            {
                                                string lstrExtensionVaue = string.Empty;
                                                if (lobjDataExtension.ContainsKey(currentString.ToString().Trim().ToUpper()))
                                                {
                                                    lobjDataExtension.TryGetValue(currentString.ToString().Trim().ToUpper(), out lstrExtensionVaue);
                                                    stringvalue = lstrExtensionVaue;
                                                    if (!String.IsNullOrEmpty(Convert.ToString(stringvalue)))
                                                    {
                                                        sb.Append(stringvalue);
                                                        sb.Append(delimiter);
                                                    }
                                                }

                                            }
                                            catch (Exception)
                                            {
                                                stringvalue = string.Empty;
                                            }
                                        }
                                    }
                                    // Each record's fields end with a delimiter, so only the last
                                    // one is removed. For example, "A1|5|" becomes "A1|5", and a
                                    // second record would give "A1|5|B2|7".
                                    joinText = sb.Length > 0 ? sb.ToString().Remove(sb.Length - 1, 1) : string.Empty;
                                    }
                                }

                                try
                                {
                                    // A payload that is only whitespace draws no QR code.
                                    if (!string.IsNullOrWhiteSpace(joinText))
                                    {
                                        // The size comes from the first qrcode element in the
                                        // whole template, so when several QR elements exist they
                                        // all use that element's width.
                                        foreach (clsTemplateLabelXmlwork ltempLabel in objtemplatedetailslist)
                                        {

                                            if (ltempLabel.barcodetype != null && ltempLabel.barcodetype.ToLower().Trim() == "qrcode")
                                            {
                                                double sizeval = Convert.ToDouble(ltempLabel.imgwidth) + .25;

                                                salesorderbarcodequantity = ((int)(Math.Round(Convert.ToDecimal(ltempLabel.imgwidth != "" ? ((sizeval) / inchesPerPoint) : 0))));
                                                break;
                                            }
                                        }
                                        // The same number is used for width and height, so the QR
                                        // code is square. No encoding hints are passed, and the
                                        // image is not rescaled afterwards.
                                        Image img = new BarcodeQRCode(joinText, salesorderbarcodequantity, salesorderbarcodequantity, null).GetImage();
                                        img.SetAbsolutePosition(pdfxpos, pdfypos);
                                        // The QR code uses the current element's position and
                                        // orientation, even though its size may come from another
                                        // qrcode element.
                                        img.RotationDegrees = lobjtemplatedetailslist.orientation != "" ? System.Convert.ToSingle(lobjtemplatedetailslist.orientation) : 0;
                                        dc.AddImage(img);//position of the barcode
                                    }
                                }
                                catch (Exception)
                                {
                                    // Encoding or placement errors skip only this QR element.
                                    continue;
                                }
                            }
                            else if (lobjtemplatedetailslist.barcodetype.ToString().ToLower() == "upc-a")
                            {
                                // BarcodeEAN draws the EAN and UPC families; the code type further
                                // down selects UPC-A.
                                BarcodeEAN barcodeObject = new BarcodeEAN();
                                barcodeObject.TextAlignment = Element.ALIGN_CENTER;

                                for (int i = 0; i < objdatasource.Count; ++i)
                                {
                                    // The value is resolved the same way as in the Code 128
                                    // branch: static text, routingno test data, reflection, then
                                    // the extension fallback.
                                    PropertyInfo PrPropertyInfo = type.GetProperty(lobjtemplatedetailslist.datasourcetext.ToString().Replace(Environment.NewLine, string.Empty).Trim());
                                    try
                                    {
                                        if (lobjtemplatedetailslist.datasourcetext.ToString().ToLower() == "static")
                                        {
                                            stringvalue = lobjtemplatedetailslist.testdata.ToString();
                                        }
                                        else if (lobjtemplatedetailslist.datasourcetext.ToString().ToLower() == "routingno")
                                        {
                                            stringvalue = lobjtemplatedetailslist.testdata.ToString();
                                        }
                                        else
                                        {
                                            stringvalue = PrPropertyInfo.GetValue((clsSalesOrder)objdatasource[i], null);
                                        }
                                    }
                                    catch (Exception)
                                    {
                                        stringvalue = string.Empty;
                                        try
                                        {
                                            string lstrExtensionVaue = string.Empty;
                                            if (lobjDataExtension.ContainsKey(lobjtemplatedetailslist.datasourcetext.Trim().ToUpper()))
                                            {
                                                lobjDataExtension.TryGetValue(lobjtemplatedetailslist.datasourcetext.Trim().ToUpper(), out lstrExtensionVaue);
                                                stringvalue = lstrExtensionVaue;
                                            }
                                            else if (lobjDataExtension.ContainsKey(lobjtemplatedetailslist.datasource.Trim().ToUpper()))
                                            {
                                                lobjDataExtension.TryGetValue(lobjtemplatedetailslist.datasource.Trim().ToUpper(), out lstrExtensionVaue);
                                                stringvalue = lstrExtensionVaue;
                                            }
                                            else
                                            {
                                                stringvalue = string.Empty;
                                            }

                                        }
                                        catch (Exception)
                                        {
                                            stringvalue = string.Empty;
                                        }
                                    }

                                    // Code is assigned only when ValidateChecksumDigit accepts the
                                    // text. Otherwise Code keeps its earlier value, and a rejected
                                    // value on every record means no barcode.
                                    if (ValidateChecksumDigit(Convert.ToString(stringvalue)))
                                    {
                                        if (lobjtemplatedetailslist.datasourcetext.ToLower().Trim() == "salesprice")
                                        {
                                            // Here the numeric test is made on testdata, while the
                                            // value formatted with "N2" is stringvalue.
                                            if (double.TryParse(lobjtemplatedetailslist.testdata.Trim(), out value))
                                            {
                                                barcodeObject.Code = Convert.ToDouble(stringvalue.ToString()).ToString("N2");
                                            }
                                            else
                                            {
                                                barcodeObject.Code = stringvalue != null ? stringvalue.ToString() : string.Empty;
                                            }

                                        }
                                        else
                                        {
                                            barcodeObject.Code = stringvalue != null ? stringvalue.ToString() : string.Empty;
                                        }
                                    }
                                }

                                //Add Barcode Parameter
                                barcodeObject.StartStopText = false;
                                // Selects UPC-A, so Code is expected to hold the full UPC-A digit
                                // string.
                                barcodeObject.CodeType = Barcode128.UPCA;// Set Barcode Type
                                barcodeObject.Extended = true;
                                try
                                {
                                    // Nothing is drawn if no record passed the checksum validation
                                    // above.
                                    if (barcodeObject.Code != null && barcodeObject.Code != string.Empty)
                                    {
                                        if (pdffontsize == 0)
                                        {
                                            barcodeObject.Font = null;
                                        }
                                        else
                                        {
                                            barcodeObject.Font = iTextSharp.text.pdf.BaseFont.CreateFont(iTextSharp.text.pdf.BaseFont.HELVETICA, iTextSharp.text.pdf.BaseFont.CP1252, false);
                                            barcodeObject.Size = pdffontsize;
                                            barcodeObject.Baseline = pdffontsize;
                                        }

                                        iTextSharp.text.Image i128 = barcodeObject.CreateImageWithBarcode(dc, BaseColor.BLACK, BaseColor.BLACK);

                                        // Modify Barcode Size
                                        i128.ScaleAbsolute(imagewidth.Value, imageheight.Value);

                                        //Modify Barcode Postion
                                        i128.SetAbsolutePosition(pdfxpos, pdfypos);
                                        i128.RotationDegrees = lobjtemplatedetailslist.orientation != "" ? System.Convert.ToSingle(lobjtemplatedetailslist.orientation) : 0;
                                        //Place Barcode on page
                                        dc.AddImage(i128);
                                    }
                                }
                                catch (Exception)
                                {
                                    // A UPC-A value that cannot be rendered skips only this
                                    // element.
                                    continue;
                                }
                            }
                            else if (lobjtemplatedetailslist.barcodetype.ToString().ToLower() == "code39")
                            {
                                // Code 39 encoder; unlike the other encoders, no code type is set.
                                Barcode39 barcodeObject = new Barcode39();
                                barcodeObject.TextAlignment = Element.ALIGN_CENTER;

                                for (int i = 0; i < objdatasource.Count; ++i)
                                {
                                    PropertyInfo PrPropertyInfo = type.GetProperty(lobjtemplatedetailslist.datasourcetext.ToString().Replace(Environment.NewLine, string.Empty).Trim());
                                    try
                                    {
                                        if (lobjtemplatedetailslist.datasourcetext.ToString().ToLower() == "static")
                                        {
                                            stringvalue = lobjtemplatedetailslist.testdata.ToString();
                                        }
                                        else if (lobjtemplatedetailslist.datasourcetext.ToString().ToLower() == "routingno")
                                        {
                                            stringvalue = lobjtemplatedetailslist.testdata.ToString();
                                        }
                                        else
                                        {
                                            stringvalue = PrPropertyInfo.GetValue((clsSalesOrder)objdatasource[i], null);
                                        }
                                    }
                                    catch (Exception)
                                    {
                                        stringvalue = string.Empty;
                                        try
                                        {
                                            string lstrExtensionVaue = string.Empty;
                                            if (lobjDataExtension.ContainsKey(lobjtemplatedetailslist.datasourcetext.Trim().ToUpper()))
                                            {
                                                lobjDataExtension.TryGetValue(lobjtemplatedetailslist.datasourcetext.Trim().ToUpper(), out lstrExtensionVaue);
                                                stringvalue = lstrExtensionVaue;
                                            }
                                            else if (lobjDataExtension.ContainsKey(lobjtemplatedetailslist.datasource.Trim().ToUpper()))
                                            {
                                                lobjDataExtension.TryGetValue(lobjtemplatedetailslist.datasource.Trim().ToUpper(), out lstrExtensionVaue);
                                                stringvalue = lstrExtensionVaue;
                                            }
                                            else
                                            {
                                                stringvalue = string.Empty;
                                            }

                                        }
                                        catch (Exception)
                                        {
                                            stringvalue = string.Empty;
                                        }
                                    }
                                    // This salesprice comparison lower-cases datasourcetext but
                                    // does not trim it, unlike the Code 128 and GS1 branches.
                                    if (lobjtemplatedetailslist.datasourcetext.ToLower() == "salesprice" && stringvalue != null)
                                    {
                                        if (double.TryParse(stringvalue.ToString(), out value))
                                        {
                                            barcodeObject.Code = Convert.ToDouble(stringvalue.ToString()).ToString("N2");
                                        }
                                        else
                                        {
                                            barcodeObject.Code = stringvalue != null ? stringvalue.ToString() : string.Empty;
                                        }
                                    }
                                    else
                                    {
                                        barcodeObject.Code = stringvalue != null ? stringvalue.ToString() : string.Empty;
                                    }
                                }

                                //Add Barcode Parameter
                                barcodeObject.StartStopText = false;
                                // Extended mode lets Barcode39 encode full ASCII, including
                                // lower-case letters, and StartStopText false leaves the asterisks
                                // out of the readable text.
                                barcodeObject.Extended = true;
                                try
                                {
                                    if (barcodeObject.Code != null && barcodeObject.Code != string.Empty)
                                    {
                                        if (pdffontsize == 0)
                                        {
                                            barcodeObject.Font = null;
                                        }
                                        else
                                        {
                                            barcodeObject.Font = iTextSharp.text.pdf.BaseFont.CreateFont(iTextSharp.text.pdf.BaseFont.HELVETICA, iTextSharp.text.pdf.BaseFont.CP1252, false);
                                            barcodeObject.Size = pdffontsize;
                                            barcodeObject.Baseline = pdffontsize;
                                        }

                                        iTextSharp.text.Image i128 = barcodeObject.CreateImageWithBarcode(dc, BaseColor.BLACK, BaseColor.BLACK);

                                        // Modify Barcode Size
                                        i128.ScaleAbsolute(imagewidth.Value, imageheight.Value);

                                        //Modify Barcode Postion
                                        i128.SetAbsolutePosition(pdfxpos, pdfypos);
                                        i128.RotationDegrees = lobjtemplatedetailslist.orientation != "" ? System.Convert.ToSingle(lobjtemplatedetailslist.orientation) : 0;
                                        //Place Barcode on page
                                        dc.AddImage(i128);
                                    }
                                }
                                catch (Exception)
                                {
                                    // Only this Code 39 element is skipped on failure.
                                    continue;
                                }
                            }
                            else if (lobjtemplatedetailslist.barcodetype.ToString().ToLower() == "barcodeinter25")
                            {
                                // Interleaved 2 of 5 encoder, which encodes digits in pairs.
                                BarcodeInter25 barcodeObject = new BarcodeInter25();
                                barcodeObject.TextAlignment = Element.ALIGN_CENTER;
                                for (int i = 0; i < objdatasource.Count; ++i)
                                {
                                    PropertyInfo PrPropertyInfo = type.GetProperty(lobjtemplatedetailslist.datasourcetext.ToString().Replace(Environment.NewLine, string.Empty).Trim());
                                    try
                                    {
                                        if (lobjtemplatedetailslist.datasourcetext.ToString().ToLower() == "static")
                                        {
                                            stringvalue = lobjtemplatedetailslist.testdata.ToString();
                                        }
                                        else if (lobjtemplatedetailslist.datasourcetext.ToString().ToLower() == "routingno")
                                        {
                                            // Takes the first three characters of testdata. A
                                            // testdata shorter than three throws, and the value
                                            // then comes from the extension fallback.
                                            var prefix = lobjtemplatedetailslist.testdata.ToString().Substring(0, 3);
                                            // For routingno the record property named by
                                            // datasourcetext is read, so that property must exist
                                            // on clsSalesOrder and be non-null, or the fallback
                                            // runs instead.
                                            var propertyValue = PrPropertyInfo.GetValue((clsSalesOrder)objdatasource[i], null).ToString();
                                            // Every non-digit is removed from the prefix and
                                            // property text combined, so separators such as dashes
                                            // disappear before the check digit is computed.
                                            string digits = System.Text.RegularExpressions.Regex.Replace(prefix + propertyValue, "[^0-9]", "");
                                            char[] reversed = digits.Reverse().ToArray();
                                            // Same mod-10 weighting as the GS1 static case.
                                            // Example: a testdata starting "123" and a property
                                            // value "45-6" give digits = "123456". Reversed as
                                            // 6,5,4,3,2,1 it weighs to 18+5+12+3+6+1 = 45, so the
                                            // check digit is 5 and the value is "1234565".
                                            int sum = Enumerable.Range(0, reversed.Count()).Sum((int k) => (int)char.GetNumericValue(reversed[k]) * (k % 2 == 0 ? 3 : 1));
                                            int checkDigit = (10 - sum % 10) % 10;
                                            // The encoded value is the cleaned digits followed by
                                            // their mod-10 check digit.
                                            stringvalue = digits + checkDigit.ToString();
                                        }
                                        else
                                        {
                                            stringvalue = PrPropertyInfo.GetValue((clsSalesOrder)objdatasource[i], null);
                                        }

                                    }
                                    catch (Exception)
                                    {
                                        stringvalue = string.Empty;
                                        try
                                        {
                                            string lstrExtensionVaue = string.Empty;
                                            if (lobjDataExtension.ContainsKey(lobjtemplatedetailslist.datasourcetext.Trim().ToUpper()))
                                            {
                                                lobjDataExtension.TryGetValue(lobjtemplatedetailslist.datasourcetext.Trim().ToUpper(), out lstrExtensionVaue);
                                                stringvalue = lstrExtensionVaue;
                                            }
                                            else if (lobjDataExtension.ContainsKey(lobjtemplatedetailslist.datasource.Trim().ToUpper()))
                                            {
                                                lobjDataExtension.TryGetValue(lobjtemplatedetailslist.datasource.Trim().ToUpper(), out lstrExtensionVaue);
                                                stringvalue = lstrExtensionVaue;
                                            }
                                            else
                                            {
                                                stringvalue = string.Empty;
                                            }

                                        }
                                        catch (Exception)
                                        {
                                            stringvalue = string.Empty;
                                        }
                                    }
                                    string resultvalue;
                                    // The trimmed value replaces stringvalue only when
                                    // ValidateBarCodeInterChecksumDigit accepts it and supplies
                                    // resultvalue. Otherwise Code keeps its earlier value.
                                    if (ValidateBarCodeInterChecksumDigit(Convert.ToString(stringvalue).Trim(), out resultvalue))
                                    {
                                        stringvalue = resultvalue;
                                        if (lobjtemplatedetailslist.datasourcetext.ToLower() == "salesprice" && stringvalue != null)
                                        {
                                            if (double.TryParse(stringvalue.ToString(), out value))
                                            {
                                                barcodeObject.Code = Convert.ToDouble(stringvalue.ToString()).ToString("N2");
                                            }
                                            else
                                            {
                                                barcodeObject.Code = stringvalue != null ? stringvalue.ToString() : string.Empty;
                                            }
                                        }
                                        else
                                        {
                                            // Non-price values are trimmed before encoding.
                                            barcodeObject.Code = stringvalue != null ? stringvalue.ToString().Trim() : string.Empty;
                                        }
                                    }
                                }

                                //Add Barcode Parameter
                                barcodeObject.StartStopText = false;
                                barcodeObject.Extended = true;
                                try
                                {
                                    // An Interleaved 2 of 5 element whose value was never accepted
                                    // draws nothing.
                                    if (barcodeObject.Code != null && barcodeObject.Code != string.Empty)
                                    {
                                        if (pdffontsize == 0)
                                        {
                                            barcodeObject.Font = null;
                                        }
                                        else
                                        {
                                            barcodeObject.Font = iTextSharp.text.pdf.BaseFont.CreateFont(iTextSharp.text.pdf.BaseFont.HELVETICA, iTextSharp.text.pdf.BaseFont.CP1252, false);
                                            barcodeObject.Size = pdffontsize;
                                            barcodeObject.Baseline = pdffontsize;
                                        }

                                        // Any error from here to the placement is caught below
                                        // with an empty handler, which also ends only this
                                        // element.
                                        iTextSharp.text.Image i128 = barcodeObject.CreateImageWithBarcode(dc, BaseColor.BLACK, BaseColor.BLACK);

                                        // Modify Barcode Size
                                        i128.ScaleAbsolute(imagewidth.Value, imageheight.Value);

                                        //Modify Barcode Postion
                                        i128.SetAbsolutePosition(pdfxpos, pdfypos);
                                        i128.RotationDegrees = lobjtemplatedetailslist.orientation != "" ? System.Convert.ToSingle(lobjtemplatedetailslist.orientation) : 0;
                                        //Place Barcode on page
                                        dc.AddImage(i128);
                                    }
                                }
                                catch (Exception)
                                {

                                }
                            }
                        }
                        else
                        {
                            // Every draw call for this text element runs inside one BeginText and
                            // EndText pair, and EndText must follow before any image is added.
                            dc.BeginText();
                            // Text always uses Helvetica-Bold. A fontsize of 0 still runs, but
                            // gives invisible text.
                            dc.SetFontAndSize(FontFactory.GetFont("Helvetica-Bold").BaseFont, pdffontsize);
                            // ShowTextAligned sets its own position for every string it draws, so
                            // this matrix is only the starting point of the text block.
                            dc.SetTextMatrix(pdfxpos, pdfypos);
                            // Unlike the barcode branches, every record is drawn, and each one is
                            // drawn at the same position as the others.
                            for (int i = 0; i < objdatasource.Count; ++i)
                            {
                                PropertyInfo PrPropertyInfo = type.GetProperty(lobjtemplatedetailslist.datasourcetext.ToString().Replace(Environment.NewLine, string.Empty).Trim());
                                try
                                {
                                    // Values are read only when pstrQtyContainerCheck is "1" or
                                    // "0". For any other value, stringvalue still holds whatever
                                    // the previous element or record left in it.
                                    if (pstrQtyContainerCheck == "1" || pstrQtyContainerCheck == "0")
                                    {
                                        if (lobjtemplatedetailslist.datasourcetext.ToString().ToLower() == "entryone")
                                        {
                                            // A blank pstrdecnumber gives null, and null values
                                            // are drawn as empty text.
                                            stringvalue = !String.IsNullOrWhiteSpace(pstrdecnumber) ? pstrdecnumber : null;
                                        }
                                        else if (lobjtemplatedetailslist.datasourcetext.ToString().ToLower() == "entrytwo")
                                        {
                                            // The carrier text comes from pstrcarrier, with blank
                                            // giving null, the same as entryone.
                                            stringvalue = !String.IsNullOrWhiteSpace(pstrcarrier) ? pstrcarrier : null;
                                        }

                                        else if (lobjtemplatedetailslist.datasourcetext.ToString().ToLower() == "barcodevalue")
                                        {
                                            // The caller's barcode string is printed as plain
                                            // text, with no check.
                                            stringvalue = pstrbarcodevalue;
                                        }
                                        else if (lobjtemplatedetailslist.datasourcetext.ToString().ToLower() == "static")
                                        {
                                            stringvalue = lobjtemplatedetailslist.testdata.ToString();
                                        }
                                        else
                                        {
                                            // Any other name is read from the record by
                                            // reflection. A missing property or a
                                            // non-clsSalesOrder record goes to the extension
                                            // fallback.
                                            stringvalue = PrPropertyInfo.GetValue((clsSalesOrder)objdatasource[i], null);
                                        }
                                    }
                                }
                                catch (Exception)
                                {
                                    // Text elements use the same two-key upper-case fallback as
                                    // the barcode branches.
                                    stringvalue = string.Empty;
                                    try
                                    {
                                        string lstrExtensionVaue = string.Empty;
                                        if (lobjDataExtension.ContainsKey(lobjtemplatedetailslist.datasourcetext.Trim().ToUpper()))
                                        {
                                            lobjDataExtension.TryGetValue(lobjtemplatedetailslist.datasourcetext.Trim().ToUpper(), out lstrExtensionVaue);
                                            stringvalue = lstrExtensionVaue;
                                        }
                                        else if (lobjDataExtension.ContainsKey(lobjtemplatedetailslist.datasource.Trim().ToUpper()))
                                        {
                                            lobjDataExtension.TryGetValue(lobjtemplatedetailslist.datasource.Trim().ToUpper(), out lstrExtensionVaue);
                                            stringvalue = lstrExtensionVaue;
                                        }
                                        else
                                        {
                                            stringvalue = string.Empty;
                                        }

                                    }
                                    catch (Exception)
                                    {
                                        stringvalue = string.Empty;
                                    }
                                }
                                // The price is drawn on one line and is never wrapped, whatever
                                // wordwrap and orientation say.
                                if (lobjtemplatedetailslist.datasourcetext.ToLower() == "salesprice" && stringvalue != null)
                                {
                                    if (double.TryParse(stringvalue.ToString(), out value))
                                    {
                                        // For example, a salesprice of 19.5 is drawn as "19.50",
                                        // with the current culture's decimal separator.
                                        dc.ShowTextAligned(Element.ALIGN_LEFT, Convert.ToDouble(stringvalue.ToString()).ToString("N2"), pdfxpos, pdfypos, lobjtemplatedetailslist.orientation != "" ? System.Convert.ToSingle(lobjtemplatedetailslist.orientation) : 0);
                                    }
                                    else
                                    {
                                        // Non-numeric price text is drawn as it stands, rotated by
                                        // the element's orientation.
                                        dc.ShowTextAligned(Element.ALIGN_LEFT, stringvalue.ToString(), pdfxpos, pdfypos, lobjtemplatedetailslist.orientation != "" ? System.Convert.ToSingle(lobjtemplatedetailslist.orientation) : 0);
                                    }
                                }
                                else
                                {
                                    // Wrapping runs when wordwrap or orientation is above zero.
                                    // A null or empty value counts as 0, and the orientation may
                                    // be any angle, fractions included.
                                    if (((lobjtemplatedetailslist.wordwrap != "" ? Convert.ToInt32(lobjtemplatedetailslist.wordwrap) : 0) > 0 || (lobjtemplatedetailslist.orientation != "" ? Convert.ToSingle(lobjtemplatedetailslist.orientation) : 0) > 0) && stringvalue != null)
                                    {
                                            // WordWrap gets the wordwrap value, with an empty one
                                            // treated as 0, and the font size. Its lines are
                                            // expected to be separated by CRLF.
                                            wrappedText = WordWrap(stringvalue.ToString(), (lobjtemplatedetailslist.wordwrap != "" ? Convert.ToInt32(lobjtemplatedetailslist.wordwrap) : 0), pdffontsize);
                                            // Splitting keeps empty entries; blank lines are not
                                            // drawn but still move the next line along.
                                            string[] separator = new string[] { "\r\n" };
                                            string[] loutputvalues = wrappedText.Split(separator, StringSplitOptions.None);
                                            // Orientation is compared by exact float equality, so
                                            // only the exact angles listed get their own line
                                            // step. Any other angle falls through to the straight
                                            // downward step at the end.
                                            if ((lobjtemplatedetailslist.orientation != "" ? Convert.ToSingle(lobjtemplatedetailslist.orientation) : 0) == 30)
                                            {
                                                wrappingWidth = 0;
                                                wrappingheight = 0;
                                                foreach (string ltext in loutputvalues)
                                                {
                                                    if (!String.IsNullOrWhiteSpace(ltext))
                                                    {
                                                        dc.ShowTextAligned(Element.ALIGN_LEFT, ltext, pdfxpos + wrappingWidth, pdfypos - wrappingheight, lobjtemplatedetailslist.orientation != "" ? System.Convert.ToSingle(lobjtemplatedetailslist.orientation) : 0);

                                                    }
                                                    // Each line at 30 degrees moves 5 points right and 8
                                                    // points down from the one before it.
                                                    wrappingWidth = wrappingWidth + 5;
                                                    wrappingheight = wrappingheight + 8;
                                                }
                                            }
                                            else if ((lobjtemplatedetailslist.orientation != "" ? Convert.ToSingle(lobjtemplatedetailslist.orientation) : 0) == 60)
                                            {
                                                // At 60 degrees each line moves 8 points right and 6
                                                // points down from the one before.
                                                wrappingWidth = 0;
                                                wrappingheight = 0;
                                                foreach (string ltext in loutputvalues)
                                                {
                                                    if (!String.IsNullOrWhiteSpace(ltext))
                                                    {
                                                        dc.ShowTextAligned(Element.ALIGN_LEFT, ltext, pdfxpos + wrappingWidth, pdfypos - wrappingheight, lobjtemplatedetailslist.orientation != "" ? System.Convert.ToSingle(lobjtemplatedetailslist.orientation) : 0);

                                                    }
                                                    wrappingWidth = wrappingWidth + 8;
                                                    wrappingheight = wrappingheight + 6;
                                                }
                                            }
                                            else if ((lobjtemplatedetailslist.orientation != "" ? Convert.ToSingle(lobjtemplatedetailslist.orientation) : 0) == 90)
                                            {
                                                // At 90 degrees each line moves 9 points right and
                                                // stays at the same height.
                                                wrappingWidth = 0;
                                                wrappingheight = 0;
                                                foreach (string ltext in loutputvalues)
                                                {
                                                    if (!String.IsNullOrWhiteSpace(ltext))
                                                    {
                                                        dc.ShowTextAligned(Element.ALIGN_LEFT, ltext, pdfxpos + wrappingWidth, pdfypos - wrappingheight, lobjtemplatedetailslist.orientation != "" ? System.Convert.ToSingle(lobjtemplatedetailslist.orientation) : 0);

                                                    }
                                                    wrappingWidth = wrappingWidth + 9;
                                                    wrappingheight = wrappingheight + 0;
                                                }
                                            }
                                            else if ((lobjtemplatedetailslist.orientation != "" ? Convert.ToSingle(lobjtemplatedetailslist.orientation) : 0) == 180)
                                            {
                                                wrappingWidth = 0;
                                                wrappingheight = 0;
                                                // Lines are reversed before drawing at 180 degrees,
                                                // so the last wrapped line is drawn first, at the
                                                // anchor point, and each later line moves 9 points
                                                // down.
                                                Array.Reverse(loutputvalues);
                                                foreach (string ltext in loutputvalues)
                                                {
                                                    if (!String.IsNullOrWhiteSpace(ltext))
                                                    {
                                                        dc.ShowTextAligned(Element.ALIGN_LEFT, ltext, pdfxpos + wrappingWidth, pdfypos - wrappingheight, lobjtemplatedetailslist.orientation != "" ? System.Convert.ToSingle(lobjtemplatedetailslist.orientation) : 0);

                                                    }
                                                    wrappingWidth = wrappingWidth + 0;
                                                    wrappingheight = wrappingheight + 9;
                                                }
                                            }
                                            else if ((lobjtemplatedetailslist.orientation != "" ? Convert.ToSingle(lobjtemplatedetailslist.orientation) : 0) == 270)
                                            {
                                                // At 270 degrees the x offset is subtracted, so each
                                                // line moves 10 points left at the same height.
                                                wrappingWidth = 0;
                                                wrappingheight = 0;
                                                foreach (string ltext in loutputvalues)
                                                {
                                                    if (!String.IsNullOrWhiteSpace(ltext))
                                                    {
                                                        dc.ShowTextAligned(Element.ALIGN_LEFT, ltext, pdfxpos - wrappingWidth, pdfypos - wrappingheight, lobjtemplatedetailslist.orientation != "" ? System.Convert.ToSingle(lobjtemplatedetailslist.orientation) : 0);

                                                    }
                                                    wrappingWidth = wrappingWidth + 10;
                                                    wrappingheight = wrappingheight + 0;
                                                }
                                            }
                                            else if ((lobjtemplatedetailslist.orientation != "" ? Convert.ToSingle(lobjtemplatedetailslist.orientation) : 0) == 45)
                                            {
                                                // At 45 degrees each line moves 7 points right and 7
                                                // points down.
                                                wrappingWidth = 0;
                                                wrappingheight = 0;
                                                foreach (string ltext in loutputvalues)
                                                {
                                                    if (!String.IsNullOrWhiteSpace(ltext))
                                                    {
                                                        dc.ShowTextAligned(Element.ALIGN_LEFT, ltext, pdfxpos + wrappingWidth, pdfypos - wrappingheight, lobjtemplatedetailslist.orientation != "" ? System.Convert.ToSingle(lobjtemplatedetailslist.orientation) : 0);

                                                    }
                                                    wrappingWidth = wrappingWidth + 7;
                                                    wrappingheight = wrappingheight + 7;
                                                }
                                            }
                                            else
                                            {
                                                wrappingWidth = 0;
                                                wrappingheight = 0;
                                                foreach (string ltext in loutputvalues)
                                                {
                                                    if (!String.IsNullOrWhiteSpace(ltext))
                                                    {
                                                        dc.ShowTextAligned(Element.ALIGN_LEFT, ltext, pdfxpos + wrappingWidth, pdfypos - wrappingheight, lobjtemplatedetailslist.orientation != "" ? System.Convert.ToSingle(lobjtemplatedetailslist.orientation) : 0);

                                                    }
                                                    wrappingWidth = wrappingWidth + 0;
                                                    wrappingheight = wrappingheight + 12;
                                                }
                                            }
                                    }
                                    else
                                    {
                                        // Text with no wrapping and no positive orientation is
                                        // drawn once at the element's position; a null value draws
                                        // an empty string.
                                        dc.ShowTextAligned(Element.ALIGN_LEFT, stringvalue != null ? stringvalue.ToString() : string.Empty, pdfxpos, pdfypos, lobjtemplatedetailslist.orientation != "" ? System.Convert.ToSingle(lobjtemplatedetailslist.orientation) : 0);
                                    }
                                }

                            }
                            // Closes the text block opened for this element before the loop moves
                            // on to the next one.
                            dc.EndText();
                        }
                    }
                }
                // The document is closed first to finish the PDF page and trailer, then the writer
                // is closed, so the file is complete before it is converted.
                doc.Close();
                wri.Close();
                // The same condition as the drawing loop; an empty template produces no print
                // image.
                if (objtemplatedetailslist.Count > 0)
                {
                    // The page size is recomputed from the header strings, giving the same values
                    // used to create the page.
                    pageWidth = System.Convert.ToSingle(templateheaderwidth) * pointmultiplier;
                    pageHeight = System.Convert.ToSingle(templateheaderheight) * pointmultiplier;
                    // The finished PDF, found by Templatename, is converted for PrinterName at the
                    // label's page size.
                    ConvertPdfToPrintImage(Templatename, pageWidth, pageHeight,PrinterName);
                }
            }
            catch (Exception ex)
            {
                // Any uncaught failure, including file, parse or conversion errors, becomes the
                // returned message instead of being rethrown.
                errorMessage = ex.Message;
            }
            // An empty string means the label was rendered and handed to the conversion without an
            // exception.
            return errorMessage;
        }
    }
}
