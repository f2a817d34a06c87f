/*
 * Renders a label template to a PDF with one page per label copy, then passes the result to a
 * conversion step for printing. PrintTemplateForMultipleItemsIncrementCounter first deletes
 * earlier output and opens an iTextSharp document sized from the template header. For each counter
 * value from 1 to itemquantity, it draws every template field on a fresh page. A field is an
 * image, a line, a barcode (Code 128, GS1, Data Matrix, UPC-A or Code 39) or text. Its value comes
 * from the field's testdata, the page counter, reflection over clsItemDetails properties applied
 * to SageLC.LineItem objects, or a LineItem's CustomItem dictionary. After the document closes,
 * ConvertPdfToPrintMultipleImageCopies receives the template name and page size, and the method
 * returns an empty string or the message of the exception that stopped it.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.Data;
using System.Windows.Forms;
using System.Drawing.Printing;
using System.Reflection;
using SageLC;

using iTextSharp.text;
using iTextSharp.text.pdf;
using iTextSharp.text.html;
using iTextSharp.text.xml;
using iTextSharp.text.html.simpleparser;
using System.Text.RegularExpressions;
namespace OBLENIA
{
    public partial class clsTemplateLabelXmlwork
    {
        /// <summary>
        /// Builds one PDF page per label, numbered 1 to itemquantity. It returns an empty string on
        /// success or the caught exception's message on failure. Templatename names both the output
        /// PDF and the TIFF that is cleared first. templateheaderwidth and templateheaderheight are
        /// numeric strings giving the page size. lstrlotno and lstrqtyonlable are drawn as they
        /// stand for lotno and qtyonlabel text fields. objdatasource is expected to hold
        /// SageLC.LineItem objects, because every lookup casts its entries to that type.
        /// </summary>
        public string PrintTemplateForMultipleItemsIncrementCounter(string Templatename, string templateheaderwidth, string templateheaderheight,
            string TransType, int itemquantity, string lstrlotno, string lstrqtyonlable, List<clsTemplateLabelXmlwork> objtemplatedetailslist, ArrayList objdatasource)
        {
            // These 48-point starting sizes are not used for the page. Both are replaced before
            // the document is created, by the template header width and height multiplied by the
            // class's pointmultiplier.
            float pageWidth = 48f;
            float pageHeight = 48f;
            // inchesPerPoint is the divisor that turns template positions and barcode sizes into
            // PDF units. A template value of 0.5 becomes 0.5 / 0.010416 ≈ 48.0, and a value of 1
            // becomes about 96.0.
            float inchesPerPoint = 0.010416f;
            float xposition, yposition, fontsize;
            // error_level is declared once for the whole call, so every Data Matrix field on every
            // page shares it. Each Generate call overwrites it. A Data Matrix field whose data
            // source is empty runs no Generate, so it is drawn or skipped according to the
            // previous Data Matrix field's result.
            int error_level = 0;

            float? imgheight, imgwidth, imgnewwidth;
            string errorMessage = string.Empty;
            string lstrprintContent = string.Empty;
            string lstrwrap = string.Empty;

            double number;
            // The 48 starting values are never used as offsets. Each multi-line drawing loop
            // resets both to 0 before its first line and then adds that angle's step per line.
            float newxposition = 48f; float newyposition = 48f;
            string pdfpath = string.Empty;
            string pdfTiffpath = string.Empty;
            // Both paths sit under the application's startup folder and are keyed only by
            // Templatename. Two calls with the same template name therefore delete and write the
            // same PDF and the same TIFF path.
            pdfTiffpath = (Application.StartupPath + @"\PdfPrintImagesList\" + Templatename + @"\" + Templatename + ".Tiff");
            pdfpath = (Application.StartupPath + @"\ZPLPrint\" + Templatename + ".pdf");
            try
            {
                // GC.Collect followed by WaitForPendingFinalizers runs the finalizers of
                // unreachable objects. Any file handle one of them still holds on the PDF is
                // released before File.Delete. A file that is still open makes File.Delete throw
                // an IOException, and the outer catch returns that message.
                if (File.Exists(pdfpath))
                {
                    GC.Collect();
                    GC.WaitForPendingFinalizers();
                    File.Delete(pdfpath);
                }
                // The TIFF path lies in a per-template subfolder of PdfPrintImagesList. Only the
                // file is removed here; the folder is left as it is.
                if (File.Exists(pdfTiffpath))
                {
                    GC.Collect();
                    GC.WaitForPendingFinalizers();
                    File.Delete(pdfTiffpath);
                }

                Type objtype;
                // currvalue is declared outside every loop. Each data-item pass assigns it in the
                // try or in the catch before it is read. It is an object so that it can hold a
                // string, the int counter, itemquantity, or whatever a reflected property returns.
                object currvalue = null;

                // This instance is created only to obtain objtype. objtype is the type on which
                // datasourcetext names are looked up. Each matched PropertyInfo is then read from
                // the SageLC.LineItem entries of objdatasource.
                clsItemDetails objitemdetails = new clsItemDetails();
                objtype = objitemdetails.GetType();

                // lstrprintContent is built the same way as pdfpath, so the writer below recreates
                // the file that was just deleted.
                lstrprintContent = Application.StartupPath + @"\ZPLPrint\" + Templatename + ".pdf";
                // FileStream does not create folders, so the folder has to exist before the
                // writer opens the file.
                if (!Directory.Exists(Application.StartupPath + "\\ZPLPrint"))
                {
                    Directory.CreateDirectory(Application.StartupPath + "\\ZPLPrint");
                }

                // Convert.ToSingle throws on a blank or non-numeric header size. The outer catch
                // then returns that message before the PDF file is opened. The same width and
                // height are computed again after the writer closes, for the conversion call.
                pageWidth = Convert.ToSingle(templateheaderwidth) * pointmultiplier;
                pageHeight = Convert.ToSingle(templateheaderheight) * pointmultiplier;
                // All four margins are 0, so field positions map directly onto the whole label,
                // with no inset.
                Document document = new Document(new iTextSharp.text.Rectangle(pageWidth, pageHeight), 0, 0, 0, 0);
                // FileMode.Create creates the PDF or truncates an existing one. The writer takes
                // over the FileStream, and closing the document and writer at the end releases the
                // file for conversion.
                PdfWriter writer = PdfWriter.GetInstance(document, new FileStream(lstrprintContent, FileMode.Create));

                // Open has to come before DirectContent is drawn on. cb places content at absolute
                // coordinates whose origin is the bottom-left corner of the page, so larger y
                // values sit higher on the label and subtracting from y moves text down.
                document.Open();
                PdfContentByte cb = writer.DirectContent;
                //Set the object for page margin for partclar pae size 
                Rectangle pdfpageWidth = new Rectangle(document.PageSize);
                pdfpageWidth.Left += document.LeftMargin;
                pdfpageWidth.Right -= document.RightMargin;
                pdfpageWidth.Top -= document.TopMargin;
                pdfpageWidth.Bottom += document.BottomMargin;
                // lstritemincr is the 1-based label counter. itemincrement fields show it, and it
                // advances once per page, so with itemquantity 3 the pages show 1, 2 and 3.
                int lstritemincr = 1;
                // With an empty field list nothing is drawn and no page gets content. Closing such
                // a document makes iTextSharp report that the document has no pages, and the outer
                // catch returns that message instead of an empty string.
                if (objtemplatedetailslist.Count > 0)
                {
                    // Each pass draws one label copy: every field is drawn with the current
                    // counter, then a new page starts. An itemquantity of 0 or less draws nothing
                    // and leads to the same no-pages result on Close.
                    while (lstritemincr <= itemquantity)
                    {


                        // Fields are drawn in list order. Where two fields overlap, the later one
                        // is painted over the earlier one.
                        foreach (clsTemplateLabelXmlwork objclstemplateload in objtemplatedetailslist)
                        {
                            // Template positions are divided by inchesPerPoint, so a yposition of
                            // 0.25 lands about 24 units above the bottom edge. A blank or
                            // non-numeric position throws here and ends the whole method through
                            // the outer catch.
                            xposition = Convert.ToSingle(objclstemplateload.xposition) / inchesPerPoint;
                            yposition = Convert.ToSingle(objclstemplateload.yposition) / inchesPerPoint;
                            // A blank fontsize becomes 0 instead of throwing. The value sets the
                            // text font size, sets the font on cb before Code 128, GS1, UPC-A and
                            // Code 39 barcodes, and is passed to WordWrap and LineBreakByChar.
                            if (objclstemplateload.fontsize != "")
                                fontsize = Convert.ToSingle(objclstemplateload.fontsize);
                            else
                                fontsize = 0;

                            // Blank image sizes become 0. These converted sizes are used for
                            // barcodes, with imgnewwidth giving both sides of a Data Matrix. The
                            // image and line path below scales with the raw, unconverted template
                            // strings instead.
                            imgheight = objclstemplateload.imgheight != "" ? Convert.ToSingle(objclstemplateload.imgheight) / inchesPerPoint : 0;
                            imgwidth = objclstemplateload.imgwidth != "" ? Convert.ToSingle(objclstemplateload.imgwidth) / inchesPerPoint : 0;
                            imgnewwidth = objclstemplateload.imgnewwidth != "" ? Convert.ToSingle(objclstemplateload.imgnewwidth) / inchesPerPoint : 0;
                            // Image and line fields share one path. An existing resizeimgpath file
                            // is drawn for either type. A line field without that file falls back
                            // to bar.jpg, and an image field without it falls back to default.png.
                            if (objclstemplateload.fieldtype.ToLower().Trim() == "image" || objclstemplateload.fieldtype.ToLower().Trim() == "line")
                            {
                                // Check if image is present or not
                                if (File.Exists(objclstemplateload.resizeimgpath))
                                {
                                    // Create Image object and set its width ,height as per the template
                                    iTextSharp.text.Image image = iTextSharp.text.Image.GetInstance(@objclstemplateload.resizeimgpath);
                                    // ScaleAbsolute runs after ScaleToFit and sets both dimensions
                                    // outright. The final size is therefore exactly imgwidth by
                                    // imgheight in unconverted template units, and the aspect
                                    // ratio is not kept. A blank imgwidth or imgheight makes
                                    // Convert.ToSingle throw, which ends the method through the
                                    // outer catch.
                                    image.ScaleToFit(Convert.ToSingle(objclstemplateload.imgwidth), Convert.ToSingle(objclstemplateload.imgheight));
                                    image.ScaleAbsolute(Convert.ToSingle(objclstemplateload.imgwidth), Convert.ToSingle(objclstemplateload.imgheight));
                                    image.SetAbsolutePosition(xposition, yposition);

                                    // A blank orientation means no rotation. Any other value is
                                    // read as degrees and applied through RotationDegrees, so a
                                    // non-numeric orientation throws and ends the method.
                                    image.RotationDegrees = (objclstemplateload.orientation != "") ? Convert.ToSingle(objclstemplateload.orientation) : 0;
                                    cb.AddImage(image);//Add image in pdf page
                                }
                                //for  line type
                                else if (objclstemplateload.fieldtype.ToLower().Trim() == "line")
                                {
                                    {
                                        // Create Image object and set its width ,height as per the template
                                        iTextSharp.text.Image image = iTextSharp.text.Image.GetInstance(Application.StartupPath + @"\Images\bar.jpg");
                                        // bar.jpg is stretched to the line's imgwidth by
                                        // imgheight, so a long, thin box in the template becomes a
                                        // bar of exactly that size. The same unconverted sizing as
                                        // the image path applies.
                                        image.ScaleToFit(Convert.ToSingle(objclstemplateload.imgwidth), Convert.ToSingle(objclstemplateload.imgheight));
                                        image.ScaleAbsolute(Convert.ToSingle(objclstemplateload.imgwidth), Convert.ToSingle(objclstemplateload.imgheight));
                                        image.SetAbsolutePosition(xposition, yposition);

                                        image.RotationDegrees = (objclstemplateload.orientation != "") ? Convert.ToSingle(objclstemplateload.orientation) : 0;
                                        cb.AddImage(image);//Add image in pdf page
                                    }
                                }
                                else
                                {
                                    // Reached only for image fields whose resizeimgpath file does
                                    // not exist. A missing picture still occupies its placed area,
                                    // filled with default.png at the template's width and height.
                                    iTextSharp.text.Image image = iTextSharp.text.Image.GetInstance(Application.StartupPath + @"\Images\default.png");
                                    image.ScaleToFit(Convert.ToSingle(objclstemplateload.imgwidth), Convert.ToSingle(objclstemplateload.imgheight));
                                    image.ScaleAbsolute(Convert.ToSingle(objclstemplateload.imgwidth), Convert.ToSingle(objclstemplateload.imgheight));
                                    image.SetAbsolutePosition(xposition, yposition);

                                    image.RotationDegrees = (objclstemplateload.orientation != "") ? Convert.ToSingle(objclstemplateload.orientation) : 0;
                                    cb.AddImage(image);//Add image in pdf page
                                }
                            }
                            else if (objclstemplateload.fieldtype.ToLower().Trim() == "barcode")
                            {
                                //Check if barcode type is code128

                                if (objclstemplateload.barcodetype.ToString().ToLower() == "code128")
                                {
                                    //defining Code128 barcode 
                                    iTextSharp.text.pdf.Barcode128 code128 = new iTextSharp.text.pdf.Barcode128();
                                    // Each barcode field builds a new barcode object, so apart
                                    // from currvalue and error_level nothing carries over between
                                    // fields or pages. Human-readable text, when printed, is
                                    // centred under the bars.
                                    code128.TextAlignment = Element.ALIGN_CENTER;
                                    // Helvetica with CP1252 and no embedding is one of the
                                    // standard PDF fonts, so no font file has to be found or
                                    // shipped. It is set on cb with the field's fontsize before
                                    // the value loop runs.
                                    iTextSharp.text.pdf.BaseFont bf = BaseFont.CreateFont(BaseFont.HELVETICA, BaseFont.CP1252, BaseFont.NOT_EMBEDDED);
                                    cb.SetFontAndSize(bf, fontsize);
                                    // The value is fetched once per LineItem, and each pass
                                    // overwrites code128.Code. The barcode therefore encodes the
                                    // value from the last entry in objdatasource. With an empty
                                    // objdatasource the loop body does not run and Code is never
                                    // assigned.
                                    for (int i = 0; i < objdatasource.Count; i++)
                                    {


                                        // GetProperty is case-sensitive by default, so the
                                        // lower-cased, newline-stripped datasourcetext matches
                                        // only clsItemDetails properties whose names are written
                                        // in lower case. When nothing matches, property is null
                                        // and GetValue throws, which routes the field to the
                                        // CustomItem lookup.
                                        PropertyInfo property = objtype.GetProperty(objclstemplateload.datasourcetext.ToString().Replace(Environment.NewLine, string.Empty).Trim().ToLower());
                                        try
                                        {

                                            // static and routingno both take the template's
                                            // testdata as it stands, so the barcode carries the
                                            // same text on every page. These comparisons
                                            // lower-case datasourcetext without trimming it, so a
                                            // name with surrounding spaces does not match these
                                            // keywords.
                                            if (objclstemplateload.datasourcetext.ToString().ToLower() == "static")
                                            {
                                                currvalue = objclstemplateload.testdata.ToString();
                                            }
                                            else if (objclstemplateload.datasourcetext.ToString().ToLower() == "routingno")
                                            {
                                                currvalue = objclstemplateload.testdata.ToString();
                                            }
                                            else if (objclstemplateload.datasourcetext.ToString().ToLower() == "itemincrement")
                                            {
                                                // itemincrement encodes the page counter as text, so
                                                // the second label's barcode carries 2.
                                                currvalue = lstritemincr.ToString();
                                            }
                                            else
                                            {
                                                // Reached for any other name. A null property, an
                                                // entry that is not a SageLC.LineItem, or a failing
                                                // getter each throw here. Any such exception leads
                                                // to the CustomItem lookup in the catch.
                                                currvalue = property.GetValue(((SageLC.LineItem)objdatasource[i]), null);
                                            }
                                        }
                                        catch (Exception ex)
                                        {
                                            // The fallback first clears currvalue, then looks the
                                            // name up, trimmed and upper-cased, in the CustomItem
                                            // dictionary of each LineItem. A datasourcetext of
                                            // size, for example, is looked up under the key SIZE.
                                            currvalue = string.Empty;
                                            try { string lstrvalue = string.Empty;
                                                // Every LineItem overwrites currvalue, and one
                                                // without the key resets it to empty, so the result
                                                // is the last item's value or nothing. With items A
                                                // (has the key, value 12) and B (lacks it), the
                                                // value ends up empty. The inner catch keeps a
                                                // failure here, such as a non-LineItem entry, from
                                                // escaping.
                                                foreach (SageLC.LineItem itemInfo in objdatasource)
                                                {
                                                    if (itemInfo.CustomItem.ContainsKey(objclstemplateload.datasourcetext.ToString().Trim().ToUpper()))
                                                    {
                                                        itemInfo.CustomItem.TryGetValue(objclstemplateload.datasourcetext.ToString().Trim().ToUpper(), out lstrvalue);
                                                        currvalue = lstrvalue;
                                                    }

                                                    else
                                                    {
                                                        currvalue = string.Empty;
                                                    }
                                                }
                                            }
                                            catch (Exception exe)
                                            { currvalue = string.Empty;}
                                        }

                                        // A non-null salesprice value that parses as a double is
                                        // reformatted with N2, which follows the current culture:
                                        // 1234.5 becomes 1,234.50 under en-US. A value that does
                                        // not parse is encoded as it stands.
                                        if (objclstemplateload.datasourcetext.ToLower().Trim() == "salesprice" && currvalue != null)
                                        {
                                            if (double.TryParse(currvalue.ToString(), out number))
                                            {
                                                code128.Code = (Convert.ToDouble(currvalue.ToString())).ToString("N2");
                                            }
                                            else
                                            {
                                                code128.Code = currvalue != null ? (currvalue.ToString()) : string.Empty;
                                            }
                                        }
                                        else
                                        {
                                            // A null value becomes an empty Code. The check after
                                            // the loop treats an empty Code as nothing to draw.
                                            code128.Code = currvalue != null ? (currvalue.ToString()) : string.Empty;
                                        }
                                    }
                                    // These settings are applied once, after the loop, to the
                                    // barcode holding the last value. They take effect when the
                                    // image is created below.
                                    code128.StartStopText = false;
                                    code128.ChecksumText = true;
                                    code128.GenerateChecksum = true;
                                    code128.CodeType = Barcode128.EAN13;
                                    code128.Extended = true;
                                    try
                                    {
                                        // An empty or null Code skips the barcode without any
                                        // error. A field whose source yields nothing leaves its
                                        // area blank while the rest of the label is still drawn.
                                        if (code128.Code != null && code128.Code != string.Empty)
                                        {
                                            // CreateImageWithBarcode draws bars and text in black.
                                            // ScaleAbsolute then forces the converted imgwidth by
                                            // imgheight, so the symbol fills that box whatever its
                                            // natural width; blank sizes give 0 by 0. Any
                                            // exception from creating or placing the image is
                                            // swallowed by the empty catch, so the label continues
                                            // with its next field.
                                            iTextSharp.text.Image img128 = code128.CreateImageWithBarcode(cb, BaseColor.BLACK, BaseColor.BLACK);
                                            img128.ScaleAbsolute((float)imgwidth, (float)imgheight);

                                            img128.SetAbsolutePosition(xposition, yposition);
                                            img128.RotationDegrees = (objclstemplateload.orientation != "") ? Convert.ToSingle(objclstemplateload.orientation) : 0;
                                            cb.AddImage(img128);
                                        }
                                    }
                                    catch (Exception es)
                                    { }

                                }
                                // The barcode checks are separate ifs rather than else-ifs.
                                // barcodetype holds a single value, so at most one of them matches
                                // a field. A type outside the five handled names draws nothing for
                                // that field.
                                if (objclstemplateload.barcodetype.ToString().ToLower() == "gs1")
                                {
                                    //defining GS1 barcode 
                                    iTextSharp.text.pdf.Barcode128 gs1 = new iTextSharp.text.pdf.Barcode128();
                                    // CODE128_UCC makes iText encode the value as GS1-128. The
                                    // code type is set before any value is assigned and is not
                                    // changed afterwards.
                                    gs1.CodeType = Barcode128.CODE128_UCC;
                                    gs1.TextAlignment = Element.ALIGN_CENTER;
                                    iTextSharp.text.pdf.BaseFont bf = BaseFont.CreateFont(BaseFont.HELVETICA, BaseFont.CP1252, BaseFont.NOT_EMBEDDED);
                                    cb.SetFontAndSize(bf, fontsize);
                                    for (int i = 0; i < objdatasource.Count; i++)
                                    {
                                        PropertyInfo property = objtype.GetProperty(objclstemplateload.datasourcetext.ToString().Replace(Environment.NewLine, string.Empty).Trim().ToLower());
                                        try
                                        {
                                            // For a static GS1 field, testdata is not used as it
                                            // stands. Its last character is dropped, the
                                            // configured labelincrement text is appended, and a
                                            // check digit is computed over the result. With
                                            // testdata 0019 and a labelincrement of 5, the string
                                            // becomes 0015 before the check digit is added.
                                            if (objclstemplateload.datasourcetext.ToString().ToLower() == "static")
                                            {
                                                objclstemplateload.testdata.Substring(objclstemplateload.testdata.Length - 1);
                                                // An empty testdata makes Remove(-1) throw. The
                                                // field then goes to the CustomItem lookup under the
                                                // key STATIC.
                                                string withoutLastDigit = objclstemplateload.testdata.Remove(objclstemplateload.testdata.Length - 1);
                                                // The appended text is whatever
                                                // GetLabelConfigSettings returns for labelincrement.
                                                // The page counter lstritemincr plays no part in
                                                // this branch.
                                                string labelIncrement = lobjSageConfiguration.GetLabelConfigSettings("labelincrement");
                                                string incremented = withoutLastDigit + labelIncrement;

                                                char[] reversed = incremented.Reverse().ToArray();
                                                // Weights run 3,1,3,1 from the rightmost character,
                                                // as in the GS1 mod-10 check digit. For "0015",
                                                // reversed to "5100", the sum is 5×3 + 1×1 + 0×3 +
                                                // 0×1 = 16. char.GetNumericValue gives -1 for a
                                                // non-digit, so such a character lowers the sum
                                                // instead of failing.
                                                int sum = Enumerable.Range(0, reversed.Count()).Sum(h => (int)char.GetNumericValue(reversed[h]) * (((h % 2 == 0) ? 3 : 1)));
                                                // The outer % 10 turns a remainder of 0 into a check
                                                // digit of 0 rather than 10. With a sum of 16 this
                                                // gives (10 - 6) % 10 = 4, so "0015" becomes
                                                // "00154".
                                                int checkDigit = (10 - (sum % 10)) % 10;
                                                // Adding the int check digit to the string appends
                                                // its decimal character, so the value is one
                                                // character longer than incremented.
                                                currvalue = incremented + checkDigit;
                                            }
                                            else if (objclstemplateload.datasourcetext.ToString().ToLower() == "routingno")
                                            {
                                                currvalue = objclstemplateload.testdata.ToString();
                                            }
                                            else if (objclstemplateload.datasourcetext.ToString().ToLower() == "itemincrement")
                                            {
                                                // Unlike the static branch, routingno and
                                                // itemincrement values go into the GS1 barcode
                                                // without a computed check digit.
                                                currvalue = lstritemincr.ToString();
                                            }
                                            else
                                            {
                                                currvalue = property.GetValue(((SageLC.LineItem)objdatasource[i]), null);
                                            }
                                        }
                                        catch (Exception ex) {
                                            currvalue = string.Empty;
                                            try
                                            { string lstrvalue = string.Empty;
                                                // This follows the same rule as the Code 128
                                                // fallback: the last LineItem decides the value, and
                                                // a missing key leaves it empty.
                                                foreach (SageLC.LineItem itemInfo in objdatasource)
                                                {
                                                    if (itemInfo.CustomItem.ContainsKey(objclstemplateload.datasourcetext.ToString().Trim().ToUpper()))
                                                    {
                                                        itemInfo.CustomItem.TryGetValue(objclstemplateload.datasourcetext.ToString().Trim().ToUpper(), out lstrvalue);
                                                        currvalue = lstrvalue; ;
                                                    }
                                                    else
                                                    {
                                                        currvalue = string.Empty;
                                                    }
                                                }
                                            }
                                            catch (Exception exe)
                                            { currvalue = string.Empty;}
                                           
                                        }

                                        // A numeric salesprice gets the same N2 formatting. For
                                        // values of 1000 and above, the culture's group separator
                                        // becomes part of the encoded GS1 data.
                                        if (objclstemplateload.datasourcetext.ToLower().Trim() == "salesprice" && currvalue != null)
                                        {
                                            if (double.TryParse(currvalue.ToString(), out number))
                                            {
                                                gs1.Code = (Convert.ToDouble(currvalue.ToString())).ToString("N2");
                                            }
                                            else
                                            {
                                                gs1.Code = currvalue != null ? (currvalue.ToString()) : string.Empty;
                                            }
                                        }
                                        else
                                        {
                                            gs1.Code = currvalue != null ? (currvalue.ToString()) : string.Empty;
                                        }
                                    }

                                    // Unlike the Code 128 block, no CodeType is assigned here, so
                                    // the CODE128_UCC set at construction stays in force when the
                                    // image is created.
                                    gs1.StartStopText = false;
                                    gs1.ChecksumText = true;
                                    gs1.GenerateChecksum = true;
                                    gs1.Extended = true;
                                    try
                                    {
                                        if (gs1.Code != null && gs1.Code != string.Empty)
                                        {
                                            iTextSharp.text.Image imggs1 = gs1.CreateImageWithBarcode(cb, BaseColor.BLACK, BaseColor.BLACK);
                                            // Size, position and rotation follow the same rules as
                                            // Code 128, and errors while creating the image are
                                            // swallowed the same way.
                                            imggs1.ScaleAbsolute((float)imgwidth, (float)imgheight);
                                            imggs1.SetAbsolutePosition(xposition, yposition);
                                            imggs1.RotationDegrees = (objclstemplateload.orientation != "") ? Convert.ToSingle(objclstemplateload.orientation) : 0;
                                            cb.AddImage(imggs1);
                                        }
                                    }
                                    catch (Exception dataexec)
                                    { }
                                }


                                // The Data Matrix path sets no font. A Data Matrix field with no
                                // matching value draws nothing, while error_level from an earlier
                                // field can still decide whether this one is drawn.
                                if (objclstemplateload.barcodetype.ToString().ToLower() == "datamatrix")
                                {
                                    //defining datamatrix barcode 
                                    iTextSharp.text.pdf.BarcodeDatamatrix datamatrix = new iTextSharp.text.pdf.BarcodeDatamatrix();
                                    // Options 0 leaves iText's automatic Data Matrix mode in
                                    // place, so the library chooses the symbol size and encoding.
                                    datamatrix.Options = 0;
                                    for (int i = 0; i < objdatasource.Count; i++)
                                    {
                                        // This branch has no itemincrement case. That name goes to
                                        // reflection and, failing that, to CustomItem under
                                        // ITEMINCREMENT, so the page counter is not encoded here.
                                        PropertyInfo property = objtype.GetProperty(objclstemplateload.datasourcetext.ToString().Replace(Environment.NewLine, string.Empty).Trim().ToLower());
                                        try
                                        {
                                            if (objclstemplateload.datasourcetext.ToString().ToLower() == "static")
                                            {
                                                currvalue = objclstemplateload.testdata.ToString();
                                            }
                                            else if (objclstemplateload.datasourcetext.ToString().ToLower() == "routingno")
                                            {
                                                currvalue = objclstemplateload.testdata.ToString();
                                            }
                                            else
                                            {
                                                currvalue = property.GetValue(((SageLC.LineItem)objdatasource[i]), null);
                                            }
                                        }
                                        catch (Exception ex)
                                        {
                                            currvalue = string.Empty;
                                            try
                                            {
                                                string lstrvalue = string.Empty;
                                                foreach (SageLC.LineItem itemInfo in objdatasource)
                                                {
                                                    if (itemInfo.CustomItem.ContainsKey(objclstemplateload.datasourcetext.ToString().Trim().ToUpper()))
                                                    {
                                                        itemInfo.CustomItem.TryGetValue(objclstemplateload.datasourcetext.ToString().Trim().ToUpper(), out lstrvalue);
                                                        currvalue = lstrvalue;
                                                    }

                                                    else
                                                    {
                                                        currvalue = string.Empty;
                                                    }
                                                }
                                            }
                                            catch (Exception exe)
                                            { currvalue = string.Empty;}
                                            
                                        }

                                        if (objclstemplateload.datasourcetext.ToLower().Trim() == "salesprice" && currvalue != null)
                                        {
                                            if (double.TryParse(currvalue.ToString(), out number))
                                            {
                                                try
                                                {
                                                    // Generate encodes the text into the barcode object
                                                    // and returns 0 on success or a nonzero code. Each
                                                    // pass re-encodes, so the image created below
                                                    // reflects the last pass. A numeric salesprice goes
                                                    // through N2 first, as in the other barcode types.
                                                    error_level = datamatrix.Generate((Convert.ToDouble(currvalue).ToString("N2")));
                                                }
                                                catch (IndexOutOfRangeException ex)
                                                {
                                                    // An IndexOutOfRangeException from Generate is
                                                    // recorded as error 1 instead of ending the method,
                                                    // so the symbol is skipped for this field.
                                                    error_level = 1;
                                                }
                                            }
                                            else
                                            {
                                                try
                                                {
                                                    error_level = datamatrix.Generate((currvalue != null ? (currvalue.ToString()) : string.Empty));
                                                }
                                                catch (IndexOutOfRangeException ex)
                                                {
                                                    error_level = 1;
                                                }
                                            }
                                        }
                                        else
                                        {
                                            try
                                            {
                                                error_level = datamatrix.Generate((currvalue != null ? (currvalue.ToString()) : string.Empty));
                                            }
                                            catch (IndexOutOfRangeException ex)
                                            {
                                                error_level = 1;
                                            }
                                        }
                                    }
                                    try
                                    {
                                        // error_level holds the result of this field's last
                                        // Generate call. If objdatasource was empty, it holds the
                                        // value left by an earlier Data Matrix field, or its
                                        // initial 0.
                                        if (error_level == 0)
                                        {
                                            iTextSharp.text.Image imgdatamtrix = null;
                                            imgdatamtrix = datamatrix.CreateImage();
                                            // imgnewwidth sets both sides, so the symbol is drawn
                                            // as a square of the converted size. A template value
                                            // of 0.5 gives about 48 by 48.
                                            imgdatamtrix.ScaleAbsolute((float)imgnewwidth, (float)imgnewwidth);
                                            imgdatamtrix.SetAbsolutePosition(xposition, yposition);
                                            imgdatamtrix.RotationDegrees = (objclstemplateload.orientation != "") ? Convert.ToSingle(objclstemplateload.orientation) : 0;
                                            cb.AddImage(imgdatamtrix);
                                        }
                                    }
                                    catch (Exception ex)
                                    { }
                                }
                                // UPC-A uses BarcodeEAN, with the UPCA code type set after the
                                // value loop. A value is assigned only when it passes
                                // ValidateChecksumDigit.
                                if (objclstemplateload.barcodetype.ToString().ToLower() == "upc-a")
                                {
                                    //defining UPC-A barcode 
                                    iTextSharp.text.pdf.BarcodeEAN upce = new iTextSharp.text.pdf.BarcodeEAN();
                                    upce.TextAlignment = Element.ALIGN_CENTER;
                                    iTextSharp.text.pdf.BaseFont bf = BaseFont.CreateFont(BaseFont.HELVETICA, BaseFont.CP1252, BaseFont.NOT_EMBEDDED);

                                    cb.SetFontAndSize(bf, fontsize);
                                    for (int i = 0; i < objdatasource.Count; i++)
                                    {
                                        PropertyInfo property = objtype.GetProperty(objclstemplateload.datasourcetext.ToString().Replace(Environment.NewLine, string.Empty).Trim().ToLower());
                                        try
                                        {
                                            if (objclstemplateload.datasourcetext.ToString().ToLower() == "static")
                                            {
                                                currvalue = objclstemplateload.testdata.ToString();
                                            }
                                            else if (objclstemplateload.datasourcetext.ToString().ToLower() == "routingno")
                                            {
                                                currvalue = objclstemplateload.testdata.ToString();
                                            }
                                            else if (objclstemplateload.datasourcetext.ToString().ToLower() == "itemincrement")
                                            {
                                                currvalue = lstritemincr.ToString();
                                            }
                                            else
                                            {
                                                currvalue = property.GetValue(((SageLC.LineItem)objdatasource[i]), null);
                                            }
                                           
                                        }
                                        catch (Exception ex)
                                        {
                                            currvalue = string.Empty;
                                            try
                                            {
                                                string lstrvalue = string.Empty;
                                                foreach (SageLC.LineItem itemInfo in objdatasource)
                                                {
                                                    if (itemInfo.CustomItem.ContainsKey(objclstemplateload.datasourcetext.ToString().Trim().ToUpper()))
                                                    {
                                                        itemInfo.CustomItem.TryGetValue(objclstemplateload.datasourcetext.ToString().Trim().ToUpper(), out lstrvalue);
                                                        currvalue = lstrvalue;
                                                    }

                                                    else
                                                    {
                                                        currvalue = string.Empty;
                                                    }
                                                }
                                            }
                                            catch (Exception exe)
                                            { currvalue = string.Empty;}
                                            
                                        }

                                        // When ValidateChecksumDigit rejects the value, Code is
                                        // left as it was. A rejected last item therefore keeps the
                                        // value of an earlier item that passed, or the initial
                                        // value if none passed.
                                        if (ValidateChecksumDigit(Convert.ToString(currvalue)) == true)
                                        {
                                            if (objclstemplateload.datasourcetext.ToLower().Trim() == "salesprice")
                                            {
                                                if (double.TryParse(objclstemplateload.testdata.Trim(), out number))
                                                {
                                                    upce.Code = (Convert.ToDouble(currvalue.ToString())).ToString("N2");
                                                }
                                                else
                                                {
                                                    upce.Code = currvalue != null ? (currvalue.ToString()) : string.Empty;
                                                }
                                            }
                                            else
                                            {
                                                upce.Code = currvalue != null ? (currvalue.ToString()) : string.Empty;
                                            }
                                        }
                                    }
                                    upce.StartStopText = false;
                                    // The code type is assigned after the values, so it is in
                                    // effect when CreateImageWithBarcode builds the symbol.
                                    // Human-readable text uses the font set on cb and is centred.
                                    upce.CodeType = BarcodeEAN.UPCA;
                                    upce.Extended = true;
                                    try
                                    {

                                        if (upce.Code != null && upce.Code != string.Empty)
                                        {
                                            iTextSharp.text.Image img = upce.CreateImageWithBarcode(cb, BaseColor.BLACK, BaseColor.BLACK);
                                            img.ScaleAbsolute((float)imgwidth, (float)imgheight);
                                            img.SetAbsolutePosition(xposition, yposition);
                                            img.RotationDegrees = (objclstemplateload.orientation != "") ? Convert.ToSingle(objclstemplateload.orientation) : 0;
                                            cb.AddImage(img);
                                        }
                                    }
                                    catch (Exception ex)
                                    { }
                                }
                                // Code 39 follows the same value, sizing and error pattern as Code
                                // 128, without checksum settings.
                                if (objclstemplateload.barcodetype.ToString().ToLower() == "code39")
                                {
                                    //defining code39 barcode 
                                    iTextSharp.text.pdf.Barcode39 code39 = new iTextSharp.text.pdf.Barcode39();
                                    code39.TextAlignment = Element.ALIGN_CENTER;
                                    iTextSharp.text.pdf.BaseFont bf = BaseFont.CreateFont(BaseFont.HELVETICA, BaseFont.CP1252, BaseFont.NOT_EMBEDDED);

                                    cb.SetFontAndSize(bf, fontsize);
                                    for (int i = 0; i < objdatasource.Count; i++)
                                    {
                                        PropertyInfo property = objtype.GetProperty(objclstemplateload.datasourcetext.ToString().Replace(Environment.NewLine, string.Empty).Trim().ToLower());
                                        try
                                        {
                                            if (objclstemplateload.datasourcetext.ToString().ToLower() == "static")
                                            {
                                                currvalue = objclstemplateload.testdata.ToString();
                                            }
                                            else if (objclstemplateload.datasourcetext.ToString().ToLower() == "routingno")
                                            {
                                                currvalue = objclstemplateload.testdata.ToString();
                                            }
                                            else if (objclstemplateload.datasourcetext.ToString().ToLower() == "itemincrement")
                                            {
                                                currvalue = lstritemincr.ToString();
                                            }
                                            else
                                            {
                                                currvalue = property.GetValue(((SageLC.LineItem)objdatasource[i]), null);
                                            }
                                        }
                                        catch (Exception ex)
                                        {
                                            currvalue = string.Empty;
                                            try
                                            {
                                                string lstrvalue = string.Empty;
                                                foreach (SageLC.LineItem itemInfo in objdatasource)
                                                {
                                                    if (itemInfo.CustomItem.ContainsKey(objclstemplateload.datasourcetext.ToString().Trim().ToUpper()))
                                                    {
                                                        itemInfo.CustomItem.TryGetValue(objclstemplateload.datasourcetext.ToString().Trim().ToUpper(), out lstrvalue);
                                                        currvalue = lstrvalue;
                                                    }

                                                    else
                                                    {
                                                        currvalue = string.Empty;
                                                    }
                                                }
                                            }
                                            catch (Exception exe) { currvalue = string.Empty; }
                                           
                                        }

                                        // This salesprice comparison lower-cases datasourcetext
                                        // but does not trim it, unlike the Code 128, GS1 and UPC-A
                                        // checks. A name with surrounding spaces is therefore not
                                        // N2-formatted here.
                                        if (objclstemplateload.datasourcetext.ToLower() == "salesprice" && currvalue != null)
                                        {
                                            if (double.TryParse(currvalue.ToString(), out number))
                                            {
                                                code39.Code = (Convert.ToDouble(currvalue.ToString())).ToString("N2");
                                            }
                                            else
                                            {
                                                code39.Code = currvalue != null ? (currvalue.ToString()) : string.Empty;
                                            }
                                        }
                                        else
                                        {
                                            code39.Code = currvalue != null ? (currvalue.ToString()) : string.Empty;
                                        }
                                    }
                                    code39.StartStopText = false;
                                    // Extended mode lets Code 39 carry lower-case letters and
                                    // other full-ASCII characters by encoding each as a pair of
                                    // Code 39 symbols.
                                    code39.Extended = true;
                                    try
                                    {
                                        if (code39.Code != null && code39.Code != string.Empty)
                                        {
                                            // The symbol is stretched to the converted imgwidth by
                                            // imgheight and rotated like the other barcodes. An
                                            // exception while creating or adding it leaves the
                                            // area blank.
                                            iTextSharp.text.Image img39 = code39.CreateImageWithBarcode(cb, BaseColor.BLACK, BaseColor.BLACK);
                                            img39.ScaleAbsolute((float)imgwidth, (float)imgheight);

                                            img39.SetAbsolutePosition(xposition, yposition);
                                            img39.RotationDegrees = (objclstemplateload.orientation != "") ? Convert.ToSingle(objclstemplateload.orientation) : 0;
                                            cb.AddImage(img39);
                                        }
                                    }
                                    catch (Exception dataex)
                                    {

                                    }

                                }
                            }
                            else
                            {
                                // Any fieldtype other than image, line or barcode is handled as
                                // text. The text block opened here is closed by EndText after all
                                // data items. SetTextMatrix gives a starting point, but each
                                // ShowTextAligned call below passes its own position and angle.
                                cb.BeginText();
                                // Text fields use Helvetica Bold at the field's fontsize. A
                                // fontsize of 0 from a blank template value is passed through
                                // unchanged.
                                cb.SetFontAndSize(FontFactory.GetFont(FontFactory.HELVETICA_BOLD).BaseFont, fontsize);
                                cb.SetTextMatrix(xposition, yposition);
                                // Unlike the barcode branches, drawing happens inside this loop.
                                // With several LineItems, each item's value is drawn at the same
                                // position, one over another. With no LineItems the field draws
                                // nothing.
                                for (int i = 0; i < objdatasource.Count; i++)
                                {
                                    PropertyInfo property = objtype.GetProperty(objclstemplateload.datasourcetext.ToString().Replace(Environment.NewLine, string.Empty).Trim().ToLower());
                                    try
                                    {
                                        if (objclstemplateload.datasourcetext.ToString().ToLower() == "static")
                                        {
                                            currvalue = objclstemplateload.testdata.ToString();
                                        }
                                        else if (objclstemplateload.datasourcetext.ToString().ToLower() == "routingno")
                                        {
                                            currvalue = objclstemplateload.testdata.ToString();
                                        }
                                        else if (objclstemplateload.datasourcetext.ToString().ToLower() == "itemincrement")
                                        {
                                            // Here itemincrement stores the counter as an int. Its
                                            // ToString is used later, so the printed text matches
                                            // the barcode branches: 1, 2, 3 and so on.
                                            currvalue = lstritemincr;
                                        }
                                        else if (objclstemplateload.datasourcetext.ToString().ToLower() == "quantityonhand")
                                        {
                                            // quantityonhand shows itemquantity, the total number
                                            // of labels, so the same number appears on every page
                                            // of the run.
                                            currvalue =Convert.ToInt32(itemquantity); 
                                        }
                                        else
                                        {
                                            // Other names go through reflection and then the
                                            // CustomItem fallback, following the same last-item
                                            // rule as the barcode branches.
                                            currvalue = property.GetValue(((SageLC.LineItem)objdatasource[i]), null);
                                        }
                                    }
                                    catch (Exception ex)
                                    {
                                        currvalue = string.Empty;
                                        try
                                        {
                                            string lstrvalue = string.Empty;
                                            foreach (SageLC.LineItem itemInfo in objdatasource)
                                            {
                                                if (itemInfo.CustomItem.ContainsKey(objclstemplateload.datasourcetext.ToString().Trim().ToUpper()))
                                                {
                                                    itemInfo.CustomItem.TryGetValue(objclstemplateload.datasourcetext.ToString().Trim().ToUpper(), out lstrvalue);
                                                    currvalue = lstrvalue; ;
                                                }

                                                else
                                                {
                                                    currvalue = string.Empty;
                                                }
                                            }
                                        }
                                        catch (Exception exe)
                                        {currvalue=string.Empty;}
                                       
                                    }

                                    // salesprice is checked before word wrap and line breaks. A
                                    // non-null price is drawn on one line at the field's position
                                    // and angle, N2-formatted when it is numeric.
                                    if (objclstemplateload.datasourcetext.ToLower() == "salesprice" && currvalue != null)
                                    {
                                        if (double.TryParse(currvalue.ToString(), out number))
                                        {
                                            cb.ShowTextAligned(PdfContentByte.ALIGN_LEFT, (Convert.ToDouble(currvalue.ToString())).ToString("N2"), xposition, yposition, (objclstemplateload.orientation != "") ? Convert.ToSingle(objclstemplateload.orientation) : 0);
                                        }
                                        else
                                        {
                                            cb.ShowTextAligned(PdfContentByte.ALIGN_LEFT, currvalue.ToString(), xposition, yposition, (objclstemplateload.orientation != "") ? Convert.ToSingle(objclstemplateload.orientation) : 0);
                                        }
                                    }
                                    else
                                    {
                                        // An empty wordwrap or orientation counts as 0, and the
                                        // orientation may be any angle, fractions included.
                                        if (((objclstemplateload.wordwrap != "" ? Convert.ToInt32(objclstemplateload.wordwrap) : 0) > 0 || (objclstemplateload.orientation != "" ? Convert.ToSingle(objclstemplateload.orientation) : 0) > 0) && currvalue != null)
                                        {
                                            if (currvalue != null)
                                            {

                                                // WordWrap receives the text, the wordwrap width and
                                                // the font size, and its result is split into lines
                                                // on CRLF. An orientation above 0 with wordwrap 0
                                                // still routes here and passes 0 as the width. A
                                                // negative orientation does not count.
                                                lstrwrap = WordWrap(currvalue.ToString(), (objclstemplateload.wordwrap != "" ? Convert.ToInt32(objclstemplateload.wordwrap) : 0), fontsize);
                                                string[] lstrsplit = { "\r\n" };
                                                // StringSplitOptions.None keeps empty pieces, so
                                                // every break still occupies a line slot in the
                                                // layout below.
                                                string[] lstrimgsplit = lstrwrap.Split(lstrsplit, StringSplitOptions.None);
                                                // Each angle has its own per-line step: line k,
                                                // counting from 0, is drawn at (x + k·dx, y − k·dy).
                                                // For 30°, dx 5 and dy 8 put the third line at (x +
                                                // 10, y − 16). Any other angle, such as 15, takes
                                                // the steps of 0°.
                                                if ((objclstemplateload.orientation != "" ? Convert.ToSingle(objclstemplateload.orientation) : 0) == 30)
                                                {
                                                    // Offsets restart at 0 for each field, so a field's
                                                    // first line starts exactly at its converted
                                                    // position and never continues from another field's
                                                    // last line.
                                                    newxposition = 0;
                                                    newyposition = 0;
                                                    foreach (string lstrImage in lstrimgsplit)
                                                    {
                                                        // Whitespace-only lines are not drawn, but the
                                                        // offsets still advance, so a blank line leaves a
                                                        // gap of one step.
                                                        if (!string.IsNullOrWhiteSpace(lstrImage))
                                                        {
                                                            cb.ShowTextAligned(PdfContentByte.ALIGN_LEFT, lstrImage, xposition + newxposition, yposition - newyposition, (objclstemplateload.orientation != "") ? Convert.ToSingle(objclstemplateload.orientation) : 0);
                                                        }
                                                        newxposition = newxposition + 5;
                                                        newyposition = newyposition + 8;
                                                    }
                                                }
                                                else if ((objclstemplateload.orientation != "" ? Convert.ToSingle(objclstemplateload.orientation) : 0) == 60)
                                                {
                                                    // For 60°, line k counting from 0 is drawn at (x +
                                                    // 8k, y − 6k), so the third line sits at (x + 16, y
                                                    // − 12).
                                                    newxposition = 0;
                                                    newyposition = 0;
                                                    foreach (string lstrImage in lstrimgsplit)
                                                    {
                                                        if (!string.IsNullOrWhiteSpace(lstrImage))
                                                        {
                                                            cb.ShowTextAligned(PdfContentByte.ALIGN_LEFT, lstrImage, xposition + newxposition, yposition - newyposition, (objclstemplateload.orientation != "") ? Convert.ToSingle(objclstemplateload.orientation) : 0);
                                                        }
                                                        newxposition = newxposition + 8;
                                                        newyposition = newyposition + 6;
                                                    }
                                                }
                                                else if ((objclstemplateload.orientation != "" ? Convert.ToSingle(objclstemplateload.orientation) : 0) == 90)
                                                {
                                                    // At 90°, lines step 9 to the right with y
                                                    // unchanged, so the rotated lines stand side by
                                                    // side.
                                                    newxposition = 0;
                                                    newyposition = 0;
                                                    foreach (string lstrImage in lstrimgsplit)
                                                    {
                                                        if (!string.IsNullOrWhiteSpace(lstrImage))
                                                        {
                                                            cb.ShowTextAligned(PdfContentByte.ALIGN_LEFT, lstrImage, xposition + newxposition, yposition - newyposition, (objclstemplateload.orientation != "") ? Convert.ToSingle(objclstemplateload.orientation) : 0);
                                                        }
                                                        newxposition = newxposition + 9;
                                                        newyposition = newyposition + 0;
                                                    }
                                                }
                                                else if ((objclstemplateload.orientation != "" ? Convert.ToSingle(objclstemplateload.orientation) : 0) == 180)
                                                {
                                                    // At 180°, the lines are reversed and then stepped 9
                                                    // downward: lines A, B, C are drawn as C at y, B at
                                                    // y − 9 and A at y − 18.
                                                    newxposition = 0;
                                                    newyposition = 0;
                                                    Array.Reverse(lstrimgsplit);
                                                    foreach (string lstrImage in lstrimgsplit)
                                                    {
                                                        if (!string.IsNullOrWhiteSpace(lstrImage))
                                                        {
                                                            cb.ShowTextAligned(PdfContentByte.ALIGN_LEFT, lstrImage, xposition + newxposition, yposition - newyposition, (objclstemplateload.orientation != "") ? Convert.ToSingle(objclstemplateload.orientation) : 0);
                                                        }
                                                        newxposition = newxposition + 0;
                                                        newyposition = newyposition + 9;
                                                    }
                                                }
                                                else if ((objclstemplateload.orientation != "" ? Convert.ToSingle(objclstemplateload.orientation) : 0) == 270)
                                                {
                                                    // 270° is the only angle whose lines move left: line
                                                    // k is drawn at x − 10k with y unchanged.
                                                    newxposition = 0;
                                                    newyposition = 0;
                                                    foreach (string lstrImage in lstrimgsplit)
                                                    {
                                                        if (!string.IsNullOrWhiteSpace(lstrImage))
                                                        {
                                                            cb.ShowTextAligned(PdfContentByte.ALIGN_LEFT, lstrImage, xposition - newxposition, yposition - newyposition, (objclstemplateload.orientation != "") ? Convert.ToSingle(objclstemplateload.orientation) : 0);
                                                        }
                                                        newxposition = newxposition + 10;
                                                        newyposition = newyposition + 0;
                                                    }
                                                }
                                                else if ((objclstemplateload.orientation != "" ? Convert.ToSingle(objclstemplateload.orientation) : 0) == 45)
                                                {
                                                    // 45° uses equal steps of 7 in x and in y, so the
                                                    // third line sits at (x + 14, y − 14).
                                                    newxposition = 0;
                                                    newyposition = 0;
                                                    foreach (string lstrImage in lstrimgsplit)
                                                    {
                                                        if (!string.IsNullOrWhiteSpace(lstrImage))
                                                        {
                                                            cb.ShowTextAligned(PdfContentByte.ALIGN_LEFT, lstrImage, xposition + newxposition, yposition - newyposition, (objclstemplateload.orientation != "") ? Convert.ToSingle(objclstemplateload.orientation) : 0);
                                                        }
                                                        newxposition = newxposition + 7;
                                                        newyposition = newyposition + 7;
                                                    }
                                                }
                                                else
                                                {
                                                    newxposition = 0;
                                                    newyposition = 0;
                                                    foreach (string lstrImage in lstrimgsplit)
                                                    {
                                                        if (!string.IsNullOrWhiteSpace(lstrImage))
                                                        {

                                                            cb.ShowTextAligned(PdfContentByte.ALIGN_LEFT, lstrImage, xposition + newxposition, yposition - newyposition, (objclstemplateload.orientation != "") ? Convert.ToSingle(objclstemplateload.orientation) : 0);
                                                        }
                                                        newxposition = newxposition + 0;
                                                        newyposition = newyposition + 12;
                                                    }

                                                }

                                            }
                                        }
                                        else if (!string.IsNullOrWhiteSpace(objclstemplateload.linebreak) || (objclstemplateload.orientation != "" ? Convert.ToSingle(objclstemplateload.orientation) : 0) > 0&&currvalue!=null)
                                        {
                                            // Reached when linebreak is non-blank. Because &&
                                            // binds tighter than ||, the orientation test counts
                                            // only together with a non-null currvalue, and the
                                            // wrap branch above has already taken that case. All
                                            // whitespace is removed first, so AB 12 is passed as
                                            // AB12. A null value becomes an empty string through
                                            // Convert.ToString.
                                            lstrwrap = LineBreakByChar(Regex.Replace(Convert.ToString(currvalue), @"\s", ""), Convert.ToString(objclstemplateload.linebreak), fontsize);
                                            string[] lstrsplit = { "\r\n" };
                                            string[] lstrimgsplit = lstrwrap.Split(lstrsplit, StringSplitOptions.None);
                                            // The lines from LineBreakByChar are laid out with the
                                            // same per-angle steps as wrapped text: 30, 60, 90,
                                            // 180, 270, 45, and the 12-unit default.
                                            if ((objclstemplateload.orientation != "" ? Convert.ToSingle(objclstemplateload.orientation) : 0) == 30)
                                            {
                                                newxposition = 0;
                                                newyposition = 0;
                                                foreach (string lstrImage in lstrimgsplit)
                                                {
                                                    if (!string.IsNullOrWhiteSpace(lstrImage))
                                                    {

                                                        cb.ShowTextAligned(PdfContentByte.ALIGN_LEFT, lstrImage, xposition + newxposition, yposition - newyposition, (objclstemplateload.orientation != "") ? Convert.ToSingle(objclstemplateload.orientation) : 0);
                                                    }
                                                    newxposition = newxposition + 5;
                                                    newyposition = newyposition + 8;
                                                }
                                            }
                                            else if ((objclstemplateload.orientation != "" ? Convert.ToSingle(objclstemplateload.orientation) : 0) == 60)
                                            {
                                                newxposition = 0;
                                                newyposition = 0;
                                                foreach (string lstrImage in lstrimgsplit)
                                                {
                                                    if (!string.IsNullOrWhiteSpace(lstrImage))
                                                    {
                                                        cb.ShowTextAligned(PdfContentByte.ALIGN_LEFT, lstrImage, xposition + newxposition, yposition - newyposition, (objclstemplateload.orientation != "") ? Convert.ToSingle(objclstemplateload.orientation) : 0);
                                                    }
                                                    newxposition = newxposition + 8;
                                                    newyposition = newyposition + 6;
                                                }
                                            }
                                            else if ((objclstemplateload.orientation != "" ? Convert.ToSingle(objclstemplateload.orientation) : 0) == 90)
                                            {
                                                newxposition = 0;
                                                newyposition = 0;
                                                foreach (string lstrImage in lstrimgsplit)
                                                {
                                                    if (!string.IsNullOrWhiteSpace(lstrImage))
                                                    {
                                                        cb.ShowTextAligned(PdfContentByte.ALIGN_LEFT, lstrImage, xposition + newxposition, yposition - newyposition, (objclstemplateload.orientation != "") ? Convert.ToSingle(objclstemplateload.orientation) : 0);
                                                    }
                                                    newxposition = newxposition + 9;
                                                    newyposition = newyposition + 0;
                                                }
                                            }
                                            else if ((objclstemplateload.orientation != "" ? Convert.ToSingle(objclstemplateload.orientation) : 0) == 180)
                                            {
                                                newxposition = 0;
                                                newyposition = 0;
                                                // As in the wrap branch, 180° reverses the line
                                                // order before stepping 9 downward.
                                                Array.Reverse(lstrimgsplit);
                                                foreach (string lstrImage in lstrimgsplit)
                                                {
                                                    if (!string.IsNullOrWhiteSpace(lstrImage))
                                                    {
                                                        cb.ShowTextAligned(PdfContentByte.ALIGN_LEFT, lstrImage, xposition + newxposition, yposition - newyposition, (objclstemplateload.orientation != "") ? Convert.ToSingle(objclstemplateload.orientation) : 0);
                                                    }
                                                    newxposition = newxposition + 0;
                                                    newyposition = newyposition + 9;
                                                }
                                            }
                                            else if ((objclstemplateload.orientation != "" ? Convert.ToSingle(objclstemplateload.orientation) : 0) == 270)
                                            {
                                                newxposition = 0;
                                                newyposition = 0;
                                                foreach (string lstrImage in lstrimgsplit)
                                                {
                                                    if (!string.IsNullOrWhiteSpace(lstrImage))
                                                    {
                                                        cb.ShowTextAligned(PdfContentByte.ALIGN_LEFT, lstrImage, xposition - newxposition, yposition - newyposition, (objclstemplateload.orientation != "") ? Convert.ToSingle(objclstemplateload.orientation) : 0);
                                                    }
                                                    newxposition = newxposition + 10;
                                                    newyposition = newyposition + 0;
                                                }
                                            }
                                            else if ((objclstemplateload.orientation != "" ? Convert.ToSingle(objclstemplateload.orientation) : 0) == 45)
                                            {
                                                newxposition = 0;
                                                newyposition = 0;
                                                foreach (string lstrImage in lstrimgsplit)
                                                {
                                                    if (!string.IsNullOrWhiteSpace(lstrImage))
                                                    {
                                                        cb.ShowTextAligned(PdfContentByte.ALIGN_LEFT, lstrImage, xposition + newxposition, yposition - newyposition, (objclstemplateload.orientation != "") ? Convert.ToSingle(objclstemplateload.orientation) : 0);
                                                    }
                                                    newxposition = newxposition + 7;
                                                    newyposition = newyposition + 7;
                                                }
                                            }
                                            else
                                            {
                                                newxposition = 0;
                                                newyposition = 0;
                                                foreach (string lstrImage in lstrimgsplit)
                                                {
                                                    if (!string.IsNullOrWhiteSpace(lstrImage))
                                                    {

                                                        cb.ShowTextAligned(PdfContentByte.ALIGN_LEFT, lstrImage, xposition + newxposition, yposition - newyposition, (objclstemplateload.orientation != "") ? Convert.ToSingle(objclstemplateload.orientation) : 0);
                                                    }
                                                    newxposition = newxposition + 0;
                                                    newyposition = newyposition + 12;
                                                }

                                            }
                                        }
                                        else if (objclstemplateload.datasourcetext.ToLower() == "lotno")
                                        {
                                            // lotno and qtyonlabel fields show the lstrlotno and
                                            // lstrqtyonlable arguments instead of the looked-up
                                            // value. They are reached only when a field has
                                            // neither wrapping, a linebreak nor a positive angle
                                            // with a value, and the comparison does not trim
                                            // datasourcetext.
                                            cb.ShowTextAligned(PdfContentByte.ALIGN_LEFT, lstrlotno, xposition, yposition, (objclstemplateload.orientation != "") ? Convert.ToSingle(objclstemplateload.orientation) : 0);
                                        }
                                        else if (objclstemplateload.datasourcetext.ToLower() == "qtyonlabel")
                                        {
                                            cb.ShowTextAligned(PdfContentByte.ALIGN_LEFT, lstrqtyonlable, xposition, yposition, (objclstemplateload.orientation != "") ? Convert.ToSingle(objclstemplateload.orientation) : 0);
                                        }
                                        else
                                        {
                                            // Everything else is drawn as a single line at the
                                            // field's position and angle; a null value draws an
                                            // empty string.
                                            cb.ShowTextAligned(PdfContentByte.ALIGN_LEFT, currvalue != null ? currvalue.ToString() : string.Empty, xposition, yposition, (objclstemplateload.orientation != "") ? Convert.ToSingle(objclstemplateload.orientation) : 0);
                                        }
                                    }
                                }

                                // EndText must pair with the BeginText above, so it runs once per
                                // text field after every data item has been drawn.
                                cb.EndText();

                            }
                        }
                        // The counter advances before NewPage, so the next label's itemincrement
                        // fields see the next number.
                        lstritemincr++;
                        document.NewPage();

                    }

                }
                // Closing finishes the PDF structure and releases the file stream. Both have to
                // happen before ConvertPdfToPrintMultipleImageCopies runs below.
                document.Close();
                writer.Close();
                if (objtemplatedetailslist.Count > 0)
                {
                    pageWidth = Convert.ToSingle(templateheaderwidth) * pointmultiplier;
                    pageHeight = Convert.ToSingle(templateheaderheight) * pointmultiplier;
                    // Conversion runs only when the template had fields. The page size is
                    // recomputed from the same header strings and passed together with
                    // Templatename.
                    ConvertPdfToPrintMultipleImageCopies(Templatename, pageWidth, pageHeight);

                }

            }
            catch (System.Exception ex)
            {
                // Any exception not handled inside the drawing code ends up here, whether from
                // deleting files, converting numbers, reading images or writing the PDF. Only its
                // message is kept, and the steps after the failing one do not run.
                errorMessage = ex.Message;
            }
            // An empty string means the PDF was written and the conversion call returned without
            // throwing.
            return errorMessage;
        }
    }

}
