/*
 * Renders one label template as a single PDF page and then passes it to a print-image conversion
 * step. One method walks the template's field list, and each field's type picks a path. Image and
 * line fields place a picture. Barcode fields build a Code 128, GS1-128, QR, UPC-A or Code 39
 * image. Every other field is written as text. Values come from reflection on clsItemDetails rows,
 * from the template's own test data or from caller-supplied values, and fall back to SageLC
 * line-item custom fields when that lookup throws. Old output files are deleted first, the PDF is
 * closed before conversion, and an exception that reaches the outer handler is returned as its
 * message.
 */
namespace OBLENIA
{
    #region Using Directives

    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Data;
    using System.Drawing;
    using System.Linq;
    using System.Text;
    using System.Windows.Forms;
    using iTextSharp.text;
    using iTextSharp.text.pdf;
    using System.Text.RegularExpressions;
    using System.Drawing.Drawing2D;
    using System.Drawing.Printing;
    using SageLC;
    using System.Reflection;
    using iTextSharp.text.pdf.qrcode;
    using Font = iTextSharp.text.Font;
    using Image = iTextSharp.text.Image;
    using Document = iTextSharp.text.Document;
    using System.IO;
    using System.Drawing.Imaging;

    #endregion

    public partial class clsTemplateLabelXmlwork
    {
        /// <summary>
        /// Returns an empty string when the page is written and converted, or the message of the
        /// exception that reached the outer catch. Errors raised while building a single barcode
        /// are caught inside its branch and only leave that barcode off the page. Templatename
        /// names both output files, and templateheaderwidth and templateheaderheight must parse as
        /// numbers. objdatasource is read as clsItemDetails rows, or as SageLC.LineItem rows in the
        /// fallback lookups.
        /// </summary>
        public String PrintTemplateForMultipleItems(string Templatename,string templateheaderwidth,string templateheaderheight, string TransType, int IdenticalCopyofLabel, string lstrlotno, string lotnocolumnname, int lstrqtyonlable, string lstrcutsomcolumnvalue, string lstrconfigcustomfieldcoltext, List<clsTemplateLabelXmlwork> objtemplatedetailslist, ArrayList objdatasource, string PrintName)
        {
            // Divisor that turns template inches into PDF units. Since 1 / 0.010416 is about
            // 96.006, a template value of 0.5 becomes about 48.0 and 2 becomes about 192.0.
            float inchesPerPoint = 0.010416f;
            // Stays empty unless the outer catch fills it, and it is the method's only result, so
            // an empty return is the caller's sign of success.
            string errorMessage = string.Empty;
            // Holds the wrapped or broken text of the current text field until it is split into
            // lines on CRLF.
            string stringToEncode = string.Empty;
            // QR side length in PDF units. It is set only in the QR branch, from the first qrcode
            // field in the whole list, and is then used for both width and height.
            int qrimgsize = 0;
            double tempqrimgsize;
            // Running x and y offsets for multi-line text. Every text-drawing branch resets both
            // to 0 before it draws its first line and then adds its own per-line step.
            float incrementallylinepostion = 48f;
            float incrementallylinepostion1 = 48f;
            string tiffPath = "";
            string pdfPath = "";
            // Both output paths are built from Templatename alone, so two prints of the same
            // template name use the same files and each run replaces the last one's output. The
            // image file sits in a per-template folder under PdfPrintImagesList, and the PDF sits
            // directly under ZPLPrint.
            tiffPath = System.Windows.Forms.Application.StartupPath + @"\PdfPrintImagesList\" + Templatename + @"\" + Templatename + ".Tiff";
            pdfPath = System.Windows.Forms.Application.StartupPath + @"\ZPLPrint\" + Templatename + ".pdf";
            try
            {
                // Forcing a collection and waiting for finalizers lets any stream that is no
                // longer referenced but still holds the file release its handle before Delete
                // runs. Without it, a leftover handle could make Delete throw, which would end the
                // whole print through the outer catch.
                if (System.IO.File.Exists(pdfPath))
                {
                    GC.Collect();
                    GC.WaitForPendingFinalizers();
                    System.IO.File.Delete(pdfPath);
                }
                // Removes the image left by an earlier print of the same template name, with the
                // same collect-and-wait step before Delete.
                if (System.IO.File.Exists(tiffPath))
                {
                    GC.Collect();
                    GC.WaitForPendingFinalizers();
                    System.IO.File.Delete(tiffPath);
                }

                // Template property names are resolved against clsItemDetails by reflection. The
                // type is read once here and reused for every field and every row.
                System.Type itemLineType;
                // Declared outside the field loop, so one value slot serves every field and row,
                // and each lookup overwrites it before using it.
                Object objValue = null;
                clsItemDetails itemline = new clsItemDetails();
                itemLineType = itemline.GetType();



                // Must run before the FileStream below is opened.
                if (!System.IO.Directory.Exists(System.Windows.Forms.Application.StartupPath + "\\ZPLPrint"))
                {
                    System.IO.Directory.CreateDirectory(System.Windows.Forms.Application.StartupPath + "\\ZPLPrint");
                }



                // The page size is the template width and height multiplied by the class's
                // pointmultiplier. The document has zero margins, so field positions below are
                // absolute, measured from the page's lower-left corner as usual in PDF.
                float pageWidth = Convert.ToSingle(templateheaderwidth)*pointmultiplier;
                float pageheight = Convert.ToSingle(templateheaderheight)*pointmultiplier;
                Document document = new Document(new iTextSharp.text.Rectangle(pageWidth,pageheight), 0f, 0f, 0f, 0f);

                // The writer keeps this stream open until the document and writer are closed after
                // the field loop. FileMode.Create truncates any file still present at pdfPath.
                PdfWriter writer = PdfWriter.GetInstance(document, new FileStream(pdfPath, FileMode.Create));

                // The document must be open before DirectContent is used. Every field is drawn
                // straight onto this one content layer at absolute positions, not added through
                // the document's flow.
                document.Open();
                PdfContentByte cb = writer.DirectContent;

                // With an empty field list nothing is drawn here, and the conversion step further
                // down is skipped as well.
                if (objtemplatedetailslist.Count > 0)
                {
                    // Fields are drawn in list order, so where two overlap, the later one paints
                    // over the earlier one.
                    foreach (clsTemplateLabelXmlwork objtemplatedetailslist1 in objtemplatedetailslist)
                    {
                        // Template positions are in inches, and dividing by inchesPerPoint
                        // converts them. For example, an xposition of "1.25" gives about 120.0. A
                        // non-numeric position throws and ends the whole print through the outer
                        // catch.
                        float xpos = Convert.ToSingle(objtemplatedetailslist1.xposition) / inchesPerPoint;
                        float ypos = Convert.ToSingle(objtemplatedetailslist1.yposition) / inchesPerPoint;
                        // An empty fontsize becomes 0. For barcodes this means no human-readable
                        // text, and text fields get a zero-size font.
                        float fontsize = objtemplatedetailslist1.fontsize != "" ? Convert.ToSingle(objtemplatedetailslist1.fontsize) : 0;
                        // Empty image sizes become 0 rather than null, so these nullable values
                        // always hold a number by the time they are converted for scaling.
                        float? height = objtemplatedetailslist1.imgheight != "" ? Convert.ToSingle(objtemplatedetailslist1.imgheight) / inchesPerPoint : 0;
                        float? width = objtemplatedetailslist1.imgwidth != "" ? Convert.ToSingle(objtemplatedetailslist1.imgwidth) / inchesPerPoint : 0;
                        float? newwidth = objtemplatedetailslist1.imgnewwidth != "" ? Convert.ToSingle(objtemplatedetailslist1.imgnewwidth) / inchesPerPoint : 0;


                        // A null fieldtype throws here and ends the whole print through the outer
                        // catch. Image and line fields share this branch, barcodes have the next
                        // one, and any other type is drawn as text in the last branch.
                        if (objtemplatedetailslist1.fieldtype.ToLower().Trim() == "image" || objtemplatedetailslist1.fieldtype.ToLower().Trim() == "line")
                        {
                            // For both image and line fields, a resized image file on disk is used
                            // first. Only when that file is missing do the two types split between
                            // the bar picture and the placeholder.
                            if (File.Exists(objtemplatedetailslist1.resizeimgpath))
                            {
                                
                                iTextSharp.text.Image img = iTextSharp.text.Image.GetInstance(objtemplatedetailslist1.resizeimgpath);

                                // Image fields are sized with the raw imgwidth and imgheight from
                                // the template, not with the converted width and height used for
                                // barcodes, and ScaleAbsolute sets the final size. An empty
                                // imgwidth or imgheight makes Convert.ToSingle throw, which ends
                                // the whole print.
                                img.ScaleToFit(Convert.ToSingle(objtemplatedetailslist1.imgwidth), Convert.ToSingle(objtemplatedetailslist1.imgheight));
                                img.ScaleAbsolute(Convert.ToSingle(objtemplatedetailslist1.imgwidth), Convert.ToSingle(objtemplatedetailslist1.imgheight));
                                img.SetAbsolutePosition(xpos, ypos);
                                // An empty orientation means no rotation. Any other value turns
                                // the image by that many degrees.
                                img.RotationDegrees = objtemplatedetailslist1.orientation != "" ? Convert.ToSingle(objtemplatedetailslist1.orientation) : 0;

                                cb.AddImage(img);
                            }
                            else if (objtemplatedetailslist1.fieldtype.ToLower().Trim() == "line")
                            {

                                // A line field with no resized image is drawn by stretching the
                                // bar picture from the application's Images folder to the template
                                // box at the field's position.
                                iTextSharp.text.Image img = iTextSharp.text.Image.GetInstance(System.Windows.Forms.Application.StartupPath + @"\Images\bar.jpg");

                                img.ScaleToFit(Convert.ToSingle(objtemplatedetailslist1.imgwidth), Convert.ToSingle(objtemplatedetailslist1.imgheight));
                                img.ScaleAbsolute(Convert.ToSingle(objtemplatedetailslist1.imgwidth), Convert.ToSingle(objtemplatedetailslist1.imgheight));
                                img.SetAbsolutePosition(xpos, ypos);
                                img.RotationDegrees = objtemplatedetailslist1.orientation != "" ? Convert.ToSingle(objtemplatedetailslist1.orientation) : 0;
                                cb.AddImage(img);
                            }
                            else
                            {
                                // An image field whose file is missing gets the default
                                // placeholder picture at the same size and position, so the box
                                // still appears on the page.
                                iTextSharp.text.Image img = iTextSharp.text.Image.GetInstance(System.Windows.Forms.Application.StartupPath + @"\Images\default.png");
                                img.ScaleToFit(Convert.ToSingle(objtemplatedetailslist1.imgwidth), Convert.ToSingle(objtemplatedetailslist1.imgheight));
                                img.ScaleAbsolute(Convert.ToSingle(objtemplatedetailslist1.imgwidth), Convert.ToSingle(objtemplatedetailslist1.imgheight));
                                img.SetAbsolutePosition(xpos, ypos);
                                img.RotationDegrees = objtemplatedetailslist1.orientation != "" ? Convert.ToSingle(objtemplatedetailslist1.orientation) : 0;
                                cb.AddImage(img);
                            }
                        }

                        else if (objtemplatedetailslist1.fieldtype.ToLower().Trim() == "barcode")
                        {
                            // Barcode types are lower-cased but not trimmed, so a type with a
                            // trailing space matches no branch and draws nothing. A null
                            // barcodetype throws here and ends the print.
                            if (objtemplatedetailslist1.barcodetype.ToString().ToLower() == "code128")
                            {
                                Barcode128 barcode = new Barcode128();
                                barcode.TextAlignment = Element.ALIGN_CENTER;
                                // One Code 128 object serves all rows. Each pass overwrites
                                // barcode.Code, so after the loop it holds the last row's value,
                                // and only one barcode is drawn for this field.
                                for (int i = 0; i < objdatasource.Count; i++)
                                {
                                    // Line breaks and outer spaces are stripped from the property
                                    // name. A name with no matching property leaves pi null, so
                                    // GetValue throws and control moves to the custom-field
                                    // fallback in the catch.
                                    System.Reflection.PropertyInfo pi = itemLineType.GetProperty(objtemplatedetailslist1.datasourcetext.ToString().Replace(Environment.NewLine, string.Empty).Trim());

                                    try
                                    {


                                        // Both "static" and "routingno" print the template's
                                        // testdata. These comparisons lower-case the name but do
                                        // not trim it, unlike the property lookup above.
                                        if (objtemplatedetailslist1.datasourcetext.ToString().ToLower() == "static")
                                        {
                                            objValue = objtemplatedetailslist1.testdata.ToString();
                                        }
                                        else if (objtemplatedetailslist1.datasourcetext.ToString().ToLower() == "routingno")
                                        {
                                            objValue = objtemplatedetailslist1.testdata.ToString();
                                        }
                                        else if (objtemplatedetailslist1.datasourcetext.ToLower() == lstrconfigcustomfieldcoltext)
                                        {
                                            objValue = lstrcutsomcolumnvalue;
                                        }
                                        else
                                        {
                                            // The cast throws when a row is not a clsItemDetails,
                                            // which also sends control to the fallback below.
                                            objValue = pi.GetValue(((clsItemDetails)objdatasource[i]), null);
                                        }
                                    }
                                    catch (Exception ex)
                                    {
                                        // In this fallback the row list is read as
                                        // SageLC.LineItem, and each item's CustomItem is searched
                                        // by the upper-cased source text, then by the upper-cased
                                        // datasource. Every item overwrites objValue, so the last
                                        // item decides the value, and a last item without either
                                        // key gives an empty string. If the rows are not LineItem
                                        // objects, the foreach cast throws and the value stays
                                        // empty.
                                        objValue = string.Empty;
                                        try
                                        {
                                            string strValue = string.Empty;
                                            foreach (SageLC.LineItem lineItem in objdatasource)
                                            {
                                                if (lineItem.CustomItem.ContainsKey(objtemplatedetailslist1.datasourcetext.ToString().Trim().ToUpper()))
                                                {
                                                    lineItem.CustomItem.TryGetValue(objtemplatedetailslist1.datasourcetext.ToString().Trim().ToUpper(), out strValue);
                                                    objValue = strValue;
                                                }
                                                else if (lineItem.CustomItem.ContainsKey(objtemplatedetailslist1.datasource.Trim().ToUpper()))
                                                {
                                                    lineItem.CustomItem.TryGetValue(objtemplatedetailslist1.datasource.Trim().ToUpper(), out strValue);
                                                    objValue = strValue;
                                                }
                                                else
                                                {
                                                    objValue = string.Empty;
                                                }

                                            }
                                        }
                                        catch (Exception ex1)
                                        {
                                            objValue = string.Empty;
                                        }

                                    }



                                    // A sales price that parses as a number is formatted with two
                                    // decimals and group separators in the current culture, so
                                    // 1234.5 becomes "1,234.50" under en-US. Other values are used
                                    // as plain text, and a null value becomes an empty code.
                                    if (objtemplatedetailslist1.datasourcetext.ToLower().Trim() == "salesprice" && objValue != null)
                                    {
                                        double result;
                                        if (double.TryParse(objValue.ToString(), out result))
                                        {
                                            barcode.Code = Convert.ToDouble(objValue.ToString()).ToString("N2");
                                        }
                                        else
                                        {
                                            barcode.Code = objValue != null ? objValue.ToString() : string.Empty;
                                        }
                                    }
                                    else
                                    {
                                        barcode.Code = objValue != null ? objValue.ToString() : string.Empty;
                                    }
                                }
                                // These settings are applied once per field after the row loop,
                                // just before the image is built, so they affect only the final
                                // code.
                                barcode.StartStopText = false;
                                barcode.ChecksumText = true;
                                barcode.GenerateChecksum = true;
                                barcode.CodeType = Barcode128.EAN13;
                                barcode.Extended = true;

                                // Any exception while building or drawing this barcode is caught
                                // and ignored. A value the symbology cannot encode therefore just
                                // leaves this barcode off the page and lets the next field
                                // continue.
                                try
                                {
                                    // An empty or null code draws nothing for this field.
                                    if (barcode.Code != null && barcode.Code != string.Empty)
                                    {
                                        if (fontsize == 0)
                                        {
                                            // With no font, iTextSharp draws the bars without
                                            // human-readable text.
                                            barcode.Font = null;
                                        }

                                        else
                                        {
                                            // A positive Baseline puts the text below the bars,
                                            // and here the gap equals the font size, so size 8
                                            // places the text 8 units under them.
                                            barcode.Font = BaseFont.CreateFont(BaseFont.HELVETICA, BaseFont.CP1252, false);
                                            barcode.Size = fontsize;
                                            barcode.Baseline = fontsize;
                                        }

                                        // Bars and text are both black, and the image is built
                                        // against cb so it can be added to the same content layer
                                        // at an absolute position.
                                        Image img = barcode.CreateImageWithBarcode(cb, BaseColor.BLACK, BaseColor.BLACK);
                                        // width and height were divided by inchesPerPoint, so the barcode is
                                        // stretched to the template box whatever the code length.
                                        // A zero size from an empty string collapses the image.
                                        img.ScaleAbsolute(Convert.ToSingle(width), Convert.ToSingle(height));

                                        img.SetAbsolutePosition(xpos, ypos);

                                        // The barcode is turned about its placed position, in
                                        // degrees, with an empty orientation giving none.
                                        img.RotationDegrees = objtemplatedetailslist1.orientation != "" ? Convert.ToSingle(objtemplatedetailslist1.orientation) : 0;

                                        cb.AddImage(img);
                                    }

                                }
                                catch (Exception ex)
                                {

                                }
                            }
                            // This test is an if, not an else-if, so a code128 field also reaches
                            // it. It fails here and then runs down the else-if chain below, where
                            // none of the other types match either.
                            if (objtemplatedetailslist1.barcodetype.ToString().ToLower() == "gs1")
                            {
                                Barcode128 barcode = new Barcode128();
                                // CODE128_UCC makes iTextSharp encode the value as GS1-128 with a
                                // leading FNC1. It is set before Code, so that application
                                // identifiers in parentheses are read.
                                barcode.CodeType = Barcode128.CODE128_UCC;
                                barcode.TextAlignment = Element.ALIGN_CENTER;
                                // As with Code 128, every row overwrites Code, so the last row's
                                // value is the one drawn.
                                for (int i = 0; i < objdatasource.Count; i++)
                                {
                                    System.Reflection.PropertyInfo pi = itemLineType.GetProperty(objtemplatedetailslist1.datasourcetext.ToString().Replace(Environment.NewLine, string.Empty).Trim());

                                    try
                                    {
                                        if (objtemplatedetailslist1.datasourcetext.ToString().ToLower() == "static")
                                        {
                                            // Drop the last digit, append the label increment and add the GS1 check digit
                                            var lastDigit = objtemplatedetailslist1.testdata.Substring(objtemplatedetailslist1.testdata.Length - 1);
                                            // An empty testdata makes the Substring above throw,
                                            // and control goes to the custom-field fallback in the
                                            // catch below.
                                            var withoutLastDigit = objtemplatedetailslist1.testdata.Remove(objtemplatedetailslist1.testdata.Length - 1);
                                            // The increment is read from the label configuration
                                            // through lobjSageConfiguration and appended as text,
                                            // so a multi-digit setting adds several digits before
                                            // the check digit.
                                            string labelIncrement = lobjSageConfiguration.GetLabelConfigSettings("labelincrement");
                                            var incremented = withoutLastDigit + labelIncrement;
                                            char[] reversed = incremented.ToArray().Reverse().ToArray();
                                            // Weights run 3, 1, 3, … starting from the rightmost
                                            // digit. For example, testdata "12349" with
                                            // labelincrement "5" gives incremented "12345". Reversed,
                                            // 5, 4, 3, 2, 1 weigh 15 + 4 + 9 + 2 + 3 = 33, so the
                                            // check digit is (10 - 3) % 10 = 7 and the value is
                                            // "123457". A letter counts as -1, because
                                            // GetNumericValue returns -1 for it.
                                            int sum = Enumerable.Range(0, reversed.Count()).Sum(g => (((int)char.GetNumericValue(reversed[g])) * ((g % 2) == 0 ? 3 : 1)));
                                            // The outer % 10 turns a sum ending in 0 into check
                                            // digit 0 instead of 10. For example, a sum of 40
                                            // gives (10 - 0) % 10 = 0.
                                            int checkDigit = (10 - (sum % 10)) % 10;
                                            // Concatenation turns the int check digit into text,
                                            // so the result is a string one character longer than
                                            // incremented.
                                            objValue = incremented + checkDigit;
                                        }
                                        else if (objtemplatedetailslist1.datasourcetext.ToString().ToLower() == "routingno")
                                        {
                                            // A routingno field is not incremented and gets no
                                            // check digit, so its testdata is used exactly as
                                            // stored.
                                            objValue = objtemplatedetailslist1.testdata.ToString();
                                        }
                                        else if (objtemplatedetailslist1.datasourcetext.ToLower() == lstrconfigcustomfieldcoltext)
                                        {
                                            objValue = lstrcutsomcolumnvalue;
                                        }
                                        else
                                        {
                                            // As in the other branches, a missing property or a
                                            // non-clsItemDetails row throws here and moves on to
                                            // the line-item fallback.
                                            objValue = pi.GetValue(((clsItemDetails)objdatasource[i]), null);
                                        }
                                    }
                                    catch (Exception ex)
                                    {
                                        // Same fallback as in the Code 128 branch: the last line
                                        // item with either key decides the value, and anything
                                        // else gives an empty string.
                                        objValue = string.Empty;
                                        try
                                        {
                                            string strValue = string.Empty;
                                            foreach (SageLC.LineItem lineItem in objdatasource)
                                            {
                                                if (lineItem.CustomItem.ContainsKey(objtemplatedetailslist1.datasourcetext.ToString().Trim().ToUpper()))
                                                {
                                                    lineItem.CustomItem.TryGetValue(objtemplatedetailslist1.datasourcetext.ToString().Trim().ToUpper(), out strValue);
                                                    objValue = strValue;
                                                }
                                                else if (lineItem.CustomItem.ContainsKey(objtemplatedetailslist1.datasource.Trim().ToUpper()))
                                                {
                                                    lineItem.CustomItem.TryGetValue(objtemplatedetailslist1.datasource.Trim().ToUpper(), out strValue);
                                                    objValue = strValue;
                                                }
                                                else
                                                {
                                                    objValue = string.Empty;
                                                }

                                            }
                                        }
                                        catch (Exception ex1)
                                        {
                                            objValue = string.Empty;
                                        }

                                    }

                                    if (objtemplatedetailslist1.datasourcetext.ToLower().Trim() == "salesprice" && objValue != null)
                                    {
                                        double result;
                                        if (double.TryParse(objValue.ToString(), out result))
                                        {
                                            // A sales price gets two decimals and group separators
                                            // before GS1 encoding, so it is encoded as that
                                            // formatted text.
                                            barcode.Code = Convert.ToDouble(objValue.ToString()).ToString("N2");
                                        }
                                        else
                                        {
                                            barcode.Code = objValue != null ? objValue.ToString() : string.Empty;
                                        }
                                    }
                                    else
                                    {
                                        barcode.Code = objValue != null ? objValue.ToString() : string.Empty;
                                    }
                                }
                                // Unlike the Code 128 branch, CodeType is not reassigned here, so
                                // the UCC type set before the loop stays in force when the image
                                // is built.
                                barcode.StartStopText = false;
                                barcode.ChecksumText = true;
                                barcode.GenerateChecksum = true;
                                barcode.Extended = true;
                                // As with Code 128, failures while encoding or drawing are caught
                                // and ignored, leaving only this barcode missing.
                                try
                                {
                                    if (barcode.Code != null && barcode.Code != string.Empty)
                                    {
                                        if (fontsize == 0)
                                        {
                                            barcode.Font = null;
                                        }

                                        else
                                        {
                                            barcode.Font = BaseFont.CreateFont(BaseFont.HELVETICA, BaseFont.CP1252, false);
                                            barcode.Size = fontsize;
                                            barcode.Baseline = fontsize;
                                        }

                                        // The image is stretched to the converted template width
                                        // and height, as for the other linear barcodes.
                                        Image img = barcode.CreateImageWithBarcode(cb, BaseColor.BLACK, BaseColor.BLACK);
                                        img.ScaleAbsolute(Convert.ToSingle(width), Convert.ToSingle(height));

                                        img.SetAbsolutePosition(xpos, ypos);

                                        img.RotationDegrees = objtemplatedetailslist1.orientation != "" ? Convert.ToSingle(objtemplatedetailslist1.orientation) : 0;
                                        cb.AddImage(img);
                                    }

                                }
                                catch (Exception ex)
                                {

                                }
                            }

                            else if (objtemplatedetailslist1.barcodetype.ToString().ToLower() == "qrcode")
                            {
                                // This is the text that gets encoded. When the field has no
                                // delimiter it stays empty, and no QR code is drawn.
                                String qrCodeValue = string.Empty;
                                // The builder is created once per QR field and is not cleared
                                // between rows, so with several rows the values of all of them are
                                // joined into one code.
                                StringBuilder qrcodevalue = new StringBuilder();
                                for (int i = 0; i < objdatasource.Count; i++)
                                {

                                    // A non-null delimiter is needed to build any QR value, and
                                    // its first character splits datasource into several source
                                    // names. An empty delimiter string makes ToCharArray()[0]
                                    // throw outside any inner try, which ends the whole print.
                                    if (objtemplatedetailslist1.delimiter != null)
                                    {

                                        char delimiter = objtemplatedetailslist1.delimiter.ToCharArray()[0];
                                        // Unlike the other barcode types, QR values come from the
                                        // datasource list, not from datasourcetext. For example,
                                        // "first|timestamp" with delimiter "|" reads a property
                                        // named first and then the current time.
                                        List<string> dd = objtemplatedetailslist1.datasource.Split(delimiter).ToList();
                                        foreach (string ty in dd)
                                        {
                                            // Each name is trimmed for the property lookup, but
                                            // the keyword tests below are not trimmed, so "
                                            // static" with a leading space is looked up as a
                                            // property named static.
                                            PropertyInfo pi = itemLineType.GetProperty(ty.ToString().Replace(Environment.NewLine, string.Empty).Trim());

                                            try
                                            {
                                                if (ty.ToString().ToLower() == "static")
                                                {
                                                    objValue = objtemplatedetailslist1.testdata.ToString();
                                                }
                                                else if (ty.ToString().ToLower() == "routingno")
                                                {
                                                    objValue = objtemplatedetailslist1.testdata.ToString();
                                                }
                                                else if (ty.ToString().ToLower() == "timestamp")
                                                {
                                                    // The local clock is written as twelve digits: two
                                                    // each for year, month, day, hour, minute and
                                                    // second.
                                                    objValue = System.DateTime.Now.ToString("yyMMddHHmmss");
                                                }
                                                else
                                                {
                                                    objValue = pi.GetValue(((clsItemDetails)objdatasource[i]), null);
                                                }
                                                // A property value of any type is appended as its
                                                // text. An empty value is skipped
                                                // together with its delimiter, so the joined text
                                                // has no doubled delimiters.
                                                if (!string.IsNullOrEmpty(Convert.ToString(objValue)))
                                                {
                                                    qrcodevalue.Append(objValue);
                                                    qrcodevalue.Append(delimiter);
                                                }
                                            }
                                            catch (Exception ex)
                                            {
                                                try
                                                {
                                                    
                                                    string strValue = string.Empty;
                                                    // This fallback checks only the current name, not
                                                    // datasource, and appends a value for every line
                                                    // item that has the key, so several items can each
                                                    // add their value and a delimiter.
                                                    foreach (SageLC.LineItem lineItem in objdatasource)
                                                    {
                                                        if (lineItem.CustomItem.ContainsKey(ty.ToString().Trim().ToUpper()))
                                                        {
                                                            lineItem.CustomItem.TryGetValue(ty.ToString().Trim().ToUpper(), out strValue);
                                                            objValue = strValue;
                                                            if (!string.IsNullOrEmpty(Convert.ToString(objValue)))
                                                            {
                                                                qrcodevalue.Append(objValue);
                                                                qrcodevalue.Append(delimiter);
                                                            }
                                                        }
                                                    }

                                                }
                                                catch (Exception ex1)
                                                {
                                                    // If the rows cannot be read as line items, nothing
                                                    // is appended for this name and the remaining names
                                                    // are still processed.
                                                    objValue = string.Empty;
                                                }

                                            }
                                           
                                        }

                                        // Strips the trailing delimiter. If nothing was appended,
                                        // the value is empty and no QR code is drawn.
                                        qrCodeValue = qrcodevalue.Length > 0 ? qrcodevalue.ToString().Remove(qrcodevalue.Length - 1, 1) : string.Empty;
                                    }

                                }
                                try
                                {
                                    // A value that is only whitespace is treated like an empty one
                                    // and draws nothing.
                                    if (!string.IsNullOrWhiteSpace(qrCodeValue))
                                    {

                                        // The size comes from the first field in the whole
                                        // template whose barcodetype is qrcode, not from the
                                        // current field, so every QR code on a label gets the same
                                        // size. Fields with a null barcodetype are skipped.
                                        foreach (clsTemplateLabelXmlwork objtemplatedetailslist0 in objtemplatedetailslist)
                                        {
                                            if (objtemplatedetailslist0.barcodetype != null)
                                            {
                                                if (objtemplatedetailslist0.barcodetype.ToLower().Trim() == "qrcode")
                                                {
                                                    // A quarter inch is added before conversion. For an
                                                    // imgwidth of "1" that gives 1.25 / 0.010416, about
                                                    // 120.0, rounded to 120.
                                                    tempqrimgsize = Convert.ToDouble(objtemplatedetailslist0.imgwidth) + 0.25;
                                                    qrimgsize = (int)Math.Round(Convert.ToDecimal(objtemplatedetailslist0.imgwidth != "" ? tempqrimgsize / inchesPerPoint : 0));
                                                    break;
                                                }

                                            }
                                        }



                                        // The same size is used for width and height, and no
                                        // encoding hints are passed. Unlike the linear barcodes,
                                        // the image is not rescaled to the template box
                                        // afterwards.
                                        iTextSharp.text.Image qrcodeimage = new BarcodeQRCode(qrCodeValue, qrimgsize, qrimgsize, null).GetImage();
                                        qrcodeimage.SetAbsolutePosition(xpos, ypos);
                                        qrcodeimage.RotationDegrees = objtemplatedetailslist1.orientation != "" ? Convert.ToSingle(objtemplatedetailslist1.orientation) : 0;
                                        cb.AddImage(qrcodeimage);
                                    }


                                }
                                catch (Exception ex)
                                {

                                }
                            }

                            else if (objtemplatedetailslist1.barcodetype.ToString().ToLower() == "upc-a")
                            {
                                // One EAN object serves all rows, and Code is set only for rows
                                // whose value passes ValidateChecksumDigit. The last passing row
                                // therefore wins, and a field with no passing row keeps whatever
                                // Code the object started with.
                                BarcodeEAN barcodeup = new BarcodeEAN();
                                for (int i = 0; i < objdatasource.Count; i++)
                                {
                                    System.Reflection.PropertyInfo pi = itemLineType.GetProperty(objtemplatedetailslist1.datasourcetext.ToString().Replace(Environment.NewLine, string.Empty).Trim());
                                    // If no property matches the name as written, the lower-cased
                                    // name is tried before the lookup falls back to custom fields.
                                    if (pi == null)
                                    {
                                        pi = itemLineType.GetProperty(objtemplatedetailslist1.datasourcetext.ToString().Replace(Environment.NewLine, string.Empty).Trim().ToLower());
                                    }
                                    try
                                    {


                                        if (objtemplatedetailslist1.datasourcetext.ToString().ToLower() == "static")
                                        {
                                            objValue = objtemplatedetailslist1.testdata.ToString();
                                        }
                                        else if (objtemplatedetailslist1.datasourcetext.ToString().ToLower() == "routingno")
                                        {
                                            objValue = objtemplatedetailslist1.testdata.ToString();
                                        }
                                        else if (objtemplatedetailslist1.datasourcetext.ToLower() == lstrconfigcustomfieldcoltext)
                                        {
                                            objValue = lstrcutsomcolumnvalue;
                                        }
                                        else
                                        {
                                            objValue = pi.GetValue(((clsItemDetails)objdatasource[i]), null);
                                        }
                                    }
                                    catch (Exception ex)
                                    {
                                        objValue = string.Empty;
                                        try
                                        {
                                            string strValue = string.Empty;
                                            foreach (SageLC.LineItem lineItem in objdatasource)
                                            {
                                                if (lineItem.CustomItem.ContainsKey(objtemplatedetailslist1.datasourcetext.ToString().Trim().ToUpper()))
                                                {
                                                    lineItem.CustomItem.TryGetValue(objtemplatedetailslist1.datasourcetext.ToString().Trim().ToUpper(), out strValue);
                                                    objValue = strValue;
                                                }
                                                else if (lineItem.CustomItem.ContainsKey(objtemplatedetailslist1.datasource.Trim().ToUpper()))
                                                {
                                                    lineItem.CustomItem.TryGetValue(objtemplatedetailslist1.datasource.Trim().ToUpper(), out strValue);
                                                    objValue = strValue;
                                                }
                                                else
                                                {
                                                    objValue = string.Empty;
                                                }

                                            }
                                        }
                                        catch (Exception ex1)
                                        {
                                            objValue = string.Empty;
                                        }

                                    }
                                    // ValidateChecksumDigit receives the value as text, with null
                                    // turned into an empty string. A value it rejects leaves Code
                                    // unchanged for this row.
                                    if (ValidateChecksumDigit(Convert.ToString(objValue)))
                                    {
                                        if (objtemplatedetailslist1.datasourcetext.ToLower().Trim() == "salesprice")
                                        {
                                            double result;
                                            if (double.TryParse(objtemplatedetailslist1.testdata.Trim(), out result))
                                            {
                                                barcodeup.Code = Convert.ToDouble(objValue.ToString()).ToString("N2");
                                            }
                                            else
                                            {
                                                barcodeup.Code = objValue != null ? objValue.ToString() : string.Empty;
                                            }
                                        }
                                        else
                                        {
                                            barcodeup.Code = objValue != null ? objValue.ToString() : string.Empty;
                                        }
                                    }
                                }
                                barcodeup.StartStopText = false;
                                // UPCA is a constant shared by the iTextSharp barcode classes, and
                                // on BarcodeEAN it selects the twelve-digit UPC-A layout.
                                barcodeup.CodeType = Barcode128.UPCA;
                                barcodeup.Extended = true;

                                try
                                {
                                    if (barcodeup.Code != null && barcodeup.Code != string.Empty)
                                    {
                                        if (fontsize == 0)
                                        {
                                            barcodeup.Font = null;
                                        }

                                        else
                                        {
                                            barcodeup.Font = BaseFont.CreateFont(BaseFont.HELVETICA, BaseFont.CP1252, false);
                                            barcodeup.Size = fontsize;
                                            barcodeup.Baseline = fontsize;
                                        }

                                        // The human-readable digits follow the font settings
                                        // above, and a null font gives bars only.
                                        Image img = barcodeup.CreateImageWithBarcode(cb, BaseColor.BLACK, BaseColor.BLACK);
                                        img.ScaleAbsolute(Convert.ToSingle(width), Convert.ToSingle(height));

                                        img.SetAbsolutePosition(xpos, ypos);

                                        img.RotationDegrees = objtemplatedetailslist1.orientation != "" ? Convert.ToSingle(objtemplatedetailslist1.orientation) : 0;
                                        cb.AddImage(img);
                                    }

                                }
                                catch (Exception ex)
                                {

                                }


                            }

                            else if (objtemplatedetailslist1.barcodetype.ToString().ToLower() == "code39")
                            {
                                // The value lookup for Code 39 uses only the lower-cased property
                                // name, while Code 128 and GS1 use the name as written.
                                Barcode39 barcode39 = new Barcode39();
                                barcode39.TextAlignment = Element.ALIGN_CENTER;
                                for (int i = 0; i < objdatasource.Count; i++)
                                {
                                    System.Reflection.PropertyInfo pi = itemLineType.GetProperty(objtemplatedetailslist1.datasourcetext.ToString().Replace(Environment.NewLine, string.Empty).Trim().ToLower());

                                    try
                                    {
                                        if (objtemplatedetailslist1.datasourcetext.ToString().ToLower() == "static")
                                        {
                                            objValue = objtemplatedetailslist1.testdata.ToString();
                                        }
                                        else if (objtemplatedetailslist1.datasourcetext.ToString().ToLower() == "routingno")
                                        {
                                            objValue = objtemplatedetailslist1.testdata.ToString();
                                        }
                                        else if (objtemplatedetailslist1.datasourcetext.ToLower() == lstrconfigcustomfieldcoltext)
                                        {
                                            objValue = lstrcutsomcolumnvalue;
                                        }
                                        else
                                        {
                                            objValue = pi.GetValue(((clsItemDetails)objdatasource[i]), null);
                                        }
                                    }
                                    catch (Exception ex)
                                    {
                                        objValue = string.Empty;
                                        try
                                        {
                                            string strValue = string.Empty;
                                            foreach (SageLC.LineItem lineItem in objdatasource)
                                            {
                                                if (lineItem.CustomItem.ContainsKey(objtemplatedetailslist1.datasourcetext.ToString().Trim().ToUpper()))
                                                {
                                                    lineItem.CustomItem.TryGetValue(objtemplatedetailslist1.datasourcetext.ToString().Trim().ToUpper(), out strValue);
                                                    objValue = strValue;
                                                }
                                                else if (lineItem.CustomItem.ContainsKey(objtemplatedetailslist1.datasource.Trim().ToUpper()))
                                                {
                                                    lineItem.CustomItem.TryGetValue(objtemplatedetailslist1.datasource.Trim().ToUpper(), out strValue);
                                                    objValue = strValue;
                                                }
                                                else
                                                {
                                                    objValue = string.Empty;
                                                }

                                            }
                                        }
                                        catch (Exception ex1)
                                        {
                                            objValue = string.Empty;
                                        }

                                    }


                                    // The salesprice test here is not trimmed, unlike the other
                                    // barcode branches, so a name with surrounding spaces is
                                    // encoded unformatted.
                                    if (objtemplatedetailslist1.datasourcetext.ToLower() == "salesprice" && objValue != null)
                                    {
                                        double result;
                                        if (double.TryParse(objValue.ToString(), out result))
                                        {
                                            barcode39.Code = Convert.ToDouble(objValue.ToString()).ToString("N2");
                                        }
                                        else
                                        {
                                            barcode39.Code = objValue != null ? objValue.ToString() : string.Empty;
                                        }
                                    }
                                    else
                                    {
                                        barcode39.Code = objValue != null ? objValue.ToString() : string.Empty;
                                    }
                                }
                                // Extended turns on full-ASCII Code 39, so lower-case letters and
                                // punctuation can be encoded, and StartStopText false hides the
                                // asterisks in the printed text.
                                barcode39.StartStopText = false;
                                barcode39.Extended = true;

                                try
                                {
                                    if (barcode39.Code != null && barcode39.Code != string.Empty)
                                    {
                                        if (fontsize == 0)
                                        {
                                            barcode39.Font = null;
                                        }

                                        else
                                        {
                                            barcode39.Font = BaseFont.CreateFont(BaseFont.HELVETICA, BaseFont.CP1252, false);
                                            barcode39.Size = fontsize;
                                            barcode39.Baseline = fontsize;
                                        }

                                        // The Code 39 image is stretched to the converted template
                                        // width and height like the other linear barcodes.
                                        Image img = barcode39.CreateImageWithBarcode(cb, BaseColor.BLACK, BaseColor.BLACK);
                                        img.ScaleAbsolute(Convert.ToSingle(width), Convert.ToSingle(height));

                                        img.SetAbsolutePosition(xpos, ypos);

                                        img.RotationDegrees = objtemplatedetailslist1.orientation != "" ? Convert.ToSingle(objtemplatedetailslist1.orientation) : 0;
                                        cb.AddImage(img);
                                    }
                                }
                                catch (Exception ex)
                                {

                                }
                            }
                        }
                        else 
                        { 

                            // Each text field is drawn inside one BeginText and EndText pair,
                            // closed after the row loop. The font must be set before any
                            // ShowTextAligned call inside it.
                            cb.BeginText();

                            // All text uses bold Helvetica at the field's font size, obtained
                            // through FontFactory by its standard name.
                            cb.SetFontAndSize(FontFactory.GetFont("Helvetica-Bold").BaseFont, fontsize);
                            cb.SetTextMatrix(xpos, ypos);



                            // Every row is drawn at the same starting position, so with several
                            // rows their text is printed on top of each other.
                            for (int i = 0; i < objdatasource.Count; i++)
                            {
                                System.Reflection.PropertyInfo pi = itemLineType.GetProperty(objtemplatedetailslist1.datasourcetext.ToString().Replace(Environment.NewLine, string.Empty).Trim());
                                try
                                {
                                    if (objtemplatedetailslist1.datasourcetext.ToString().ToLower() == "static")
                                    {
                                        objValue = objtemplatedetailslist1.testdata.ToString();
                                    }
                                    else if (objtemplatedetailslist1.datasourcetext.ToString().ToLower() == "routingno")
                                    {
                                        objValue = objtemplatedetailslist1.testdata.ToString();
                                    }
                                    else if (objtemplatedetailslist1.datasourcetext.ToLower() == lstrconfigcustomfieldcoltext)
                                    {
                                        objValue = lstrcutsomcolumnvalue;
                                    }
                                    else if (objtemplatedetailslist1.datasourcetext.ToLower() == lotnocolumnname)
                                    {
                                        objValue = lstrlotno;
                                    }
                                    else
                                    {
                                        // A missing property or a row that is not a clsItemDetails
                                        // throws here and moves on to the line-item fallback.
                                        objValue = pi.GetValue(((clsItemDetails)objdatasource[i]), null);
                                    }

                                }
                                catch (Exception ex)
                                {
                                    // The text fallback checks only datasourcetext, not
                                    // datasource. As elsewhere, the last line item decides the
                                    // value.
                                    objValue = string.Empty;
                                    try
                                    {
                                        string strValue = string.Empty;
                                        foreach (SageLC.LineItem lineItem in objdatasource)
                                        {
                                            if (lineItem.CustomItem.ContainsKey(objtemplatedetailslist1.datasourcetext.ToString().Trim().ToUpper()))
                                            {
                                                lineItem.CustomItem.TryGetValue(objtemplatedetailslist1.datasourcetext.ToString().Trim().ToUpper(), out strValue);
                                                objValue = strValue;
                                            }
                                            else
                                            {
                                                objValue = string.Empty;
                                            }
                                        }
                                    }
                                    catch (Exception ex1)
                                    {
                                        objValue = string.Empty;
                                    }

                                }

                                // A salesprice field ignores wordwrap, linebreak and qtyonlabel. A
                                // null value prints nothing, a number gets two decimals, and
                                // anything else prints as it stands.
                                if (objtemplatedetailslist1.datasourcetext.ToLower() == "salesprice")
                                {
                                    if (objValue != null)
                                    {
                                        double result;
                                        if (double.TryParse(objValue.ToString(), out result))
                                        {
                                            cb.ShowTextAligned(Element.ALIGN_LEFT, Convert.ToDouble(objValue.ToString()).ToString("N2"), xpos, ypos, objtemplatedetailslist1.orientation != "" ? Convert.ToSingle(objtemplatedetailslist1.orientation) : 0);
                                        }
                                        else
                                        {
                                            cb.ShowTextAligned(Element.ALIGN_LEFT, objValue.ToString(), xpos, ypos, objtemplatedetailslist1.orientation != "" ? Convert.ToSingle(objtemplatedetailslist1.orientation) : 0);
                                        }
                                    }
                                }
                                else
                                {
                                    // A null or empty wordwrap or orientation counts as 0, and
                                    // the orientation may be any angle, fractions included. A non-zero
                                    // orientation alone also routes the text through WordWrap.
                                    if (((objtemplatedetailslist1.wordwrap != "" ? Convert.ToInt32(objtemplatedetailslist1.wordwrap) : 0) > 0 || (objtemplatedetailslist1.orientation != "" ? Convert.ToSingle(objtemplatedetailslist1.orientation) : 0) > 0) && objValue != null)
                                    {

                                        // WordWrap receives the wrap width, which is 0 when only
                                        // the orientation sent the text here, together with the
                                        // font size. Its result is split on CRLF just below.
                                        stringToEncode = WordWrap(objValue.ToString(), (objtemplatedetailslist1.wordwrap != "" ? Convert.ToInt32(objtemplatedetailslist1.wordwrap) : 0), fontsize);
                                        string[] seperators = { "\r\n" }; // Split
                                        // StringSplitOptions.None keeps empty lines. They are not
                                        // drawn but still advance the offsets, so a blank line
                                        // leaves a gap.
                                        string[] lines = stringToEncode.Split(seperators, StringSplitOptions.None);
                                        // Each angle has its own step between successive lines, in
                                        // PDF units. 30° moves 5 right and 8 down, 60° 8 right and
                                        // 6 down, 45° 7 and 7, 90° 9 right, 180° 9 down, 270° 10
                                        // left, and any other angle moves 12 down whatever the font
                                        // size.
                                        if ((objtemplatedetailslist1.orientation != "" ? Convert.ToSingle(objtemplatedetailslist1.orientation) : 0) == 30)
                                        {
                                            incrementallylinepostion = 0f;
                                            incrementallylinepostion1 = 0f;
                                            foreach (string t in lines)
                                            {
                                                if (!string.IsNullOrWhiteSpace(t))
                                                {
                                                    // For 30°, line n, counting from 0, is drawn at xpos
                                                    // + 5n and ypos - 8n, so the third line lands at
                                                    // xpos + 10, ypos - 16.
                                                    cb.ShowTextAligned(Element.ALIGN_LEFT, t, xpos + incrementallylinepostion, ypos - incrementallylinepostion1, objtemplatedetailslist1.orientation != "" ? Convert.ToSingle(objtemplatedetailslist1.orientation) : 0);
                                                }
                                                incrementallylinepostion += 5f;
                                                incrementallylinepostion1 += 8f;
                                            }
                                        }
                                        else if ((objtemplatedetailslist1.orientation != "" ? Convert.ToSingle(objtemplatedetailslist1.orientation) : 0) == 60)
                                        {
                                            incrementallylinepostion = 0f;
                                            incrementallylinepostion1 = 0f;
                                            foreach (string t in lines)
                                            {
                                                if (!string.IsNullOrWhiteSpace(t))
                                                {
                                                    cb.ShowTextAligned(Element.ALIGN_LEFT, t, xpos + incrementallylinepostion, ypos - incrementallylinepostion1, objtemplatedetailslist1.orientation != "" ? Convert.ToSingle(objtemplatedetailslist1.orientation) : 0);
                                                }
                                                incrementallylinepostion += 8f;
                                                incrementallylinepostion1 += 6f;
                                            }
                                        }

                                        else if ((objtemplatedetailslist1.orientation != "" ? Convert.ToSingle(objtemplatedetailslist1.orientation) : 0) == 90)
                                        {
                                            incrementallylinepostion = 0f;
                                            incrementallylinepostion1 = 0f;
                                            foreach (string t in lines)
                                            {
                                                if (!string.IsNullOrWhiteSpace(t))
                                                {
                                                    // At 90° the lines step to the right and share the
                                                    // same y.
                                                    cb.ShowTextAligned(Element.ALIGN_LEFT, t, xpos + incrementallylinepostion, ypos - incrementallylinepostion1, objtemplatedetailslist1.orientation != "" ? Convert.ToSingle(objtemplatedetailslist1.orientation) : 0);
                                                }
                                                incrementallylinepostion += 9f;
                                                incrementallylinepostion1 += 0f;
                                            }
                                        }
                                        else if ((objtemplatedetailslist1.orientation != "" ? Convert.ToSingle(objtemplatedetailslist1.orientation) : 0) == 180)
                                        {
                                            incrementallylinepostion = 0f;
                                            incrementallylinepostion1 = 0f;
                                            foreach (string t in lines)
                                            {
                                                if (!string.IsNullOrWhiteSpace(t))
                                                {
                                                    cb.ShowTextAligned(Element.ALIGN_LEFT, t, xpos + incrementallylinepostion, ypos - incrementallylinepostion1, objtemplatedetailslist1.orientation != "" ? Convert.ToSingle(objtemplatedetailslist1.orientation) : 0);
                                                }
                                                incrementallylinepostion += 0f;
                                                incrementallylinepostion1 += 9f;
                                            }
                                        }
                                        else if ((objtemplatedetailslist1.orientation != "" ? Convert.ToSingle(objtemplatedetailslist1.orientation) : 0) == 270)
                                        {
                                            incrementallylinepostion = 0f;
                                            incrementallylinepostion1 = 0f;
                                            foreach (string t in lines)
                                            {
                                                if (!string.IsNullOrWhiteSpace(t))
                                                {
                                                    // At 270° the x offset is subtracted, so each
                                                    // following line moves 10 units to the left of the
                                                    // one before.
                                                    cb.ShowTextAligned(Element.ALIGN_LEFT, t, xpos - incrementallylinepostion, ypos - incrementallylinepostion1, objtemplatedetailslist1.orientation != "" ? Convert.ToSingle(objtemplatedetailslist1.orientation) : 0);
                                                }
                                                incrementallylinepostion += 10f;
                                                incrementallylinepostion1 += 0f;
                                            }
                                        }
                                        else if ((objtemplatedetailslist1.orientation != "" ? Convert.ToSingle(objtemplatedetailslist1.orientation) : 0) == 45)
                                        {
                                            incrementallylinepostion = 0f;
                                            incrementallylinepostion1 = 0f;
                                            foreach (string t in lines)
                                            {
                                                if (!string.IsNullOrWhiteSpace(t))
                                                {
                                                    cb.ShowTextAligned(Element.ALIGN_LEFT, t, xpos + incrementallylinepostion, ypos - incrementallylinepostion1, objtemplatedetailslist1.orientation != "" ? Convert.ToSingle(objtemplatedetailslist1.orientation) : 0);
                                                }
                                                incrementallylinepostion += 7f;
                                                incrementallylinepostion1 += 7f;
                                            }
                                        }
                                        else
                                        {
                                            // Any angle not listed steps 12 units down per line.
                                            // This includes 0, when only wordwrap brought the text
                                            // here.
                                            incrementallylinepostion = 0f;
                                            incrementallylinepostion1 = 0f;
                                            foreach (string t in lines)
                                            {
                                                if (!string.IsNullOrWhiteSpace(t))
                                                {
                                                    cb.ShowTextAligned(Element.ALIGN_LEFT, t, xpos + incrementallylinepostion, ypos - incrementallylinepostion1, objtemplatedetailslist1.orientation != "" ? Convert.ToSingle(objtemplatedetailslist1.orientation) : 0);
                                                }
                                                incrementallylinepostion += 0f;
                                                incrementallylinepostion1 += 12f;
                                            }
                                        }

                                    }
                                    else if (!string.IsNullOrWhiteSpace(objtemplatedetailslist1.linebreak) || ((objtemplatedetailslist1.orientation != "" ? Convert.ToSingle(objtemplatedetailslist1.orientation) : 0) > 0 && objValue != null))
                                    {

                                        // A positive orientation with a non-null value already
                                        // took the word-wrap path above, so this path is reached
                                        // through a non-blank linebreak. All whitespace is removed
                                        // before breaking, and a null value becomes an empty
                                        // string.
                                        stringToEncode = LineBreakByChar(Regex.Replace(Convert.ToString(objValue), @"\s", ""), Convert.ToString(objtemplatedetailslist1.linebreak), fontsize);

                                        string[] seperators = { "\r\n" }; // Split
                                        string[] lines = stringToEncode.Split(seperators, StringSplitOptions.None);
                                        if ((objtemplatedetailslist1.orientation != "" ? Convert.ToSingle(objtemplatedetailslist1.orientation) : 0) == 30)
                                        {
                                            incrementallylinepostion = 0f;
                                            incrementallylinepostion1 = 0f;
                                            foreach (string t in lines)
                                            {
                                                if (!string.IsNullOrWhiteSpace(t))
                                                {
                                                    cb.ShowTextAligned(Element.ALIGN_LEFT, t, xpos + incrementallylinepostion, ypos - incrementallylinepostion1, objtemplatedetailslist1.orientation != "" ? Convert.ToSingle(objtemplatedetailslist1.orientation) : 0);
                                                }
                                                incrementallylinepostion += 5f;
                                                incrementallylinepostion1 += 8f;
                                            }
                                        }
                                        else if ((objtemplatedetailslist1.orientation != "" ? Convert.ToSingle(objtemplatedetailslist1.orientation) : 0) == 60)
                                        {
                                            incrementallylinepostion = 0f;
                                            incrementallylinepostion1 = 0f;
                                            foreach (string t in lines)
                                            {
                                                if (!string.IsNullOrWhiteSpace(t))
                                                {
                                                    cb.ShowTextAligned(Element.ALIGN_LEFT, t, xpos + incrementallylinepostion, ypos - incrementallylinepostion1, objtemplatedetailslist1.orientation != "" ? Convert.ToSingle(objtemplatedetailslist1.orientation) : 0);
                                                }
                                                incrementallylinepostion += 8f;
                                                incrementallylinepostion1 += 6f;
                                            }
                                        }

                                        else if ((objtemplatedetailslist1.orientation != "" ? Convert.ToSingle(objtemplatedetailslist1.orientation) : 0) == 90)
                                        {
                                            incrementallylinepostion = 0f;
                                            incrementallylinepostion1 = 0f;
                                            foreach (string t in lines)
                                            {
                                                if (!string.IsNullOrWhiteSpace(t))
                                                {
                                                    cb.ShowTextAligned(Element.ALIGN_LEFT, t, xpos + incrementallylinepostion, ypos - incrementallylinepostion1, objtemplatedetailslist1.orientation != "" ? Convert.ToSingle(objtemplatedetailslist1.orientation) : 0);
                                                }
                                                incrementallylinepostion += 9f;
                                                incrementallylinepostion1 += 0f;
                                            }
                                        }
                                        else if ((objtemplatedetailslist1.orientation != "" ? Convert.ToSingle(objtemplatedetailslist1.orientation) : 0) == 180)
                                        {
                                            incrementallylinepostion = 0f;
                                            incrementallylinepostion1 = 0f;
                                            // Only here, at 180°, are the lines reversed before
                                            // drawing. The last broken line is drawn at ypos and
                                            // earlier ones 9 units lower each, while the word-wrap
                                            // path at 180° keeps the original order.
                                            Array.Reverse(lines);
                                            foreach (string t in lines)
                                            {
                                                if (!string.IsNullOrWhiteSpace(t))
                                                {
                                                    cb.ShowTextAligned(Element.ALIGN_LEFT, t, xpos + incrementallylinepostion, ypos - incrementallylinepostion1, objtemplatedetailslist1.orientation != "" ? Convert.ToSingle(objtemplatedetailslist1.orientation) : 0);
                                                }
                                                incrementallylinepostion += 0f;
                                                incrementallylinepostion1 += 9f;
                                            }
                                        }
                                        else if ((objtemplatedetailslist1.orientation != "" ? Convert.ToSingle(objtemplatedetailslist1.orientation) : 0) == 270)
                                        {
                                            incrementallylinepostion = 0f;
                                            incrementallylinepostion1 = 0f;
                                            foreach (string t in lines)
                                            {
                                                if (!string.IsNullOrWhiteSpace(t))
                                                {
                                                    cb.ShowTextAligned(Element.ALIGN_LEFT, t, xpos - incrementallylinepostion, ypos - incrementallylinepostion1, objtemplatedetailslist1.orientation != "" ? Convert.ToSingle(objtemplatedetailslist1.orientation) : 0);
                                                }
                                                incrementallylinepostion += 10f;
                                                incrementallylinepostion1 += 0f;
                                            }
                                        }
                                        else if ((objtemplatedetailslist1.orientation != "" ? Convert.ToSingle(objtemplatedetailslist1.orientation) : 0) == 45)
                                        {
                                            incrementallylinepostion = 0f;
                                            incrementallylinepostion1 = 0f;
                                            foreach (string t in lines)
                                            {
                                                if (!string.IsNullOrWhiteSpace(t))
                                                {
                                                    cb.ShowTextAligned(Element.ALIGN_LEFT, t, xpos + incrementallylinepostion, ypos - incrementallylinepostion1, objtemplatedetailslist1.orientation != "" ? Convert.ToSingle(objtemplatedetailslist1.orientation) : 0);
                                                }
                                                incrementallylinepostion += 7f;
                                                incrementallylinepostion1 += 7f;
                                            }
                                        }
                                        else
                                        {
                                            incrementallylinepostion = 0f;
                                            incrementallylinepostion1 = 0f;
                                            foreach (string t in lines)
                                            {
                                                if (!string.IsNullOrWhiteSpace(t))
                                                {
                                                    cb.ShowTextAligned(Element.ALIGN_LEFT, t, xpos + incrementallylinepostion, ypos - incrementallylinepostion1, objtemplatedetailslist1.orientation != "" ? Convert.ToSingle(objtemplatedetailslist1.orientation) : 0);
                                                }
                                                incrementallylinepostion += 0f;
                                                incrementallylinepostion1 += 12f;
                                            }
                                        }
                                    }
                                    else if(objtemplatedetailslist1.datasourcetext.ToLower()== "qtyonlabel")
                                    {
                                        // qtyonlabel prints the caller's quantity instead of any
                                        // looked-up value. This happens only when wordwrap,
                                        // orientation and linebreak have not already routed the
                                        // field to the paths above.
                                        cb.ShowTextAligned(Element.ALIGN_LEFT, lstrqtyonlable.ToString(), xpos, ypos, objtemplatedetailslist1.orientation != "" ? Convert.ToSingle(objtemplatedetailslist1.orientation) : 0);
                                    }
                                    else if (objtemplatedetailslist1.datasourcetext.ToLower() != "salesprice")
                                    {
                                        // A null value prints as an empty string at the field's
                                        // position and angle.
                                        cb.ShowTextAligned(Element.ALIGN_LEFT, objValue != null ? objValue.ToString() : string.Empty, xpos, ypos, objtemplatedetailslist1.orientation != "" ? Convert.ToSingle(objtemplatedetailslist1.orientation) : 0);
                                    }
                                }

                            }
                            // Closes the text block opened before the row loop, after every row
                            // has been drawn.
                            cb.EndText();
                        }

                    }
                }
                
                // Closing the document finishes the PDF at pdfPath. An exception anywhere above
                // skips both this and the conversion, and its message is returned instead.
                document.Close();
                writer.Close();


                if (objtemplatedetailslist.Count > 0)
                {
                    // The page size is computed again from the same inputs, so conversion gets the
                    // same dimensions as the PDF page, along with PrintName.
                    pageWidth = Convert.ToSingle(templateheaderwidth) * pointmultiplier;
                    pageheight = Convert.ToSingle(templateheaderheight) * pointmultiplier;
                    ConvertPdfToPrintImage(Templatename, pageWidth, pageheight, PrintName);
                }



            }
            catch (Exception ex)
            {
                // Only the message is kept, without the exception type or stack, so the caller
                // learns of a failure only through a non-empty return.
                errorMessage = ex.Message;
            }
            return errorMessage;
        }


     
    }
}
