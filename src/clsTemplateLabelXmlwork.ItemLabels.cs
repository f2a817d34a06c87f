/*
 * Builds a one-page PDF label from a list of template field definitions and data-source items,
 * then hands the PDF to ConvertPdfToPrintImage for printing. PrintTemplateForItems sizes the page
 * from the template header, then walks each field: images and lines are placed as picture files,
 * barcode fields are encoded as Code 128, GS1-128, QR, UPC-A or Code 39 images, and every other
 * field is written as text. Each field's value is looked up by reflection on LineItem, falls back
 * to the item's CustomItem dictionary, or comes from the field's testdata for the "static" and
 * "routingno" keys. All drawing goes straight onto one PdfContentByte, so fields are placed at
 * absolute positions converted from inches to points. The document must be opened before drawing
 * and closed before conversion, which is why conversion runs last.
 */
namespace OBLENIA
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using System.Reflection;
    using System.Text;
    using System.Text.RegularExpressions;
    using System.Windows.Forms;
    using iTextSharp.text;
    using iTextSharp.text.pdf;
    using SageLC;

    public partial class clsTemplateLabelXmlwork
    {
         /// <summary>
         /// Renders one label for Templatename to StartupPath\ZPLPrint\&lt;Templatename&gt;.pdf and
         /// sends it on for printing on PrinterName. Header width and height are strings and are
         /// multiplied by pointmultiplier to get the page size. Field positions and sizes in
         /// objtemplatedetailslist are read as inches. Items in objdatasource are read as LineItem.
         /// pstrlotno and pstrqtyonlable replace the value of text fields keyed "lotno" and
         /// "qtyonlabel". The returned string is never reassigned, so it is string.Empty on every
         /// path that reaches the end. Exceptions outside the per-field try blocks propagate to the
         /// caller.
         /// </summary>
         public string PrintTemplateForItems(string Templatename, string templateheaderwidth, string templateheaderheight, string TransType, string pstrlotno, string pstrqtyonlable, int IdenticalCopyofLabel, List<clsTemplateLabelXmlwork> objtemplatedetailslist, ArrayList objdatasource, string PrinterName)
        {
            float height = 48f;
            float width = 48f;
            // Divisor that turns template inch values into PDF points. It is close to 1/96, so a
            // value of 0.5 becomes about 48.0.
            float inchesPerPoint = 0.010416f;
            double qrWidth = 0d;
            string path = string.Empty;
            string result = string.Empty;
            string pdfPath = string.Empty;
            string originalString = string.Empty;
            int qrSize = 0;
            float lineOffsetX = 48f;
            float lineOffsetY = 48f;
            // The TIFF path is StartupPath\PdfPrintImagesList\<Templatename>\<Templatename>.Tiff.
            path = Application.StartupPath + @"\PdfPrintImagesList\" + Templatename + @"\" + Templatename + ".Tiff";
            // The PDF is written fresh on each call and later passed to ConvertPdfToPrintImage by
            // template name.
            pdfPath = Application.StartupPath + @"\ZPLPrint\" + Templatename + ".pdf";
            // Deleting both files first means output from an earlier run never stays at these
            // paths if this run fails partway.
            if (File.Exists(pdfPath))
            {
                // Collect followed by WaitForPendingFinalizers runs the finalizers of unreachable
                // objects first. Any such object still holding this file can then release its
                // handle before the delete.
                GC.Collect();
                GC.WaitForPendingFinalizers();
                File.Delete(pdfPath);
            }
            if (File.Exists(path))
            {
                // The same finalizer flush is done before deleting the TIFF.
                GC.Collect();
                GC.WaitForPendingFinalizers();
                File.Delete(path);
            }
            Type type;
            object fieldValue = null;
            // The instance exists only to get the LineItem Type. Every property lookup below is
            // made against that type, so an objdatasource item that is not a LineItem makes
            // GetValue throw, which sends the value lookup into its fallback.
            LineItem item = new LineItem();
            type = item.GetType();
            // The folder must exist before the FileStream below opens the PDF with
            // FileMode.Create. Otherwise opening the file fails.
            if (!Directory.Exists(System.Windows.Forms.Application.StartupPath + "\\ZPLPrint"))
            {
                Directory.CreateDirectory(System.Windows.Forms.Application.StartupPath + "\\ZPLPrint");
            }
            // Page size in points is the header value times pointmultiplier. Convert.ToSingle
            // reads the header strings with the current culture, and a non-numeric header throws
            // before any file is created.
            width = Convert.ToSingle(templateheaderwidth) * pointmultiplier;
            height = Convert.ToSingle(templateheaderheight) * pointmultiplier;
            // All four margins are zero, so field coordinates are measured from the page's
            // lower-left corner, which is the PDF origin.
            Document document = new Document(new Rectangle(width, height), 0f, 0f, 0f, 0f);
            // FileMode.Create creates the file or truncates it. The stream stays open until the
            // document and writer are closed near the end of the method.
            PdfWriter writer = PdfWriter.GetInstance(document, new FileStream(pdfPath, System.IO.FileMode.Create));
            // Open must come before DirectContent is used for drawing. Closing it later is what
            // completes the PDF on disk.
            document.Open();
            // Everything is drawn on this one content layer at absolute positions. No document
            // flow or pagination applies, so fields can overlap and anything placed past the page
            // edge is clipped.
            PdfContentByte directContent = writer.DirectContent;
            Rectangle rectangle = new Rectangle(document.PageSize);
            rectangle.Left += document.LeftMargin;
            rectangle.Right -= document.RightMargin;
            rectangle.Top -= document.TopMargin;
            rectangle.Bottom += document.BottomMargin;
            // With an empty detail list the PDF is closed as a blank page and the conversion step
            // at the end is skipped.
            if (objtemplatedetailslist.Count > 0)
            {
                // Each template detail describes one field. Its fieldtype picks the branch: image
                // or line, barcode, or text for any other value.
                foreach (clsTemplateLabelXmlwork current in objtemplatedetailslist)
                {
                    // Template coordinates are inches. For example, an xposition of "1.5" divided
                    // by 0.010416 is about 144.0 points from the left edge, and y is measured up
                    // from the bottom edge.
                    float x = Convert.ToSingle(current.xposition) / inchesPerPoint;
                    float y = Convert.ToSingle(current.yposition) / inchesPerPoint;
                    // fontsize is taken as given, in points, with no inch conversion.
                    float fontSize = Convert.ToSingle(current.fontsize);
                    // An empty imgheight or imgwidth gives 0. Barcode images scaled with these
                    // values then have no visible size. The values are wrapped in nullable floats,
                    // but both branches always produce a number, so .Value below never fails.
                    float? imageHeight = new float?((current.imgheight != "") ? (Convert.ToSingle(current.imgheight) / inchesPerPoint) : 0f);
                    float? imageWidth = new float?((current.imgwidth != "") ? (Convert.ToSingle(current.imgwidth) / inchesPerPoint) : 0f);
                    if (current.imgnewwidth != "")
                    {
                        Convert.ToSingle(current.imgnewwidth);
                    }
                    // fieldtype is lower-cased and trimmed before comparison, so "Image " and
                    // "LINE" match too.
                    if ((current.fieldtype.ToLower().Trim() == "image") || (current.fieldtype.ToLower().Trim() == "line"))
                    {
                        // A picture that exists at resizeimgpath is used for both image and line
                        // fields. Only when it is missing do the two types pick different stock
                        // files.
                        if (File.Exists(current.resizeimgpath))
                        {
                            // Image.GetInstance loads the file from disk for every field drawn.
                            Image instance = Image.GetInstance(current.resizeimgpath);
                            // ScaleAbsolute replaces whatever ScaleToFit set. Sizes here are used
                            // as stored, not divided by inchesPerPoint as the barcode sizes are.
                            instance.ScaleToFit(Convert.ToSingle(current.imgwidth), Convert.ToSingle(current.imgheight));
                            instance.ScaleAbsolute(Convert.ToSingle(current.imgwidth), Convert.ToSingle(current.imgheight));
                            // The lower-left corner of the image is placed at the converted x and
                            // y. RotationDegrees then turns the image around its own placement.
                            instance.SetAbsolutePosition(x, y);
                            // An empty orientation means no rotation. Any other value is read as
                            // degrees.
                            instance.RotationDegrees = (current.orientation != "") ? Convert.ToSingle(current.orientation) : 0f;
                            directContent.AddImage(instance);
                        }
                        else if (current.fieldtype.ToLower().Trim() == "line")
                        {
                            // A line field without its own picture is drawn by stretching the
                            // stock bar.jpg to the template width and height.
                            Image image = Image.GetInstance(Application.StartupPath + @"\Images\bar.jpg");
                            image.ScaleToFit(Convert.ToSingle(current.imgwidth), Convert.ToSingle(current.imgheight));
                            image.ScaleAbsolute(Convert.ToSingle(current.imgwidth), Convert.ToSingle(current.imgheight));
                            image.SetAbsolutePosition(x, y);
                            image.RotationDegrees = (current.orientation != "") ? Convert.ToSingle(current.orientation) : 0f;
                            directContent.AddImage(image);
                        }
                        else
                        {
                            // An image field whose file is missing is drawn with the stock
                            // default.png, so the field still shows at its place and size.
                            Image image = Image.GetInstance(Application.StartupPath + @"\Images\default.png");
                            image.ScaleToFit(Convert.ToSingle(current.imgwidth), Convert.ToSingle(current.imgheight));
                            image.ScaleAbsolute(Convert.ToSingle(current.imgwidth), Convert.ToSingle(current.imgheight));
                            image.SetAbsolutePosition(x, y);
                            image.RotationDegrees = (current.orientation != "") ? Convert.ToSingle(current.orientation) : 0f;
                            directContent.AddImage(image);
                        }
                    }
                    else if (current.fieldtype.ToLower().Trim() == "barcode")
                    {
                        // The Code 128, GS1 and QR blocks each end in continue, so a field is
                        // handled by at most one of the barcode checks that follow.
                        if (current.barcodetype.ToString().ToLower() == "code128")
                        {
                            // TextAlignment 1 centers the human-readable text under the bars.
                            Barcode128 code = new Barcode128 {
                                TextAlignment = 1
                            };
                            // Code is overwritten on every pass, so with several data-source items
                            // only the last item's value is encoded. With no items the loop never
                            // runs and Code keeps the Barcode128 default.
                            for (int i = 0; i < objdatasource.Count; i++)
                            {
                                // The property name is trimmed and lower-cased. Type.GetProperty
                                // matches names case-sensitively, so only a property declared in
                                // lower case is found. For any other name property is null, and
                                // GetValue then throws, which drops into the catch below.
                                PropertyInfo property = type.GetProperty(current.datasourcetext.ToString().Replace(Environment.NewLine, string.Empty).Trim().ToLower());
                                try
                                {
                                    // "static" and "routingno" both take the template's testdata.
                                    // Note that datasourcetext is not trimmed for these two
                                    // checks, only for the property lookup.
                                    fieldValue = (current.datasourcetext.ToString().ToLower() == "static") ? ((object) current.testdata.ToString()) : ((current.datasourcetext.ToString().ToLower() == "routingno") ? ((object) current.testdata.ToString()) : ((object) property.GetValue(objdatasource[i], null)));
                                }
                                catch (Exception)
                                {
                                    // Fallback for names that are not a LineItem property, or for
                                    // items that cannot be read. The value starts as empty so that
                                    // a failure of the search itself still leaves a defined value.
                                    fieldValue = string.Empty;
                                    try
                                    {
                                        string customValue = string.Empty;
                                        // Every item is cast to LineItem. The dictionary is
                                        // checked under the upper-cased datasourcetext first and
                                        // under the upper-cased datasource second.
                                        foreach (LineItem lineItem in objdatasource)
                                        {
                                            if (lineItem.CustomItem.ContainsKey(current.datasourcetext.ToString().Trim().ToUpper()))
                                            {
                                                lineItem.CustomItem.TryGetValue(current.datasourcetext.ToString().Trim().ToUpper(), out customValue);
                                                fieldValue = customValue;
                                                // Because the loop goes on to later items, a later
                                                // match replaces an earlier one, and a later item
                                                // with neither key clears the value again. Only the
                                                // last item's outcome survives.
                                                continue;
                                            }
                                            if (lineItem.CustomItem.ContainsKey(current.datasource.Trim().ToUpper()))
                                            {
                                                lineItem.CustomItem.TryGetValue(current.datasource.Trim().ToUpper(), out customValue);
                                                fieldValue = customValue;
                                                continue;
                                            }
                                            fieldValue = string.Empty;
                                        }
                                    }
                                    catch (Exception)
                                    {
                                        fieldValue = string.Empty;
                                    }
                                }
                                // Sales prices are shown with two decimals and group separators in
                                // the current culture. For example, "1234.5" becomes "1,234.50"
                                // under a culture that groups with commas. Text that does not
                                // parse is encoded unchanged.
                                if ((current.datasourcetext.ToLower().Trim() == "salesprice") & (fieldValue != null))
                                {
                                    if (double.TryParse(fieldValue.ToString().Trim(), out _))
                                    {
                                        code.Code = Convert.ToDouble(fieldValue.ToString()).ToString("N2");
                                    }
                                    else
                                    {
                                        code.Code = (fieldValue != null) ? fieldValue.ToString() : string.Empty;
                                    }
                                }
                                else
                                {
                                    code.Code = (fieldValue != null) ? fieldValue.ToString() : string.Empty;
                                }
                            }
                            // Settings shared by the Code 128 output: no start/stop text, a
                            // computed checksum, and Extended so characters outside the basic set
                            // can still be encoded.
                            code.StartStopText = false;
                            code.CodeType = 1;
                            code.ChecksumText = true;
                            code.GenerateChecksum = true;
                            code.Extended = true;
                            try
                            {
                                // A field with no value is skipped, so an empty data field leaves
                                // no barcode on the label.
                                if ((code.Code != null) && (code.Code != string.Empty))
                                {
                                    // A font size of 0 draws the bars with no human-readable text
                                    // underneath.
                                    if (fontSize == 0f)
                                    {
                                        code.Font = null;
                                    }
                                    else
                                    {
                                        // Helvetica is one of the standard PDF fonts, so it is not
                                        // embedded. Cp1252 covers Western European characters in
                                        // the readable text.
                                        code.Font = BaseFont.CreateFont("Helvetica", "Cp1252", false);
                                        code.Size = fontSize;
                                        // A positive Baseline places the text that many points
                                        // below the bars, so the gap grows with the font size.
                                        code.Baseline = fontSize;
                                    }
                                    // Bars and text are both drawn in black and turned into an
                                    // image, which is then placed like any other picture.
                                    Image image = code.CreateImageWithBarcode(directContent, BaseColor.BLACK, BaseColor.BLACK);
                                    // The barcode is stretched to the template's width and height
                                    // in points, whatever its natural size.
                                    image.ScaleAbsolute(imageWidth.Value, imageHeight.Value);
                                    image.SetAbsolutePosition(x, y);
                                    image.RotationDegrees = (current.orientation != "") ? Convert.ToSingle(current.orientation) : 0f;
                                    directContent.AddImage(image);
                                }
                                // After drawing, or after skipping an empty value, control moves
                                // to the next field without reaching the other barcode checks.
                                continue;
                            }
                            catch (Exception)
                            {
                                // Any failure while building or drawing the symbol drops this
                                // field silently and rendering continues with the next one.
                                continue;
                            }
                        }
                        // GS1 fields use the same value lookup as Code 128, except for "static",
                        // which gets a freshly computed check digit.
                        if (current.barcodetype.ToString().ToLower() == "gs1")
                        {
                            Barcode128 gs1Code = new Barcode128 {
                                TextAlignment = 1
                            };
                            // CodeType 10 is the library's UCC/EAN-128 mode of Barcode128, which
                            // reads the value with GS1 application identifiers.
                            gs1Code.CodeType = 10;
                            for (int n = 0; n < objdatasource.Count; n++)
                            {
                                PropertyInfo property = type.GetProperty(current.datasourcetext.ToString().Replace(Environment.NewLine, string.Empty).Trim().ToLower());
                                try
                                {
                                    if (current.datasourcetext.ToString().ToLower() == "static")
                                    {
                                        // The last character of testdata, taken to be its old
                                        // check digit, is dropped. An empty testdata makes Remove
                                        // throw, which sends the lookup into the CustomItem
                                        // fallback.
                                        string withoutLastDigit = current.testdata.Remove(current.testdata.Length - 1);
                                        // The configured "labelincrement" text is appended to what
                                        // remains of the number.
                                        string labelIncrement = lobjSageConfiguration.GetLabelConfigSettings("labelincrement");
                                        string incremented = withoutLastDigit + labelIncrement;
                                        char[] reversed = incremented.Reverse().ToArray();
                                        // Mod-10 weighting from the right: the rightmost digit
                                        // times 3, the next times 1, and so on. For example,
                                        // "12347" reversed is "74321", and 7×3 + 4×1 + 3×3 + 2×1 +
                                        // 1×3 = 39.
                                        int sum = Enumerable.Range(0, reversed.Count()).Sum(e => (int) char.GetNumericValue(reversed[e]) * ((e % 2 == 0) ? 3 : 1));
                                        // The check digit brings the sum up to the next multiple
                                        // of ten. A sum of 39 gives (10 − 9) % 10 = 1, and a sum
                                        // of 40 gives 0 rather than 10.
                                        int checkDigit = (10 - sum % 10) % 10;
                                        // Continuing the example, the encoded value is "123471".
                                        fieldValue = incremented + checkDigit.ToString();
                                    }
                                    else if (current.datasourcetext.ToString().ToLower() == "routingno")
                                    {
                                        fieldValue = current.testdata.ToString();
                                    }
                                    else
                                    {
                                        // Only names that are neither "static" nor "routingno" are
                                        // read from the item's property.
                                        fieldValue = property.GetValue(objdatasource[n], null);
                                    }
                                }
                                catch (Exception)
                                {
                                    fieldValue = string.Empty;
                                    try
                                    {
                                        string customValue = string.Empty;
                                        // The same CustomItem fallback as for Code 128: the last
                                        // item decides the value.
                                        foreach (LineItem lineItem in objdatasource)
                                        {
                                            if (lineItem.CustomItem.ContainsKey(current.datasourcetext.ToString().Trim().ToUpper()))
                                            {
                                                lineItem.CustomItem.TryGetValue(current.datasourcetext.ToString().Trim().ToUpper(), out customValue);
                                                fieldValue = customValue;
                                                continue;
                                            }
                                            if (lineItem.CustomItem.ContainsKey(current.datasource.Trim().ToUpper()))
                                            {
                                                lineItem.CustomItem.TryGetValue(current.datasource.Trim().ToUpper(), out customValue);
                                                fieldValue = customValue;
                                                continue;
                                            }
                                            fieldValue = string.Empty;
                                        }
                                    }
                                    catch (Exception)
                                    {
                                        fieldValue = string.Empty;
                                    }
                                }
                                // Same two-decimal formatting of sales prices as above. This is
                                // applied to the text that goes into the GS1 symbol.
                                if ((current.datasourcetext.ToLower().Trim() == "salesprice") & (fieldValue != null))
                                {
                                    if (double.TryParse(fieldValue.ToString().Trim(), out _))
                                    {
                                        gs1Code.Code = Convert.ToDouble(fieldValue.ToString()).ToString("N2");
                                    }
                                    else
                                    {
                                        gs1Code.Code = (fieldValue != null) ? fieldValue.ToString() : string.Empty;
                                    }
                                }
                                else
                                {
                                    gs1Code.Code = (fieldValue != null) ? fieldValue.ToString() : string.Empty;
                                }
                            }
                            // CodeType is not set here, so the UCC mode chosen at creation stays
                            // in effect.
                            gs1Code.StartStopText = false;
                            gs1Code.ChecksumText = true;
                            gs1Code.GenerateChecksum = true;
                            gs1Code.Extended = true;
                            try
                            {
                                // Empty values are skipped, and drawing errors are swallowed by
                                // the catch below, as for Code 128.
                                if ((gs1Code.Code != null) && (gs1Code.Code != string.Empty))
                                {
                                    if (fontSize == 0f)
                                    {
                                        gs1Code.Font = null;
                                    }
                                    else
                                    {
                                        gs1Code.Font = BaseFont.CreateFont("Helvetica", "Cp1252", false);
                                        gs1Code.Size = fontSize;
                                        gs1Code.Baseline = fontSize;
                                    }
                                    Image image = gs1Code.CreateImageWithBarcode(directContent, BaseColor.BLACK, BaseColor.BLACK);
                                    image.ScaleAbsolute(imageWidth.Value, imageHeight.Value);
                                    image.SetAbsolutePosition(x, y);
                                    image.RotationDegrees = (current.orientation != "") ? Convert.ToSingle(current.orientation) : 0f;
                                    directContent.AddImage(image);
                                }
                                continue;
                            }
                            catch (Exception)
                            {
                                continue;
                            }
                        }
                        // A QR field joins several data names, listed in datasource and split on
                        // the field's delimiter, into one delimited text.
                        if (current.barcodetype.ToString().ToLower() == "qrcode")
                        {
                            string qrText = string.Empty;
                            StringBuilder qrBuilder = new StringBuilder();
                            // The builder is never cleared between data-source items, so with
                            // several items their values accumulate into one QR text.
                            for (int m = 0; m < objdatasource.Count; m++)
                            {
                                // With a null delimiter no text is built and the field draws
                                // nothing.
                                if (current.delimiter != null)
                                {
                                    // Only the first character of delimiter is used, both for
                                    // splitting datasource and for joining the values.
                                    char delimiter = current.delimiter.ToCharArray()[0];
                                    foreach (string field in current.datasource.Split(new char[] { delimiter }).ToList())
                                    {
                                        // Unlike the other branches, the name is only trimmed and
                                        // not lower-cased, so it must match the LineItem
                                        // property's exact case.
                                        PropertyInfo property = type.GetProperty(field.ToString().Replace(Environment.NewLine, string.Empty).Trim());
                                        try
                                        {
                                            if (field.ToString().ToLower() == "static")
                                            {
                                                fieldValue = current.testdata.ToString();
                                            }
                                            else if (field.ToString().ToLower() == "routingno")
                                            {
                                                fieldValue = current.testdata.ToString();
                                            }
                                            else if (field.ToString().ToLower() == "timestamp")
                                            {
                                                // "timestamp" inserts the current local time as
                                                // yyMMddHHmmss, for example 240315093012. A label
                                                // printed again therefore gets a different QR code.
                                                fieldValue = DateTime.Now.ToString("yyMMddHHmmss");
                                            }
                                            else
                                            {
                                                fieldValue = property.GetValue(objdatasource[m], null);
                                            }
                                            // A property value of any type is appended as its
                                            // text. Null and empty values are left out of the QR
                                            // text.
                                            if (!string.IsNullOrEmpty(Convert.ToString(fieldValue)))
                                            {
                                                // Each value is followed by the delimiter. The
                                                // trailing one is removed when qrText is built.
                                                qrBuilder.Append(fieldValue);
                                                qrBuilder.Append(delimiter);
                                            }
                                        }
                                        catch (Exception)
                                        {
                                            // For names that are not properties, every item whose
                                            // CustomItem holds the upper-cased name adds its
                                            // value. Unlike the single-value fallback above,
                                            // nothing here is overwritten.
                                            try
                                            {
                                                string customValue = string.Empty;
                                                foreach (LineItem lineItem in objdatasource)
                                                {
                                                    if (lineItem.CustomItem.ContainsKey(field.ToString().Trim().ToUpper()))
                                                    {
                                                        lineItem.CustomItem.TryGetValue(field.ToString().Trim().ToUpper(), out customValue);
                                                        fieldValue = customValue;
                                                        if (!string.IsNullOrEmpty(Convert.ToString(fieldValue)))
                                                        {
                                                            qrBuilder.Append(fieldValue);
                                                            qrBuilder.Append(delimiter);
                                                        }
                                                    }
                                                }
                                            }
                                            catch (Exception)
                                            {
                                                fieldValue = string.Empty;
                                            }
                                        }
                                    }
                                    // The final delimiter is dropped. With datasource
                                    // "ItemNo|static", delimiter "|", and values "A1" and "X", the
                                    // builder holds "A1|X|" and qrText becomes "A1|X".
                                    qrText = (qrBuilder.Length > 0) ? qrBuilder.ToString().Remove(qrBuilder.Length - 1, 1) : string.Empty;
                                }
                            }
                            try
                            {
                                // Blank QR text draws nothing.
                                if (!string.IsNullOrWhiteSpace(qrText))
                                {
                                    // The size comes from the first QR field in the whole template
                                    // list, not necessarily the current one. All QR fields on a
                                    // label therefore share that size.
                                    foreach (clsTemplateLabelXmlwork detail in objtemplatedetailslist)
                                    {
                                        if ((detail.barcodetype != null) && (detail.barcodetype.ToLower().Trim() == "qrcode"))
                                        {
                                            // A quarter inch is added to the stored width. The
                                            // value is converted before the empty-width check on
                                            // the next line, so an empty imgwidth throws here and
                                            // the catch drops the field.
                                            qrWidth = Convert.ToDouble(detail.imgwidth) + 0.25;
                                            // Inches become whole points. For example, an imgwidth
                                            // of "1" gives 1.25 / 0.010416 ≈ 120.01, which rounds
                                            // to 120.
                                            qrSize = (int) Math.Round(Convert.ToDecimal((detail.imgwidth != "") ? (qrWidth / inchesPerPoint) : 0d));
                                            break;
                                        }
                                    }
                                    // The requested width and height are both qrSize. No hints are
                                    // passed, so library defaults apply. The image is not rescaled
                                    // to imgwidth and imgheight the way the linear barcodes are.
                                    Image qrImage = new BarcodeQRCode(qrText, qrSize, qrSize, null).GetImage();
                                    qrImage.SetAbsolutePosition(x, y);
                                    qrImage.RotationDegrees = (current.orientation != "") ? Convert.ToSingle(current.orientation) : 0f;
                                    directContent.AddImage(qrImage);
                                }
                                continue;
                            }
                            catch (Exception)
                            {
                                continue;
                            }
                        }
                        // UPC-A and Code 39 form an if/else pair. Neither ends with continue, but
                        // nothing follows them in the loop body, so the next field comes next
                        // anyway.
                        if (current.barcodetype.ToString().ToLower() == "upc-a")
                        {
                            // Drawing happens only when ValidateChecksumDigit accepts the trimmed
                            // testdata. The gate checks testdata, not the value that is finally
                            // encoded.
                            if (ValidateChecksumDigit(current.testdata.Trim()))
                            {
                                // BarcodeEAN draws the EAN/UPC family. The readable text is
                                // centered, as with the other symbologies.
                                BarcodeEAN eanCode = new BarcodeEAN {
                                    TextAlignment = 1
                                };
                                for (int l = 0; l < objdatasource.Count; l++)
                                {
                                    PropertyInfo property = type.GetProperty(current.datasourcetext.ToString().Replace(Environment.NewLine, string.Empty).Trim().ToLower());
                                    try
                                    {
                                        // The same static, routingno and property lookup as Code
                                        // 128, using this item's index.
                                        fieldValue = (current.datasourcetext.ToString().ToLower() == "static") ? ((object) current.testdata.ToString()) : ((current.datasourcetext.ToString().ToLower() == "routingno") ? ((object) current.testdata.ToString()) : ((object) property.GetValue(objdatasource[l], null)));
                                    }
                                    catch (Exception)
                                    {
                                        fieldValue = string.Empty;
                                        try
                                        {
                                            string customValue = string.Empty;
                                            foreach (LineItem lineItem in objdatasource)
                                            {
                                                if (lineItem.CustomItem.ContainsKey(current.datasourcetext.ToString().Trim().ToUpper()))
                                                {
                                                    lineItem.CustomItem.TryGetValue(current.datasourcetext.ToString().Trim().ToUpper(), out customValue);
                                                    fieldValue = customValue;
                                                    continue;
                                                }
                                                if (lineItem.CustomItem.ContainsKey(current.datasource.Trim().ToUpper()))
                                                {
                                                    lineItem.CustomItem.TryGetValue(current.datasource.Trim().ToUpper(), out customValue);
                                                    fieldValue = customValue;
                                                    continue;
                                                }
                                                fieldValue = string.Empty;
                                            }
                                        }
                                        catch (Exception)
                                        {
                                            fieldValue = string.Empty;
                                        }
                                    }
                                    // Convert.ToString turns a null value into an empty string. A
                                    // null therefore ends up as an empty Code and is skipped below
                                    // instead of throwing.
                                    if (current.datasourcetext.ToLower().Trim() == "salesprice")
                                    {
                                        if (double.TryParse(Convert.ToString(fieldValue).Trim(), out _))
                                        {
                                            eanCode.Code = Convert.ToDouble(fieldValue.ToString()).ToString("N2");
                                        }
                                        else
                                        {
                                            eanCode.Code = Convert.ToString(fieldValue);
                                        }
                                    }
                                    else
                                    {
                                        eanCode.Code = Convert.ToString(fieldValue);
                                    }
                                }
                                eanCode.StartStopText = false;
                                // CodeType 3 selects UPC-A in the library's barcode constants.
                                eanCode.CodeType = 3;
                                eanCode.Extended = true;
                                try
                                {
                                    // Empty values draw nothing, and failures in the catch below
                                    // are swallowed without affecting other fields.
                                    if ((eanCode.Code != null) && (eanCode.Code != string.Empty))
                                    {
                                        if (fontSize == 0f)
                                        {
                                            eanCode.Font = null;
                                        }
                                        else
                                        {
                                            eanCode.Font = BaseFont.CreateFont("Helvetica", "Cp1252", false);
                                            eanCode.Size = fontSize;
                                            eanCode.Baseline = fontSize;
                                        }
                                        // Both bars and text are drawn in black.
                                        Image image = eanCode.CreateImageWithBarcode(directContent, BaseColor.BLACK, BaseColor.BLACK);
                                        image.ScaleAbsolute(imageWidth.Value, imageHeight.Value);
                                        image.SetAbsolutePosition(x, y);
                                        image.RotationDegrees = (current.orientation != "") ? Convert.ToSingle(current.orientation) : 0f;
                                        directContent.AddImage(image);
                                    }
                                }
                                catch (Exception)
                                {
                                }
                            }
                        }
                        else if (current.barcodetype.ToString().ToLower() == "code39")
                        {
                            // Code 39 has no checksum settings here. Only the readable-text
                            // alignment, start/stop text and Extended are set.
                            Barcode39 barcode = new Barcode39 {
                                TextAlignment = 1
                            };
                            for (int k = 0; k < objdatasource.Count; k++)
                            {
                                PropertyInfo property = type.GetProperty(current.datasourcetext.ToString().Replace(Environment.NewLine, string.Empty).Trim().ToLower());
                                try
                                {
                                    fieldValue = (current.datasourcetext.ToString().ToLower() == "static") ? ((object) current.testdata.ToString()) : ((current.datasourcetext.ToString().ToLower() == "routingno") ? ((object) current.testdata.ToString()) : ((object) property.GetValue(objdatasource[k], null)));
                                }
                                catch (Exception)
                                {
                                    fieldValue = string.Empty;
                                    try
                                    {
                                        string customValue = string.Empty;
                                        foreach (LineItem lineItem in objdatasource)
                                        {
                                            if (lineItem.CustomItem.ContainsKey(current.datasourcetext.ToString().Trim().ToUpper()))
                                            {
                                                lineItem.CustomItem.TryGetValue(current.datasourcetext.ToString().Trim().ToUpper(), out customValue);
                                                fieldValue = customValue;
                                                continue;
                                            }
                                            if (lineItem.CustomItem.ContainsKey(current.datasource.Trim().ToUpper()))
                                            {
                                                lineItem.CustomItem.TryGetValue(current.datasource.Trim().ToUpper(), out customValue);
                                                fieldValue = customValue;
                                                continue;
                                            }
                                            fieldValue = string.Empty;
                                        }
                                    }
                                    catch (Exception)
                                    {
                                        fieldValue = string.Empty;
                                    }
                                }
                                // Here datasourcetext is lower-cased but not trimmed, so
                                // "salesprice " with a trailing space does not get two-decimal
                                // formatting.
                                if ((current.datasourcetext.ToLower() == "salesprice") & (fieldValue != null))
                                {
                                    if (double.TryParse(fieldValue.ToString(), out _))
                                    {
                                        barcode.Code = Convert.ToDouble(fieldValue.ToString()).ToString("N2");
                                    }
                                    else
                                    {
                                        barcode.Code = (fieldValue != null) ? fieldValue.ToString() : string.Empty;
                                    }
                                }
                                else
                                {
                                    barcode.Code = (fieldValue != null) ? fieldValue.ToString() : string.Empty;
                                }
                            }
                            barcode.StartStopText = false;
                            // Extended mode lets lower-case letters and other full-ASCII
                            // characters be encoded.
                            barcode.Extended = true;
                            try
                            {
                                // An empty value skips the symbol. Errors while drawing are
                                // swallowed by the catch below.
                                if ((barcode.Code != null) && (barcode.Code != string.Empty))
                                {
                                    if (fontSize == 0f)
                                    {
                                        barcode.Font = null;
                                    }
                                    else
                                    {
                                        barcode.Font = BaseFont.CreateFont("Helvetica", "Cp1252", false);
                                        barcode.Size = fontSize;
                                        barcode.Baseline = fontSize;
                                    }
                                    Image image = barcode.CreateImageWithBarcode(directContent, BaseColor.BLACK, BaseColor.BLACK);
                                    image.ScaleAbsolute(imageWidth.Value, imageHeight.Value);
                                    image.SetAbsolutePosition(x, y);
                                    image.RotationDegrees = (current.orientation != "") ? Convert.ToSingle(current.orientation) : 0f;
                                    directContent.AddImage(image);
                                }
                            }
                            catch (Exception)
                            {
                            }
                        }
                    }
                    else
                    {
                        // Any fieldtype other than image, line or barcode is text. BeginText opens
                        // a text block that EndText closes after every data-source item has been
                        // drawn.
                        directContent.BeginText();
                        // Text fields always use Helvetica-Bold at the field's font size. A font
                        // size of 0 gives text with no visible size.
                        directContent.SetFontAndSize(FontFactory.GetFont("Helvetica-Bold").BaseFont, fontSize);
                        directContent.SetTextMatrix(x, y);
                        // Each data-source item is drawn at the same position, so with several
                        // items their values are printed on top of each other.
                        for (int j = 0; j < objdatasource.Count; j++)
                        {
                            // The value lookup matches the Code 128 branch: lower-cased property
                            // name, testdata for "static" and "routingno", then the CustomItem
                            // fallback.
                            PropertyInfo property = type.GetProperty(current.datasourcetext.ToString().Replace(Environment.NewLine, string.Empty).Trim().ToLower());
                            try
                            {
                                fieldValue = (current.datasourcetext.ToString().ToLower() == "static") ? ((object) current.testdata.ToString()) : ((current.datasourcetext.ToString().ToLower() == "routingno") ? ((object) current.testdata.ToString()) : ((object) property.GetValue(objdatasource[j], null)));
                            }
                            catch (Exception)
                            {
                                fieldValue = string.Empty;
                                try
                                {
                                    string customValue = string.Empty;
                                    foreach (LineItem lineItem in objdatasource)
                                    {
                                        if (lineItem.CustomItem.ContainsKey(current.datasourcetext.ToString().Trim().ToUpper()))
                                        {
                                            lineItem.CustomItem.TryGetValue(current.datasourcetext.ToString().Trim().ToUpper(), out customValue);
                                            fieldValue = customValue;
                                            continue;
                                        }
                                        if (lineItem.CustomItem.ContainsKey(current.datasource.Trim().ToUpper()))
                                        {
                                            lineItem.CustomItem.TryGetValue(current.datasource.Trim().ToUpper(), out customValue);
                                            fieldValue = customValue;
                                            continue;
                                        }
                                        fieldValue = string.Empty;
                                    }
                                }
                                catch (Exception)
                                {
                                    fieldValue = string.Empty;
                                }
                            }
                            // A sales price is written as one aligned string at the field's angle,
                            // with two decimals when it parses as a number. Wrapping and line
                            // breaking are skipped for it.
                            if (current.datasourcetext.ToLower() == "salesprice" && fieldValue != null)
                            {
                                if (double.TryParse(fieldValue.ToString(), out _))
                                {
                                    directContent.ShowTextAligned(0, Convert.ToDouble(fieldValue.ToString()).ToString("N2"), x, y, (current.orientation != "") ? Convert.ToSingle(current.orientation) : 0f);
                                }
                                else
                                {
                                    directContent.ShowTextAligned(0, fieldValue.ToString(), x, y, (current.orientation != "") ? Convert.ToSingle(current.orientation) : 0f);
                                }
                                continue;
                            }
                            // Wrapping applies when wordwrap is positive or when the orientation
                            // is above zero. A rotated field with a value therefore always goes
                            // through WordWrap, even when wordwrap is empty and 0 is passed as the
                            // width.
                            if (((current.wordwrap != "" ? Convert.ToInt32(current.wordwrap) : 0) > 0) || ((current.orientation != "" ? Convert.ToSingle(current.orientation) : 0) > 0))
                            {
                                if (fieldValue != null)
                                {
                                    // WordWrap receives the text, the wrap value and the font
                                    // size, and returns lines joined with Environment.NewLine. The
                                    // split below relies on that separator.
                                    originalString = this.WordWrap(fieldValue.ToString(), (current.wordwrap != "" ? Convert.ToInt32(current.wordwrap) : 0), fontSize);
                                    string[] separator = new string[] { Environment.NewLine };
                                    string[] lines = originalString.Split(separator, StringSplitOptions.None);
                                    // Line steps per angle, as (x, y) after each line: 30° gives
                                    // +5, −8; 45° gives +7, −7; 60° gives +8, −6; 90° gives +9, 0;
                                    // 180° gives 0, −9 with the lines reversed; 270° gives −10, 0;
                                    // 0°, 360° and any other angle give 0, −12.
                                    if ((current.orientation != "" ? Convert.ToSingle(current.orientation) : 0) == 30f)
                                    {
                                        // The offsets start at zero for each field, so the first
                                        // line always sits at the field's own x and y.
                                        lineOffsetX = 0f;
                                        lineOffsetY = 0f;
                                        foreach (string line in lines)
                                        {
                                            // Blank lines are not drawn, but the offset still
                                            // advances, so they leave a gap of one line step.
                                            if (!string.IsNullOrWhiteSpace(line))
                                            {
                                                directContent.ShowTextAligned(0, line, x + lineOffsetX, y - lineOffsetY, (current.orientation != "") ? Convert.ToSingle(current.orientation) : 0f);
                                            }
                                            lineOffsetX += 5f;
                                            lineOffsetY += 8f;
                                        }
                                    }
                                    else if ((current.orientation != "" ? Convert.ToSingle(current.orientation) : 0) == 60f)
                                    {
                                        lineOffsetX = 0f;
                                        lineOffsetY = 0f;
                                        foreach (string line in lines)
                                        {
                                            if (!string.IsNullOrWhiteSpace(line))
                                            {
                                                directContent.ShowTextAligned(0, line, x + lineOffsetX, y - lineOffsetY, (current.orientation != "") ? Convert.ToSingle(current.orientation) : 0f);
                                            }
                                            lineOffsetX += 8f;
                                            lineOffsetY += 6f;
                                        }
                                    }
                                    else if ((current.orientation != "" ? Convert.ToSingle(current.orientation) : 0) == 90f)
                                    {
                                        lineOffsetX = 0f;
                                        lineOffsetY = 0f;
                                        foreach (string line in lines)
                                        {
                                            if (!string.IsNullOrWhiteSpace(line))
                                            {
                                                directContent.ShowTextAligned(0, line, x + lineOffsetX, y - lineOffsetY, (current.orientation != "") ? Convert.ToSingle(current.orientation) : 0f);
                                            }
                                            lineOffsetX += 9f;
                                            lineOffsetY += 0f;
                                        }
                                    }
                                    else if ((current.orientation != "" ? Convert.ToSingle(current.orientation) : 0) == 180f)
                                    {
                                        lineOffsetX = 0f;
                                        lineOffsetY = 0f;
                                        // At 180° the line order is reversed before drawing, so
                                        // the last wrapped line is printed at the field position
                                        // and earlier lines follow below it.
                                        Array.Reverse(lines);
                                        foreach (string line in lines)
                                        {
                                            if (!string.IsNullOrWhiteSpace(line))
                                            {
                                                directContent.ShowTextAligned(0, line, x + lineOffsetX, y - lineOffsetY, (current.orientation != "") ? Convert.ToSingle(current.orientation) : 0f);
                                            }
                                            lineOffsetX += 0f;
                                            lineOffsetY += 9f;
                                        }
                                    }
                                    else if ((current.orientation != "" ? Convert.ToSingle(current.orientation) : 0) == 270f)
                                    {
                                        lineOffsetX = 0f;
                                        lineOffsetY = 0f;
                                        foreach (string line in lines)
                                        {
                                            if (!string.IsNullOrWhiteSpace(line))
                                            {
                                                // At 270° the lines step to the left, because lineOffsetX
                                                // is subtracted from x.
                                                directContent.ShowTextAligned(0, line, x - lineOffsetX, y - lineOffsetY, (current.orientation != "") ? Convert.ToSingle(current.orientation) : 0f);
                                            }
                                            lineOffsetX += 10f;
                                            lineOffsetY += 0f;
                                        }
                                    }
                                    else if ((current.orientation != "" ? Convert.ToSingle(current.orientation) : 0) == 45f)
                                    {
                                        lineOffsetX = 0f;
                                        lineOffsetY = 0f;
                                        foreach (string line in lines)
                                        {
                                            if (!string.IsNullOrWhiteSpace(line))
                                            {
                                                directContent.ShowTextAligned(0, line, x + lineOffsetX, y - lineOffsetY, (current.orientation != "") ? Convert.ToSingle(current.orientation) : 0f);
                                            }
                                            lineOffsetX += 7f;
                                            lineOffsetY += 7f;
                                        }
                                    }
                                    else
                                    {
                                        lineOffsetX = 0f;
                                        lineOffsetY = 0f;
                                        foreach (string line in lines)
                                        {
                                            if (!string.IsNullOrWhiteSpace(line))
                                            {
                                                directContent.ShowTextAligned(0, line, x + lineOffsetX, y - lineOffsetY, (current.orientation != "") ? Convert.ToSingle(current.orientation) : 0f);
                                            }
                                            lineOffsetX += 0f;
                                            lineOffsetY += 12f;
                                        }
                                    }
                                    // This path ends the item, so an orientation or wrap value
                                    // stops the field from reaching the line-break, lotno and
                                    // qtyonlabel handling below.
                                    continue;
                                }
                            }
                            // Because rotated fields with a value are already handled above, this
                            // branch is in practice reached through a non-blank linebreak, either
                            // with no wrap or rotation set, or with a null value.
                            if (!string.IsNullOrWhiteSpace(current.linebreak) || (((current.orientation != "" ? Convert.ToSingle(current.orientation) : 0) > 0) && (fieldValue != null)))
                            {
                                // All whitespace is removed from the value before it is broken
                                // into lines by LineBreakByChar, using the linebreak setting and
                                // the font size. Convert.ToString turns a null value into an empty
                                // string here.
                                originalString = this.LineBreakByChar(Regex.Replace(Convert.ToString(fieldValue), @"\s", ""), Convert.ToString(current.linebreak), fontSize);
                                string[] separator = new string[] { Environment.NewLine };
                                string[] lines = originalString.Split(separator, StringSplitOptions.None);
                                // The same per-angle line steps as in the wrapping branch are
                                // used. For example, three lines at 0° starting at y = 200 are
                                // drawn at y = 200, 188 and 176.
                                if ((current.orientation != "" ? Convert.ToSingle(current.orientation) : 0) == 30f)
                                {
                                    lineOffsetX = 0f;
                                    lineOffsetY = 0f;
                                    foreach (string line in lines)
                                    {
                                        if (!string.IsNullOrWhiteSpace(line))
                                        {
                                            directContent.ShowTextAligned(0, line, x + lineOffsetX, y - lineOffsetY, (current.orientation != "") ? Convert.ToSingle(current.orientation) : 0f);
                                        }
                                        lineOffsetX += 5f;
                                        lineOffsetY += 8f;
                                    }
                                }
                                else if ((current.orientation != "" ? Convert.ToSingle(current.orientation) : 0) == 60f)
                                {
                                    lineOffsetX = 0f;
                                    lineOffsetY = 0f;
                                    foreach (string line in lines)
                                    {
                                        if (!string.IsNullOrWhiteSpace(line))
                                        {
                                            directContent.ShowTextAligned(0, line, x + lineOffsetX, y - lineOffsetY, (current.orientation != "") ? Convert.ToSingle(current.orientation) : 0f);
                                        }
                                        lineOffsetX += 8f;
                                        lineOffsetY += 6f;
                                    }
                                }
                                else if ((current.orientation != "" ? Convert.ToSingle(current.orientation) : 0) == 90f)
                                {
                                    lineOffsetX = 0f;
                                    lineOffsetY = 0f;
                                    foreach (string line in lines)
                                    {
                                        if (!string.IsNullOrWhiteSpace(line))
                                        {
                                            directContent.ShowTextAligned(0, line, x + lineOffsetX, y - lineOffsetY, (current.orientation != "") ? Convert.ToSingle(current.orientation) : 0f);
                                        }
                                        lineOffsetX += 9f;
                                        lineOffsetY += 0f;
                                    }
                                }
                                else if ((current.orientation != "" ? Convert.ToSingle(current.orientation) : 0) == 180f)
                                {
                                    lineOffsetX = 0f;
                                    lineOffsetY = 0f;
                                    Array.Reverse(lines);
                                    foreach (string line in lines)
                                    {
                                        if (!string.IsNullOrWhiteSpace(line))
                                        {
                                            directContent.ShowTextAligned(0, line, x + lineOffsetX, y - lineOffsetY, (current.orientation != "") ? Convert.ToSingle(current.orientation) : 0f);
                                        }
                                        lineOffsetX += 0f;
                                        lineOffsetY += 9f;
                                    }
                                }
                                else if ((current.orientation != "" ? Convert.ToSingle(current.orientation) : 0) == 270f)
                                {
                                    lineOffsetX = 0f;
                                    lineOffsetY = 0f;
                                    foreach (string line in lines)
                                    {
                                        if (!string.IsNullOrWhiteSpace(line))
                                        {
                                            directContent.ShowTextAligned(0, line, x - lineOffsetX, y - lineOffsetY, (current.orientation != "") ? Convert.ToSingle(current.orientation) : 0f);
                                        }
                                        lineOffsetX += 10f;
                                        lineOffsetY += 0f;
                                    }
                                }
                                else if ((current.orientation != "" ? Convert.ToSingle(current.orientation) : 0) == 45f)
                                {
                                    lineOffsetX = 0f;
                                    lineOffsetY = 0f;
                                    foreach (string line in lines)
                                    {
                                        if (!string.IsNullOrWhiteSpace(line))
                                        {
                                            directContent.ShowTextAligned(0, line, x + lineOffsetX, y - lineOffsetY, (current.orientation != "") ? Convert.ToSingle(current.orientation) : 0f);
                                        }
                                        lineOffsetX += 7f;
                                        lineOffsetY += 7f;
                                    }
                                }
                                else
                                {
                                    lineOffsetX = 0f;
                                    lineOffsetY = 0f;
                                    foreach (string line in lines)
                                    {
                                        if (!string.IsNullOrWhiteSpace(line))
                                        {
                                            directContent.ShowTextAligned(0, line, x + lineOffsetX, y - lineOffsetY, (current.orientation != "") ? Convert.ToSingle(current.orientation) : 0f);
                                        }
                                        lineOffsetX += 0f;
                                        lineOffsetY += 12f;
                                    }
                                }
                                // Line-broken fields end here and skip the plain single-line
                                // output below.
                                continue;
                            }
                            // A "lotno" field prints pstrlotno in place of whatever value was
                            // looked up for it. The lookup still runs first.
                            if (current.datasourcetext.ToLower() == "lotno")
                            {
                                directContent.ShowTextAligned(0, pstrlotno, x, y, (current.orientation != "") ? Convert.ToSingle(current.orientation) : 0f);
                                continue;
                            }
                            // A "qtyonlabel" field prints pstrqtyonlable in the same way.
                            if (current.datasourcetext.ToLower() == "qtyonlabel")
                            {
                                directContent.ShowTextAligned(0, pstrqtyonlable, x, y, (current.orientation != "") ? Convert.ToSingle(current.orientation) : 0f);
                            }
                            else
                            {
                                // Any other text field prints its value, or an empty string when
                                // the value is null, left-aligned at x and y and turned by the
                                // orientation.
                                directContent.ShowTextAligned(0, (fieldValue != null) ? fieldValue.ToString() : string.Empty, x, y, (current.orientation != "") ? Convert.ToSingle(current.orientation) : 0f);
                            }
                        }
                        // Closes the text block opened before the item loop. It must pair with
                        // BeginText for the content stream to stay valid.
                        directContent.EndText();
                    }
                }
            }
            // Closing the document finishes the PDF so it can be read by the conversion step. This
            // must happen before ConvertPdfToPrintImage runs.
            document.Close();
            writer.Close();
            // Conversion and printing run only when the template has fields. The width and height
            // are computed again exactly as for the page size.
            if (objtemplatedetailslist.Count > 0)
            {
                width = Convert.ToSingle(templateheaderwidth) * pointmultiplier;
                height = Convert.ToSingle(templateheaderheight) * pointmultiplier;
                // ConvertPdfToPrintImage receives the template name, the page size in points and
                // the printer name, and works from the PDF written above.
                this.ConvertPdfToPrintImage(Templatename, width, height, PrinterName);
            }
            // result is assigned only string.Empty, so callers always get an empty string back.
            return result;
        }
    }
}
