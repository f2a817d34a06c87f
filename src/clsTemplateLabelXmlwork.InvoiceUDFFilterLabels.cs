/*
 * Builds a label PDF with iTextSharp from a list of template fields and a list of invoice items,
 * and returns the message of the error that stopped the run, or an empty string. For each item it
 * gathers the item's matching extension rows, then walks every template field. It converts the
 * field's position and sizes from inches and draws an image, a line, a linear barcode, a QR code
 * or text on the page's direct content. A field's value comes from the template's test data, a
 * public clsInvoice property read by reflection, the route number argument for text, or, when the
 * property lookup throws, an extension row whose key matches the field's data source. The value
 * holder, the line offsets and the reflected type are shared by all fields and items. When the
 * template has fields, the closed PDF's page size is handed with the template name to
 * ConvertPdfToPrintMultipleImageCopies.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Data;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using System.Reflection;
using System.Collections;
using System.Xml.Linq;
using System.Text.RegularExpressions;

using iTextSharp.text;
using iTextSharp.text.pdf;

namespace OBLENIA
{
    public partial class clsTemplateLabelXmlwork
    {
        /// <summary>
        /// Writes one PDF page per item in arritemlisttoprint, drawing every field of
        /// objtemplatedetailslist with that item's values, then converts the PDF to images. Returns
        /// the error that stopped the run, or an empty string.
        /// </summary>
        public string GetInvUDFFilterOrders(string Invsearchno, ArrayList arrinvoicelist, ArrayList selitemlist, string Templatename, string templateheaderwidth, string templateheaderheight, string TransType, List<clsTemplateLabelXmlwork> objtemplatedetailslist, ArrayList objdatasource, string pstrprintername, string pstrroutenolabel, string pstrootnumber, ArrayList arritemlisttoprint, List<clsInvoice> lobjDataExtension)
        {
            // The starting values of 48 are replaced before they matter: pageHeight is recomputed
            // from the template height before the document is built, and the two header values are
            // recomputed just before conversion.
            float pageHeight = 48;
            float templateheaderwidthvalue = 48;
            float templateheaderheightvalue = 48;
            // Template positions and sizes are given in inches, and dividing by this value
            // multiplies them by about 96 to get points. Example: an xposition of "0.5" gives 0.5
            // / 0.010416 ≈ 48.0 points from the left edge, and an imgheight of "1.25" gives about
            // 120.0 points.
            float inchesPerPoint = 0.010416f;
            float xposition, yposition, fontSize;
            // These are nullable only by declaration. Each field assigns a number to all three,
            // using 0 when the template string is empty, so the (float) casts in the barcode
            // branches always find a value.
            float? settingsImgHandlerHeight, settingsImgHandlerWidth;
            float? settingsImgHandlerNewWidth;
            string errorMessage = string.Empty;
            // Holds the multi-line text returned by WordWrap or LineBreakByChar. It is split on
            // "\r\n" so that each line can be placed on its own.
            string wrappedText=string.Empty;
            double salesprice;
            double? width;
            // Stays 0 until a QR field is drawn. After that it keeps the last computed size, but
            // it is recomputed before every QR code, so no stale size is used.
            int QRwidth = 0;
            // Offsets added to the anchor position for each further line of wrapped or broken
            // text. Every multi-line layout branch resets both to 0 before its loop, so the
            // starting 48 never reaches a drawing call.
            float horizontal = 48;
            float vertical = 48;
            // Extension rows for the current item. It stays null for the whole run when
            // lobjDataExtension is empty. In that case the fallback lookups call Any on null,
            // which throws ArgumentNullException, and their inner catch gives an empty value.
            List<clsInvoice> p_dtlst = null;
             
            
            // Holds only the current item, so every for loop over it below runs exactly once per
            // field and item.
            List<clsInvoice> filterinv = null;
            
            // The PDF goes to a ZPLPrint folder under the application's startup path and is named
            // after the template. A later call with the same template name replaces the earlier
            // file.
            string pdfPath = System.Windows.Forms.Application.StartupPath + "\\ZPLPrint\\" + Templatename + ".pdf";
            if (File.Exists(pdfPath))
            {
                // Forcing a collection and waiting for pending finalizers lets an unreachable
                // object that still holds this file open, such as a FileStream never closed,
                // release it before the delete. A failure here is outside the try block, so it
                // propagates to the caller instead of becoming the returned message.
                System.GC.Collect();
                System.GC.WaitForPendingFinalizers();
                File.Delete(pdfPath);
            }

            // Shared by every field and item. Each branch assigns it in its try or its catch
            // before reading it, so no field reads a value left over from an earlier field.
            object val = null;
          

            try
            {
                
                var invnoUDF = new clsInvoice();
                // Only the Type is used. Every property lookup by name below is made against
                // clsInvoice, and the reassignment just below yields the same type again.
                Type type = invnoUDF.GetType();
                SageHelper.WriteLog("Step7: before loop");
               
                    var invNoUDFParam = new clsInvoice();
                    type = invNoUDFParam.GetType();
                    

                        // The folder is created here because FileMode.Create does not create
                        // missing directories. The existence check above works without the folder,
                        // because File.Exists returns false for a path inside a missing folder.
                        if (!Directory.Exists(Application.StartupPath + "\\ZPLPrint"))
                        {
                            Directory.CreateDirectory(Application.StartupPath + "\\ZPLPrint");
                        }
                        // The template width and height arrive as strings and are multiplied by
                        // pointmultiplier to get the page size. A non-numeric value throws
                        // FormatException, and the outer catch returns its message before the PDF
                        // file is opened.
                        float pageWidth = Convert.ToSingle(templateheaderwidth) * pointmultiplier;

                        pageHeight = Convert.ToSingle(templateheaderheight) * pointmultiplier;
                        // All four margins are 0. The rectangle adjusted below therefore keeps the
                        // page's bounds, and every field is placed by absolute coordinates
                        // measured from the bottom-left corner.
                        Document doc = new Document(new iTextSharp.text.Rectangle(pageWidth, pageHeight), 0, 0, 0, 0);
                            // FileMode.Create creates the file or truncates an existing one.
                            // doc.Open must run before anything is drawn on the writer's direct
                            // content.
                            PdfWriter writer = PdfWriter.GetInstance(doc, new FileStream(pdfPath, FileMode.Create));
                        doc.Open();

                        // Every field is drawn on this direct content layer at absolute
                        // coordinates, not through the document's flowing layout, so fields never
                        // push each other around.
                        PdfContentByte cd = writer.DirectContent;
                            Rectangle pageRect = new Rectangle(doc.PageSize);
                            pageRect.Left += doc.LeftMargin;
                            pageRect.Right -= doc.RightMargin;
                            pageRect.Top -= doc.TopMargin;
                            pageRect.Bottom += doc.BottomMargin;
                        // With no template fields, nothing is drawn, the document is still opened
                        // and closed, and the conversion step at the end is skipped.
                        if (objtemplatedetailslist.Count > 0)
                        {

                            
                            SageHelper.WriteLog("Step8: Get items for selected order");
                            // The foreach casts each element to clsInvoice. An element of any
                            // other type throws InvalidCastException, and the outer catch turns
                            // that into the returned message, so items after it are not drawn.
                            foreach (clsInvoice arrItem in arritemlisttoprint) //Multiple Item List
                            {
                                filterinv = new List<clsInvoice>();
                                filterinv.Clear();
                                filterinv.Add(arrItem);


                                // lobjDataExtension is the same list for every item, so p_dtlst is
                                // either rebuilt for each item or stays null for the whole run. It
                                // never holds rows from a previous item.
                                if (lobjDataExtension.Count > 0)
                                {
                                    //data extension                                   
                                    for (int q = 0; q < filterinv.Count; q++)
                                    {
                                        p_dtlst = new List<clsInvoice>();
                                        // A row matches only when line item code, line description
                                        // and invoice number all agree with the item. An item can
                                        // match any number of rows, including none. An empty
                                        // result makes every fallback lookup find nothing and give
                                        // an empty value.
                                        p_dtlst = lobjDataExtension.Where(p => p.InvoiceLineItemCode == filterinv[q].InvoiceLineItemCode.ToString()
                                          && p.InvoiceLineDesc == filterinv[q].InvoiceLineDesc && p.InvoiceNo == filterinv[q].InvoiceNo.ToString()).ToList();
                                    }
                                }





                                // Fields are drawn in list order, so a later field is painted over
                                // an earlier one wherever they overlap on the label.
                                foreach (var DetailItem in objtemplatedetailslist)
                                {
                                    SageHelper.WriteLog("Step9: In for each getting dimensions start");
                                    // Positions are in inches, with no empty check. An empty
                                    // or non-numeric value throws and the outer catch ends the
                                    // whole run. A null value converts to 0.
                                    xposition = Convert.ToSingle(DetailItem.xposition) / inchesPerPoint;
                                    // PDF coordinates grow upward, so yposition is measured from
                                    // the bottom edge of the page. Example: a value of "1" puts
                                    // the field's anchor about 96 points above the bottom.
                                    yposition = Convert.ToSingle(DetailItem.yposition) / inchesPerPoint;
                                    // An empty font size becomes 0, and a null one also becomes 0
                                    // through Convert.ToSingle. Zero later leaves out the printed
                                    // text under Code 128, GS1 and Code 39 barcodes.
                                    fontSize = DetailItem.fontsize != "" ? Convert.ToSingle(DetailItem.fontsize) : 0;
                                    // Example: imgheight "0.5" gives about 48.0 points. An empty
                                    // string gives 0, which scales a linear barcode to zero
                                    // height.
                                    settingsImgHandlerHeight = DetailItem.imgheight != "" ? Convert.ToSingle(DetailItem.imgheight) / inchesPerPoint : 0;
                                    settingsImgHandlerWidth = DetailItem.imgwidth != "" ? Convert.ToSingle(DetailItem.imgwidth) / inchesPerPoint : 0;
                                    settingsImgHandlerNewWidth = DetailItem.imgnewwidth != "" ? Convert.ToSingle(DetailItem.imgnewwidth) / inchesPerPoint : 0;

                                    SageHelper.WriteLog("Step:10 getting dimenstions end");
                                    #region for Image Logo
                                    // The type name is trimmed and lower-cased before comparing,
                                    // so "Image " and "LINE" both match. A null fieldtype throws
                                    // NullReferenceException here, and the outer catch ends the
                                    // whole run.
                                    if (DetailItem.fieldtype.ToLower().Trim() == "image" || DetailItem.fieldtype.ToLower().Trim() == "line")
                                    {
                                        // An existing file at resizeimgpath is used for both image
                                        // and line fields. Without one, a line field falls back to
                                        // the bar image in the Images folder and an image field
                                        // falls back to the default placeholder. File.Exists
                                        // returns false for a null or empty path, so those cases
                                        // also take the fallbacks.
                                        if (File.Exists(DetailItem.resizeimgpath))
                                        {

                                            // Loaded fresh for every field and item, so the file
                                            // is read again on each page it appears on.
                                            iTextSharp.text.Image imgBarcode_jpg = iTextSharp.text.Image.GetInstance(DetailItem.resizeimgpath);
                                            // ScaleAbsolute overrides ScaleToFit, so the image
                                            // always ends up exactly imgwidth by imgheight,
                                            // without keeping its aspect ratio. Unlike barcodes,
                                            // these sizes are not divided by inchesPerPoint.
                                            imgBarcode_jpg.ScaleToFit(Convert.ToSingle(DetailItem.imgwidth), Convert.ToSingle(DetailItem.imgheight));
                                            imgBarcode_jpg.ScaleAbsolute(Convert.ToSingle(DetailItem.imgwidth), Convert.ToSingle(DetailItem.imgheight));
                                            imgBarcode_jpg.SetAbsolutePosition(xposition, yposition);
                                            // Orientation is in degrees, and an empty string gives
                                            // 0. A non-numeric orientation throws FormatException
                                            // outside any inner catch and ends the run through the
                                            // outer catch.
                                            imgBarcode_jpg.RotationDegrees = DetailItem.orientation != "" ? Convert.ToSingle(DetailItem.orientation) : 0;


                                            // AddImage on the direct content draws the image at
                                            // the absolute position and rotation set on it above.
                                            cd.AddImage(imgBarcode_jpg);
                                        }
                                        else if (DetailItem.fieldtype.ToLower().Trim() == "line")
                                        {
                                            // Sized, placed and rotated exactly like a resized
                                            // image, so the drawn bar is exactly imgwidth by
                                            // imgheight at the field's anchor.
                                            iTextSharp.text.Image imgBarcode_jpg = iTextSharp.text.Image.GetInstance(Application.StartupPath + "\\Images\\bar.jpg");
                                            imgBarcode_jpg.ScaleToFit(Convert.ToSingle(DetailItem.imgwidth), Convert.ToSingle(DetailItem.imgheight));
                                            imgBarcode_jpg.ScaleAbsolute(Convert.ToSingle(DetailItem.imgwidth), Convert.ToSingle(DetailItem.imgheight));

                                            imgBarcode_jpg.SetAbsolutePosition(xposition, yposition);
                                            imgBarcode_jpg.RotationDegrees = DetailItem.orientation != "" ? Convert.ToSingle(DetailItem.orientation) : 0;
                                            cd.AddImage(imgBarcode_jpg);
                                        }
                                        else
                                        {
                                            // An image field whose file is missing, or whose path
                                            // is empty or null, gets this placeholder at its own
                                            // size, position and rotation.
                                            iTextSharp.text.Image imgBarcode_jpg = iTextSharp.text.Image.GetInstance(Application.StartupPath + "\\Images\\default.png");
                                            imgBarcode_jpg.ScaleToFit(Convert.ToSingle(DetailItem.imgwidth), Convert.ToSingle(DetailItem.imgheight));
                                            imgBarcode_jpg.ScaleAbsolute(Convert.ToSingle(DetailItem.imgwidth), Convert.ToSingle(DetailItem.imgheight));

                                            imgBarcode_jpg.SetAbsolutePosition(xposition, yposition);
                                            imgBarcode_jpg.RotationDegrees = DetailItem.orientation != "" ? Convert.ToSingle(DetailItem.orientation) : 0;
                                            cd.AddImage(imgBarcode_jpg);

                                        }
                                    }
                                    else if (DetailItem.fieldtype.ToLower().Trim() == "barcode")
                                    {
                                        // Barcode types are lower-cased but not trimmed, so
                                        // "Code128" matches but "code128 " with a trailing space
                                        // matches no branch and draws nothing for this field. A
                                        // null barcodetype throws NullReferenceException and ends
                                        // the run.
                                        if (DetailItem.barcodetype.ToString().ToLower() == "code128")
                                        {
                                            iTextSharp.text.pdf.Barcode128 c128 = new iTextSharp.text.pdf.Barcode128();
                                            // The human-readable text, when a font is set, is
                                            // centred under the bars.
                                            c128.TextAlignment = Element.ALIGN_CENTER;



                                            // This value lookup is repeated in every barcode and
                                            // text branch. The names "static" and "routingno" take
                                            // the template's testdata. Any other name is read by
                                            // reflection as a public property of clsInvoice on the
                                            // current item.
                                            for (int q = 0; q < filterinv.Count; q++)
                                            {
                                                // GetProperty matches case-sensitively after
                                                // newlines are removed and the ends are trimmed, so
                                                // "InvoiceNo\r\n" finds InvoiceNo but "invoiceno"
                                                // finds nothing. A missing property leaves this
                                                // null, and GetValue then throws inside the try,
                                                // which moves the lookup to the extension rows.
                                                PropertyInfo propertyInfoUDF = type.GetProperty(DetailItem.datasourcetext.ToString().Replace(Environment.NewLine, string.Empty).Trim());

                                                try
                                                {
                                                    // The keyword check lower-cases without trimming. So
                                                    // " static" with a leading space is not treated as
                                                    // static: it is looked up as a property named
                                                    // "static" and, failing that, as extension key
                                                    // "STATIC".
                                                    if (DetailItem.datasourcetext.ToString().ToLower() == "static")
                                                    {
                                                        val = DetailItem.testdata.ToString();
                                                    }
                                                    else if (DetailItem.datasourcetext.ToString().ToLower() == "routingno")
                                                    {
                                                        val = DetailItem.testdata.ToString();
                                                    }
                                                    else
                                                    {
                                                        // GetValue returns the boxed property value, which
                                                        // may be null. A null value becomes an empty code
                                                        // below, and no barcode is drawn.
                                                        val = (object)propertyInfoUDF.GetValue(filterinv[q], null);

                                                    }

                                                }
                                                catch (Exception ex)
                                                {
                                                    // Reached when the property does not exist or its
                                                    // getter throws. The value is cleared first, so a
                                                    // failed extension lookup leaves it empty instead of
                                                    // holding an earlier field's value.
                                                    val = string.Empty;

                                                    try
                                                    {
                                                        // The key must match the trimmed, upper-cased data
                                                        // source name exactly, so only rows whose
                                                        // CustItemkey is stored in that form are found.
                                                        // Example: a data source of " Color " looks for
                                                        // CustItemkey "COLOR".
                                                        if (p_dtlst.Any(p => p.CustItemkey == DetailItem.datasourcetext.Trim().ToUpper()))
                                                        {
                                                            // FirstOrDefault finds a row here because Any has
                                                            // just found one. When several rows share the key,
                                                            // the first in lobjDataExtension order wins, since
                                                            // Where keeps the list's order.
                                                            val = p_dtlst.FirstOrDefault(i => i.CustItemkey == DetailItem.datasourcetext.Trim().ToUpper()).CustItemkeyvalue;
                                                        }
                                                        else
                                                        {
                                                            val = string.Empty;
                                                        }


                                                    }
                                                    catch (Exception exp)
                                                    {
                                                        // Any failure in the fallback, including p_dtlst
                                                        // being null, leaves the value empty, so this
                                                        // barcode is not drawn.
                                                        val = string.Empty;
                                                    }
                                                }
                                                // Sales prices are formatted with two decimals and
                                                // group separators in the current culture. Example:
                                                // "1234.5" becomes "1,234.50" under an English
                                                // (United States) culture. Text that does not parse
                                                // as a number is used unchanged.
                                                if (DetailItem.datasourcetext.ToLower().Trim() == "salesprice" && val != null)
                                                {
                                                    if (Double.TryParse(val.ToString(), out salesprice))
                                                    {
                                                        c128.Code = Convert.ToDouble(val.ToString()).ToString("N2");
                                                    }
                                                    else
                                                    {
                                                        c128.Code = val != null ? val.ToString() : string.Empty;
                                                    }
                                                }
                                                else
                                                {
                                                    // With one item per page this loop runs once, so
                                                    // Code holds the current item's value when the
                                                    // barcode is built below.
                                                    c128.Code = val != null ? val.ToString() : string.Empty;
                                                }


                                            }
                                            

                                            c128.StartStopText = false;
                                            c128.CodeType = Barcode.EAN13;
                                            c128.ChecksumText = true;
                                            c128.GenerateChecksum = true;
                                            c128.Extended = true;
                                            // Anything thrown while building or drawing this
                                            // barcode is caught and ignored. This field is then
                                            // missing from the page, while the remaining fields
                                            // and items still draw and the run returns no error.
                                            try
                                            {
                                                // A null or empty code draws no barcode at all,
                                                // rather than empty bars.
                                                if (c128.Code != null && c128.Code != string.Empty)
                                                {
                                                    // A font size of 0 sets no font, so only bars are
                                                    // drawn. Any other size prints the code in
                                                    // Helvetica, with Size and Baseline both set to that
                                                    // size.
                                                    if (fontSize == 0)
                                                    {
                                                        c128.Font = null;
                                                    }
                                                    else
                                                    {
                                                        c128.Font = BaseFont.CreateFont(BaseFont.HELVETICA, BaseFont.CP1252, false);
                                                        c128.Size = fontSize;
                                                        c128.Baseline = fontSize;

                                                    }
                                                    // Bars and text are both drawn in black into an
                                                    // image made from the direct content.
                                                    Image img = c128.CreateImageWithBarcode(cd, BaseColor.BLACK, BaseColor.BLACK);
                                                    // The image is stretched to exactly imgwidth by
                                                    // imgheight in points, whatever the length of the
                                                    // code. An empty width or height gives 0 and a
                                                    // zero-size image.
                                                    img.ScaleAbsolute((float)settingsImgHandlerWidth, (float)settingsImgHandlerHeight);
                                                    img.SetAbsolutePosition(xposition, yposition);
                                                    img.RotationDegrees = DetailItem.orientation != "" ? Convert.ToSingle(DetailItem.orientation) : 0;
                                                    cd.AddImage(img);
                                                }
                                            }
                                            catch (Exception ex)
                                            {

                                            }


                                        }
                                        else if (DetailItem.barcodetype.ToString().ToLower() == "gs1")
                                        {
                                            iTextSharp.text.pdf.Barcode128 gs1128 = new iTextSharp.text.pdf.Barcode128();
                                            // CODE128_UCC selects the GS1-128 variant of Code 128
                                            // for this field.
                                            gs1128.CodeType = Barcode.CODE128_UCC;

                                            gs1128.TextAlignment = Element.ALIGN_CENTER;



                                            for (int q = 0; q < filterinv.Count; q++)
                                            {
                                                PropertyInfo propertyInfoUDF = type.GetProperty(DetailItem.datasourcetext.ToString().Replace(Environment.NewLine, string.Empty).Trim());

                                                try
                                                {
                                                    if (DetailItem.datasourcetext.ToString().ToLower() == "static")
                                                    {
                                                        // The last character of testdata is dropped, and the
                                                        // labelincrement setting is appended as text, not
                                                        // added as a number. Example: testdata "1234X" with
                                                        // labelincrement "5" gives "12345". An empty
                                                        // testdata makes Remove throw, and the catch then
                                                        // looks for extension key "STATIC".
                                                        string withoutLastDigit = DetailItem.testdata.Remove(DetailItem.testdata.Length - 1);
                                                        // A null setting appends nothing, because string
                                                        // concatenation treats null as an empty string.
                                                        string labelIncrement = lobjSageConfiguration.GetLabelConfigSettings("labelincrement");

                                                        string incremented = withoutLastDigit + labelIncrement;
                                                        char[] reversed = incremented.Reverse()
                                              .ToArray();
                                                        // Digits are weighted 3, 1, 3, 1, ... starting from
                                                        // the rightmost character. Example: incremented
                                                        // "12345" reverses to "54321" and sums 5×3 + 4×1 +
                                                        // 3×3 + 2×1 + 1×3 = 33. A non-digit character counts
                                                        // as -1, because GetNumericValue returns -1 for it.
                                                        int sum = Enumerable.Range(0, reversed.Count())
                              .Sum(a => ((int)char.GetNumericValue(reversed[a]))
                                  * (a % 2 == 0 ? 3 : 1));

                                                        // Example: for "12345" the sum is 33, so the check
                                                        // digit is (10 - 3) % 10 = 7 and val becomes
                                                        // "123457". A sum that is a multiple of 10 gives 0,
                                                        // not 10, because of the outer % 10. A negative sum
                                                        // gives a negative remainder in C#: a sum of -1
                                                        // yields (10 + 1) % 10 = 1.
                                                        int checkDigit = (10 - sum % 10) % 10;
                                                        val = incremented + checkDigit;

                                                    }
                                                    else if (DetailItem.datasourcetext.ToString().ToLower() == "routingno")
                                                    {
                                                        // Unlike the static case, routingno is used exactly
                                                        // as typed, with no check digit added.
                                                        val = DetailItem.testdata.ToString();
                                                    }
                                                    else
                                                    {
                                                        val = (object)propertyInfoUDF.GetValue(filterinv[q], null);

                                                    }

                                                }
                                                catch (Exception ex)
                                                {
                                                    val = string.Empty;

                                                    try
                                                    {
                                                        // Same fallback as in the Code 128 branch: an exact
                                                        // match on the trimmed, upper-cased data source
                                                        // name, with an empty value when nothing matches or
                                                        // p_dtlst is null.
                                                        if (p_dtlst.Any(p => p.CustItemkey == DetailItem.datasourcetext.Trim().ToUpper()))
                                                        {
                                                            val = p_dtlst.FirstOrDefault(i => i.CustItemkey == DetailItem.datasourcetext.Trim().ToUpper()).CustItemkeyvalue;
                                                        }
                                                        else
                                                        {
                                                            val = string.Empty;
                                                        }
                                                    }
                                                    catch (Exception exp)
                                                    {
                                                        val = string.Empty;
                                                    }
                                                }


                                                // Same two-decimal price formatting as in the Code
                                                // 128 branch, so a formatted price keeps its group
                                                // separator and decimal point in the GS1 code.
                                                if (DetailItem.datasourcetext.ToLower().Trim() == "salesprice" && val != null)
                                                {
                                                    if (Double.TryParse(val.ToString(), out salesprice))
                                                    {
                                                        gs1128.Code = Convert.ToDouble(val.ToString()).ToString("N2");
                                                    }
                                                    else
                                                    {
                                                        gs1128.Code = val != null ? val.ToString() : string.Empty;
                                                    }
                                                }
                                                else
                                                {
                                                    gs1128.Code = val != null ? val.ToString() : string.Empty;
                                                }


                                            }

                                            gs1128.StartStopText = false;
                                            gs1128.ChecksumText = true;
                                            gs1128.GenerateChecksum = true;
                                            gs1128.Extended = true;
                                            try
                                            {
                                                // As with Code 128, an empty code draws nothing, and
                                                // any error while rendering is caught below without
                                                // stopping the other fields.
                                                if (gs1128.Code != null && gs1128.Code != string.Empty)
                                                {
                                                    if (fontSize == 0)
                                                    {
                                                        gs1128.Font = null;
                                                    }
                                                    else
                                                    {
                                                        gs1128.Font = BaseFont.CreateFont(BaseFont.HELVETICA, BaseFont.CP1252, false);
                                                        gs1128.Size = fontSize;
                                                        gs1128.Baseline = fontSize;

                                                    }
                                                    // Drawn, stretched, placed and rotated exactly as
                                                    // the Code 128 barcode, using the field's sizes in
                                                    // points.
                                                    Image img = gs1128.CreateImageWithBarcode(cd, BaseColor.BLACK, BaseColor.BLACK);
                                                    img.ScaleAbsolute((float)settingsImgHandlerWidth, (float)settingsImgHandlerHeight);
                                                    img.SetAbsolutePosition(xposition, yposition);
                                                    img.RotationDegrees = DetailItem.orientation != "" ? Convert.ToSingle(DetailItem.orientation) : 0;
                                                    cd.AddImage(img);
                                                }
                                            }
                                            catch (Exception ex)
                                            {

                                            }


                                        }
                                        else if (DetailItem.barcodetype.ToString().ToLower() == "qrcode")
                                        {
                                            // The QR text is built from several sources named in
                                            // datasource and separated by the field's delimiter.
                                            // The other barcodes read datasourcetext instead.
                                            string qrText = string.Empty;
                                            StringBuilder strb = new StringBuilder();
                                            for (int q = 0; q < filterinv.Count; q++)
                                            {
                                                if (DetailItem.delimiter != null)
                                                {
                                                    List<string> strarr = new List<string>();
                                                    // Only the first character of delimiter is used. An
                                                    // empty delimiter throws IndexOutOfRangeException
                                                    // here, outside the per-field catches, and the outer
                                                    // catch ends the whole run. A null delimiter skips
                                                    // this block and leaves qrText empty.
                                                    char d = Convert.ToChar(DetailItem.delimiter.ToCharArray()[0]);
                                                    // Example: datasource "InvoiceNo|timestamp|static"
                                                    // with delimiter "|" reads InvoiceNo by reflection,
                                                    // then the current time, then testdata, in that
                                                    // order. A null datasource throws
                                                    // NullReferenceException outside the per-segment
                                                    // catch and ends the run.
                                                    strarr = DetailItem.datasource.Split(d).ToList();
                                                    foreach (string dsitem in strarr)
                                                    {
                                                        // Segments are trimmed for the property lookup but
                                                        // not for the keyword checks below. So "| static" is
                                                        // not treated as static; it is looked up as a
                                                        // property and then as extension key "STATIC".
                                                        PropertyInfo propertyInfoUDF = type.GetProperty(dsitem.ToString().Replace(Environment.NewLine, string.Empty).Trim());
                                                        try
                                                        {
                                                            if (dsitem.ToString().ToLower() == "static")
                                                            {
                                                                val = DetailItem.testdata.ToString();
                                                            }
                                                            else if (dsitem.ToString().ToLower() == "routingno")
                                                            {
                                                                val = DetailItem.testdata.ToString();
                                                            }
                                                            else if (dsitem.ToString().ToLower() == "timestamp")
                                                            {

                                                                // The local clock is formatted as twelve digits:
                                                                // two-digit year, month, day, 24-hour hour, minutes
                                                                // and seconds. Two labels drawn in the same second
                                                                // therefore carry the same stamp.
                                                                val = DateTime.Now.ToString("yyMMddHHmmss");

                                                            }
                                                            else
                                                            {
                                                                val = (object)propertyInfoUDF.GetValue(filterinv[q], null);

                                                            }

                                                            // A property value of any type, such as a number,
                                                            // is appended as its text. Empty
                                                            // values are skipped, so the joined text has no
                                                            // empty segments.
                                                            if (!string.IsNullOrEmpty(Convert.ToString(val)))
                                                            {
                                                                // The delimiter follows every appended value,
                                                                // including the last. The trailing one is cut off
                                                                // once all segments have been read.
                                                                strb.Append(val);
                                                                strb.Append(d);
                                                            }

                                                        }
                                                        catch (Exception ex)
                                                        {

                                                            // Reached for a segment whose property is missing or
                                                            // whose getter throws. A segment found in the
                                                            // extension rows is appended here. One that is not
                                                            // found adds nothing, not even a delimiter, so it
                                                            // leaves no empty gap in the QR text.
                                                            try
                                                            {
                                                                if (p_dtlst.Any(p => p.CustItemkey == dsitem.ToString().Trim().ToUpper()))
                                                                {
                                                                    val = p_dtlst.FirstOrDefault(i => i.CustItemkey == dsitem.ToString().Trim().ToUpper()).CustItemkeyvalue;
                                                                    if (!string.IsNullOrEmpty(Convert.ToString(val)))
                                                                    {
                                                                        strb.Append(val);
                                                                        strb.Append(d);
                                                                    }
                                                                }
                                                                else
                                                                {
                                                                    val = string.Empty;
                                                                }
                                                            }
                                                            catch (Exception exp)
                                                            {
                                                                val = string.Empty;

                                                            }


                                                        }
                                                    }
                                                    // Each appended value is followed by the delimiter,
                                                    // so the last one is removed. Example: values "A"
                                                    // and "B" with delimiter '|' build "A|B|" and print
                                                    // "A|B". If nothing was appended, qrText stays
                                                    // empty and no QR code is drawn.
                                                    qrText = strb.Length > 0 ? strb.ToString().Remove(strb.Length - 1, 1) : string.Empty;

                                                }

                                            }

                                            try
                                            {
                                                // Empty or whitespace-only text draws no QR code for
                                                // this field.
                                                if (!string.IsNullOrWhiteSpace(qrText))
                                                {
                                                    // The size comes from the first qrcode field in the
                                                    // whole template, not from this field, so every QR
                                                    // code on the label gets the same size. The loop
                                                    // always finds a match, at the latest this field
                                                    // itself, because this field's barcode type already
                                                    // matched.
                                                    foreach (var DetailItem2D in objtemplatedetailslist)
                                                    {
                                                        if (DetailItem2D.barcodetype != null && DetailItem2D.barcodetype.ToLower().Trim() == "qrcode")
                                                        {
                                                            width = Convert.ToDouble(DetailItem2D.imgwidth) + 0.25;
                                                            QRwidth = Convert.ToInt32(Math.Round((Convert.ToDecimal(DetailItem2D.imgwidth != "" ? width / inchesPerPoint : 0))));
                                                            break;
                                                        }
                                                    }
                                                    // Width and height go to the QR generator instead of
                                                    // being applied with ScaleAbsolute, so this image is
                                                    // not stretched to the template's height as the
                                                    // linear barcodes are. No encoding hints are passed.
                                                    BarcodeQRCode barcode_qr = new iTextSharp.text.pdf.BarcodeQRCode(qrText, QRwidth, QRwidth, null);
                                                    iTextSharp.text.Image i2d = barcode_qr.GetImage();
                                                    i2d.SetAbsolutePosition(xposition, yposition);
                                                    // The QR code uses the field's own anchor and
                                                    // rotation, even though its size comes from the
                                                    // first QR field.
                                                    i2d.RotationDegrees = DetailItem.orientation != "" ? Convert.ToSingle(DetailItem.orientation) : 0;
                                                    cd.AddImage(i2d);

                                                }
                                            }
                                            catch (Exception ex)
                                            {

                                            }
                                        }
                                        else if (DetailItem.barcodetype.ToString().ToLower() == "upc-a")
                                        {
                                            //to print upc-a barcode
                                            iTextSharp.text.pdf.BarcodeEAN BarcodeUPCA = new iTextSharp.text.pdf.BarcodeEAN();
                                            // The human-readable digits are centred under the
                                            // bars. The UPC-A code type is set below, after the
                                            // code is known.
                                            BarcodeUPCA.TextAlignment = Element.ALIGN_CENTER;

                                            for (int q = 0; q < filterinv.Count; q++)
                                            {
                                                // Same value lookup as the other barcodes: static
                                                // and routingno take testdata, other names are read
                                                // by reflection, and a failed lookup falls back to
                                                // the extension rows.
                                                PropertyInfo propertyInfoUDF = type.GetProperty(DetailItem.datasourcetext.ToString().Replace(Environment.NewLine, string.Empty).Trim());
                                                try
                                                {
                                                    if (DetailItem.datasourcetext.ToString().ToLower() == "static")
                                                    {
                                                        val = DetailItem.testdata.ToString();
                                                    }
                                                    else if (DetailItem.datasourcetext.ToString().ToLower() == "routingno")
                                                    {
                                                        val = DetailItem.testdata.ToString();
                                                    }
                                                    else
                                                    {
                                                        val = (object)propertyInfoUDF.GetValue(filterinv[q], null);

                                                    }

                                                }
                                                catch (Exception ex)
                                                {
                                                    val = string.Empty;

                                                    try
                                                    {
                                                        if (p_dtlst.Any(p => p.CustItemkey == DetailItem.datasourcetext.Trim().ToUpper()))
                                                        {
                                                            val = p_dtlst.FirstOrDefault(i => i.CustItemkey == DetailItem.datasourcetext.Trim().ToUpper()).CustItemkeyvalue;
                                                        }
                                                        else
                                                        {
                                                            val = string.Empty;
                                                        }
                                                    }
                                                    catch (Exception exp)
                                                    {
                                                        val = string.Empty;
                                                    }
                                                }



                                                // The value is used only when ValidateChecksumDigit
                                                // accepts its text; otherwise Code is not assigned
                                                // from this item's value. A null value is passed as
                                                // an empty string, because Convert.ToString on a
                                                // null object returns one.
                                                if (ValidateChecksumDigit(Convert.ToString(val)))
                                                {

                                                    if (DetailItem.datasourcetext.ToLower().Trim() == "salesprice" && val != null)
                                                    {
                                                        // This branch trims before parsing a price. The
                                                        // other barcode and text branches parse the
                                                        // untrimmed text.
                                                        if (Double.TryParse(val.ToString().Trim(), out salesprice))
                                                        {
                                                            BarcodeUPCA.Code = Convert.ToDouble(val.ToString()).ToString("N2");
                                                        }
                                                        else
                                                        {
                                                            BarcodeUPCA.Code = val != null ? val.ToString() : string.Empty;
                                                        }
                                                    }
                                                    else
                                                    {
                                                        BarcodeUPCA.Code = val != null ? val.ToString() : string.Empty;
                                                    }

                                                }
                                            }
                                            BarcodeUPCA.StartStopText = false;
                                            // The code type is set after Code has been assigned.
                                            // It takes effect when the image is created below.
                                            BarcodeUPCA.CodeType = Barcode.UPCA;
                                            BarcodeUPCA.Extended = true;
                                            try
                                            {
                                                if (BarcodeUPCA.Code != null && BarcodeUPCA.Code != string.Empty)
                                                {
                                                    // Unlike the other barcodes, the font is always set,
                                                    // even for a font size of 0, in which case Size and
                                                    // Baseline both become 0.
                                                    BarcodeUPCA.Font = BaseFont.CreateFont(BaseFont.HELVETICA, BaseFont.CP1252, false);
                                                    BarcodeUPCA.Size = fontSize;
                                                    BarcodeUPCA.Baseline = fontSize;
                                                    Image img = BarcodeUPCA.CreateImageWithBarcode(cd, BaseColor.BLACK, BaseColor.BLACK);
                                                    // Stretched to the field's width and height in
                                                    // points, like the Code 128 and GS1 barcodes.
                                                    img.ScaleAbsolute((float)settingsImgHandlerWidth, (float)settingsImgHandlerHeight);
                                                    img.SetAbsolutePosition(xposition, yposition);
                                                    img.RotationDegrees = DetailItem.orientation != "" ? Convert.ToSingle(DetailItem.orientation) : 0;
                                                    cd.AddImage(img);
                                                }
                                            }
                                            catch (Exception ex)
                                            {

                                            }

                                        }
                                        else if (DetailItem.barcodetype.ToString().ToLower() == "code39")
                                        {
                                            iTextSharp.text.pdf.Barcode39 BarcodeCode39 = new iTextSharp.text.pdf.Barcode39();
                                            BarcodeCode39.TextAlignment = Element.ALIGN_CENTER;
                                            // Same single-pass lookup as the other linear
                                            // barcodes, including the extension-row fallback and
                                            // the empty value on failure.
                                            for (int q = 0; q < filterinv.Count; q++)
                                            {
                                                PropertyInfo propertyInfoUDF = type.GetProperty(DetailItem.datasourcetext.ToString().Replace(Environment.NewLine, string.Empty).Trim());

                                                try
                                                {
                                                    if (DetailItem.datasourcetext.ToString().ToLower() == "static")
                                                    {
                                                        val = DetailItem.testdata.ToString();
                                                    }
                                                    else if (DetailItem.datasourcetext.ToString().ToLower() == "routingno")
                                                    {
                                                        val = DetailItem.testdata.ToString();
                                                    }
                                                    else
                                                    {
                                                        val = (object)propertyInfoUDF.GetValue(filterinv[q], null);

                                                    }

                                                }
                                                catch (Exception ex)
                                                {
                                                    val = string.Empty;

                                                    try
                                                    {
                                                        if (p_dtlst.Any(p => p.CustItemkey == DetailItem.datasourcetext.Trim().ToUpper()))
                                                        {
                                                            val = p_dtlst.FirstOrDefault(i => i.CustItemkey == DetailItem.datasourcetext.Trim().ToUpper()).CustItemkeyvalue;
                                                        }
                                                        else
                                                        {
                                                            val = string.Empty;
                                                        }
                                                    }
                                                    catch (Exception exp)
                                                    {
                                                        val = string.Empty;
                                                    }
                                                }


                                                // This check lower-cases without trimming, so "
                                                // salesprice" is drawn unformatted here. The Code
                                                // 128, GS1 and UPC-A checks trim first.
                                                if (DetailItem.datasourcetext.ToLower() == "salesprice" && val != null)
                                                {
                                                    if (Double.TryParse(val.ToString(), out salesprice))
                                                    {
                                                        BarcodeCode39.Code = Convert.ToDouble(val.ToString()).ToString("N2");
                                                    }
                                                    else
                                                    {
                                                        BarcodeCode39.Code = val != null ? val.ToString() : string.Empty;
                                                    }
                                                }
                                                else
                                                {
                                                    BarcodeCode39.Code = val != null ? val.ToString() : string.Empty;
                                                }
                                            }
                                            BarcodeCode39.StartStopText = false;
                                            // Extended switches Code 39 to its full-ASCII form,
                                            // which encodes characters such as lower-case letters
                                            // as pairs of Code 39 symbols.
                                            BarcodeCode39.Extended = true;
                                            try
                                            {
                                                if (BarcodeCode39.Code != null && BarcodeCode39.Code != string.Empty)
                                                {
                                                    // As for Code 128, a font size of 0 gives bars only,
                                                    // and any other size adds Helvetica text at that
                                                    // size.
                                                    if (fontSize == 0)
                                                    {
                                                        BarcodeCode39.Font = null;
                                                    }
                                                    else
                                                    {
                                                        BarcodeCode39.Font = BaseFont.CreateFont(BaseFont.HELVETICA, BaseFont.CP1252, false);
                                                        BarcodeCode39.Size = fontSize;
                                                        BarcodeCode39.Baseline = fontSize;

                                                    }
                                                    // Drawn, stretched, placed and rotated like the
                                                    // other linear barcodes. Any error is swallowed
                                                    // below, so this field is simply absent from the
                                                    // page.
                                                    Image img = BarcodeCode39.CreateImageWithBarcode(cd, BaseColor.BLACK, BaseColor.BLACK);
                                                    img.ScaleAbsolute((float)settingsImgHandlerWidth, (float)settingsImgHandlerHeight);
                                                    img.SetAbsolutePosition(xposition, yposition);
                                                    img.RotationDegrees = DetailItem.orientation != "" ? Convert.ToSingle(DetailItem.orientation) : 0;
                                                    cd.AddImage(img);
                                                }
                                            }
                                            catch (Exception ex)
                                            {


                                            }
                                        }
                                    }
                                    #endregion
                                    else
                                    {
                                        #region for event type text
                                        SageHelper.WriteLog("Step11: Text printing start..");

                                        // Text drawing is bracketed by BeginText and EndText, and
                                        // every ShowTextAligned call for this field must stay
                                        // between them.
                                        cd.BeginText();
                                        // All text uses Helvetica Bold at the field's font size. A
                                        // size of 0 is passed on unchanged.
                                        cd.SetFontAndSize(iTextSharp.text.FontFactory.GetFont(FontFactory.HELVETICA_BOLD).BaseFont, fontSize);

                                        // ShowTextAligned sets its own position for each string it
                                        // draws, so this matrix is only the starting point.
                                        cd.SetTextMatrix(xposition, yposition);

                                        // Text values are resolved as for the barcodes, with one
                                        // extra source: a data source equal to the route label
                                        // gives the route number argument.
                                        for (int q = 0; q < filterinv.Count; q++)
                                        {
                                            PropertyInfo propertyInfoUDF = type.GetProperty(DetailItem.datasourcetext.ToString().Replace(Environment.NewLine, string.Empty).Trim());

                                            try
                                            {
                                                if (DetailItem.datasourcetext.ToString().ToLower() == "static")
                                                {
                                                    val = DetailItem.testdata.ToString();
                                                }
                                                else if (DetailItem.datasourcetext.ToString().ToLower() == "routingno")
                                                {
                                                    val = DetailItem.testdata.ToString();
                                                }
                                                else if (DetailItem.datasourcetext.ToString().Replace(" ", string.Empty).ToLower() == pstrroutenolabel.Replace(" ", string.Empty).ToLower())
                                                {
                                                    // The route label matches ignoring spaces and case.
                                                    // Example: a data source of "Route No" and a label
                                                    // of "ROUTENO" both reduce to "routeno", so
                                                    // pstrootnumber is printed. A null label throws
                                                    // inside the try and moves the lookup to the
                                                    // extension rows.
                                                    val = pstrootnumber;
                                                }
                                                else
                                                {
                                                    val = (object)propertyInfoUDF.GetValue(filterinv[q], null);

                                                }

                                            }
                                            catch (Exception ex)
                                            {
                                                val = string.Empty;

                                                try
                                                {
                                                    // Same fallback as for the barcodes. A failed lookup
                                                    // prints an empty string, not the name of the data
                                                    // source.
                                                    if (p_dtlst.Any(p => p.CustItemkey == DetailItem.datasourcetext.Trim().ToUpper()))
                                                    {
                                                        val = p_dtlst.FirstOrDefault(i => i.CustItemkey == DetailItem.datasourcetext.Trim().ToUpper()).CustItemkeyvalue;
                                                    }
                                                    else
                                                    {
                                                        val = string.Empty;
                                                    }
                                                }
                                                catch (Exception exp)
                                                {
                                                    val = string.Empty;
                                                }
                                            }
                                            // A price that parses is printed with two decimals in
                                            // a single line at the anchor, with no word wrap or
                                            // line breaks. A price that does not parse is printed
                                            // as it is.
                                            if (DetailItem.datasourcetext.ToLower() == "salesprice" && val != null)
                                            {
                                                if (Double.TryParse(val.ToString(), out salesprice))
                                                {
                                                    cd.ShowTextAligned(PdfContentByte.ALIGN_LEFT, Convert.ToDouble(val.ToString()).ToString("N2"), xposition, yposition, DetailItem.orientation != "" ? Convert.ToSingle(DetailItem.orientation) : 0);
                                                    SageHelper.WriteLog("SalesPrice Printed");

                                                }
                                                else
                                                    cd.ShowTextAligned(PdfContentByte.ALIGN_LEFT, val.ToString(), xposition, yposition, DetailItem.orientation != "" ? Convert.ToSingle(DetailItem.orientation) : 0);

                                            }
                                            else
                                            {
                                                // A null or empty wordwrap or orientation counts as
                                                // 0, and the orientation may be any angle, such as
                                                // "45.5".
                                                if (((DetailItem.wordwrap != "" ? Convert.ToInt32(DetailItem.wordwrap) : 0) > 0 || (DetailItem.orientation != "" ? Convert.ToSingle(DetailItem.orientation) : 0) > 0) && val != null)
                                                {
                                                        // WordWrap receives the value, the wordwrap setting
                                                        // and the font size. An orientation above 0 with a
                                                        // wordwrap of 0 still goes through it. A null
                                                        // wordwrap counts as 0, but a non-integer wordwrap
                                                        // throws FormatException, which ends the run through
                                                        // the outer catch. Negative orientations never take
                                                        // this branch.
                                                        wrappedText = WordWrap(val.ToString(), (DetailItem.wordwrap != "" ? Convert.ToInt32(DetailItem.wordwrap) : 0), fontSize);

                                                        // Blank lines are not drawn but still advance the
                                                        // offsets, so an empty line leaves a gap of one
                                                        // step.
                                                        string[] stroot_arr = wrappedText.Split(new string[] { "\r\n" }, StringSplitOptions.None);
                                                        // Each orientation has its own per-line step, and
                                                        // every later line moves by that step from the first
                                                        // line's position. Example at 30 degrees: the third
                                                        // line is drawn at (x + 10, y - 16). An orientation
                                                        // other than 30, 45, 60, 90, 180 or 270 takes the
                                                        // steps of 0.
                                                        if ((DetailItem.orientation != "" ? Convert.ToSingle(DetailItem.orientation) : 0) == 30)
                                                        {
                                                            horizontal = 0;
                                                            vertical = 0;
                                                            foreach (var item in stroot_arr)
                                                            {
                                                                if (!string.IsNullOrWhiteSpace(item))
                                                                {
                                                                    cd.ShowTextAligned(PdfContentByte.ALIGN_LEFT, item, xposition + horizontal, yposition - vertical, DetailItem.orientation != "" ? Convert.ToSingle(DetailItem.orientation) : 0);
                                                                }
                                                                horizontal = horizontal + 5;
                                                                vertical = vertical + 8;
                                                            }


                                                        }
                                                        else if ((DetailItem.orientation != "" ? Convert.ToSingle(DetailItem.orientation) : 0) == 60)

                                                        {
                                                            // At 60 degrees each further line moves 8 right and
                                                            // 6 down. Example: the second line is drawn at (x +
                                                            // 8, y - 6).
                                                            horizontal = 0;
                                                            vertical = 0;
                                                            foreach (var item in stroot_arr)
                                                            {
                                                                if (!string.IsNullOrWhiteSpace(item))
                                                                {
                                                                    cd.ShowTextAligned(PdfContentByte.ALIGN_LEFT, item, xposition + horizontal, yposition - vertical, DetailItem.orientation != "" ? Convert.ToSingle(DetailItem.orientation) : 0);}
                                                                horizontal = horizontal + 8;
                                                                vertical = vertical + 6;
                                                            }
                                                        }
                                                        else if ((DetailItem.orientation != "" ? Convert.ToSingle(DetailItem.orientation) : 0) == 90)
                                                        {
                                                            // At 90 degrees the text reads upward, so further
                                                            // lines step 9 points to the right with no vertical
                                                            // change.
                                                            horizontal = 0;
                                                            vertical = 0;
                                                            foreach (var item in stroot_arr)
                                                            {
                                                                if (!string.IsNullOrWhiteSpace(item))
                                                                {
                                                                    cd.ShowTextAligned(PdfContentByte.ALIGN_LEFT, item, xposition + horizontal, yposition - vertical, DetailItem.orientation != "" ? Convert.ToSingle(DetailItem.orientation) : 0);}
                                                                horizontal = horizontal + 9;
                                                                vertical = vertical + 0;
                                                            }

                                                        }
                                                        else if ((DetailItem.orientation != "" ? Convert.ToSingle(DetailItem.orientation) : 0) == 180)
                                                        {
                                                            horizontal = 0;
                                                            vertical = 0;
                                                            // Used to reverse array 
                                                            Array.Reverse(stroot_arr);
                                                            foreach (var item in stroot_arr)
                                                            {
                                                                if (!string.IsNullOrWhiteSpace(item))
                                                                {
                                                                    cd.ShowTextAligned(PdfContentByte.ALIGN_LEFT, item, xposition + horizontal, yposition - vertical, DetailItem.orientation != "" ? Convert.ToSingle(DetailItem.orientation) : 0);}
                                                                horizontal = horizontal + 0;
                                                                vertical = vertical + 9;
                                                            }

                                                        }
                                                        else if ((DetailItem.orientation != "" ? Convert.ToSingle(DetailItem.orientation) : 0) == 270)
                                                        {
                                                            // At 270 degrees, x is reduced rather than
                                                            // increased, so each further line moves 10 points
                                                            // left with no vertical change.
                                                            horizontal = 0;
                                                            vertical = 0;
                                                            foreach (var item in stroot_arr)
                                                            {
                                                                if (!string.IsNullOrWhiteSpace(item))
                                                                {
                                                                    cd.ShowTextAligned(PdfContentByte.ALIGN_LEFT, item, xposition - horizontal, yposition - vertical, DetailItem.orientation != "" ? Convert.ToSingle(DetailItem.orientation) : 0);}
                                                                horizontal = horizontal + 10;
                                                                vertical = vertical + 0;
                                                            }
                                                        }
                                                        else if ((DetailItem.orientation != "" ? Convert.ToSingle(DetailItem.orientation) : 0) == 45)
                                                        {
                                                            // At 45 degrees each further line moves 7 right and
                                                            // 7 down, half a step on each axis between the 30
                                                            // and 60 degree steps.
                                                            horizontal = 0;
                                                            vertical = 0;
                                                            foreach (var item in stroot_arr)
                                                            {
                                                                if (!string.IsNullOrWhiteSpace(item))
                                                                {
                                                                    cd.ShowTextAligned(PdfContentByte.ALIGN_LEFT, item, xposition + horizontal, yposition - vertical, DetailItem.orientation != "" ? Convert.ToSingle(DetailItem.orientation) : 0);}
                                                                horizontal = horizontal + 7;
                                                                vertical = vertical + 7;
                                                            }

                                                        }
                                                        else
                                                        {
                                                            horizontal = 0;
                                                            vertical = 0;
                                                            foreach (var item in stroot_arr)
                                                            {
                                                                if (!string.IsNullOrWhiteSpace(item))
                                                                {
                                                                    cd.ShowTextAligned(PdfContentByte.ALIGN_LEFT, item, xposition + horizontal, yposition - vertical, DetailItem.orientation != "" ? Convert.ToSingle(DetailItem.orientation) : 0);}
                                                                horizontal = horizontal + 0;
                                                                vertical = vertical + 12;
                                                            }

                                                        }

                                                }
                                                else if (!string.IsNullOrWhiteSpace(DetailItem.linebreak) || (DetailItem.orientation != "" ? Convert.ToSingle(DetailItem.orientation) : 0) > 0 && val != null)

                                                {
                                                        // This branch runs only for a non-blank linebreak,
                                                        // because an orientation above 0 with a non-null
                                                        // value has already taken the wrap branch. All
                                                        // whitespace is removed first, so "AB 12\t3" becomes
                                                        // "AB123", and a null value becomes an empty string.
                                                        wrappedText = LineBreakByChar(Regex.Replace(Convert.ToString(val), @"\s", ""), Convert.ToString(DetailItem.linebreak), fontSize);

                                                        // The lines are placed with the same per-orientation
                                                        // steps as in the wrap branch, including the
                                                        // reversal at 180 degrees.
                                                        string[] stroot_arr = wrappedText.Split(new string[] { "\r\n" }, StringSplitOptions.None);

                                                        if ((DetailItem.orientation != "" ? Convert.ToSingle(DetailItem.orientation) : 0) == 30)
                                                        {
                                                            horizontal = 0;
                                                            vertical = 0;
                                                            foreach (var item in stroot_arr)
                                                            {
                                                                if (!string.IsNullOrWhiteSpace(item))
                                                                {
                                                                    cd.ShowTextAligned(PdfContentByte.ALIGN_LEFT, item, xposition + horizontal, yposition - vertical, DetailItem.orientation != "" ? Convert.ToSingle(DetailItem.orientation) : 0);}
                                                                horizontal = horizontal + 5;
                                                                vertical = vertical + 8;
                                                            }

                                                        }
                                                        else if ((DetailItem.orientation != "" ? Convert.ToSingle(DetailItem.orientation) : 0) == 60)
                                                        {
                                                            horizontal = 0;
                                                            vertical = 0;
                                                            foreach (var item in stroot_arr)
                                                            {
                                                                if (!string.IsNullOrWhiteSpace(item))
                                                                {
                                                                    cd.ShowTextAligned(PdfContentByte.ALIGN_LEFT, item, xposition + horizontal, yposition - vertical, DetailItem.orientation != "" ? Convert.ToSingle(DetailItem.orientation) : 0);}
                                                                horizontal = horizontal + 8;
                                                                vertical = vertical + 6;
                                                            }

                                                        }
                                                        else if ((DetailItem.orientation != "" ? Convert.ToSingle(DetailItem.orientation) : 0) == 90)
                                                        {
                                                            horizontal = 0;
                                                            vertical = 0;
                                                            foreach (var item in stroot_arr)
                                                            {
                                                                if (!string.IsNullOrWhiteSpace(item))
                                                                {
                                                                    cd.ShowTextAligned(PdfContentByte.ALIGN_LEFT, item, xposition + horizontal, yposition - vertical, DetailItem.orientation != "" ? Convert.ToSingle(DetailItem.orientation) : 0);}
                                                                horizontal = horizontal + 9;
                                                                vertical = vertical + 0;
                                                            }

                                                        }
                                                        else if ((DetailItem.orientation != "" ? Convert.ToSingle(DetailItem.orientation) : 0) == 180)
                                                        {
                                                            horizontal = 0;
                                                            vertical = 0;
                                                            // Used to reverse array 
                                                            Array.Reverse(stroot_arr);
                                                            foreach (var item in stroot_arr)
                                                            {
                                                                if (!string.IsNullOrWhiteSpace(item))
                                                                {
                                                                    cd.ShowTextAligned(PdfContentByte.ALIGN_LEFT, item, xposition + horizontal, yposition - vertical, DetailItem.orientation != "" ? Convert.ToSingle(DetailItem.orientation) : 0);}
                                                                horizontal = horizontal + 0;
                                                                vertical = vertical + 9;
                                                            }
                                                        }
                                                        else if ((DetailItem.orientation != "" ? Convert.ToSingle(DetailItem.orientation) : 0) == 270)
                                                        {
                                                            horizontal = 0;
                                                            vertical = 0;
                                                            foreach (var item in stroot_arr)
                                                            {
                                                                if (!string.IsNullOrWhiteSpace(item))
                                                                {
                                                                    cd.ShowTextAligned(PdfContentByte.ALIGN_LEFT, item, xposition - horizontal, yposition - vertical, DetailItem.orientation != "" ? Convert.ToSingle(DetailItem.orientation) : 0);}
                                                                horizontal = horizontal + 10;
                                                                vertical = vertical + 0;
                                                            }
                                                        }
                                                        else if ((DetailItem.orientation != "" ? Convert.ToSingle(DetailItem.orientation) : 0) == 45)
                                                        {
                                                            horizontal = 0;
                                                            vertical = 0;
                                                            foreach (var item in stroot_arr)
                                                            {
                                                                if (!string.IsNullOrWhiteSpace(item))
                                                                {
                                                                    cd.ShowTextAligned(PdfContentByte.ALIGN_LEFT, item, xposition + horizontal, yposition - vertical, DetailItem.orientation != "" ? Convert.ToSingle(DetailItem.orientation) : 0);}
                                                                horizontal = horizontal + 7;
                                                                vertical = vertical + 7;
                                                            }
                                                        }
                                                        else
                                                        {
                                                            horizontal = 0;
                                                            vertical = 0;
                                                            foreach (var item in stroot_arr)
                                                            {
                                                                if (!string.IsNullOrWhiteSpace(item))
                                                                {
                                                                    cd.ShowTextAligned(PdfContentByte.ALIGN_LEFT, item, xposition + horizontal, yposition - vertical, DetailItem.orientation != "" ? Convert.ToSingle(DetailItem.orientation) : 0);}
                                                                horizontal = horizontal + 0;
                                                                vertical = vertical + 12;
                                                            }

                                                        }


                                                }
                                                else
                                                {
                                                    // Plain single-line text at the anchor. A null value
                                                    // prints an empty string, which draws nothing
                                                    // visible.
                                                    cd.ShowTextAligned(PdfContentByte.ALIGN_LEFT, val != null ? val.ToString() : string.Empty, xposition, yposition, DetailItem.orientation != "" ? Convert.ToSingle(DetailItem.orientation) : 0);
                                                    SageHelper.WriteLog("Step14: Print text value");
                                                }

                                            }

                                        }


                                        // Closes the text block opened before the value lookup,
                                        // even when nothing was shown for this field.
                                        cd.EndText();
                                        #endregion
                                    }
                                }
                                // Each item's fields go on their own page, and every page has the
                                // template's size.
                                doc.NewPage();
                            }//Multiple Item List


                        }
                        // Closing the document finishes writing the PDF before the conversion step
                        // below uses it.
                        doc.Close();
                        writer.Close();


                // Conversion runs only when the template has fields, matching the drawing
                // condition above.
                if (objtemplatedetailslist.Count > 0)
                {
                            // Recomputed the same way as the page size, so the conversion receives
                            // the PDF's own width and height in points.
                            templateheaderwidthvalue = Convert.ToSingle(templateheaderwidth) * pointmultiplier;
                            templateheaderheightvalue = Convert.ToSingle(templateheaderheight) * pointmultiplier;
                            ConvertPdfToPrintMultipleImageCopies(Templatename, templateheaderwidthvalue, templateheaderheightvalue);
                        }
            }
            catch (Exception ex)
            {
                // Only the message reaches the caller. Errors caught inside the per-field handlers
                // never get here, so an empty return can still mean that some fields were left off
                // the label.
                errorMessage = ex.Message;
            }
            return errorMessage;
        }
    }
}
