/*
 * Renders a label template for purchase orders into a PDF, then passes that file to
 * ConvertPdfToPrintMultipleImageCopies. The template is drawn once for each counter value from 1
 * to poqty. On each pass every template element is handled in turn and drawn at its converted
 * position: an image or line from a file, a barcode (Code 128, GS1-128, QR, UPC-A or Code 39), or
 * text. Each value comes from the element's test data, the pass counter, a clsPurchaseOrder
 * property read by reflection, or the lobjDataExtension dictionary when that read throws. Earlier
 * PDF and TIFF outputs for the template are deleted first, and failures come back as the returned
 * message rather than an exception.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using iTextSharp.text;
using iTextSharp.text.pdf;



namespace OBLENIA
{
    public partial class clsTemplateLabelXmlwork 
    {
        /// <summary>
        /// Builds the PDF for Templatename and returns an empty string on success, or the message
        /// of the exception that stopped it. templateheaderwidth and templateheaderheight are inch
        /// values parsed with Convert.ToSingle, which uses the current culture. poqty sets how many
        /// times the whole template is drawn. objdatasource is expected to hold clsPurchaseOrder
        /// objects, and lobjDataExtension is looked up with trimmed, upper-cased keys.
        /// </summary>
        public string PrintTemplateForPOIncrementCounter(string Templatename, string templateheaderwidth, string templateheaderheight, string TransType, int poqty, int purchaseorderquantity, List<clsTemplateLabelXmlwork> objtemplatedetailslist, ArrayList objdatasource, Dictionary<string, string> lobjDataExtension)
        {


            // Printwidth and printheight are reassigned from the template header before the page
            // is created, so these starting values never size a page.
            float printwidth = 48;
            float printheight = 48;
            // Dividing an inch value by this factor gives about 96 units per inch. For example, an
            // x position of 1.5 becomes 1.5 / 0.010416 ≈ 144.01.
            float inchesPerPoint = 0.010416f;

            // These per-element values are recomputed at the top of each element loop, so nothing
            // carries over from one element to the next.
            float printXPosition;
            float printYPosition;
            float prrintfontsize;
            // The two nullable sizes are always assigned, with 0 for an empty string, before the
            // barcode code casts them to float.
            float? pimageheight;

            float? pimagewidth;
            float pimagenewwidth;

            // This is the return value. It stays empty unless the outer catch stores an exception
            // message in it.
            string newtext = string.Empty;
            string strCodevalue = string.Empty;
            string strimage = string.Empty;

            // This receives the parsed test data in the UPC-A sales price check; only the success
            // of that parse is used.
            double dbfltFixedValue;
            // This holds the QR code edge length in page units. It is set from the first QR
            // element in the template each time a QR code is drawn.
            int pqrWidth = 0;

            double resizeNumberqrcode = 0;

            // Both spacings are set back to 0 before any wrapped text block uses them, so these
            // starting values never reach the page.
            float lineSpacing = 48;
            float lineSpacing2 = 48;



            // This is the image path that ConvertPdfToPrintMultipleImageCopies is expected to
            // produce for this template. Deleting it below means an old image cannot remain if
            // conversion fails.
            strimage = Application.StartupPath + "\\PdfPrintImagesList\\" + Templatename + "\\" + Templatename + ".Tiff";
            // The PDF is always written under the same name for a given template, so each call
            // replaces the previous output.
            string pdfPath = Application.StartupPath + "\\ZPLPrint\\" + Templatename + ".pdf";

            try
            {

                if (System.IO.File.Exists(pdfPath))
                {
                    // Forcing a collection and running pending finalizers lets any unreferenced
                    // object that still holds the file open release it before Delete, which would
                    // otherwise fail on a locked file.
                    GC.Collect();
                    GC.WaitForPendingFinalizers();
                    System.IO.File.Delete(pdfPath);
                }

                // The previous TIFF for this template is removed with the same collect-then-delete
                // sequence as the PDF.
                if (System.IO.File.Exists(strimage))
                {
                    GC.Collect();
                    GC.WaitForPendingFinalizers();
                    System.IO.File.Delete(strimage);

                }
                Type myType;
                object objvaltype = null;
                // The only purpose of this instance is to supply the type whose properties are
                // looked up by name. Data values are read from the objdatasource items, which are
                // cast to clsPurchaseOrder.
                clsPurchaseOrder objpoorder = new clsPurchaseOrder();
                myType = objpoorder.GetType();



                // The folder must exist before the FileStream below is created, or FileMode.Create
                // would throw.
                if (!System.IO.Directory.Exists(Application.StartupPath + "\\ZPLPrint"))
                {
                    System.IO.Directory.CreateDirectory(Application.StartupPath + "\\ZPLPrint");
                }




                // Page size uses the same 96-per-inch scale, e.g. a 4 by 6 inch template gives a
                // 384 by 576 page.
                printwidth = Convert.ToSingle(templateheaderwidth) * pointmultiplier;
                printheight = Convert.ToSingle(templateheaderheight) * pointmultiplier;
                // Margins are all zero. Because elements are drawn through the direct content with
                // absolute coordinates from the bottom-left corner, the margins would not shift
                // them anyway.
                Document document = new Document(new iTextSharp.text.Rectangle(printwidth, printheight), 0, 0, 0, 0);

                // FileMode.Create truncates any file left at pdfPath. The stream is owned by the
                // writer and closed when the writer closes.
                PdfWriter writer = PdfWriter.GetInstance(document, new FileStream(pdfPath, FileMode.Create));

                // The document must be opened before DirectContent is written to. Every image and
                // text call below goes through cb.
                document.Open();
                PdfContentByte cb = writer.DirectContent;

                // This counter is the value printed for "itemincrement" fields. It runs from 1 to
                // poqty, one rendering of the whole template per value.
                int barcodeIncrement = 1;
                // With an empty template list no page is ever drawn. The document then has no
                // pages when it is closed, which iText rejects, so the method ends in the outer
                // catch.
                if (objtemplatedetailslist.Count > 0)
                {
                    // When poqty is 0 or negative the loop body never runs, which also leaves the
                    // document without pages.
                    while (barcodeIncrement <= poqty)
                    {
                        // Elements are drawn in list order, so a later element covers an earlier
                        // one where they overlap.
                        foreach (clsTemplateLabelXmlwork publicprintcontroldetail in objtemplatedetailslist)
                        {

                            // Positions are template inches turned into page units, measured from
                            // the bottom-left corner. For example, a y position of 0.5 becomes
                            // about 48.
                            printXPosition = (Convert.ToSingle(publicprintcontroldetail.xposition) / inchesPerPoint);
                            printYPosition = (Convert.ToSingle(publicprintcontroldetail.yposition) / inchesPerPoint);

                            // An empty font size gives 0. For Code 128, GS1 and Code 39 this
                            // removes the human-readable text under the bars, while text fields
                            // are set at size 0.
                            prrintfontsize = (publicprintcontroldetail.fontsize != "" ? Convert.ToSingle(publicprintcontroldetail.fontsize) : 0);

                            // Barcode images are stretched to these converted sizes. Image and
                            // line elements instead use the raw imgwidth and imgheight strings.
                            pimageheight = (publicprintcontroldetail.imgheight != "" ? Convert.ToSingle(publicprintcontroldetail.imgheight) / inchesPerPoint : 0);
                            pimagewidth = (publicprintcontroldetail.imgwidth != "" ? Convert.ToSingle(publicprintcontroldetail.imgwidth) / inchesPerPoint : 0);


                            if (publicprintcontroldetail.imgnewwidth != "")
                            {
                                pimagenewwidth = Convert.ToSingle(publicprintcontroldetail.imgnewwidth) / inchesPerPoint;
                            }


                            // Field types are compared trimmed and case-insensitively. Anything
                            // other than image, line or barcode, including an empty type, is drawn
                            // as text.
                            if (publicprintcontroldetail.fieldtype.ToLower().Trim() == "image" || publicprintcontroldetail.fieldtype.ToLower().Trim() == "line")
                            {
                                // A custom resized image takes priority for both images and lines.
                                // File.Exists returns false for a null or empty path, so the
                                // fallbacks below are used then.
                                if (File.Exists(publicprintcontroldetail.resizeimgpath))
                                {
                                    // Convert.ToSingle on an empty or non-numeric imgwidth or
                                    // imgheight throws. There is no catch for this in the element
                                    // loop, so the whole method stops in the outer catch.
                                    Image image = Image.GetInstance(publicprintcontroldetail.resizeimgpath);
                                    // Image sizes use imgwidth and imgheight as given, without the
                                    // inchesPerPoint conversion applied to positions and barcodes. After
                                    // ScaleAbsolute the image is exactly that size, and the aspect
                                    // ratio is not kept.
                                    image.ScaleToFit(Convert.ToSingle(publicprintcontroldetail.imgwidth), Convert.ToSingle(publicprintcontroldetail.imgheight));
                                    image.ScaleAbsolute(Convert.ToSingle(publicprintcontroldetail.imgwidth), Convert.ToSingle(publicprintcontroldetail.imgheight));
                                    // The image is placed by its lower-left corner at the
                                    // converted position.
                                    image.SetAbsolutePosition(printXPosition, printYPosition);
                                    // Orientation is a rotation in degrees, and an empty value
                                    // means no rotation.
                                    image.RotationDegrees = (publicprintcontroldetail.orientation != "" ? Convert.ToSingle(publicprintcontroldetail.orientation) : 0);
                                    cb.AddImage(image);
                                }
                                else if (publicprintcontroldetail.fieldtype.ToLower().Trim() == "line")
                                {
                                    // A line without its own image file is drawn by stretching
                                    // this bar image from the application's Images folder to the
                                    // element's size.
                                    Image image = Image.GetInstance(Application.StartupPath + "\\Images\\bar.jpg");
                                    image.ScaleToFit(Convert.ToSingle(publicprintcontroldetail.imgwidth), Convert.ToSingle(publicprintcontroldetail.imgheight));
                                    image.ScaleAbsolute(Convert.ToSingle(publicprintcontroldetail.imgwidth), Convert.ToSingle(publicprintcontroldetail.imgheight));
                                    image.SetAbsolutePosition(printXPosition, printYPosition);
                                    image.RotationDegrees = (publicprintcontroldetail.orientation != "" ? Convert.ToSingle(publicprintcontroldetail.orientation) : 0);
                                    cb.AddImage(image);
                                }
                                else
                                {
                                    // An image element whose file is missing gets this
                                    // placeholder, so its space on the label is still filled.
                                    Image image = Image.GetInstance(Application.StartupPath + "\\Images\\default.png");
                                    image.ScaleToFit(Convert.ToSingle(publicprintcontroldetail.imgwidth), Convert.ToSingle(publicprintcontroldetail.imgheight));
                                    image.ScaleAbsolute(Convert.ToSingle(publicprintcontroldetail.imgwidth), Convert.ToSingle(publicprintcontroldetail.imgheight));
                                    image.SetAbsolutePosition(printXPosition, printYPosition);
                                    image.RotationDegrees = (publicprintcontroldetail.orientation != "" ? Convert.ToSingle(publicprintcontroldetail.orientation) : 0);
                                    cb.AddImage(image);
                                }
                            }
                            else if (publicprintcontroldetail.fieldtype.ToLower().Trim() == "barcode")
                            {
                                // Barcode types are matched in lower case against the listed
                                // names. Any other type, or one in a different spelling, draws
                                // nothing for this element.
                                if (publicprintcontroldetail.barcodetype.ToString().ToLower() == "code128")
                                {

                                    // A fresh barcode object is made for each element on each
                                    // pass, so no code value carries over between elements or
                                    // pages.
                                    Barcode128 code128 = new Barcode128();
                                    code128.TextAlignment = (Element.ALIGN_CENTER);

                                    // The value is resolved once per data source record, and each
                                    // pass overwrites Code. The last record's value is therefore
                                    // the one encoded, and an empty objdatasource leaves Code
                                    // unset, so nothing is drawn.
                                    for (int ct = 0; ct < objdatasource.Count; ct++)
                                    {
                                        // GetProperty returns null for a name that is not a public
                                        // property of clsPurchaseOrder, such as a data-extension
                                        // key. The GetValue call below then throws, which sends
                                        // the lookup to the catch.
                                        PropertyInfo property = myType.GetProperty(publicprintcontroldetail.datasourcetext.ToString().Replace(Environment.NewLine, string.Empty).Trim());
                                        try
                                        {
                                            // "static" must match exactly apart from case, with no
                                            // surrounding spaces or newlines, because this
                                            // comparison does not trim.
                                            if (publicprintcontroldetail.datasourcetext.ToString().ToLower() == "static")
                                            {
                                                objvaltype = publicprintcontroldetail.testdata.ToString();
                                            }

                                            else if (publicprintcontroldetail.datasourcetext.ToString().ToLower() == "itemincrement")
                                            {
                                                // The page counter becomes the value, so consecutive
                                                // pages encode 1, 2, 3 and so on.
                                                objvaltype = barcodeIncrement.ToString();
                                            }

                                            else
                                            {
                                                objvaltype = property.GetValue(((clsPurchaseOrder)objdatasource[ct]), null);
                                            }
                                        }

                                        catch (System.Exception ex)
                                        {
                                            // Any failure above, including a missing property or a
                                            // cast failure on a record that is not a
                                            // clsPurchaseOrder, falls back to the data-extension
                                            // dictionary. If neither key is found the value is
                                            // empty.
                                            objvaltype = String.Empty;
                                            try
                                            {
                                                String val = String.Empty;
                                                // The display name (datasourcetext) is tried before
                                                // the datasource name. Both are upper-cased and
                                                // trimmed, so dictionary keys must be stored in
                                                // upper case.
                                                if (lobjDataExtension.ContainsKey(publicprintcontroldetail.datasourcetext.Trim().ToUpper()))
                                                {

                                                    lobjDataExtension.TryGetValue(publicprintcontroldetail.datasourcetext.Trim().ToUpper(), out val);
                                                    objvaltype = val;

                                                }
                                                else if (lobjDataExtension.ContainsKey(publicprintcontroldetail.datasource.Trim().ToUpper()))
                                                {
                                                    lobjDataExtension.TryGetValue(publicprintcontroldetail.datasource.Trim().ToUpper(), out val);
                                                    objvaltype = val;


                                                }
                                                else
                                                {
                                                    objvaltype = string.Empty;
                                                }
                                            }
                                            catch (System.Exception ex1)
                                            {
                                                objvaltype = string.Empty;
                                            }
                                        }

                                        // A sales price that parses as a number is written with
                                        // two decimals and group separators for the current
                                        // culture. For example, 1234.5 becomes "1,234.50" under an
                                        // English culture, and the comma and point are then part
                                        // of the encoded data.
                                        if (publicprintcontroldetail.datasourcetext.ToLower().Trim() == "salesprice" && objvaltype != null)
                                        {
                                            double temp;
                                            if (Double.TryParse(objvaltype.ToString(), out temp))
                                            {

                                                code128.Code = Convert.ToDouble(objvaltype.ToString()).ToString("N2");
                                            }
                                            else
                                            {
                                                code128.Code = (objvaltype != null ? objvaltype.ToString() : string.Empty);
                                            }
                                        }
                                        else
                                        {
                                            code128.Code = (objvaltype != null ? objvaltype.ToString() : string.Empty);
                                        }






                                    }

                                    // The readable text omits start and stop characters, while a
                                    // checksum is generated and printed.
                                    code128.StartStopText = false;
                                    code128.ChecksumText = true;
                                    code128.GenerateChecksum = true;
                                    code128.CodeType = Barcode.EAN13;

                                    code128.Extended = true;
                                    try
                                    {
                                        // An empty or null code skips this element entirely, so a
                                        // field with no data leaves its area blank.
                                        if (code128.Code != null && code128.Code != string.Empty)
                                        {


                                            if (prrintfontsize == 0)
                                            {
                                                // A null font makes iText draw the bars only, with
                                                // no text line under them.
                                                code128.Font = null;
                                            }
                                            else
                                            {
                                                // A Helvetica font is created with CP1252 encoding
                                                // and not embedded. Size and Baseline both follow
                                                // the element's font size, so larger text also sits
                                                // further below the bars.
                                                code128.Font = BaseFont.CreateFont(BaseFont.HELVETICA, BaseFont.CP1252, false);
                                                code128.Size = prrintfontsize;
                                                code128.Baseline = prrintfontsize;
                                            }

                                            // Bars and text are both black. The image is built
                                            // against cb, which must be the same content byte the
                                            // image is added to.
                                            iTextSharp.text.Image imagecode128 = code128.CreateImageWithBarcode(cb, BaseColor.BLACK, BaseColor.BLACK);
                                            // The generated symbol is stretched to exactly the
                                            // element's width and height after inchesPerPoint
                                            // conversion, whatever its natural size. An empty
                                            // imgwidth or imgheight gives 0 here.
                                            imagecode128.ScaleAbsolute(((float)pimagewidth), ((float)pimageheight));
                                            // The scaled barcode is placed by its lower-left
                                            // corner at the converted position.
                                            imagecode128.SetAbsolutePosition(printXPosition, printYPosition);
                                            imagecode128.RotationDegrees = (publicprintcontroldetail.orientation != "" ? Convert.ToSingle(publicprintcontroldetail.orientation) : 0);
                                            cb.AddImage(imagecode128);
                                        }
                                        // This continue and the one in the catch both move on to
                                        // the next element. An exception while building one
                                        // barcode therefore drops only that barcode and leaves the
                                        // rest of the label.
                                        continue;
                                    }
                                    catch (System.Exception ex)
                                    {
                                        continue;
                                    }
                                }
                                else if (publicprintcontroldetail.barcodetype.ToString().ToLower() == "gs1")
                                {

                                    Barcode128 gs1128 = new Barcode128();
                                    // CODE128_UCC makes this a GS1-128 barcode, which begins with
                                    // the FNC1 marker.
                                    gs1128.CodeType = Barcode.CODE128_UCC;
                                    gs1128.TextAlignment = (Element.ALIGN_CENTER);

                                    for (int ct = 0; ct < objdatasource.Count; ct++)
                                    {
                                        PropertyInfo property = myType.GetProperty(publicprintcontroldetail.datasourcetext.ToString().Replace(Environment.NewLine, string.Empty).Trim());
                                        try
                                        {
                                            if (publicprintcontroldetail.datasourcetext.ToString().ToLower() == "static")
                                            {
                                                // An empty testdata makes Substring throw here, and
                                                // the catch then falls back to the data-extension
                                                // lookup.
                                                string lastDigit = publicprintcontroldetail.testdata.Substring(publicprintcontroldetail.testdata.Length - 1);
                                                lastDigit.Remove(lastDigit.Length - 1);

                                                // The configured label increment text is appended to
                                                // the static test data before the check digit is
                                                // computed. It does not depend on the page counter,
                                                // so every page encodes the same static value.
                                                string labelIncrement = lobjSageConfiguration.GetLabelConfigSettings("labelincrement");

                                                string incremented = publicprintcontroldetail.testdata.ToString() + labelIncrement;
                                                var reversed = incremented.Reverse().ToArray();
                                                // Digits are weighted 3, 1, 3, ... starting from the
                                                // rightmost digit, and the check digit tops the sum
                                                // up to a multiple of 10. For example, "12345"
                                                // reversed is 5,4,3,2,1, giving 15+4+9+2+3 = 33, so
                                                // the check digit is (10 - 3) % 10 = 7 and the value
                                                // becomes "123457". GetNumericValue returns -1 for a
                                                // non-digit character, which then enters the sum.
                                                int sum = Enumerable.Range(0, reversed.Count()).Sum(m => (int)Char.GetNumericValue(reversed[m]) * ((m % 2 == 0) ? 3 : 1));
                                                int checkDigit = (10 - (sum % 10)) % 10;
                                                objvaltype = incremented + checkDigit;
                                            }

                                            else if (publicprintcontroldetail.datasourcetext.ToString().ToLower() == "itemincrement")
                                            {
                                                // As in the other barcode types, the page counter
                                                // gives each page its own encoded number.
                                                objvaltype = barcodeIncrement.ToString();
                                            }

                                            else
                                            {
                                                // The value is read from the record at the current
                                                // index. Like Code 128, the last record's value is
                                                // the one encoded.
                                                objvaltype = property.GetValue(((clsPurchaseOrder)objdatasource[ct]), null);
                                            }
                                        }

                                        catch (System.Exception ex)
                                        {
                                            objvaltype = String.Empty;
                                            try
                                            {
                                                String val = String.Empty;
                                                if (lobjDataExtension.ContainsKey(publicprintcontroldetail.datasourcetext.Trim().ToUpper()))
                                                {

                                                    lobjDataExtension.TryGetValue(publicprintcontroldetail.datasourcetext.Trim().ToUpper(), out val);
                                                    objvaltype = val;

                                                }
                                                else if (lobjDataExtension.ContainsKey(publicprintcontroldetail.datasource.Trim().ToUpper()))
                                                {
                                                    lobjDataExtension.TryGetValue(publicprintcontroldetail.datasource.Trim().ToUpper(), out val);
                                                    objvaltype = val;


                                                }
                                                else
                                                {
                                                    objvaltype = string.Empty;
                                                }
                                            }
                                            catch (System.Exception ex1)
                                            {
                                                objvaltype = string.Empty;
                                            }
                                        }

                                        // The two-decimal formatting applies to GS1 sales prices
                                        // too, so culture separators become part of the GS1 data.
                                        if (publicprintcontroldetail.datasourcetext.ToLower().Trim() == "salesprice" && objvaltype != null)
                                        {
                                            double temp;
                                            if (Double.TryParse(objvaltype.ToString(), out temp))
                                            {

                                                gs1128.Code = Convert.ToDouble(objvaltype.ToString()).ToString("N2");
                                            }
                                            else
                                            {
                                                gs1128.Code = (objvaltype != null ? objvaltype.ToString() : string.Empty);
                                            }
                                        }
                                        else
                                        {
                                            gs1128.Code = (objvaltype != null ? objvaltype.ToString() : string.Empty);
                                        }





                                    }

                                    // Checksum generation and the checksum in the readable text
                                    // are both enabled.
                                    gs1128.StartStopText = false;
                                    gs1128.ChecksumText = true;
                                    gs1128.GenerateChecksum = true;

                                    gs1128.Extended = true;
                                    try
                                    {
                                        // Nothing is drawn when no value was resolved, so an empty
                                        // GS1 field leaves its area blank.
                                        if (gs1128.Code != null && gs1128.Code != string.Empty)
                                        {


                                            if (prrintfontsize == 0)
                                            {
                                                gs1128.Font = null;
                                            }
                                            else
                                            {
                                                gs1128.Font = BaseFont.CreateFont(BaseFont.HELVETICA, BaseFont.CP1252, false);
                                                gs1128.Size = prrintfontsize;
                                                gs1128.Baseline = prrintfontsize;
                                            }

                                            // The GS1 image is stretched to the element's
                                            // converted width and height, like the Code 128 image.
                                            iTextSharp.text.Image gs1128imagecode128 = gs1128.CreateImageWithBarcode(cb, BaseColor.BLACK, BaseColor.BLACK);
                                            gs1128imagecode128.ScaleAbsolute(((float)pimagewidth), ((float)pimageheight));
                                            gs1128imagecode128.SetAbsolutePosition(printXPosition, printYPosition);
                                            gs1128imagecode128.RotationDegrees = (publicprintcontroldetail.orientation != "" ? Convert.ToSingle(publicprintcontroldetail.orientation) : 0);
                                            cb.AddImage(gs1128imagecode128);
                                        }
                                        continue;
                                    }
                                    catch (System.Exception ex)
                                    {
                                        continue;
                                    }
                                }

                                else if (publicprintcontroldetail.barcodetype.ToString().ToLower() == "qrcode")
                                {
                                    // The builder is not cleared between records. With several
                                    // records in objdatasource, the values of all records are
                                    // joined into one QR payload.
                                    string newStr = string.Empty;
                                    System.Text.StringBuilder builderLB = new System.Text.StringBuilder();
                                    for (int ct = 0; ct < objdatasource.Count; ct++)
                                    {
                                        // Without a delimiter the builder is never filled, newStr
                                        // stays empty and no QR code is drawn.
                                        if (publicprintcontroldetail.delimiter != null)
                                        {
                                            List<string> caseval = new List<string>();
                                            // Only the first character of the delimiter is used.
                                            // It both splits the field list and separates the
                                            // values in the payload. An empty delimiter string
                                            // throws here, which ends the method in the outer
                                            // catch.
                                            char chardelimiter = publicprintcontroldetail.delimiter.ToCharArray()[0];
                                            // QR fields are listed in datasource, not
                                            // datasourcetext. For example, "ponumber|static" with
                                            // delimiter "|" yields two parts, each resolved on its
                                            // own.
                                            caseval = publicprintcontroldetail.datasource.Split(chardelimiter).ToList<string>();
                                            foreach (var str in caseval)
                                            {
                                                // Each part is trimmed and has its newlines removed
                                                // before the property lookup. The keyword checks
                                                // below compare it without trimming.
                                                PropertyInfo property = myType.GetProperty(str.ToString().Replace(Environment.NewLine, string.Empty).Trim());
                                                try
                                                {
                                                    if (str.ToString().ToLower() == "static")
                                                    {
                                                        objvaltype = publicprintcontroldetail.testdata.ToString();
                                                    }

                                                    else if (str.ToString().ToLower() == "timestamp")
                                                    {
                                                        // The local time to the second is encoded, so the
                                                        // same page rendered a second later gives a
                                                        // different payload.
                                                        objvaltype = System.DateTime.Now.ToString("yyMMddHHmmss");
                                                    }

                                                    else if (str.ToString().ToLower() == "itemincrement")
                                                    {
                                                        // The page counter can be one of the joined values,
                                                        // which makes each page's QR payload unique.
                                                        objvaltype = barcodeIncrement.ToString();
                                                    }


                                                    else
                                                    {
                                                        // A part that is not a clsPurchaseOrder property
                                                        // makes GetValue throw, and the catch below resolves
                                                        // it.
                                                        objvaltype = property.GetValue(((clsPurchaseOrder)objdatasource[ct]), null);
                                                    }

                                                    // A property of any type is appended as its text.
                                                    // Null and empty
                                                    // values are left out, so they add no extra
                                                    // delimiter.
                                                    if (!string.IsNullOrEmpty(Convert.ToString(objvaltype)))
                                                    {
                                                        builderLB.Append(objvaltype);
                                                        builderLB.Append(chardelimiter);
                                                    }
                                                }

                                                catch (System.Exception ex)
                                                {
                                                    // The fallback only tries the part's own
                                                    // upper-cased, trimmed name as a dictionary key. A
                                                    // part found nowhere adds nothing, and unlike the
                                                    // other barcode types there is no try with the
                                                    // datasource name.
                                                    try
                                                    {

                                                        String val = String.Empty;
                                                        if (lobjDataExtension.ContainsKey(str.ToString().Trim().ToUpper()))
                                                        {

                                                            lobjDataExtension.TryGetValue(str.ToString().Trim().ToUpper(), out val);
                                                            objvaltype = val;
                                                            if (!string.IsNullOrEmpty(Convert.ToString(objvaltype)))
                                                            {
                                                                builderLB.Append(objvaltype);
                                                                builderLB.Append(chardelimiter);
                                                            }


                                                        }

                                                    }
                                                    catch (System.Exception ex1)
                                                    {
                                                        objvaltype = string.Empty;

                                                    }
                                                }

                                            }




                                            // Drops the trailing delimiter, e.g. "A|B|" becomes
                                            // "A|B". With nothing appended the value is empty and
                                            // no QR code is drawn.
                                            newStr = builderLB.Length > 0 ? builderLB.ToString().Remove(builderLB.Length - 1, 1) : string.Empty;

                                        }


                                    }
                                    try
                                    {
                                        // An empty or whitespace payload draws nothing for this
                                        // element.
                                        if (!string.IsNullOrWhiteSpace(newStr))
                                        {
                                            iTextSharp.text.Image img;
                                            // The QR size comes from the first QR element in the
                                            // whole template, not from the current one, so with
                                            // several QR elements they all get the first one's
                                            // size.
                                            foreach (clsTemplateLabelXmlwork publicprintcontroldetail555 in objtemplatedetailslist)
                                            {
                                                if (publicprintcontroldetail555.barcodetype != null && publicprintcontroldetail555.barcodetype.ToLower().Trim() == "qrcode")
                                                {

                                                    // A quarter inch is added before conversion. For
                                                    // example, an imgwidth of 1 gives 1.25 / 0.010416 ≈
                                                    // 120.01, rounded to 120. A non-numeric imgwidth
                                                    // throws, and the catch below skips drawing this QR
                                                    // code.
                                                    resizeNumberqrcode = Convert.ToDouble(publicprintcontroldetail555.imgwidth) + .25;
                                                    pqrWidth = (int)Math.Round(Convert.ToDecimal(publicprintcontroldetail555.imgwidth != "" ? resizeNumberqrcode / inchesPerPoint : 0));
                                                    break;
                                                }
                                            }
                                            // The same value is passed as width and height, so the
                                            // QR image is square. Null hints leave iText's default
                                            // error correction and encoding.
                                            img = new BarcodeQRCode(newStr, pqrWidth, pqrWidth, null).GetImage();
                                            // Unlike the linear barcodes, the QR image is placed
                                            // at its generated size without ScaleAbsolute.
                                            img.SetAbsolutePosition(printXPosition, printYPosition);
                                            img.RotationDegrees = (publicprintcontroldetail.orientation != "" ? Convert.ToSingle(publicprintcontroldetail.orientation) : 0);
                                            cb.AddImage(img);

                                        }
                                        continue;
                                    }
                                    catch (System.Exception ex)
                                    {
                                        continue;
                                    }
                                }

                                else if (publicprintcontroldetail.barcodetype.ToString().ToLower() == "upc-a")
                                {
                                    // BarcodeEAN with CodeType UPCA below draws a UPC-A symbol.
                                    BarcodeEAN codeEAN = new BarcodeEAN();
                                    codeEAN.TextAlignment = Element.ALIGN_CENTER;
                                    for (int ct = 0; ct < objdatasource.Count; ct++)
                                    {
                                        PropertyInfo property = myType.GetProperty(publicprintcontroldetail.datasourcetext.ToString().Replace(Environment.NewLine, string.Empty).Trim());
                                        try
                                        {
                                            if (publicprintcontroldetail.datasourcetext.ToString().ToLower() == "static")
                                            {
                                                objvaltype = publicprintcontroldetail.testdata.ToString();
                                            }

                                            else if (publicprintcontroldetail.datasourcetext.ToString().ToLower() == "itemincrement")
                                            {
                                                objvaltype = barcodeIncrement.ToString();
                                            }

                                            else
                                            {
                                                objvaltype = property.GetValue(((clsPurchaseOrder)objdatasource[ct]), null);
                                            }
                                        }

                                        catch (System.Exception ex)
                                        {
                                            objvaltype = String.Empty;
                                            try
                                            {
                                                String val = String.Empty;
                                                if (lobjDataExtension.ContainsKey(publicprintcontroldetail.datasourcetext.Trim().ToUpper()))
                                                {

                                                    lobjDataExtension.TryGetValue(publicprintcontroldetail.datasourcetext.Trim().ToUpper(), out val);
                                                    objvaltype = val;

                                                }
                                                else if (lobjDataExtension.ContainsKey(publicprintcontroldetail.datasource.Trim().ToUpper()))
                                                {
                                                    lobjDataExtension.TryGetValue(publicprintcontroldetail.datasource.Trim().ToUpper(), out val);
                                                    objvaltype = val;


                                                }
                                                else
                                                {
                                                    objvaltype = string.Empty;
                                                }
                                            }
                                            catch (System.Exception ex1)
                                            {
                                                objvaltype = string.Empty;
                                            }
                                        }

                                        // Only values that ValidateChecksumDigit accepts are
                                        // assigned. A record whose value fails the check leaves
                                        // Code as it was, so if no record passes, the element is
                                        // not drawn.
                                        if (ValidateChecksumDigit(Convert.ToString(objvaltype)))
                                        {

                                            if (publicprintcontroldetail.datasourcetext.ToLower().Trim() == "salesprice")
                                            {
                                                dbfltFixedValue = 0.0;
                                                if (double.TryParse(publicprintcontroldetail.testdata.Trim(), out dbfltFixedValue))
                                                {
                                                    codeEAN.Code = Convert.ToDouble(objvaltype.ToString()).ToString("N2");
                                                }
                                                else
                                                {
                                                    codeEAN.Code = (objvaltype != null ? objvaltype.ToString() : string.Empty);
                                                }
                                            }
                                            else
                                            {
                                                codeEAN.Code = (objvaltype != null ? objvaltype.ToString() : string.Empty);
                                            }
                                        }



                                    }
                                    codeEAN.StartStopText = false;
                                    codeEAN.CodeType = Barcode.UPCA;

                                    // Code is only assigned earlier when the value passes the
                                    // checksum validation.
                                    codeEAN.Extended = true;
                                    try
                                    {
                                        // Nothing is drawn when no valid value was assigned.
                                        if (codeEAN.Code != null && codeEAN.Code != string.Empty)
                                        {
                                            // UPC-A always gets a font, even when the font size is
                                            // 0, so its text line is never suppressed the way it
                                            // is for the other linear types.
                                            codeEAN.Font = BaseFont.CreateFont(BaseFont.HELVETICA, BaseFont.CP1252, false);
                                            codeEAN.Size = prrintfontsize;
                                            codeEAN.Baseline = prrintfontsize;

                                            // The UPC-A image is stretched to the converted
                                            // element size and placed like the other barcodes.
                                            iTextSharp.text.Image imagecodeEAN = codeEAN.CreateImageWithBarcode(cb, BaseColor.BLACK, BaseColor.BLACK);
                                            imagecodeEAN.ScaleAbsolute(((float)pimagewidth), ((float)pimageheight));
                                            imagecodeEAN.SetAbsolutePosition(printXPosition, printYPosition);
                                            imagecodeEAN.RotationDegrees = (publicprintcontroldetail.orientation != "" ? Convert.ToSingle(publicprintcontroldetail.orientation) : 0);
                                            cb.AddImage(imagecodeEAN);
                                        }
                                        continue;
                                    }
                                    catch (System.Exception ex)
                                    {
                                        continue;
                                    }






                                }
                                else if (publicprintcontroldetail.barcodetype.ToString().ToLower() == "code39")
                                {
                                    // A new Code 39 object is made per element and pass.
                                    Barcode39 code39 = new Barcode39();
                                    code39.TextAlignment = Element.ALIGN_CENTER;

                                    // Value resolution is the same as for Code 128: the last
                                    // record wins, and failures fall back to the data-extension
                                    // dictionary.
                                    for (int ct = 0; ct < objdatasource.Count; ct++)
                                    {
                                        PropertyInfo property = myType.GetProperty(publicprintcontroldetail.datasourcetext.ToString().Replace(Environment.NewLine, string.Empty).Trim());
                                        try
                                        {
                                            if (publicprintcontroldetail.datasourcetext.ToString().ToLower() == "static")
                                            {
                                                objvaltype = publicprintcontroldetail.testdata.ToString();
                                            }

                                            else if (publicprintcontroldetail.datasourcetext.ToString().ToLower() == "itemincrement")
                                            {
                                                objvaltype = barcodeIncrement.ToString();
                                            }

                                            else
                                            {
                                                objvaltype = property.GetValue(((clsPurchaseOrder)objdatasource[ct]), null);
                                            }
                                        }

                                        catch (System.Exception ex)
                                        {
                                            objvaltype = String.Empty;
                                            try
                                            {
                                                String val = String.Empty;
                                                if (lobjDataExtension.ContainsKey(publicprintcontroldetail.datasourcetext.Trim().ToUpper()))
                                                {

                                                    lobjDataExtension.TryGetValue(publicprintcontroldetail.datasourcetext.Trim().ToUpper(), out val);
                                                    objvaltype = val;

                                                }
                                                else if (lobjDataExtension.ContainsKey(publicprintcontroldetail.datasource.Trim().ToUpper()))
                                                {
                                                    lobjDataExtension.TryGetValue(publicprintcontroldetail.datasource.Trim().ToUpper(), out val);
                                                    objvaltype = val;


                                                }
                                                else
                                                {
                                                    objvaltype = string.Empty;
                                                }
                                            }
                                            catch (System.Exception ex1)
                                            {
                                                objvaltype = string.Empty;
                                            }
                                        }

                                        // Here the sales price name is compared without trimming,
                                        // unlike the Code 128 and GS1 branches.
                                        if (publicprintcontroldetail.datasourcetext.ToLower() == "salesprice" && objvaltype != null)
                                        {
                                            double temp;
                                            if (Double.TryParse(objvaltype.ToString(), out temp))
                                            {

                                                code39.Code = Convert.ToDouble(objvaltype.ToString()).ToString("N2");
                                            }
                                            else
                                            {
                                                code39.Code = (objvaltype != null ? objvaltype.ToString() : string.Empty);
                                            }
                                        }
                                        else
                                        {
                                            code39.Code = (objvaltype != null ? objvaltype.ToString() : string.Empty);
                                        }
                                    }
                                    // StartStopText false hides the asterisks around the readable
                                    // text. Extended true encodes the full ASCII range through
                                    // Code 39 character pairs.
                                    code39.StartStopText = false;
                                    code39.Extended = true;

                                    try
                                    {
                                        // An empty code draws nothing. Any exception while
                                        // building the barcode is swallowed by the empty catch, so
                                        // only this element is lost.
                                        if (code39.Code != null && code39.Code != string.Empty)
                                        {
                                            if (prrintfontsize == 0)
                                            {
                                                code39.Font = null;
                                            }
                                            else
                                            {
                                                code39.Font = BaseFont.CreateFont(BaseFont.HELVETICA, BaseFont.CP1252, false);
                                                code39.Size = prrintfontsize;
                                                code39.Baseline = prrintfontsize;
                                            }

                                            // The Code 39 image is stretched to the converted
                                            // element size and rotated like the others.
                                            iTextSharp.text.Image imagecode39 = code39.CreateImageWithBarcode(cb, BaseColor.BLACK, BaseColor.BLACK);
                                            imagecode39.ScaleAbsolute(((float)pimagewidth), ((float)pimageheight));
                                            imagecode39.SetAbsolutePosition(printXPosition, printYPosition);
                                            imagecode39.RotationDegrees = (publicprintcontroldetail.orientation != "" ? Convert.ToSingle(publicprintcontroldetail.orientation) : 0);
                                            cb.AddImage(imagecode39);

                                        }

                                    }
                                    catch (System.Exception ex)
                                    {
                                    }

                                }

                            }
                            //End barcode

                            else
                            {
                                // Text
                                cb.BeginText();
                                // Every text field uses bold Helvetica at the element's font size.
                                // Size and font come only from this call, because each
                                // ShowTextAligned below gives its own position.
                                cb.SetFontAndSize(FontFactory.GetFont(FontFactory.HELVETICA_BOLD).BaseFont, prrintfontsize);
                                // ShowTextAligned sets its own position for each string, so this
                                // text matrix does not decide where the strings land.
                                cb.SetTextMatrix(printXPosition, printYPosition);
                                // Each record's value is drawn at the same position, so with
                                // several records the texts are printed on top of each other.
                                for (int ct = 0; ct < objdatasource.Count; ct++)
                                {
                                    PropertyInfo property = myType.GetProperty(publicprintcontroldetail.datasourcetext.ToString().Replace(Environment.NewLine, string.Empty).Trim());
                                    try
                                    {
                                        if (publicprintcontroldetail.datasourcetext.ToString().ToLower() == "static")
                                        {
                                            objvaltype = publicprintcontroldetail.testdata.ToString();
                                        }

                                        else if (publicprintcontroldetail.datasourcetext.ToString().ToLower() == "itemincrement")
                                        {
                                            // The counter is stored as an int here. It is still
                                            // printed as text through ToString.
                                            objvaltype = barcodeIncrement;
                                        }

                                        else
                                        {
                                            // The property value may be of any type and is printed
                                            // through its ToString. A null property value prints
                                            // as an empty string.
                                            objvaltype = property.GetValue(((clsPurchaseOrder)objdatasource[ct]), null);
                                        }
                                    }

                                    catch (System.Exception ex)
                                    {
                                        objvaltype = String.Empty;
                                        try
                                        {
                                            String val = String.Empty;
                                            if (lobjDataExtension.ContainsKey(publicprintcontroldetail.datasourcetext.Trim().ToUpper()))
                                            {

                                                lobjDataExtension.TryGetValue(publicprintcontroldetail.datasourcetext.Trim().ToUpper(), out val);
                                                objvaltype = val;

                                            }
                                            else if (lobjDataExtension.ContainsKey(publicprintcontroldetail.datasource.Trim().ToUpper()))
                                            {
                                                lobjDataExtension.TryGetValue(publicprintcontroldetail.datasource.Trim().ToUpper(), out val);
                                                objvaltype = val;


                                            }
                                            else
                                            {
                                                objvaltype = string.Empty;
                                            }
                                        }
                                        catch (System.Exception ex1)
                                        {
                                            objvaltype = string.Empty;
                                        }
                                    }

                                    // A numeric sales price is printed with two decimals at the
                                    // element's position and rotation, and is never word-wrapped.
                                    if (publicprintcontroldetail.datasourcetext.ToLower() == "salesprice" && objvaltype != null)
                                    {
                                        double temp;
                                        if (Double.TryParse(objvaltype.ToString(), out temp))
                                        {
                                            cb.ShowTextAligned(Element.ALIGN_LEFT, Convert.ToDouble(objvaltype.ToString()).ToString("N2"), printXPosition, printYPosition, (((string)publicprintcontroldetail.orientation) != "") ? Convert.ToSingle(publicprintcontroldetail.orientation) : 0);
                                        }
                                        else
                                        {
                                            cb.ShowTextAligned(Element.ALIGN_LEFT, objvaltype.ToString(), printXPosition, printYPosition, publicprintcontroldetail.orientation != "" ? Convert.ToSingle(publicprintcontroldetail.orientation) : 0);
                                        }
                                    }
                                    else
                                    {
                                        // An empty or null wordwrap or orientation counts as 0, and
                                        // the orientation may be any angle, fractions included.
                                        if (((publicprintcontroldetail.wordwrap != "" ? Convert.ToInt32(publicprintcontroldetail.wordwrap) : 0)) > 0 || ((publicprintcontroldetail.orientation != "" ? Convert.ToSingle(publicprintcontroldetail.orientation) : 0)) > 0)
                                        {
                                            // A null value skips wrapping and falls through to the
                                            // single-line draw, which prints an empty string.
                                            if (objvaltype != null)
                                            {
                                                // The wrapped text is split on CRLF, so WordWrap's
                                                // line breaks must be "\r\n" for multiple lines to
                                                // appear.
                                                strCodevalue = WordWrap(objvaltype.ToString(), ((publicprintcontroldetail.wordwrap != "" ? Convert.ToInt32(publicprintcontroldetail.wordwrap) : 0)), prrintfontsize);
                                                string[] ss = { "\r\n" };
                                                string[] stringSeparators = strCodevalue.Split(ss, StringSplitOptions.None);
                                                // Each listed angle gets its own step between
                                                // wrapped lines, so that rotated lines stack beside
                                                // each other rather than on top of each other. At 30
                                                // degrees each line moves 5 right and 8 down. For
                                                // example, the third line starts at x+10, y-16.
                                                if ((publicprintcontroldetail.orientation != "" ? Convert.ToSingle(publicprintcontroldetail.orientation) : 0) == 30)
                                                {
                                                    lineSpacing = 0;
                                                    lineSpacing2 = 0;
                                                    foreach (string str in stringSeparators)
                                                    {
                                                        // Blank lines are not drawn but still advance the
                                                        // offsets, so an empty line leaves a gap.
                                                        if (!string.IsNullOrWhiteSpace(str))
                                                        {
                                                            cb.ShowTextAligned(Element.ALIGN_LEFT, str, printXPosition + lineSpacing, printYPosition - lineSpacing2, publicprintcontroldetail.orientation != "" ? Convert.ToSingle(publicprintcontroldetail.orientation) : 0);
                                                        }
                                                        lineSpacing = lineSpacing + 5;
                                                        lineSpacing2 += 8;
                                                    }
                                                }

                                                else if ((publicprintcontroldetail.orientation != "" ? Convert.ToSingle(publicprintcontroldetail.orientation) : 0) == 60)
                                                {
                                                    // At 60 degrees each line moves 8 right and 6 down.
                                                    lineSpacing = 0;
                                                    lineSpacing2 = 0;
                                                    foreach (string str in stringSeparators)
                                                    {
                                                        if (!string.IsNullOrWhiteSpace(str))
                                                        {
                                                            cb.ShowTextAligned(Element.ALIGN_LEFT, str, printXPosition + lineSpacing, printYPosition - lineSpacing2, publicprintcontroldetail.orientation != "" ? Convert.ToSingle(publicprintcontroldetail.orientation) : 0);
                                                        }
                                                        lineSpacing = lineSpacing + 8;
                                                        lineSpacing2 += 6;
                                                    }
                                                }
                                                else if ((publicprintcontroldetail.orientation != "" ? Convert.ToSingle(publicprintcontroldetail.orientation) : 0) == 90)

                                                {
                                                    // At 90 degrees lines step only sideways, 9 to the
                                                    // right each.
                                                    lineSpacing = 0;
                                                    lineSpacing2 = 0;
                                                    foreach (string str in stringSeparators)
                                                    {
                                                        if (!string.IsNullOrWhiteSpace(str))
                                                        {
                                                            cb.ShowTextAligned(Element.ALIGN_LEFT, str, printXPosition + lineSpacing, printYPosition - lineSpacing2, publicprintcontroldetail.orientation != "" ? Convert.ToSingle(publicprintcontroldetail.orientation) : 0);
                                                        }
                                                        lineSpacing = lineSpacing + 9;
                                                        lineSpacing2 += 0;
                                                    }
                                                }
                                                else if ((publicprintcontroldetail.orientation != "" ? Convert.ToSingle(publicprintcontroldetail.orientation) : 0) == 180)

                                                {
                                                    // At 180 degrees lines step only downward, 9 each.
                                                    lineSpacing = 0;
                                                    lineSpacing2 = 0;
                                                    foreach (string str in stringSeparators)
                                                    {
                                                        if (!string.IsNullOrWhiteSpace(str))
                                                        {
                                                            cb.ShowTextAligned(Element.ALIGN_LEFT, str, printXPosition + lineSpacing, printYPosition - lineSpacing2, publicprintcontroldetail.orientation != "" ? Convert.ToSingle(publicprintcontroldetail.orientation) : 0);
                                                        }
                                                        lineSpacing = lineSpacing + 0;
                                                        lineSpacing2 += 9;
                                                    }
                                                }

                                                else if ((publicprintcontroldetail.orientation != "" ? Convert.ToSingle(publicprintcontroldetail.orientation) : 0) == 270)


                                                {
                                                    // At 270 degrees lines step to the left by 10 each.
                                                    // This is the only angle that subtracts from x.
                                                    lineSpacing = 0;
                                                    lineSpacing2 = 0;
                                                    foreach (string str in stringSeparators)
                                                    {
                                                        if (!string.IsNullOrWhiteSpace(str))
                                                        {
                                                            cb.ShowTextAligned(Element.ALIGN_LEFT, str, printXPosition - lineSpacing, printYPosition - lineSpacing2, publicprintcontroldetail.orientation != "" ? Convert.ToSingle(publicprintcontroldetail.orientation) : 0);
                                                        }
                                                        lineSpacing = lineSpacing + 10;
                                                        lineSpacing2 += 0;
                                                    }
                                                }
                                                else if ((publicprintcontroldetail.orientation != "" ? Convert.ToSingle(publicprintcontroldetail.orientation) : 0) == 45)

                                                {
                                                    // At 45 degrees each line moves 7 right and 7 down.
                                                    lineSpacing = 0;
                                                    lineSpacing2 = 0;
                                                    foreach (string str in stringSeparators)
                                                    {
                                                        if (!string.IsNullOrWhiteSpace(str))
                                                        {
                                                            cb.ShowTextAligned(Element.ALIGN_LEFT, str, printXPosition + lineSpacing, printYPosition - lineSpacing2, publicprintcontroldetail.orientation != "" ? Convert.ToSingle(publicprintcontroldetail.orientation) : 0);
                                                        }
                                                        lineSpacing = lineSpacing + 7;
                                                        lineSpacing2 = lineSpacing2 + 7;
                                                    }
                                                }


                                                else
                                                {
                                                    // Any other angle, including 0 with wrapping on or
                                                    // an unlisted angle, stacks lines straight down 12
                                                    // units apart. A negative angle without wrapping
                                                    // never reaches here and is drawn as one line.
                                                    lineSpacing = 0;
                                                    lineSpacing2 = 0;
                                                    foreach (string str in stringSeparators)
                                                    {
                                                        if (!string.IsNullOrWhiteSpace(str))
                                                        {
                                                            cb.ShowTextAligned(Element.ALIGN_LEFT, str, printXPosition + lineSpacing, printYPosition - lineSpacing2, publicprintcontroldetail.orientation != "" ? Convert.ToSingle(publicprintcontroldetail.orientation) : 0);
                                                        }
                                                        lineSpacing = lineSpacing + 0;
                                                        lineSpacing2 = lineSpacing2 + 12;
                                                    }
                                                }
                                                // This continue skips the single-line draw below, so
                                                // wrapped text is not printed a second time.
                                                continue;
                                            }

                                        }
                                        // This is the single-line draw for text that has no
                                        // wrapping and no positive angle, and for a null value. A
                                        // negative orientation is still applied as the rotation.
                                        cb.ShowTextAligned(Element.ALIGN_LEFT, objvaltype != null ? objvaltype.ToString() : string.Empty, printXPosition, printYPosition, publicprintcontroldetail.orientation != "" ? Convert.ToSingle(publicprintcontroldetail.orientation) : 0);
                                    }
                                }

                                // This closes the text block that begins before the font is set.
                                // Every ShowTextAligned call must come between BeginText and
                                // EndText.
                                cb.EndText();
                            }

                        }
                        // The counter advances only after every element has been drawn, so all
                        // elements on one page share the same increment value.
                        barcodeIncrement = barcodeIncrement + 1;

                        // For a single copy no new page is requested. Otherwise a new page follows
                        // each pass, and each counter value gets its own page.
                        if (poqty > 1)
                        {
                            document.NewPage();
                        }
                    }

                }

                // The document is closed before the writer, which completes the PDF and releases
                // the file stream before the conversion step reads the file.
                document.Close();
                writer.Close();
                // Conversion runs only when a template was drawn. The page size is recomputed from
                // the same header values, so it matches the PDF page size.
                if (objtemplatedetailslist.Count > 0)
                {
                    printwidth = Convert.ToSingle(templateheaderwidth) * pointmultiplier;
                    printheight = Convert.ToSingle(templateheaderheight) * pointmultiplier;
                    ConvertPdfToPrintMultipleImageCopies(Templatename, printwidth, printheight);
                }

            }
            catch (System.Exception ex)
            {
                // Any exception that is not caught inside the element handling ends the whole
                // method here. Its message becomes the return value, and the conversion step is
                // skipped.
                newtext = ex.Message;
            }
            // An empty string means the PDF was written and conversion was started. Any other
            // value is an error message.
            return newtext;
        }
    }
}
