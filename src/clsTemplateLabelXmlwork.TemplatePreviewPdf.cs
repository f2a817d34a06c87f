/*
 * Builds a label preview as a one-page PDF sized from the template header, then passes it to
 * ConvertPdfToImage for a raster copy at double scale. CreateUpdateTemplatePDF walks the template
 * fields in list order and draws each one onto a single shared content layer. Image and line
 * fields come from files, barcodes and QR codes come from iTextSharp barcode classes, and every
 * other type is drawn as rotated text, always using the field's testdata as the value. Except for
 * QR codes, a barcode or text field is filled only when its datasourcetext matches an
 * ItemFieldName in objdatasource, and a match named salesprice gets two-decimal formatting. Errors
 * inside each barcode block are caught, so the remaining fields still draw. CreateSpclReportPDF
 * only sets up an A4 writer on a file in the same folder.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using iTextSharp;
using iTextSharp.text;
using iTextSharp.text.pdf;
using System.IO;
using System.Drawing;
using System.Collections;
using NReco.PdfRenderer;
using System.Drawing.Imaging;
using System.Drawing.Printing;

using System.Text.RegularExpressions;
using iTextSharp.text.pdf.qrcode;

namespace OBLENIA
{
     public partial class clsTemplateLabelXmlwork
    {
        /// <summary>
        /// Returns an empty string whenever it completes; the real output is the file
        /// ZPLFormat\Templatename.pdf under the startup folder, plus whatever ConvertPdfToImage
        /// produces from it. The header size strings must parse as numbers. Any non-blank numeric
        /// field property read outside a try block must also parse, because a FormatException there
        /// escapes the whole method.
        /// </summary>
        public string CreateUpdateTemplatePDF(string Templatename, string templateheaderwidth, string templateheaderheight,
           string fieldTypeName, string TransType, List<clsTemplateLabelXmlwork> objtemplatedetailslist, List<QuickBooksField> objdatasource)
        {

            // Dividing by 0.010416 multiplies by about 96, so a stored position of 1.5 becomes 1.5
            // / 0.010416 ≈ 144.0 page units. Positions, barcode sizes and the QR size in this
            // method all go through this divisor.
            float inchesPerPoint = 0.010416f;
            float pageHeight = 48;
            float imageWidth = 48;
            float imageHeight = 48;

            float Xpos;
            float Ypos;
            float _FontSize;
            float? _imgHeight;
            float? _imgWidth;
            float? _imgnewwidth;

            string pdfPath = string.Empty;
            // Declared outside the field loop, so its value carries from one field to the next. It
            // is set only when a code128, gs1, code39 or interleaved barcode matches a data source
            // other than salesprice. A later barcode that matches nothing, or matches salesprice,
            // reuses the font size stored by the earlier one.
            string Rowdata_str = string.Empty;
            string Datasource = string.Empty;
            double number;

            // Runs with the template name before the PDF at the same path is recreated.
            this.pdfImageDelete(Templatename);

            // The name is joined straight into the path, so Templatename must be usable as a file
            // name. An existing file of that name is replaced, because the stream below opens with
            // FileMode.Create.
            pdfPath = System.Windows.Forms.Application.StartupPath + "\\ZPLFormat\\" + Templatename + ".pdf";


            // The folder has to exist before the FileStream below is opened; otherwise its
            // constructor throws DirectoryNotFoundException.
            if (!Directory.Exists(System.Windows.Forms.Application.StartupPath + "\\ZPLFormat"))
            {
                Directory.CreateDirectory(System.Windows.Forms.Application.StartupPath + "\\ZPLFormat");
            }

            // Page size is the header size times pointmultiplier, so a header width of 2 gives a
            // page 2 * pointmultiplier units wide. A non-numeric header string throws
            // FormatException before the PDF stream is opened.
            float pageWidth = Convert.ToSingle(templateheaderwidth) * pointmultiplier;
            pageHeight = Convert.ToSingle(templateheaderheight) * pointmultiplier;

            // With zero margins, field coordinates count from the page's lower-left corner. That
            // is the origin SetAbsolutePosition and ShowTextAligned use.
            var document = new Document(new iTextSharp.text.Rectangle(pageWidth, pageHeight), 0, 0, 0, 0);
            document.SetMargins(0, 0, 0, 0);
            PdfWriter pWriter = PdfWriter.GetInstance(document, new FileStream(pdfPath, FileMode.Create));
            document.Open();
            // Every field draws straight onto this one layer in list order, so where fields
            // overlap, a later field paints over an earlier one.
            PdfContentByte cb = pWriter.DirectContent;

            // An empty list skips the loop, and the page then only gets the single dot written
            // after it.
            if (objtemplatedetailslist.Count > 0)
            {
                foreach (clsTemplateLabelXmlwork templatefield in objtemplatedetailslist)
                {
                    // Positions go through the divisor, while fontsize is used as given. Blank
                    // size strings become 0. A blank xposition or yposition has no such guard, so
                    // Convert.ToSingle throws out of the method.
                    Xpos = Convert.ToSingle(templatefield.xposition) / inchesPerPoint;
                    Ypos = Convert.ToSingle(templatefield.yposition) / inchesPerPoint;
                    _FontSize = templatefield.fontsize != "" ? Convert.ToSingle(templatefield.fontsize) : 0;
                    _imgHeight = templatefield.imgheight != "" ? Convert.ToSingle(templatefield.imgheight) / inchesPerPoint : 0;
                    _imgWidth = templatefield.imgwidth != "" ? Convert.ToSingle(templatefield.imgwidth) / inchesPerPoint : 0;
                    _imgnewwidth = templatefield.imgnewwidth != "" ? Convert.ToSingle(templatefield.imgnewwidth) / inchesPerPoint : 0;

                    // The field type is compared trimmed and lower-cased, so " Image " and "LINE"
                    // both take this branch.
                    if (templatefield.fieldtype.ToLower().Trim() == "image" || templatefield.fieldtype.ToLower().Trim() == "line")
                    {
                        // When the file is missing, a stock picture is used instead: line fields
                        // get Images\bar.jpg and any other image field gets Images\default.png.
                        if (File.Exists(templatefield.resizeimgpath))
                        {
                            iTextSharp.text.Image image = iTextSharp.text.Image.GetInstance(templatefield.resizeimgpath);
                            // ScaleAbsolute overrides what ScaleToFit produced, so the final size
                            // is imgwidth by imgheight exactly as stored, not divided by
                            // inchesPerPoint the way the position is.
                            image.ScaleToFit(Convert.ToSingle(templatefield.imgwidth), Convert.ToSingle(templatefield.imgheight));
                            image.ScaleAbsolute(Convert.ToSingle(templatefield.imgwidth), Convert.ToSingle(templatefield.imgheight));
                            image.SetAbsolutePosition(Xpos, Ypos);
                            // A blank orientation gives 0 degrees; any other value must parse as a
                            // number, or the method throws.
                            image.RotationDegrees = templatefield.orientation != "" ? Convert.ToSingle(templatefield.orientation) : 0;
                            cb.AddImage(image);
                        }
                        else if (templatefield.fieldtype.ToLower().Trim() == "line")
                        {
                            // This branch has no try, so if Images\bar.jpg is also missing,
                            // Image.GetInstance throws out of the whole method.
                            iTextSharp.text.Image defaultbar_image = iTextSharp.text.Image.GetInstance(System.Windows.Forms.Application.StartupPath + "\\Images\\bar.jpg");
                            defaultbar_image.ScaleToFit(Convert.ToSingle(templatefield.imgwidth), Convert.ToSingle(templatefield.imgheight));
                            defaultbar_image.ScaleAbsolute(Convert.ToSingle(templatefield.imgwidth), Convert.ToSingle(templatefield.imgheight));
                            defaultbar_image.SetAbsolutePosition(Xpos, Ypos);
                            defaultbar_image.RotationDegrees = templatefield.orientation != "" ? Convert.ToSingle(templatefield.orientation) : 0;
                            cb.AddImage(defaultbar_image);
                        }
                        else
                        {
                            // Any image field whose resizeimgpath does not exist gets
                            // Images\default.png, sized, placed and rotated the same way as a real
                            // image.
                            iTextSharp.text.Image default_image = iTextSharp.text.Image.GetInstance(System.Windows.Forms.Application.StartupPath + "\\Images\\default.png");
                            default_image.ScaleToFit(Convert.ToSingle(templatefield.imgwidth), Convert.ToSingle(templatefield.imgheight));
                            default_image.ScaleAbsolute(Convert.ToSingle(templatefield.imgwidth), Convert.ToSingle(templatefield.imgheight));
                            default_image.SetAbsolutePosition(Xpos, Ypos);
                            default_image.RotationDegrees = templatefield.orientation != "" ? Convert.ToSingle(templatefield.orientation) : 0;
                            cb.AddImage(default_image);
                        }
                    }
                    else if (templatefield.fieldtype.ToLower().Trim() == "barcode")
                    {
                        // The barcode kinds share one lookup pattern: testdata is assigned to Code
                        // only when datasourcetext, trimmed and lower-cased, equals some
                        // ItemFieldName. If no entry matches, testdata is never assigned.
                        if (templatefield.barcodetype.ToString().ToLower() == "code128")
                        {
                            Barcode128 code128Bar = new Barcode128();
                            code128Bar.TextAlignment = Element.ALIGN_CENTER;
                            // The loop does not stop at the first match, so duplicate
                            // ItemFieldName entries each assign Code again. Each assignment uses
                            // the same testdata, so the result is unchanged.
                            for (int j = 0; j < objdatasource.Count; j++)
                            {
                                Datasource = objdatasource[j].ItemFieldName.ToLower().Trim();
                                if (templatefield.datasourcetext.ToLower().Trim() == Datasource)
                                {

                                    // A salesprice value that parses as a number is re-formatted
                                    // with N2. For example, "1234.5" becomes "1,234.50" under a
                                    // culture with comma grouping and a dot decimal. Anything that
                                    // does not parse is encoded as typed.
                                    if (Datasource == "salesprice")
                                    {
                                        if (double.TryParse(templatefield.testdata.Trim(), out number))
                                        {
                                            code128Bar.Code = Convert.ToDouble(templatefield.testdata).ToString("N2");
                                        }
                                        else
                                        {
                                            code128Bar.Code = templatefield.testdata;
                                        }
                                    }
                                    else
                                    {
                                        code128Bar.Code = templatefield.testdata;
                                        // Only this non-salesprice path records the field's font
                                        // size for the text printed under the bars.
                                        Rowdata_str = templatefield.fontsize;
                                    }
                                }
                            }
                            code128Bar.StartStopText = false;
                            code128Bar.ChecksumText = true;
                            code128Bar.GenerateChecksum = true;

                            try
                            {
                            // Exceptions from encoding, from font creation or from parsing
                            // Rowdata_str are caught. A code that cannot be drawn therefore drops
                            // only this field, and the other fields still draw.
                            if (code128Bar.Code != null && code128Bar.Code != string.Empty)
                            {
                                code128Bar.CodeType = Barcode.EAN13;
                                code128Bar.Extended = true;
                                // If the caller's fieldTypeName is barcode and no font size was
                                // recorded, Font is null and the bars are drawn with no readable
                                // text. Otherwise the size string is parsed, so an empty
                                // Rowdata_str with any other fieldTypeName throws, and the catch
                                // drops the field.
                                if (fieldTypeName.ToLower() == "barcode" && Rowdata_str == "")
                                {
                                    code128Bar.Font = null;
                                }
                                else
                                {
                                    // Size and Baseline both take the font size, so a size of 8
                                    // prints 8-point Helvetica set 8 units away from the bars.
                                    code128Bar.Font = BaseFont.CreateFont(BaseFont.HELVETICA, "Cp1252", false);
                                    code128Bar.Size = Convert.ToSingle(Rowdata_str);
                                    code128Bar.Baseline = Convert.ToSingle(Rowdata_str);
                                }
                                // Bars and text are both black. The image is then stretched to
                                // _imgWidth by _imgHeight, so the barcode's natural width is not
                                // kept.
                                iTextSharp.text.Image img = code128Bar.CreateImageWithBarcode(cb, iTextSharp.text.BaseColor.BLACK, iTextSharp.text.BaseColor.BLACK);
                                img.ScaleAbsolute((float)_imgWidth, (float)_imgHeight);
                                img.SetAbsolutePosition(Xpos, Ypos);
                                img.RotationDegrees = templatefield.orientation != "" ? Convert.ToSingle(templatefield.orientation) : 0;
                                cb.AddImage(img);
                            }
                        }
                            catch (Exception ex)
                            {
                            }
                        }

                        // This test starts a new if chain instead of continuing the code128 one. A
                        // code128 field is tested again here but matches none of the kinds that
                        // follow.
                        if (templatefield.barcodetype.ToString().ToLower() == "gs1")
                        {
                            Barcode128 code128Bar = new Barcode128();
                            // The UCC/GS1 form of Code 128 is chosen before Code is assigned. The
                            // lookup, guard, font choice and stretch that follow match the code128
                            // block.
                            code128Bar.CodeType = Barcode.CODE128_UCC;
                            code128Bar.TextAlignment = Element.ALIGN_CENTER;
                            for (int j = 0; j < objdatasource.Count; j++)
                            {
                                Datasource = objdatasource[j].ItemFieldName.ToLower().Trim();
                                if (templatefield.datasourcetext.ToLower().Trim() == Datasource)
                                {

                                    if (Datasource == "salesprice")
                                    {
                                        if (double.TryParse(templatefield.testdata.Trim(), out number))
                                        {
                                            code128Bar.Code = Convert.ToDouble(templatefield.testdata).ToString("N2");
                                        }
                                        else
                                        {
                                            code128Bar.Code = templatefield.testdata;
                                        }
                                    }
                                    else
                                    {
                                        code128Bar.Code = templatefield.testdata;
                                        Rowdata_str = templatefield.fontsize;
                                    }
                                }
                            }
                            code128Bar.StartStopText = false;
                            code128Bar.ChecksumText = true;
                            code128Bar.GenerateChecksum = true;

                            try
                            {
                            if (code128Bar.Code != null && code128Bar.Code != string.Empty)
                            {
                                code128Bar.Extended = true;
                                if (fieldTypeName.ToLower() == "barcode" && Rowdata_str == "")
                                {
                                    code128Bar.Font = null;
                                }
                                else
                                {
                                    code128Bar.Font = BaseFont.CreateFont(BaseFont.HELVETICA, "Cp1252", false);
                                    code128Bar.Size = Convert.ToSingle(Rowdata_str);
                                    code128Bar.Baseline = Convert.ToSingle(Rowdata_str);
                                }
                                iTextSharp.text.Image img = code128Bar.CreateImageWithBarcode(cb, iTextSharp.text.BaseColor.BLACK, iTextSharp.text.BaseColor.BLACK);
                                img.ScaleAbsolute((float)_imgWidth, (float)_imgHeight);
                                img.SetAbsolutePosition(Xpos, Ypos);
                                img.RotationDegrees = templatefield.orientation != "" ? Convert.ToSingle(templatefield.orientation) : 0;
                                cb.AddImage(img);
                            }
                        }
                        catch (Exception ex)
                            {
                            }
                        }
                        else if (templatefield.barcodetype.ToString().ToLower() == "qrcode")
                        {
                            string qrText = string.Empty;
                            int qrCodeSize = 0;
                            // The QR text comes straight from testdata. Unlike the other kinds,
                            // there is no data source match and no salesprice formatting, and a
                            // blank or whitespace value draws nothing.
                            qrText = templatefield.testdata;
                            try
                            {
                                if (!string.IsNullOrWhiteSpace(qrText))
                                {
                                    // The size comes from the first field in the whole list whose
                                    // barcodetype is qrcode, not from the current field, so every
                                    // QR code on the label gets that one size. The width plus 0.25
                                    // goes through the divisor and is rounded: imgwidth "1" gives
                                    // 1.25 / 0.010416 ≈ 120.0, so the size is 120.
                                    foreach (var s in objtemplatedetailslist)
                                    {
                                        if (s.barcodetype != null && s.barcodetype.ToLower().Trim() == "qrcode")
                                        {
                                            double qrWidth = Convert.ToDouble(s.imgwidth) + 0.25;
                                            qrCodeSize = (int)Math.Round(Convert.ToDecimal((s.imgwidth != "" ? qrWidth / inchesPerPoint : 0)));
                                            break;
                                        }
                                    }
                                    // The hint asks the encoder to encode qrText as UTF-8 before
                                    // the symbol is built.
                                    IDictionary<EncodeHintType, Object> encodeHints = new Dictionary<EncodeHintType, Object>();
                                    encodeHints[EncodeHintType.CHARACTER_SET] = "UTF-8";

                                    var barcodeImage = new BarcodeQRCode(
                                      qrText,
                                      qrCodeSize,
                                      qrCodeSize,
                                      encodeHints);

                                    // The QR image keeps the size the encoder produced and is not
                                    // rotated. Orientation and imgheight have no effect on it.
                                    iTextSharp.text.Image img = barcodeImage.GetImage();
                                    img.SetAbsolutePosition(Xpos, Ypos);
                                    cb.AddImage(img);
                                }
                            }
                            catch (Exception ex)
                            {
                            }
                        }
                        else if (templatefield.barcodetype.ToString().ToLower() == "upc-a")
                        {
                            // BarcodeEAN is later set to UPCA. Its lookup mirrors the other kinds
                            // but never touches Rowdata_str.
                            BarcodeEAN code128Bar = new BarcodeEAN();
                            code128Bar.TextAlignment = Element.ALIGN_CENTER;
                            for (int j = 0; j < objdatasource.Count; j++)
                            {
                                Datasource = objdatasource[j].ItemFieldName.ToLower().Trim();
                                if (templatefield.datasourcetext.ToLower().Trim() == Datasource)
                                {
                                    if (Datasource == "salesprice")
                                    {
                                        // For salesprice, a value exactly 12 characters long after
                                        // trimming sets Code to null, which the guard below treats
                                        // as nothing to draw. A shorter or longer numeric value
                                        // gets N2 formatting instead.
                                        if (templatefield.testdata.ToString().Trim().Length == 12)
                                        {
                                            code128Bar.Code = null;
                                        }
                                        else if (double.TryParse(templatefield.testdata.Trim(), out number))
                                        {
                                            code128Bar.Code = Convert.ToDouble(templatefield.testdata).ToString("N2");
                                        }
                                        else
                                        {
                                            code128Bar.Code = templatefield.testdata;
                                        }
                                    }
                                    else
                                    {
                                        code128Bar.Code = templatefield.testdata;
                                    }
                                }
                            }
                            code128Bar.StartStopText = false;
                            code128Bar.CodeType = Barcode.UPCA;
                            code128Bar.Extended = true;

                            // As with the other barcode kinds, a code UPC-A cannot encode drops only
                            // this field.
                            try
                            {
                            if (code128Bar.Code != null && code128Bar.Code != string.Empty)
                            {
                                code128Bar.Font = BaseFont.CreateFont(BaseFont.HELVETICA, "Cp1252", false);
                                // The text size and baseline come from this field's own _FontSize,
                                // so a blank fontsize gives 0.
                                code128Bar.Size = _FontSize;
                                code128Bar.Baseline = _FontSize;
                                iTextSharp.text.Image img = code128Bar.CreateImageWithBarcode(cb, iTextSharp.text.BaseColor.BLACK, iTextSharp.text.BaseColor.BLACK);
                                img.ScaleAbsolute((float)_imgWidth, (float)_imgHeight);
                                img.SetAbsolutePosition(Xpos, Ypos);
                                img.RotationDegrees = templatefield.orientation != "" ? Convert.ToSingle(templatefield.orientation) : 0;
                                cb.AddImage(img);
                            }
                            }
                            catch (Exception ex) { }
                        }
                        else if (templatefield.barcodetype.ToString().ToLower() == "code39")
                        {
                            // Code 39 follows the code128 steps without the checksum settings.
                            // Extended turns on full-ASCII encoding.
                            Barcode39 code128Bar = new Barcode39();
                            code128Bar.TextAlignment = Element.ALIGN_CENTER;
                            for (int j = 0; j < objdatasource.Count; j++)
                            {
                                Datasource = objdatasource[j].ItemFieldName.ToLower().Trim();
                                if (templatefield.datasourcetext.ToLower().Trim() == Datasource)
                                {

                                    if (Datasource == "salesprice")
                                    {
                                        if (double.TryParse(templatefield.testdata.Trim(), out number))
                                        {
                                            code128Bar.Code = Convert.ToDouble(templatefield.testdata).ToString("N2");
                                        }
                                        else
                                        {
                                            code128Bar.Code = templatefield.testdata;
                                        }
                                    }
                                    else
                                    {
                                        code128Bar.Code = templatefield.testdata;
                                        Rowdata_str = templatefield.fontsize;
                                    }
                                }
                            }
                            code128Bar.StartStopText = false;
                            code128Bar.Extended = true;
                            try
                            {
                                if (code128Bar.Code != null && code128Bar.Code != string.Empty)
                            {

                                if (fieldTypeName.ToLower() == "barcode" && Rowdata_str == "")
                                {
                                    code128Bar.Font = null;
                                }
                                else
                                {
                                    code128Bar.Font = BaseFont.CreateFont(BaseFont.HELVETICA, "Cp1252", false);
                                    code128Bar.Size = Convert.ToSingle(Rowdata_str);
                                    code128Bar.Baseline = Convert.ToSingle(Rowdata_str);
                                }
                                iTextSharp.text.Image img = code128Bar.CreateImageWithBarcode(cb, iTextSharp.text.BaseColor.BLACK, iTextSharp.text.BaseColor.BLACK);
                                img.ScaleAbsolute((float)_imgWidth, (float)_imgHeight);
                                img.SetAbsolutePosition(Xpos, Ypos);
                                img.RotationDegrees = templatefield.orientation != "" ? Convert.ToSingle(templatefield.orientation) : 0;
                                cb.AddImage(img);
                            }
                                }
                            catch (Exception ex)
                            {
                            }
                        }
                        else if (templatefield.barcodetype.ToString().ToLower() == "barcodeinter25")
                        {
                            // Interleaved 2 of 5, with the checksum digit hidden from the printed
                            // text. The lookup, font choice, stretch, position and rotation steps
                            // are the same as for code128.
                            BarcodeInter25 code128Bar = new BarcodeInter25();
                            code128Bar.TextAlignment = Element.ALIGN_CENTER;
                            code128Bar.ChecksumText = false;
                            for (int j = 0; j < objdatasource.Count; j++)
                            {
                                Datasource = objdatasource[j].ItemFieldName.ToLower().Trim();
                                if (templatefield.datasourcetext.ToLower().Trim() == Datasource)
                                {

                                    if (Datasource == "salesprice")
                                    {
                                        if (double.TryParse(templatefield.testdata.Trim(), out number))
                                        {
                                            code128Bar.Code = Convert.ToDouble(templatefield.testdata).ToString("N2");
                                        }
                                        else
                                        {
                                            code128Bar.Code = templatefield.testdata;
                                        }
                                    }
                                    else
                                    {
                                        code128Bar.Code = templatefield.testdata;
                                        Rowdata_str = templatefield.fontsize;
                                    }
                                }
                            }
                            code128Bar.StartStopText = false;
                            code128Bar.Extended = true;
                            try
                            {
                                if (code128Bar.Code != null && code128Bar.Code != string.Empty)
                            {

                                if (fieldTypeName.ToLower() == "barcode" && Rowdata_str == "")
                                {
                                    code128Bar.Font = null;
                                }
                                else
                                {
                                    code128Bar.Font = BaseFont.CreateFont(BaseFont.HELVETICA, "Cp1252", false);
                                    code128Bar.Size = Convert.ToSingle(Rowdata_str);
                                    code128Bar.Baseline = Convert.ToSingle(Rowdata_str);
                                }
                                iTextSharp.text.Image img = code128Bar.CreateImageWithBarcode(cb, iTextSharp.text.BaseColor.BLACK, iTextSharp.text.BaseColor.BLACK);
                                img.ScaleAbsolute((float)_imgWidth, (float)_imgHeight);
                                img.SetAbsolutePosition(Xpos, Ypos);
                                img.RotationDegrees = templatefield.orientation != "" ? Convert.ToSingle(templatefield.orientation) : 0;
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
                        // Every other field type is drawn as bold Helvetica at _FontSize inside
                        // one BeginText/EndText pair per field; a blank fontsize gives size 0.
                        cb.BeginText();

                        cb.SetFontAndSize(FontFactory.GetFont(FontFactory.HELVETICA_BOLD).BaseFont, _FontSize);
                        cb.SetTextMatrix(Xpos, Ypos);
                        // Text is drawn once for each ItemFieldName equal to datasourcetext. No
                        // match draws nothing, and duplicate names draw the same text again at the
                        // same spot.
                        for (int j = 0; j < objdatasource.Count; j++)
                        {
                            Datasource = objdatasource[j].ItemFieldName.ToLower().Trim();
                            if (templatefield.datasourcetext.ToLower().Trim() == Datasource)
                            {
                                if (Datasource == "salesprice")
                                {
                                    if (double.TryParse(templatefield.testdata.Trim(), out number))
                                    {
                                        // Alignment 0 is left-aligned at (Xpos, Ypos), and the
                                        // last argument rotates the text counter-clockwise by that
                                        // many degrees.
                                        cb.ShowTextAligned(0, Convert.ToDouble(templatefield.testdata).ToString("N2"), Xpos, Ypos, templatefield.orientation != "" ? Convert.ToSingle(templatefield.orientation) : 0f);
                                    }
                                    else
                                    {
                                        cb.ShowTextAligned(0, templatefield.testdata, Xpos, Ypos, templatefield.orientation != "" ? Convert.ToSingle(templatefield.orientation) : 0f);
                                    }
                                }
                                else if ((templatefield.wordwrap != "" ? Convert.ToInt32(templatefield.wordwrap) : 0) > 0 || (templatefield.orientation != "" ? Convert.ToSingle(templatefield.orientation) : 0) > 0)
                                {
                                    // WordWrap receives the wrap width (0 when wordwrap is blank)
                                    // and the font size. Its result is split only on "\r\n", so a
                                    // lone "\n" stays inside one line.
                                    string wrappedText = WordWrap(templatefield.testdata, (templatefield.wordwrap != "" ? Convert.ToInt32(templatefield.wordwrap) : 0), _FontSize);

                                    string[] wrappedLines = wrappedText.Split(new string[] { "\r\n" }, StringSplitOptions.None);

                                    // Each angle has its own fixed per-line step that follows the
                                    // text's own downward direction, whatever the font size. At 30
                                    // degrees the second line starts at (Xpos + 5, Ypos - 8) and
                                    // the third at (Xpos + 10, Ypos - 16). An angle not listed
                                    // here, such as 120, takes the steps of 0.
                                    if ((templatefield.orientation != "" ? Convert.ToSingle(templatefield.orientation) : 0) == 30)
                                    {
                                        float gap = 0;
                                        float gap1 = 0;
                                        foreach (var line in wrappedLines)
                                        {
                                            // Blank lines are not drawn, but they still advance
                                            // gap and gap1, so an empty wrapped line leaves a
                                            // one-step hole.
                                            if (!string.IsNullOrWhiteSpace(line))
                                            {
                                                cb.ShowTextAligned(0, line, Xpos + gap, Ypos - gap1, templatefield.orientation != "" ? Convert.ToSingle(templatefield.orientation) : 0);
                                            }

                                            gap = gap + 5;
                                            gap1 = gap1 + 8;

                                        }
                                    }
                                    else if ((templatefield.orientation != "" ? Convert.ToSingle(templatefield.orientation) : 0) == 60)
                                    {

                                        float gap = 0;
                                        float gap1 = 0;
                                        foreach (var line in wrappedLines)
                                        {
                                            if (!string.IsNullOrWhiteSpace(line))
                                            {
                                                cb.ShowTextAligned(0, line, Xpos + gap, Ypos - gap1, templatefield.orientation != "" ? Convert.ToSingle(templatefield.orientation) : 0);
                                            }

                                            // At 60 degrees each line moves 8 right and 6 down:
                                            // the second line starts at (Xpos + 8, Ypos - 6) and
                                            // the third at (Xpos + 16, Ypos - 12).
                                            gap = gap + 8;
                                            gap1 = gap1 + 6;

                                        }
                                    }
                                    else if ((templatefield.orientation != "" ? Convert.ToSingle(templatefield.orientation) : 0) == 90)
                                    {
                                        float gap = 0;
                                        float gap1 = 0;
                                        foreach (var line in wrappedLines)
                                        {
                                            if (!string.IsNullOrWhiteSpace(line))
                                            {
                                                cb.ShowTextAligned(0, line, Xpos + gap, Ypos - gap1, templatefield.orientation != "" ? Convert.ToSingle(templatefield.orientation) : 0);
                                            }

                                            // At 90 degrees the lines step only sideways, so the
                                            // second line starts at (Xpos + 9, Ypos) and the third
                                            // at (Xpos + 18, Ypos).
                                            gap = gap + 9;
                                            gap1 = gap1 + 0;

                                        }
                                    }
                                    else if ((templatefield.orientation != "" ? Convert.ToSingle(templatefield.orientation) : 0) == 180)
                                    {
                                        float gap = 0;
                                        float gap1 = 0;
                                        Array.Reverse(wrappedLines);
                                        foreach (var line in wrappedLines)
                                        {
                                            if (!string.IsNullOrWhiteSpace(line))
                                            {
                                                cb.ShowTextAligned(0, line, Xpos + gap, Ypos - gap1, templatefield.orientation != "" ? Convert.ToSingle(templatefield.orientation) : 0);
                                            }

                                            gap = gap + 0;
                                            gap1 = gap1 + 9;

                                        }
                                    }
                                    else if ((templatefield.orientation != "" ? Convert.ToSingle(templatefield.orientation) : 0) == 270)
                                    {
                                        float gap = 0;
                                        float gap1 = 0;
                                        foreach (var line in wrappedLines)
                                        {
                                            if (!string.IsNullOrWhiteSpace(line))
                                            {
                                                // At 270 degrees the step is subtracted from x, so
                                                // the second line starts at Xpos - 10 and the third
                                                // at Xpos - 20, while y stays at Ypos.
                                                cb.ShowTextAligned(0, line, Xpos - gap, Ypos - gap1, templatefield.orientation != "" ? Convert.ToSingle(templatefield.orientation) : 0);
                                            }

                                            gap = gap + 10;
                                            gap1 = gap1 + 0;

                                        }
                                    }
                                    else if ((templatefield.orientation != "" ? Convert.ToSingle(templatefield.orientation) : 0) == 45)
                                    {

                                        float gap = 0;
                                        float gap1 = 0;
                                        foreach (var line in wrappedLines)
                                        {

                                            if (!string.IsNullOrWhiteSpace(line))
                                            {
                                                cb.ShowTextAligned(0, line, Xpos + gap, Ypos - gap1, templatefield.orientation != "" ? Convert.ToSingle(templatefield.orientation) : 0);
                                            }

                                            // At 45 degrees the lines move diagonally by equal
                                            // amounts: (Xpos + 7, Ypos - 7), then (Xpos + 14, Ypos
                                            // - 14).
                                            gap = gap + 7;
                                            gap1 = gap1 + 7;

                                        }
                                    }
                                    else
                                    {
                                        // Angle 0 and any unlisted angle step straight down by 12
                                        // units per line whatever the font size, giving lines at
                                        // Ypos, Ypos - 12 and Ypos - 24.
                                        float gap = 0;
                                        float gap1 = 0;
                                        foreach (var line in wrappedLines)
                                        {
                                            if (!string.IsNullOrWhiteSpace(line))
                                            {
                                                cb.ShowTextAligned(0, line, Xpos + gap, Ypos - gap1, templatefield.orientation != "" ? Convert.ToSingle(templatefield.orientation) : 0);
                                            }

                                            gap = gap + 0;
                                            gap1 = gap1 + 12;

                                        }
                                    }

                                }
                                else if (!string.IsNullOrWhiteSpace(templatefield.linebreak) || (templatefield.orientation != "" ? Convert.ToSingle(templatefield.orientation) : 0) > 0)
                                {

                                    // Every whitespace character, spaces and line breaks included,
                                    // is removed from testdata before it is passed to
                                    // LineBreakByChar with the linebreak value and the font size.
                                    string testdata = Regex.Replace(System.Convert.ToString(templatefield.testdata), @"\s", "");
                                    string space_line_break = System.Convert.ToString(templatefield.linebreak);
                                    string wrappedText = LineBreakByChar(testdata, space_line_break, _FontSize);

                                    string[] separator = new string[] { "\r\n" };

                                    string[] wrappedLines = wrappedText.Split(separator, StringSplitOptions.None);
                                    // These per-angle steps repeat the ones used for word-wrapped
                                    // text above, so a change to one table has a twin here.
                                    if ((templatefield.orientation != "" ? Convert.ToSingle(templatefield.orientation) : 0) == 30)
                                    {
                                        float gap = 0;
                                        float gap1 = 0;
                                        foreach (var line in wrappedLines)
                                        {
                                            if (!string.IsNullOrWhiteSpace(line))
                                            {
                                                cb.ShowTextAligned(0, line, Xpos + gap, Ypos - gap1, templatefield.orientation != "" ? Convert.ToSingle(templatefield.orientation) : 0);
                                            }

                                            gap = gap + 5;
                                            gap1 = gap1 + 8;

                                        }
                                    }
                                    else if ((templatefield.orientation != "" ? Convert.ToSingle(templatefield.orientation) : 0) == 60)
                                    {

                                        float gap = 0;
                                        float gap1 = 0;
                                        foreach (var line in wrappedLines)
                                        {
                                            if (!string.IsNullOrWhiteSpace(line))
                                            {
                                                cb.ShowTextAligned(0, line, Xpos + gap, Ypos - gap1, templatefield.orientation != "" ? Convert.ToSingle(templatefield.orientation) : 0);
                                            }

                                            gap = gap + 8;
                                            gap1 = gap1 + 6;

                                        }
                                    }
                                    else if ((templatefield.orientation != "" ? Convert.ToSingle(templatefield.orientation) : 0) == 90)
                                    {
                                        float gap = 0;
                                        float gap1 = 0;
                                        foreach (var line in wrappedLines)
                                        {
                                            if (!string.IsNullOrWhiteSpace(line))
                                            {
                                                cb.ShowTextAligned(0, line, Xpos + gap, Ypos - gap1, templatefield.orientation != "" ? Convert.ToSingle(templatefield.orientation) : 0);
                                            }

                                            gap = gap + 9;
                                            gap1 = gap1 + 0;

                                        }
                                    }
                                    else if ((templatefield.orientation != "" ? Convert.ToSingle(templatefield.orientation) : 0) == 180)
                                    {
                                        float gap = 0;
                                        float gap1 = 0;
                                        Array.Reverse(wrappedLines);
                                        foreach (var line in wrappedLines)
                                        {
                                            if (!string.IsNullOrWhiteSpace(line))
                                            {
                                                cb.ShowTextAligned(0, line, Xpos + gap, Ypos - gap1, templatefield.orientation != "" ? Convert.ToSingle(templatefield.orientation) : 0);
                                            }

                                            gap = gap + 0;
                                            gap1 = gap1 + 9;

                                        }
                                    }
                                    else if ((templatefield.orientation != "" ? Convert.ToSingle(templatefield.orientation) : 0) == 270)
                                    {
                                        float gap = 0;
                                        float gap1 = 0;
                                        foreach (var line in wrappedLines)
                                        {
                                            if (!string.IsNullOrWhiteSpace(line))
                                            {
                                                cb.ShowTextAligned(0, line, Xpos - gap, Ypos - gap1, templatefield.orientation != "" ? Convert.ToSingle(templatefield.orientation) : 0);
                                            }

                                            gap = gap + 10;
                                            gap1 = gap1 + 0;

                                        }
                                    }
                                    else if ((templatefield.orientation != "" ? Convert.ToSingle(templatefield.orientation) : 0) == 45)
                                    {

                                        float gap = 0;
                                        float gap1 = 0;
                                        foreach (var line in wrappedLines)
                                        {

                                            if (!string.IsNullOrWhiteSpace(line))
                                            {
                                                cb.ShowTextAligned(0, line, Xpos + gap, Ypos - gap1, templatefield.orientation != "" ? Convert.ToSingle(templatefield.orientation) : 0);
                                            }

                                            gap = gap + 7;
                                            gap1 = gap1 + 7;

                                        }
                                    }
                                    else
                                    {
                                        float gap = 0;
                                        float gap1 = 0;
                                        foreach (var line in wrappedLines)
                                        {
                                            if (!string.IsNullOrWhiteSpace(line))
                                            {
                                                cb.ShowTextAligned(0, line, Xpos + gap, Ypos - gap1, templatefield.orientation != "" ? Convert.ToSingle(templatefield.orientation) : 0);
                                            }

                                            gap = gap + 0;
                                            gap1 = gap1 + 12;

                                        }
                                    }
                                }
                                else
                                {
                                    // With no wrap width, no positive angle and a blank linebreak,
                                    // testdata is drawn as a single line exactly as given.
                                    cb.ShowTextAligned(0, templatefield.testdata, Xpos, Ypos, templatefield.orientation != "" ? Convert.ToSingle(templatefield.orientation) : 0);
                                }
                            }

                        }
                        // Closes the text block opened for this field, so each text field has its
                        // own BeginText/EndText pair before the next field is drawn.
                        cb.EndText();
                    }
                }
            }

            // With no fields, a 9-point dot is written at the text origin, the page's lower-left
            // corner, so the page has some content before Close.
            if (objtemplatedetailslist.Count == 0)
            {
                cb.BeginText();
                // Helvetica with Cp1252 and no embedding is one of the standard PDF fonts, so no
                // font data is written into the file.
                BaseFont bfhindi = BaseFont.CreateFont(BaseFont.HELVETICA, "Cp1252", false);
                cb.SetFontAndSize(bfhindi, 9);
                cb.ShowText(".");
                cb.EndText();
            }
            // The same dot is also written whenever the document still reports page number zero.
            if (document.PageNumber == 0)
            {
                cb.BeginText();
                BaseFont bfhindi = BaseFont.CreateFont(BaseFont.HELVETICA, "Cp1252", false);
                cb.SetFontAndSize(bfhindi, 9);
                cb.ShowText(".");
                cb.EndText();
            }
            // Closing the document finishes the page and writes the PDF; the writer is closed
            // after it.
            document.Close();
            pWriter.Close();

            // ConvertPdfToImage runs only after Close, when the file is complete. Both count
            // branches use the same size, twice the page size: a header width of 2 gives an image
            // width of 4 * pointmultiplier.
            if (objtemplatedetailslist.Count == 0)
            {
                imageWidth = Convert.ToSingle(templateheaderwidth) * 2 * pointmultiplier;
                imageHeight = Convert.ToSingle(templateheaderheight) * 2 * pointmultiplier;
                ConvertPdfToImage(Templatename, imageWidth, imageHeight);
            }
            if (objtemplatedetailslist.Count > 0)
            {
                imageWidth = Convert.ToSingle(templateheaderwidth) * 2 * pointmultiplier;
                imageHeight = Convert.ToSingle(templateheaderheight) * 2 * pointmultiplier;
                ConvertPdfToImage(Templatename, imageWidth, imageHeight);
            }
            return string.Empty;
        }

        /// <summary>
        /// Sets up an A4 document with zero margins and a writer on ZPLFormat\TemplateName.pdf,
        /// creating the folder if needed and truncating any existing file. Returns TemplateName
        /// unchanged.
        /// </summary>
        public string CreateSpclReportPDF(string TemplateName)
        {
            string pdfPath = string.Empty;
            pdfPath = System.Windows.Forms.Application.StartupPath + "\\ZPLFormat\\" + TemplateName + ".pdf";

            if (!Directory.Exists(System.Windows.Forms.Application.StartupPath + "\\ZPLFormat"))
            {
                Directory.CreateDirectory(System.Windows.Forms.Application.StartupPath + "\\ZPLFormat");
            }

            var document = new Document(iTextSharp.text.PageSize.A4, 0, 0, 0, 0);
            document.SetMargins(0, 0, 0, 0);
            PdfWriter pWriter = PdfWriter.GetInstance(document, new FileStream(pdfPath, FileMode.Create));
            return TemplateName;
        }
    }
}
