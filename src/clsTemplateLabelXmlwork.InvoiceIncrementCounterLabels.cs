/*
 * Produces a multi-copy label sheet in which every copy repeats the same pass over the template
 * elements, and the copy number flows into any element bound to the counter. For each element a
 * value is resolved in a fixed order: keywords first, then a clsInvoice property found by
 * reflection, then the upper-cased keys of the lookup data. The value is drawn by a branch chosen
 * from fieldtype and then from barcodetype. All drawing goes to one PdfContentByte in absolute
 * page units, with images and barcodes placed as images and each text element inside its own text
 * block. Locals such as data, the wrap offsets and the QR size are shared by all elements and
 * copies, so the code assigns or resets them before each use.
 */
using iTextSharp.text;
using System;
using System.Linq;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using iTextSharp.text.pdf;
using System.Text;
using System.Reflection;
using System.Text.RegularExpressions;

namespace OBLENIA
{
    public partial class clsTemplateLabelXmlwork
    {
        /// <summary>
        /// Draws InvoiceQuantity copies of the template into one PDF, one page per copy, and then
        /// converts that PDF into print images. Each element of objtemplatedetailslist is placed at
        /// its own position and angle. Its value comes from the clsInvoice records in
        /// objdatasource, from the fixed testdata, from the copy counter or from lobjDataExtension.
        /// Errors anywhere in the body are caught by the outer catch and are not reported to the
        /// caller.
        /// </summary>
        public string PrintTemplateForInvoiceIncrementCounter(string Templatename, string templateheaderwidth, string templateheaderheight,
string TransType, int InvoiceQuantity, int InvQuantity, List<clsTemplateLabelXmlwork> objtemplatedetailslist, ArrayList objdatasource, Dictionary<string, string> lobjDataExtension)
        {
            // Replaced by the template height before anything reads it, so this starting value of
            // 48 never reaches the page.
            float pageHeight = 48F;
            // Dividing by this value multiplies by about 96.0061 rather than exactly 96, so 2
            // inches become about 192.01.
            float inchesPerPoint = 0.010416F;
            // Position of the current element in page units, recomputed for each element of each
            // copy from xposition and yposition. Every image, barcode and text call for that
            // element uses this same point, including the text branch, where every record and
            // every wrapped line starts from it.
            float textX;
            // The PDF origin is the lower-left corner, so a larger yposition moves the element up
            // the page, not down. Example: yposition "1.5" gives 1.5 / 0.010416 ≈ 144.01 units
            // above the bottom edge.
            float textY;
            // Font size in points, taken as it stands without the inch conversion used for
            // positions, so fontsize "10" draws 10-point text. The same value sizes the text line
            // under the linear barcodes.
            float textFont;
            // Running offsets for wrapped lines. Each angle branch starts both at 0 and adds its
            // fixed step after every line: the width offset moves the next line sideways and the
            // height offset moves it down.
            float wrappedimgheight = 0;
            float wrappedimgwidth = 0;
            // Despite the inch wording, these hold page units after division by inchesPerPoint.
            // Only the linear barcodes read them, as the size passed to ScaleAbsolute. Every
            // assignment below gives a number, so neither is ever null when it is read.
            Nullable<float> ImageHeightinch;
            Nullable<float> ImageWidthinch;
            // The value handed back to the caller: it stays empty unless the outer catch stores an
            // exception message in it.
            string text = string.Empty;
            // Holds the whole output of WordWrap or LineBreakByChar before it is split into
            // separate lines for drawing.
            string wrappedtext = string.Empty;
            double result;
            // The QR width in inches plus the 0.25 inch pad, kept only until it is converted to
            // page units.
            double y = 0;
            // Side length passed to BarcodeQRCode. It is declared outside every loop and
            // recomputed before each QR code is built.
            int pixelsForQRcode1 = 0;

            // Both outputs are named after Templatename, so a later run for the same template
            // replaces the earlier files.
            string tiffPath = System.Windows.Forms.Application.StartupPath + "\\PdfPrintImagesList\\" + Templatename + "\\" + Templatename + ".Tiff";
            // The PDF is written to a ZPLPrint folder under the startup folder, which is created
            // below if missing. The image path is used in this method only to delete an old file.
            string pdfPath = System.Windows.Forms.Application.StartupPath + "\\ZPLPrint\\" + Templatename + ".pdf";

            // Everything from the file cleanup to the image conversion runs inside this try, so a
            // failure at any step stops the rest of the method and returns the exception's message
            // instead of an empty string.
            try
            {
                // GC.Collect and WaitForPendingFinalizers let finalizers release file handles held
                // by objects that are no longer referenced. That makes the delete less likely to
                // fail on a file still open from an earlier run. If the delete fails anyway, the
                // outer catch ends the method with no output.
                if (File.Exists(pdfPath))
                {
                    GC.Collect();
                    GC.WaitForPendingFinalizers();
                    File.Delete(pdfPath);
                }
                // The image file from the last conversion is removed too, so an old image cannot
                // remain when this run produces none.
                if (File.Exists(tiffPath))
                {
                    GC.Collect();
                    GC.WaitForPendingFinalizers();

                    File.Delete(tiffPath);
                }
                // Names in datasourcetext or in a QR part are looked up on the clsInvoice type
                // with GetProperty, which is case-sensitive and finds only public properties. A
                // name that differs only in case therefore resolves nowhere and falls through to
                // the lookup data. The instance is created only to obtain this type.
                Type businessObjectType;
                // Holds the value of the element being drawn. It is shared by every element,
                // record and copy, so each branch assigns it before reading it.
                object data = null;
                clsInvoice clsqb = new clsInvoice();
                businessObjectType = clsqb.GetType();

                // FileMode.Create creates the file but not its folder.
                if (!System.IO.Directory.Exists(System.Windows.Forms.Application.StartupPath + "\\ZPLPrint"))
                {
                    System.IO.Directory.CreateDirectory(System.Windows.Forms.Application.StartupPath + "\\ZPLPrint");
                }

                // The page uses an exact factor of 96, so a template 4 inches wide gives a page
                // 384 units wide, and the PDF takes these as points. The margins are zero, so
                // positions from 90-91 are measured from the page's lower-left corner.
                float pageWidth = Convert.ToSingle(templateheaderwidth) * pointmultiplier;
                pageHeight = Convert.ToSingle(templateheaderheight) * pointmultiplier;
                // A Rectangle built from width and height alone has its lower-left corner at 0,0,
                // so page coordinates run from 0 to pageWidth across and from 0 to pageHeight up.
                Rectangle pg = new Rectangle(pageWidth, pageHeight);
                Document document = new Document(pg, 0.0f, 0.0f, 0, 0); //Width,Height
                // The writer has to be bound to the document before Open so that it receives the
                // content. FileMode.Create also truncates any file that survived the delete above.
                PdfWriter pdfwriter = PdfWriter.GetInstance(document, new FileStream(pdfPath, FileMode.Create));
                // Nothing can be drawn until the document is open; opening it also starts the
                // first page.
                document.Open();

                // DirectContent draws in absolute page coordinates, outside iTextSharp's flowing
                // layout, which is why every element below is placed with an explicit position.
                PdfContentByte cb = pdfwriter.DirectContent;
                var r1 = new Rectangle(document.PageSize);
                r1.Left += document.LeftMargin;
                r1.Right -= document.RightMargin;
                r1.Top -= document.TopMargin;
                r1.Bottom += document.BottomMargin;

                // Copy counter shared by the while loop and by every value lookup inside it.
                int i = 1;

                if (objtemplatedetailslist.Count > 0)
                {
                    // Copies are numbered from 1 to InvoiceQuantity. A quantity of zero or less
                    // draws no copy.
                    while (i <= InvoiceQuantity)
                    {
                        // Elements are drawn in list order onto the same page, so where two
                        // elements overlap, the one later in the list paints over the earlier one.
                        foreach (clsTemplateLabelXmlwork objdetails in objtemplatedetailslist)
                        {
                            // Template positions are in inches. Dividing by inchesPerPoint, which is about
                            // 1/96, gives about 96 units per inch and matches the page built at
                            // 68-69. Example: xposition "0.5" gives 0.5 / 0.010416 ≈ 48.
                            textX = Convert.ToSingle(objdetails.xposition) / inchesPerPoint;
                            textY = Convert.ToSingle(objdetails.yposition) / inchesPerPoint;

                            // An empty fontsize means 0. The Code 128 and Code 39 branches read 0
                            // as "no text line", UPC-A uses it as the text size, and the text
                            // branch passes it to SetFontAndSize as the font size.
                            textFont = objdetails.fontsize != "" ? Convert.ToSingle(objdetails.fontsize) : 0;
                            // Example: imgheight "0.5" gives 0.5 / 0.010416 ≈ 48.00 page units,
                            // the height a linear barcode is stretched to.
                            ImageHeightinch = objdetails.imgheight != "" ? Convert.ToSingle(objdetails.imgheight) / inchesPerPoint : 0;

                            // Example: imgwidth "2" gives 2 / 0.010416 ≈ 192.01 page units, the
                            // width a linear barcode is stretched to.
                            ImageWidthinch = objdetails.imgwidth != "" ? Convert.ToSingle(objdetails.imgwidth) / inchesPerPoint : 0;

                            if (objdetails.imgnewwidth != "")
                            {
                                float imgnewWidth = Convert.ToSingle(objdetails.imgnewwidth) / inchesPerPoint;
                            }

                            // Images and lines are drawn the same way. resizeimgpath is used when
                            // that file exists. Otherwise a line falls back to Images\bar.jpg and
                            // an image to Images\default.png under the startup folder.
                            if (objdetails.fieldtype.ToLower().Trim() == "image" || objdetails.fieldtype.ToLower().Trim() == "line")
                            {
                                // File.Exists returns false for a null or empty path, so an
                                // element with no resizeimgpath goes straight to a fallback image.
                                if (System.IO.File.Exists(objdetails.resizeimgpath))
                                {
                                    // GetInstance reads the file from disk again for each copy, so
                                    // a template printed ten times loads the file ten times.
                                    Image image1 = Image.GetInstance(objdetails.resizeimgpath);
                                    image1.ScaleToFit(Convert.ToSingle(objdetails.imgwidth), Convert.ToSingle(objdetails.imgheight));
                                    // ScaleAbsolute replaces the size set by ScaleToFit, so the
                                    // final size is imgwidth by imgheight as stored, without the
                                    // division by inchesPerPoint used for positions.
                                    image1.ScaleAbsolute(Convert.ToSingle(objdetails.imgwidth), Convert.ToSingle(objdetails.imgheight));
                                    image1.SetAbsolutePosition(textX, textY);
                                    // An empty orientation means no rotation. A value that is not
                                    // a number throws and, with no inner catch here, ends the
                                    // whole sheet.
                                    image1.RotationDegrees = objdetails.orientation != "" ? Convert.ToSingle(objdetails.orientation) : 0;
                                    // The absolute position set above is the image's lower-left
                                    // corner on the page.
                                    cb.AddImage(image1);
                                }
                                else if (objdetails.fieldtype.ToLower().Trim() == "line")
                                {
                                    // bar.jpg must exist under Images in the startup folder. If it
                                    // is missing, GetInstance throws, and with no catch around
                                    // this branch the whole sheet stops.
                                    Image image1 = Image.GetInstance(System.Windows.Forms.Application.StartupPath + "\\Images\\bar.jpg");
                                    image1.ScaleToFit(Convert.ToSingle(objdetails.imgwidth), Convert.ToSingle(objdetails.imgheight));
                                    image1.ScaleAbsolute(Convert.ToSingle(objdetails.imgwidth), Convert.ToSingle(objdetails.imgheight));
                                    image1.SetAbsolutePosition(textX, textY);
                                    image1.RotationDegrees = objdetails.orientation != "" ? Convert.ToSingle(objdetails.orientation) : 0;
                                    cb.AddImage(image1);
                                }
                                else
                                {
                                    // The same rule applies to default.png: a missing file stops
                                    // the sheet rather than skipping only this element.
                                    Image imgproduct = Image.GetInstance(System.Windows.Forms.Application.StartupPath + "\\Images\\default.png");
                                    imgproduct.ScaleToFit(Convert.ToSingle(objdetails.imgwidth), Convert.ToSingle(objdetails.imgheight));
                                    imgproduct.ScaleAbsolute(Convert.ToSingle(objdetails.imgwidth), Convert.ToSingle(objdetails.imgheight));
                                    imgproduct.SetAbsolutePosition(textX, textY);
                                    imgproduct.RotationDegrees = objdetails.orientation != "" ? Convert.ToSingle(objdetails.orientation) : 0;
                                    cb.AddImage(imgproduct);
                                }
                            }
                            else if (objdetails.fieldtype.ToLower().Trim() == "barcode")
                            {
                                // Type names are compared in lower case. A type not listed below
                                // draws nothing.
                                if (objdetails.barcodetype.ToString().ToLower() == "code128")
                                {
                                    // A new encoder is made for each element on each copy, so the
                                    // Code, font and size set for one element never carry over to
                                    // the next.
                                    Barcode128 code128 = new Barcode128();
                                    // Centers the human-readable text under the bars.
                                    code128.TextAlignment = Element.ALIGN_CENTER;

                                    // Code is replaced for each record, so only the last record in
                                    // objdatasource decides the barcode. With no records no value
                                    // is assigned here.
                                    for (int k = 0; k < objdatasource.Count; k++)
                                    {
                                        // GetProperty returns null for a name that is not a
                                        // clsInvoice property, and GetValue on it then throws.
                                        // That sends the value to the lookup data in the catch.
                                        // The keywords below are checked before the property is
                                        // used, so they work without a matching property.
                                        PropertyInfo pInfo = businessObjectType.GetProperty(objdetails.datasourcetext.ToString().Replace(System.Environment.NewLine, string.Empty).Trim());
                                        try
                                        {
                                            // "static" and "routingno" both print the fixed
                                            // testdata. "itemincrement" prints the copy counter i,
                                            // which is 1 on the first copy.
                                            if (objdetails.datasourcetext.ToString().ToLower() == "static")
                                            {
                                                // testdata is used for every record and every copy,
                                                // so a "static" Code 128 barcode is identical across
                                                // the whole sheet.
                                                data = objdetails.testdata.ToString();
                                            }
                                            else if (objdetails.datasourcetext.ToString().ToLower() == "routingno")
                                            {
                                                data = objdetails.testdata.ToString();
                                            }
                                            else if (objdetails.datasourcetext.ToString().ToLower() == "itemincrement")
                                            {
                                                // On copy 4 the barcode encodes "4". Since the last
                                                // record decides Code, this value is the same
                                                // however many records there are.
                                                data = i.ToString();
                                            }
                                            else
                                            {
                                                // A record that is not a clsInvoice fails the cast
                                                // and also ends in the catch.
                                                data = pInfo.GetValue((clsInvoice)objdatasource[k], null);
                                            }
                                        }
                                        catch (Exception)
                                        {
                                            // Cleared first so that, when no lookup key matches,
                                            // the barcode does not reuse a value left by an
                                            // earlier element or copy.
                                            data = string.Empty;
                                            try
                                            {
                                                string extensionvalue = string.Empty;
                                                // Keys are matched in upper case, so
                                                // lobjDataExtension must be keyed in upper case.
                                                // datasourcetext is tried before datasource. When
                                                // neither key exists, data stays empty and the check
                                                // at 211 draws no barcode.
                                                if (lobjDataExtension.ContainsKey(objdetails.datasourcetext.Trim().ToUpper()))
                                                {
                                                    lobjDataExtension.TryGetValue(objdetails.datasourcetext.Trim().ToUpper(), out extensionvalue);
                                                    data = extensionvalue;
                                                }
                                                else if (lobjDataExtension.ContainsKey(objdetails.datasource.Trim().ToUpper()))
                                                {
                                                    lobjDataExtension.TryGetValue(objdetails.datasource.Trim().ToUpper(), out extensionvalue);
                                                    data = extensionvalue;
                                                }
                                            }
                                            catch (Exception)
                                            {
                                                // Reached when lobjDataExtension is null or
                                                // datasource is null, since ContainsKey or Trim then
                                                // throws. The barcode then gets no value from this
                                                // record.
                                                data = string.Empty;
                                            }
                                        }

                                        // The name is trimmed for this test but not for the
                                        // keyword tests above, so " salesprice" still gets price
                                        // formatting, while " static" is not treated as a keyword
                                        // and goes to the property and lookup path instead.
                                        if (objdetails.datasourcetext.ToLower().Trim() == "salesprice" && data != null)
                                        {

                                            // A numeric sales price is drawn with two decimals and
                                            // group separators of the current culture. Example:
                                            // 1234.5 gives "1,234.50" under a US-style culture.
                                            if (double.TryParse(data.ToString(), out result))
                                            {
                                                code128.Code = (Convert.ToDouble(data.ToString()).ToString("N2"));
                                            }
                                            else
                                            {
                                                code128.Code = data != null ? data.ToString() : string.Empty;
                                            }
                                        }
                                        else
                                        {
                                            // Other values use their own ToString, so a number or
                                            // date property is encoded in the current culture's
                                            // default format. A null property value gives an empty
                                            // Code, and no barcode is drawn for it.
                                            code128.Code = data != null ? data.ToString() : string.Empty;
                                        }

                                    }
                                    code128.StartStopText = false;
                                    code128.CodeType = Barcode.EAN13;
                                    code128.ChecksumText = true;
                                    code128.GenerateChecksum = true;
                                    code128.Extended = true;

                                    // Any failure while drawing this barcode is caught here, so
                                    // only this element is missing and the rest of the label is
                                    // still drawn.
                                    try
                                    {
                                        // Empty values are skipped, so CreateImageWithBarcode is
                                        // never called with nothing to encode.
                                        if (code128.Code != null && code128.Code != String.Empty)
                                        {

                                            // A font size of 0 removes the text under the bars.
                                            // Otherwise Helvetica is used at textFont, and a
                                            // Baseline equal to the size puts the text one font
                                            // size below the bars.
                                            if (textFont == 0)
                                            {
                                                code128.Font = null;
                                            }
                                            else
                                            {
                                                // HELVETICA with CP1252 and embedding turned off is
                                                // one of the standard PDF fonts, so no font file has
                                                // to be found on disk.
                                                code128.Font = BaseFont.CreateFont(BaseFont.HELVETICA, BaseFont.CP1252, false);
                                                code128.Size = textFont;
                                                code128.Baseline = textFont;
                                            }
                                            // The barcode is built as a template on cb and wrapped
                                            // in an Image, which lets the lines below scale, place
                                            // and rotate it like any other image.
                                            Image image = code128.CreateImageWithBarcode(cb, iTextSharp.text.BaseColor.BLACK, iTextSharp.text.BaseColor.BLACK);
                                            // Stretches the generated image to the template box,
                                            // so the bar widths follow imgwidth rather than the
                                            // natural module size. An empty imgwidth or imgheight
                                            // gives size 0 here.
                                            image.ScaleAbsolute((float)(ImageWidthinch), (float)ImageHeightinch);
                                            image.SetAbsolutePosition(textX, textY);
                                            // Rotation applies to the stretched image, so at 90
                                            // degrees the imgwidth side runs up the page and the
                                            // imgheight side runs across it.
                                            image.RotationDegrees = objdetails.orientation != "" ? Convert.ToSingle(objdetails.orientation) : 0;

                                            cb.AddImage(image);

                                        }
                                    }
                                    catch (Exception ex)
                                    {

                                    }
                                }
                                else if (objdetails.barcodetype.ToString().ToLower() == "gs1")
                                {
                                    // Same structure as the Code 128 branch: a fresh encoder per
                                    // element and copy, filled from the last record and drawn only
                                    // when its Code is not empty.
                                    Barcode128 gs1 = new Barcode128();
                                    gs1.CodeType = Barcode.CODE128_UCC;
                                    gs1.TextAlignment = Element.ALIGN_CENTER;
                                    // Same lookup order as the Code 128 branch. Only the "static"
                                    // case differs: it builds a new number and check digit from
                                    // testdata.
                                    for (int j = 0; j < objdatasource.Count; j++)
                                    {
                                        PropertyInfo pInfo = businessObjectType.GetProperty(objdetails.datasourcetext.ToString().Replace(System.Environment.NewLine, string.Empty).Trim());
                                        try
                                        {
                                            // Only this GS1 branch gives "static" special
                                            // handling; every other barcode type and the text
                                            // branch print testdata unchanged.
                                            if (objdetails.datasourcetext.ToString().ToLower() == "static")
                                            {
                                                //Extract the last digit
                                                string lastDigit = objdetails.testdata.Substring(objdetails.testdata.Length - 1);

                                                //Remove the last character and append with label increment in properties
                                                string withoutLastDigit = objdetails.testdata.Remove(objdetails.testdata.Length - 1);
                                                // The last character of testdata is dropped and this
                                                // configured value is put in its place before a new
                                                // check digit is worked out. If this step fails, the
                                                // catch below falls back to the lookup data. An
                                                // empty testdata, for example, makes Substring
                                                // throw.
                                                string labelIncrement = lobjSageConfiguration.GetLabelConfigSettings("labelincrement");
                                                // Example: testdata "12345" with a labelincrement of
                                                // "7" gives withoutLastDigit "1234" and incremented
                                                // "12347", the value traced below.
                                                string incremented = withoutLastDigit + labelIncrement;

                                                //Calculate the check digit of new appended number
                                                char[] chars = incremented.ToArray();
                                                // Reversing makes index k count from the rightmost
                                                // digit, so every even k gets weight 3.
                                                Array.Reverse(chars);
                                                // Char.GetNumericValue, used below, returns -1 for a
                                                // character that is not a digit, so such a character
                                                // is not rejected: it adds -3 or -1 to the sum
                                                // depending on its position.
                                                char[] reversed = chars.ToArray();
                                                // Weights run 3, 1, 3, 1 from the rightmost digit of
                                                // incremented, which does not yet hold a check digit.
                                                // Example: incremented "12347" reversed is 7,4,3,2,1,
                                                // so sum = 7*3 + 4 + 3*3 + 2 + 1*3 = 39.
                                                int sum = Enumerable.Range(0, reversed.Count()).Sum(k => (int)Char.GetNumericValue(reversed[k]) * (k % 2 == 0 ? 3 : 1));
                                                // The outer modulo turns a sum that is already a
                                                // multiple of 10 into check digit 0 instead of 10.
                                                // With sum 39, (10 - 9) % 10 = 1, so "12347" becomes
                                                // "123471".
                                                int checkDigit = (10 - (sum % 10)) % 10;

                                                //Append the check digit with newly appended number
                                                data = incremented + checkDigit.ToString();

                                            }
                                            else if (objdetails.datasourcetext.ToString().ToLower() == "routingno")
                                            {
                                                data = objdetails.testdata.ToString();
                                            }
                                            else if (objdetails.datasourcetext.ToString().ToLower() == "itemincrement")
                                            {
                                                data = i.ToString();
                                            }
                                            else
                                            {
                                                data = pInfo.GetValue((clsInvoice)objdatasource[j], null);
                                            }
                                        }
                                        catch (Exception)
                                        {
                                            // Cleared for the same reason as in the Code 128
                                            // branch. This catch is also where a failed "static"
                                            // calculation lands, so its value then comes from the
                                            // lookup data.
                                            data = string.Empty;
                                            try
                                            {
                                                string extensionvalue = string.Empty;
                                                if (lobjDataExtension.ContainsKey(objdetails.datasourcetext.Trim().ToUpper()))
                                                {
                                                    lobjDataExtension.TryGetValue(objdetails.datasourcetext.Trim().ToUpper(), out extensionvalue);
                                                    data = extensionvalue;
                                                }
                                                else if (lobjDataExtension.ContainsKey(objdetails.datasource.Trim().ToUpper()))
                                                {
                                                    lobjDataExtension.TryGetValue(objdetails.datasource.Trim().ToUpper(), out extensionvalue);
                                                    data = extensionvalue;
                                                }
                                            }
                                            catch (Exception)
                                            {
                                                data = string.Empty;
                                            }
                                        }

                                        if (objdetails.datasourcetext.ToLower().Trim() == "salesprice" && data != null)
                                        {

                                            if (double.TryParse(data.ToString(), out result))
                                            {
                                                gs1.Code = (Convert.ToDouble(data.ToString()).ToString("N2"));
                                            }
                                            else
                                            {
                                                gs1.Code = data != null ? data.ToString() : string.Empty;
                                            }
                                        }
                                        else
                                        {
                                            gs1.Code = data != null ? data.ToString() : string.Empty;
                                        }

                                    }
                                    gs1.StartStopText = false;
                                    gs1.ChecksumText = true;
                                    gs1.GenerateChecksum = true;
                                    gs1.Extended = true;

                                    // CodeType CODE128_UCC, set above, gives the GS1 form of Code
                                    // 128. Failures are caught here and drop only this element.
                                    try
                                    {
                                        if (gs1.Code != null && gs1.Code != String.Empty)
                                        {

                                            if (textFont == 0)
                                            {
                                                gs1.Font = null;
                                            }
                                            else
                                            {
                                                gs1.Font = BaseFont.CreateFont(BaseFont.HELVETICA, BaseFont.CP1252, false);
                                                gs1.Size = textFont;
                                                gs1.Baseline = textFont;
                                            }
                                            Image image = gs1.CreateImageWithBarcode(cb, iTextSharp.text.BaseColor.BLACK, iTextSharp.text.BaseColor.BLACK);
                                            // Stretched to the template box in the same way as the
                                            // Code 128 barcode.
                                            image.ScaleAbsolute((float)ImageWidthinch, (float)ImageHeightinch);
                                            image.SetAbsolutePosition(textX, textY);
                                            image.RotationDegrees = objdetails.orientation != "" ? Convert.ToSingle(objdetails.orientation) : 0;

                                            cb.AddImage(image);

                                        }

                                    }
                                    catch (Exception ex)
                                    {

                                    }

                                }
                                else if (objdetails.barcodetype.ToString().ToLower() == "qrcode")
                                {
                                    // Text for this QR code. It stays empty unless at least one
                                    // part gives a value, and an empty value draws nothing.
                                    string value1 = String.Empty;
                                    // Collects every resolved part of every record, each one
                                    // followed by the delimiter character.
                                    StringBuilder sb = new StringBuilder();

                                    // sb is not cleared between records, so with several records
                                    // the QR text holds every record's parts in record order.
                                    for (int j = 0; j < objdatasource.Count; j++)
                                    {
                                        // A QR element is only built when delimiter is set.
                                        // Without it value1 stays empty and nothing is drawn. Only
                                        // the first character of delimiter is used, and an empty
                                        // delimiter throws here, which ends the whole sheet in the
                                        // outer catch.
                                        if (objdetails.delimiter != null)
                                        {
                                            List<string> datasources = new List<string>();
                                            // Example: a delimiter of "|;" uses only '|', so a
                                            // datasource of "A|static" splits into "A" and
                                            // "static".
                                            var delimiterval = objdetails.delimiter.ToCharArray()[0];
                                            // The parts are taken from datasource, not from
                                            // datasourcetext as in the other barcode types.
                                            var Datasourcetext = objdetails.datasource.Split(delimiterval);

                                            datasources = Datasourcetext.ToList();
                                            // Parts are resolved in the order they appear in
                                            // datasource, and that order is kept in the QR text.
                                            for (int p = 0; p < datasources.Count; p++)
                                            {

                                                // Each part is trimmed for the property lookup and
                                                // for the lookup data, but not for the keyword tests
                                                // below. A part written as " static", as from "A|
                                                // static", is therefore not treated as a keyword.
                                                PropertyInfo pInfo = businessObjectType.GetProperty(datasources[p].ToString().Replace(System.Environment.NewLine, string.Empty).Trim());

                                                try
                                                {
                                                    // Both "static" and "routingno" add the element's
                                                    // testdata, so a datasource that names both adds the
                                                    // same text twice.
                                                    if (datasources[p].ToString().ToLower() == "static")
                                                    {
                                                        data = objdetails.testdata.ToString();
                                                    }
                                                    else if (datasources[p].ToString().ToLower() == "routingno")
                                                    {
                                                        data = objdetails.testdata.ToString();
                                                    }
                                                    else if (datasources[p].ToString().ToLower() == "timestamp")
                                                    {
                                                        // Twelve digits from the local clock at draw time:
                                                        // two-digit year, month, day, 24-hour hour, minute
                                                        // and second.
                                                        data = DateTime.Now.ToString("yyMMddHHmmss");
                                                    }
                                                    else if (datasources[p].ToString().ToLower() == "itemincrement")
                                                    {
                                                        // Unlike the text branch, the counter is stored here
                                                        // as a string, so on copy 3 the part adds "3".
                                                        data = i.ToString();
                                                    }
                                                    else
                                                    {
                                                        // A record that is not a clsInvoice, or a part that
                                                        // is not a property name, throws here and is
                                                        // resolved in the catch instead.
                                                        data = pInfo.GetValue((clsInvoice)objdatasource[j], null);
                                                    }

                                                    // A property value of any type is appended as its
                                                    // text. Empty values are
                                                    // skipped so they add no doubled delimiter.
                                                    if (!string.IsNullOrEmpty(Convert.ToString(data)))
                                                    {
                                                        sb.Append(data);
                                                        sb.Append(delimiterval);
                                                    }
                                                }
                                                catch (Exception)
                                                {
                                                    // data is not cleared in this catch. That does no
                                                    // harm, because a value is appended only when a key
                                                    // is found and its value is not empty.
                                                    try
                                                    {
                                                        string extensionvalue = string.Empty;
                                                        // Only the upper-cased part name is looked up here.
                                                        // A part found nowhere adds nothing to the QR text.
                                                        if (lobjDataExtension.ContainsKey(datasources[p].ToString().Trim().ToUpper()))
                                                        {
                                                            lobjDataExtension.TryGetValue(datasources[p].ToString().Trim().ToUpper(), out extensionvalue);
                                                            data = extensionvalue;
                                                            if (!string.IsNullOrEmpty(Convert.ToString(data)))
                                                            {
                                                                sb.Append(data);
                                                                sb.Append(delimiterval);
                                                            }
                                                        }
                                                    }
                                                    catch (Exception)
                                                    {
                                                        // Reached when lobjDataExtension is null. The part
                                                        // is then left out of the QR text.
                                                        data = string.Empty;
                                                    }
                                                }

                                            }
                                            // Drops the delimiter added after the last part.
                                            // Example: parts "A", "" and "B" with '|' leave "A|B|"
                                            // in sb and "A|B" here.
                                            value1 = sb.Length > 0 ? sb.ToString().Remove(sb.Length - 1, 1) : string.Empty;
                                        }
                                    }

                                    try
                                    {
                                        // IsNullOrWhiteSpace also rejects a value made only of
                                        // spaces, so such a value draws nothing.
                                        if (!string.IsNullOrWhiteSpace(value1))
                                        {
                                            // The current element itself passes both tests below,
                                            // so the search always finds a match and always sets
                                            // the size before BarcodeQRCode is built.
                                            foreach (clsTemplateLabelXmlwork objdetails1 in objtemplatedetailslist)
                                            {
                                                if (objdetails1.barcodetype != null)
                                                {
                                                    if (objdetails1.barcodetype.ToLower().Trim() == "qrcode")
                                                    {
                                                        // The size comes from the first element in the whole
                                                        // template whose barcodetype is "qrcode", not always
                                                        // the current one, so every QR code on the label
                                                        // shares it. The width is padded by 0.25 inch.
                                                        // Example: imgwidth "1" gives 1.25 / 0.010416 ≈
                                                        // 120.01, which rounds to 120.
                                                        y = Convert.ToDouble(objdetails1.imgwidth) + 0.25;
                                                        pixelsForQRcode1 = (int)Math.Round(Convert.ToDecimal(objdetails1.imgwidth != "" ? y / inchesPerPoint : 0));
                                                        break;
                                                    }
                                                }
                                            }
                                            // Null hints keep the library's default encoding
                                            // settings. The image is placed at its generated size
                                            // and is not stretched with ScaleAbsolute as the
                                            // linear barcodes are.
                                            BarcodeQRCode qrcode = new BarcodeQRCode(value1, pixelsForQRcode1, pixelsForQRcode1, null);
                                            // GetImage turns the encoded QR matrix into an image
                                            // object that can be placed and rotated like the other
                                            // elements.
                                            Image imgqr = qrcode.GetImage();
                                            imgqr.SetAbsolutePosition(textX, textY);
                                            imgqr.RotationDegrees = objdetails.orientation != "" ? Convert.ToSingle(objdetails.orientation) : 0;

                                            cb.AddImage(imgqr);

                                        }

                                    }
                                    catch (Exception ex)
                                    {

                                    }
                                }
                                else if (objdetails.barcodetype.ToString().ToLower() == "upc-a")
                                {
                                    // Value resolution for UPC-A follows the Code 128 branch. Code
                                    // and then CodeType UPCA are set before the barcode is drawn.
                                    BarcodeEAN codeEanUpc = new BarcodeEAN();
                                    codeEanUpc.TextAlignment = Element.ALIGN_CENTER;
                                    for (int j = 0; j < objdatasource.Count; j++)
                                    {
                                        PropertyInfo pInfo = businessObjectType.GetProperty(objdetails.datasourcetext.ToString().Replace(System.Environment.NewLine, string.Empty).Trim());
                                        try
                                        {
                                            if (objdetails.datasourcetext.ToString().ToLower() == "static")
                                            {
                                                data = objdetails.testdata.ToString();
                                            }
                                            else if (objdetails.datasourcetext.ToString().ToLower() == "routingno")
                                            {
                                                data = objdetails.testdata.ToString();
                                            }
                                            else if (objdetails.datasourcetext.ToString().ToLower() == "itemincrement")
                                            {
                                                data = i.ToString();
                                            }
                                            else
                                            {
                                                data = pInfo.GetValue((clsInvoice)objdatasource[j], null);
                                            }
                                        }
                                        catch (Exception)
                                        {
                                            // Cleared for the same reason as in the Code 128
                                            // branch, so a name found nowhere leaves data empty
                                            // and not holding an earlier element's value.
                                            data = string.Empty;
                                            try
                                            {
                                                string extensionvalue = string.Empty;
                                                if (lobjDataExtension.ContainsKey(objdetails.datasourcetext.Trim().ToUpper()))
                                                {
                                                    lobjDataExtension.TryGetValue(objdetails.datasourcetext.Trim().ToUpper(), out extensionvalue);
                                                    data = extensionvalue;
                                                }
                                                else if (lobjDataExtension.ContainsKey(objdetails.datasource.Trim().ToUpper()))
                                                {
                                                    lobjDataExtension.TryGetValue(objdetails.datasource.Trim().ToUpper(), out extensionvalue);
                                                    data = extensionvalue;
                                                }
                                            }
                                            catch (Exception)
                                            {
                                                data = string.Empty;
                                            }
                                        }
                                        // Only values accepted by ValidateChecksumDigit are
                                        // assigned, and the last accepted record wins. If no
                                        // record is accepted, Code is never set and the check at
                                        // 540 draws nothing.
                                        bool validChecksumDigit = ValidateChecksumDigit(System.Convert.ToString(data));
                                        if (validChecksumDigit == true)
                                        {
                                            // As in the Code 128 and GS1 branches, the name is
                                            // trimmed before the salesprice test.
                                            if (objdetails.datasourcetext.ToLower().Trim() == "salesprice")
                                            {

                                                if (double.TryParse(objdetails.testdata.Trim(), out result))
                                                {
                                                    codeEanUpc.Code = (Convert.ToDouble(data.ToString()).ToString("N2"));
                                                }
                                                else
                                                {
                                                    codeEanUpc.Code = data != null ? data.ToString() : string.Empty;
                                                }
                                            }
                                            else
                                            {
                                                codeEanUpc.Code = data != null ? data.ToString() : string.Empty;
                                            }
                                        }

                                    }
                                    codeEanUpc.StartStopText = false;
                                    codeEanUpc.CodeType = Barcode.UPCA;
                                    codeEanUpc.Extended = true;
                                    // Any failure while building or placing this barcode,
                                    // including one raised by the encoder for the given code, is
                                    // caught below and drops only this element.
                                    try
                                    {
                                        // Unlike the other linear barcodes, the font is always set
                                        // here, so with textFont 0 the text size becomes 0 rather
                                        // than the text being removed.
                                        if (codeEanUpc.Code != null && codeEanUpc.Code != String.Empty)
                                        {
                                            codeEanUpc.Font = BaseFont.CreateFont(BaseFont.HELVETICA, BaseFont.CP1252, false);
                                            codeEanUpc.Size = textFont;
                                            codeEanUpc.Baseline = textFont;
                                            Image image = codeEanUpc.CreateImageWithBarcode(cb, iTextSharp.text.BaseColor.BLACK, iTextSharp.text.BaseColor.BLACK);
                                            // Stretched to the template box like the other linear
                                            // barcodes.
                                            image.ScaleAbsolute((float)ImageWidthinch, (float)ImageHeightinch);
                                            image.SetAbsolutePosition(textX, textY);
                                            image.RotationDegrees = objdetails.orientation != "" ? Convert.ToSingle(objdetails.orientation) : 0;

                                            cb.AddImage(image);
                                        }
                                    }

                                    catch (Exception ex)
                                    {

                                    }

                                }
                                else if (objdetails.barcodetype.ToString().ToLower() == "code39")
                                {
                                    // Same value resolution as the Code 128 branch; the last
                                    // record decides Code.
                                    Barcode39 code39 = new Barcode39();
                                    code39.TextAlignment = Element.ALIGN_CENTER;
                                    for (int j = 0; j < objdatasource.Count; j++)
                                    {
                                        PropertyInfo pInfo = businessObjectType.GetProperty(objdetails.datasourcetext.ToString().Replace(System.Environment.NewLine, string.Empty).Trim());
                                        try
                                        {
                                            if (objdetails.datasourcetext.ToString().ToLower() == "static")
                                            {
                                                data = objdetails.testdata.ToString();
                                            }
                                            else if (objdetails.datasourcetext.ToString().ToLower() == "routingno")
                                            {
                                                data = objdetails.testdata.ToString();
                                            }
                                            else if (objdetails.datasourcetext.ToString().ToLower() == "itemincrement")
                                            {
                                                data = i.ToString();
                                            }
                                            else
                                            {
                                                data = pInfo.GetValue((clsInvoice)objdatasource[j], null);
                                            }
                                        }
                                        catch (Exception)
                                        {
                                            data = string.Empty;
                                            try
                                            {
                                                string extensionvalue = string.Empty;
                                                if (lobjDataExtension.ContainsKey(objdetails.datasourcetext.Trim().ToUpper()))
                                                {
                                                    lobjDataExtension.TryGetValue(objdetails.datasourcetext.Trim().ToUpper(), out extensionvalue);
                                                    data = extensionvalue;
                                                }
                                                else if (lobjDataExtension.ContainsKey(objdetails.datasource.Trim().ToUpper()))
                                                {
                                                    lobjDataExtension.TryGetValue(objdetails.datasource.Trim().ToUpper(), out extensionvalue);
                                                    data = extensionvalue;
                                                }
                                            }
                                            catch (Exception)
                                            {
                                                data = string.Empty;
                                            }
                                        }

                                        // The salesprice test here compares the name without
                                        // trimming it.
                                        if (objdetails.datasourcetext.ToLower() == "salesprice" && data != null)
                                        {
                                            if (double.TryParse(data.ToString(), out result))
                                            {
                                                code39.Code = (Convert.ToDouble(data.ToString()).ToString("N2"));
                                            }
                                            else
                                            {
                                                code39.Code = data != null ? data.ToString() : string.Empty;
                                            }
                                        }
                                        else
                                        {
                                            code39.Code = data != null ? data.ToString() : string.Empty;
                                        }
                                    }
                                    code39.StartStopText = false;
                                    code39.Extended = true;
                                    // Extended lets Code 39 carry full ASCII through character
                                    // pairs, and StartStopText false hides the asterisks in the
                                    // printed text.
                                    try
                                    {
                                        // An empty Code skips drawing entirely, so neither the
                                        // bars nor the text line appear for this element.
                                        if (code39.Code != null && code39.Code != String.Empty)
                                        {
                                            // Same font rule as Code 128: size 0 removes the
                                            // printed text.
                                            if (textFont == 0)
                                            {
                                                code39.Font = null;
                                            }
                                            else
                                            {
                                                code39.Font = BaseFont.CreateFont(BaseFont.HELVETICA, BaseFont.CP1252, false);
                                                code39.Size = textFont;
                                                code39.Baseline = textFont;
                                            }
                                            // Built as a template image, then stretched, placed
                                            // and turned in the same way as the Code 128 barcode.
                                            Image image = code39.CreateImageWithBarcode(cb, iTextSharp.text.BaseColor.BLACK, iTextSharp.text.BaseColor.BLACK);
                                            image.ScaleAbsolute((float)ImageWidthinch, (float)ImageHeightinch);
                                            image.SetAbsolutePosition(textX, textY);
                                            image.RotationDegrees = objdetails.orientation != "" ? Convert.ToSingle(objdetails.orientation) : 0;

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

                                // All text for this element is drawn between here and EndText at
                                // 951. Each ShowTextAligned call sets its own position and angle,
                                // so the matrix set at 661 is only a starting point. The font is
                                // Helvetica Bold at textFont.
                                cb.BeginText();
                                // The BaseFont is taken from a FontFactory font for the standard
                                // Helvetica Bold face, so no font file has to be found on disk.
                                // With textFont 0 the size is zero.
                                cb.SetFontAndSize(FontFactory.GetFont(BaseFont.HELVETICA_BOLD).BaseFont, textFont);
                                cb.SetTextMatrix(textX, textY);

                                // Every record draws at the same textX and textY, so with several
                                // records their texts are printed over one another.
                                for (int j = 0; j < objdatasource.Count; j++)
                                {

                                    // Resolved once per record. A null datasourcetext throws on
                                    // this line, before the try, so it ends the whole sheet
                                    // instead of falling back to the lookup data.
                                    PropertyInfo pInfo = businessObjectType.GetProperty(objdetails.datasourcetext.ToString().Replace(System.Environment.NewLine, string.Empty).Trim());

                                    try
                                    {
                                        if (objdetails.datasourcetext.ToString().ToLower() == "static")
                                        {
                                            data = objdetails.testdata.ToString();
                                        }
                                        else if (objdetails.datasourcetext.ToString().ToLower() == "routingno")
                                        {
                                            data = objdetails.testdata.ToString();
                                        }
                                        else if (objdetails.datasourcetext.ToString().ToLower() == "itemincrement")
                                        {
                                            // data is a boxed int here. The draw calls below use
                                            // ToString, which handles it like a string.
                                            data = i;
                                        }
                                        else if (objdetails.datasourcetext.ToString().ToLower() == "invoicelinequantity")
                                        {
                                            // Prints the total number of copies, the same on every
                                            // copy.
                                            data = Convert.ToInt32(InvoiceQuantity);
                                        }
                                        else
                                        {
                                            data = pInfo.GetValue((clsInvoice)objdatasource[j], null);
                                        }
                                    }
                                    catch (Exception)
                                    {
                                        data = string.Empty;
                                        try
                                        {
                                            string extensionvalue = string.Empty;
                                            if (lobjDataExtension.ContainsKey(objdetails.datasourcetext.Trim().ToUpper()))
                                            {
                                                lobjDataExtension.TryGetValue(objdetails.datasourcetext.Trim().ToUpper(), out extensionvalue);
                                                data = extensionvalue;
                                            }
                                            else if (lobjDataExtension.ContainsKey(objdetails.datasource.Trim().ToUpper()))
                                            {
                                                lobjDataExtension.TryGetValue(objdetails.datasource.Trim().ToUpper(), out extensionvalue);
                                                data = extensionvalue;
                                            }
                                            else
                                            {
                                                // A name found nowhere prints as empty text.
                                                data = string.Empty;
                                            }
                                        }
                                        catch (Exception)
                                        {
                                            // Reached when lobjDataExtension or datasource is
                                            // null. The element then prints empty text.
                                            data = string.Empty;
                                        }
                                    }

                                    // This test compares the name without trimming it, like the
                                    // keyword tests above.
                                    if (objdetails.datasourcetext.ToString().ToLower() == "salesprice" && data != null)
                                    {
                                        // TryParse and the N2 format both follow the current
                                        // culture. Under a culture with comma decimals, "1.234,5"
                                        // parses to 1234.5 and prints as "1.234,50".
                                        if (double.TryParse(data.ToString(), out result))
                                        {
                                            // The sales price is drawn with two decimals in the
                                            // current culture, as in the barcodes.
                                            cb.ShowTextAligned(PdfContentByte.ALIGN_LEFT, Convert.ToDouble(data.ToString()).ToString("N2"), textX, textY, objdetails.orientation != "" ? Convert.ToSingle(objdetails.orientation) : 0);
                                        }
                                        else
                                        {
                                            // A sales price that is not a number is printed
                                            // exactly as found, at one position, without the
                                            // wrapping or line breaking that other fields can get.
                                            cb.ShowTextAligned(PdfContentByte.ALIGN_LEFT, data.ToString(), textX, textY, objdetails.orientation != "" ? Convert.ToSingle(objdetails.orientation) : 0);
                                        }
                                    }
                                    else
                                    {
                                        // WordWrap is chosen whenever wordwrap is positive or the
                                        // orientation is positive, as long as data is not null.
                                        // Rotated text therefore goes this way even without a
                                        // wordwrap width, and it takes this branch before
                                        // linebreak is looked at. Example: orientation "90",
                                        // wordwrap "" and linebreak "5" call WordWrap with width
                                        // 0.
                                        if (((objdetails.wordwrap != "" ? Convert.ToInt32(objdetails.wordwrap) : 0) > 0 || (objdetails.orientation != "" ? Convert.ToSingle(objdetails.orientation) : 0) > 0) && data != null)
                                        {
                                            // WordWrap receives the wordwrap number and textFont.
                                            // When only the orientation led here, the width passed
                                            // is 0.
                                            wrappedtext = WordWrap(data.ToString(), (objdetails.wordwrap != "" ? Convert.ToInt32(objdetails.wordwrap) : 0), textFont);
                                            // WordWrap's result is split on "\r\n", and each line
                                            // is drawn separately with its own offset.
                                            var finalString = wrappedtext.Split(new[] { "\r\n" }, StringSplitOptions.None);

                                            // Each supported angle has a fixed step between lines
                                            // in page units. At 30° each line starts 5 right and 8
                                            // down from the one before: (x, y), (x+5, y-8), (x+10,
                                            // y-16).
                                            if ((objdetails.orientation != "" ? Convert.ToSingle(objdetails.orientation) : 0) == 30)
                                            {
                                                // The offsets are shared with every other element
                                                // and branch, so they are reset here. Otherwise the
                                                // first line would start where the previous
                                                // element's last line ended.
                                                wrappedimgwidth = 0;
                                                wrappedimgheight = 0;
                                                foreach (string wordwrap in finalString)
                                                {
                                                    // Blank lines are not drawn but still move the
                                                    // offset, so gaps between lines are kept.
                                                    if (!string.IsNullOrWhiteSpace(wordwrap))
                                                    {
                                                        cb.ShowTextAligned(PdfContentByte.ALIGN_LEFT, wordwrap, (float)(textX + wrappedimgwidth), (float)(textY - wrappedimgheight), objdetails.orientation != "" ? Convert.ToSingle(objdetails.orientation) : 0);
                                                    }
                                                    wrappedimgwidth = wrappedimgwidth + 5;
                                                    wrappedimgheight = wrappedimgheight + 8;
                                                }
                                            }
                                            else if ((objdetails.orientation != "" ? Convert.ToSingle(objdetails.orientation) : 0) == 60)
                                            {
                                                // At 60° each following line starts 8 right and 6
                                                // down from the one before: (x, y), (x+8, y-6),
                                                // (x+16, y-12).
                                                wrappedimgwidth = 0;
                                                wrappedimgheight = 0;
                                                foreach (string wordwrap in finalString)
                                                {
                                                    if (!string.IsNullOrWhiteSpace(wordwrap))
                                                    {
                                                        cb.ShowTextAligned(PdfContentByte.ALIGN_LEFT, wordwrap, (float)(textX + wrappedimgwidth), (float)(textY - wrappedimgheight), objdetails.orientation != "" ? Convert.ToSingle(objdetails.orientation) : 0);
                                                    }
                                                    wrappedimgwidth = wrappedimgwidth + 8;
                                                    wrappedimgheight = wrappedimgheight + 6;
                                                }
                                            }
                                            else if ((objdetails.orientation != "" ? Convert.ToSingle(objdetails.orientation) : 0) == 90)
                                            {
                                                // At 90° the lines step 9 to the right with no
                                                // vertical change: (x, y), (x+9, y), (x+18, y).
                                                wrappedimgwidth = 0;
                                                wrappedimgheight = 0;
                                                foreach (string wordwrap in finalString)
                                                {
                                                    if (!string.IsNullOrWhiteSpace(wordwrap))
                                                    {
                                                        cb.ShowTextAligned(PdfContentByte.ALIGN_LEFT, wordwrap, (float)(textX + wrappedimgwidth), (float)(textY - wrappedimgheight), objdetails.orientation != "" ? Convert.ToSingle(objdetails.orientation) : 0);
                                                    }
                                                    wrappedimgwidth = wrappedimgwidth + 9;
                                                    wrappedimgheight = wrappedimgheight + 0;
                                                }
                                            }
                                            else if ((objdetails.orientation != "" ? Convert.ToSingle(objdetails.orientation) : 0) == 180)
                                            {
                                                // At 180° each following line is 9 lower while x
                                                // stays the same: (x, y), (x, y-9), (x, y-18).
                                                wrappedimgwidth = 0;
                                                wrappedimgheight = 0;
                                                foreach (string wordwrap in finalString)
                                                {
                                                    if (!string.IsNullOrWhiteSpace(wordwrap))
                                                    {
                                                        cb.ShowTextAligned(PdfContentByte.ALIGN_LEFT, wordwrap, (float)(textX + wrappedimgwidth), (float)(textY - wrappedimgheight), objdetails.orientation != "" ? Convert.ToSingle(objdetails.orientation) : 0);
                                                    }
                                                    wrappedimgwidth = wrappedimgwidth + 0;
                                                    wrappedimgheight = wrappedimgheight + 9;
                                                }
                                            }
                                            else if ((objdetails.orientation != "" ? Convert.ToSingle(objdetails.orientation) : 0) == 270)
                                            {
                                                // At 270° the lines step 10 to the left, because the
                                                // offset is subtracted from textX in this branch:
                                                // (x, y), (x-10, y), (x-20, y).
                                                wrappedimgwidth = 0;
                                                wrappedimgheight = 0;
                                                foreach (string wordwrap in finalString)
                                                {
                                                    if (!string.IsNullOrWhiteSpace(wordwrap))
                                                    {
                                                        cb.ShowTextAligned(PdfContentByte.ALIGN_LEFT, wordwrap, (float)(textX - wrappedimgwidth), (float)(textY - wrappedimgheight), objdetails.orientation != "" ? Convert.ToSingle(objdetails.orientation) : 0);
                                                    }
                                                    wrappedimgwidth = wrappedimgwidth + 10;
                                                    wrappedimgheight = wrappedimgheight + 0;
                                                }
                                            }
                                            else if ((objdetails.orientation != "" ? Convert.ToSingle(objdetails.orientation) : 0) == 45)
                                            {
                                                // At 45° each following line moves 7 right and 7
                                                // down: (x, y), (x+7, y-7), (x+14, y-14).
                                                wrappedimgwidth = 0;
                                                wrappedimgheight = 0;
                                                foreach (string wordwrap in finalString)
                                                {
                                                    if (!string.IsNullOrWhiteSpace(wordwrap))
                                                    {
                                                        cb.ShowTextAligned(PdfContentByte.ALIGN_LEFT, wordwrap, (float)(textX + wrappedimgwidth), (float)(textY - wrappedimgheight), objdetails.orientation != "" ? Convert.ToSingle(objdetails.orientation) : 0);
                                                    }
                                                    wrappedimgwidth = wrappedimgwidth + 7;
                                                    wrappedimgheight = wrappedimgheight + 7;
                                                }
                                            }
                                            else
                                            {
                                                wrappedimgwidth = 0;
                                                wrappedimgheight = 0;
                                                foreach (string wordwrap in finalString)
                                                {
                                                    if (!string.IsNullOrWhiteSpace(wordwrap))
                                                    {
                                                        cb.ShowTextAligned(PdfContentByte.ALIGN_LEFT, wordwrap, (float)(textX + wrappedimgwidth), (float)(textY - wrappedimgheight), objdetails.orientation != "" ? Convert.ToSingle(objdetails.orientation) : 0);
                                                    }
                                                    wrappedimgwidth = wrappedimgwidth + 0;
                                                    wrappedimgheight = wrappedimgheight + 12;
                                                }
                                            }
                                        }
                                        else if (!string.IsNullOrWhiteSpace(objdetails.linebreak) || (objdetails.orientation != "" ? Convert.ToSingle(objdetails.orientation) : 0) > 0 && data != null)
                                        {
                                            // All whitespace is removed before breaking, so "AB
                                            // 12" is broken as "AB12". Convert.ToString turns null
                                            // data into an empty string here.
                                            wrappedtext = LineBreakByChar(Regex.Replace(Convert.ToString(data), @"\s", ""), Convert.ToString(objdetails.linebreak), textFont);
                                            var finalString = wrappedtext.Split(new[] { "\r\n" }, StringSplitOptions.None);
                                            if ((objdetails.orientation != "" ? Convert.ToSingle(objdetails.orientation) : 0) == 30)
                                            {
                                                // Each angle in this branch uses the same steps as
                                                // in the word-wrap branch above. Only the 180° case
                                                // differs, in the order the lines are drawn.
                                                wrappedimgwidth = 0;
                                                wrappedimgheight = 0;
                                                foreach (string wordwrap in finalString)
                                                {
                                                    if (!string.IsNullOrWhiteSpace(wordwrap))
                                                    {
                                                        cb.ShowTextAligned(PdfContentByte.ALIGN_LEFT, wordwrap, (float)(textX + wrappedimgwidth), (float)(textY - wrappedimgheight), objdetails.orientation != "" ? Convert.ToSingle(objdetails.orientation) : 0);
                                                    }
                                                    wrappedimgwidth = wrappedimgwidth + 5;
                                                    wrappedimgheight = wrappedimgheight + 8;
                                                }

                                            }
                                            else if ((objdetails.orientation != "" ? Convert.ToSingle(objdetails.orientation) : 0) == 60)
                                            {
                                                wrappedimgwidth = 0;
                                                wrappedimgheight = 0;
                                                foreach (string wordwrap in finalString)
                                                {
                                                    if (!string.IsNullOrWhiteSpace(wordwrap))
                                                    {
                                                        cb.ShowTextAligned(PdfContentByte.ALIGN_LEFT, wordwrap, (float)(textX + wrappedimgwidth), (float)(textY - wrappedimgheight), objdetails.orientation != "" ? Convert.ToSingle(objdetails.orientation) : 0);
                                                    }
                                                    wrappedimgwidth = wrappedimgwidth + 8;
                                                    wrappedimgheight = wrappedimgheight + 6;
                                                }

                                            }
                                            else if ((objdetails.orientation != "" ? Convert.ToSingle(objdetails.orientation) : 0) == 90)
                                            {
                                                wrappedimgwidth = 0;
                                                wrappedimgheight = 0;
                                                foreach (string wordwrap in finalString)
                                                {
                                                    if (!string.IsNullOrWhiteSpace(wordwrap))
                                                    {
                                                        cb.ShowTextAligned(PdfContentByte.ALIGN_LEFT, wordwrap, (float)(textX + wrappedimgwidth), (float)(textY - wrappedimgheight), objdetails.orientation != "" ? Convert.ToSingle(objdetails.orientation) : 0);
                                                    }
                                                    wrappedimgwidth = wrappedimgwidth + 9;
                                                    wrappedimgheight = wrappedimgheight + 0;
                                                }

                                            }
                                            else if ((objdetails.orientation != "" ? Convert.ToSingle(objdetails.orientation) : 0) == 180)
                                            {
                                                wrappedimgwidth = 0;
                                                wrappedimgheight = 0;
                                                // At 180° the lines are reversed before drawing,
                                                // unlike the word-wrap branch above, so the first
                                                // line ends up lowest.
                                                Array.Reverse(finalString);
                                                foreach (string wordwrap in finalString)
                                                {
                                                    if (!string.IsNullOrWhiteSpace(wordwrap))
                                                    {
                                                        cb.ShowTextAligned(PdfContentByte.ALIGN_LEFT, wordwrap, (float)(textX + wrappedimgwidth), (float)(textY - wrappedimgheight), objdetails.orientation != "" ? Convert.ToSingle(objdetails.orientation) : 0);
                                                    }
                                                    wrappedimgwidth = wrappedimgwidth + 0;
                                                    wrappedimgheight = wrappedimgheight + 9;
                                                }

                                            }
                                            else if ((objdetails.orientation != "" ? Convert.ToSingle(objdetails.orientation) : 0) == 270)
                                            {
                                                wrappedimgwidth = 0;
                                                wrappedimgheight = 0;
                                                foreach (string wordwrap in finalString)
                                                {
                                                    if (!string.IsNullOrWhiteSpace(wordwrap))
                                                    {
                                                        cb.ShowTextAligned(PdfContentByte.ALIGN_LEFT, wordwrap, (float)(textX - wrappedimgwidth), (float)(textY - wrappedimgheight), objdetails.orientation != "" ? Convert.ToSingle(objdetails.orientation) : 0);
                                                    }
                                                    wrappedimgwidth = wrappedimgwidth + 10;
                                                    wrappedimgheight = wrappedimgheight + 0;
                                                }

                                            }
                                            else if ((objdetails.orientation != "" ? Convert.ToSingle(objdetails.orientation) : 0) == 45)
                                            {
                                                wrappedimgwidth = 0;
                                                wrappedimgheight = 0;
                                                foreach (string wordwrap in finalString)
                                                {
                                                    if (!string.IsNullOrWhiteSpace(wordwrap))
                                                    {
                                                        cb.ShowTextAligned(PdfContentByte.ALIGN_LEFT, wordwrap, (float)(textX + wrappedimgwidth), (float)(textY - wrappedimgheight), objdetails.orientation != "" ? Convert.ToSingle(objdetails.orientation) : 0);
                                                    }
                                                    wrappedimgwidth = wrappedimgwidth + 7;
                                                    wrappedimgheight = wrappedimgheight + 7;
                                                }
                                            }
                                            else
                                            {
                                                // Unrotated broken lines stack 12 units apart. A
                                                // value broken into "AB" and "12" draws "AB" at y
                                                // and "12" at y-12.
                                                wrappedimgwidth = 0;
                                                wrappedimgheight = 0;
                                                foreach (string wordwrap in finalString)
                                                {
                                                    if (!string.IsNullOrWhiteSpace(wordwrap))
                                                    {
                                                        cb.ShowTextAligned(PdfContentByte.ALIGN_LEFT, wordwrap, (float)(textX + wrappedimgwidth), (float)(textY - wrappedimgheight), objdetails.orientation != "" ? Convert.ToSingle(objdetails.orientation) : 0);
                                                    }
                                                    wrappedimgwidth = wrappedimgwidth + 0;
                                                    wrappedimgheight = wrappedimgheight + 12;
                                                }
                                            }

                                        }
                                        else
                                        {
                                            // Single-line text at the element's position; null
                                            // data prints nothing.
                                            cb.ShowTextAligned(PdfContentByte.ALIGN_LEFT, data != null ? data.ToString() : string.Empty, textX, textY, objdetails.orientation != "" ? Convert.ToSingle(objdetails.orientation) : 0);
                                        }
                                    }
                                }
                                // Closing the text block here, before the next element, keeps
                                // image and barcode drawing outside BeginText and EndText, since a
                                // PDF text object may not contain images.
                                cb.EndText();
                            }

                        }

                        // When more than one copy is printed, a new page starts after every copy,
                        // so each copy gets its own page. With a single copy the sheet has one
                        // page.
                        if (InvoiceQuantity > 1)
                        {
                            document.NewPage();
                        }
                        // i is also the value printed for "itemincrement", so copy n shows n.
                        i++;
                    }
                }

                // The document must be closed before conversion so that the PDF is complete on
                // disk.
                document.Close();
                pdfwriter.Close();

                // With no template elements no conversion is attempted.
                if (objtemplatedetailslist.Count > 0)
                {
                    pageWidth = Convert.ToSingle(templateheaderwidth) * pointmultiplier;
                    pageHeight = Convert.ToSingle(templateheaderheight) * pointmultiplier;
                    // Sizes are recomputed with the same factor of 96, so the images match the PDF
                    // page size.
                    ConvertPdfToPrintMultipleImageCopies(Templatename, pageWidth, pageHeight);
                }


            }
            catch (Exception ex)
            {
                // Only the message is kept; the exception's type and stack trace are not passed
                // on.
                text = ex.Message;
            }
            // An empty string means that no step threw an exception. Any other value is the
            // message of the exception that stopped the run.
            return text;
        }
    }
}
