/*
 * Builds label previews and test prints from a template. InsertImageToPDF draws each template
 * element (picture, line, barcode or text) with iTextSharp onto one PDF page under ZPLFormat. It
 * then has ConvertPdfToImage render that page with NReco's PdfToImageConverter into a TIFF under
 * PdfImagesList. CreateTestTemplate reads the same ZPLFormat PDF, so InsertImageToPDF must have
 * run for that template first; it renders the page to a TIFF under TestPrint and hands it to
 * TestPrint, which shows a print dialog and prints the image scaled to the page.
 * ConvertPdfToPrintImage does the same kind of render from a PDF under ZPLPrint, at the printer's
 * resolution. DeleteResizeImage removes a named image's files from the template's OriginalImages
 * and ResizeImages folders.
 */
using iTextSharp.text;
using iTextSharp.text.pdf;
using NPOI.HSSF.UserModel;
using NPOI.HSSF.Util;
using NPOI.SS.UserModel;
using NReco.PdfRenderer;
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Drawing;
using System.Drawing.Imaging;
using System.Drawing.Printing;
using System.Drawing.Text;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Windows.Forms;
using System.Xml.Linq;

namespace OBLENIA
{
    public partial class clsTemplateLabelXmlwork
    {
        /// <summary>
        /// Builds a one-page PDF of the template in ZPLFormat from the element list, then renders
        /// it to a TIFF preview via ConvertPdfToImage. Positions and barcode sizes in the list are
        /// inches given as strings; image and line sizes are page units, as the resized image is.
        /// </summary>
        public string InsertImageToPDF(string Templatename, string templateheaderwidth, string templateheaderheight, string TransType, string resizeImagePath, float imgaddwidth, float imgaddheight
                                            , float imgxpos, float imgypos, List<clsTemplateLabelXmlwork> objtemplatedetailslist, List<QuickBooksField> objdatasource)
        {
            // Placeholder only; the value is replaced from the template height before the page is
            // built.
            float pageHeight = 48;
            float imageWidth = 48;
            float imageHeight = 48;
            // Dividing an inch value by this constant gives page units, so 0.5 inch becomes about
            // 48 and 1.25 inches about 120.
            float inchesPerPoint = 0.010416F;
            float xpos;
            float ypos;
            float fontSize;
            float? imgnewwidth;
            float? imgwidth;
            float? imgheight;
            int id = 0;
            string filesPath = string.Empty;
            string outputFile = string.Empty;
            string scanvalue = string.Empty;
            double number;
            string wrappedText = string.Empty;
            // Per-line offsets for wrapped text, shared by every orientation branch below; each
            // branch resets them to 0 before its first line.
            float x_pos = 48;
            float y_pos = 48;

            pdfImageDelete(Templatename); //Delete ZplFormatPdf Creation file

            // ConvertPdfToImage and CreateTestTemplate rebuild this same path from the template
            // name, so the name passed to them must match the one used here.
            filesPath = Application.StartupPath + "\\ZPLFormat\\" + Templatename + ".pdf";
            // The FileStream below needs the folder to exist.
            if (!System.IO.Directory.Exists(Application.StartupPath + "\\ZPLFormat"))
                System.IO.Directory.CreateDirectory(Application.StartupPath + "\\ZPLFormat");

            // Page size is inches × 96: a 2 × 1 inch header gives a 192 × 96 point page.
            float pageWidth = Convert.ToSingle(templateheaderwidth) * pointmultiplier;
            pageHeight = Convert.ToSingle(templateheaderheight) * pointmultiplier;

            // Zero margins on all sides, so every absolute position below is measured from the
            // page's own lower-left corner, and y counts upward from the bottom edge.
            Document doc = new Document(new iTextSharp.text.Rectangle(pageWidth, pageHeight), 0F, 0F, 0F, 0F);
            // FileMode.Create overwrites any PDF already at this path for the template.
            PdfWriter wri = PdfWriter.GetInstance(doc, new FileStream(filesPath, FileMode.Create));
            doc.Open();//open the document
            // All drawing goes straight onto the direct content layer at absolute coordinates, not
            // through the document's text flow.
            PdfContentByte cb = wri.DirectContent;
            // Each element is placed independently; with an empty list the loop is skipped and
            // only the placeholder dot further down is written.
            if (objtemplatedetailslist.Count > 0)
            {
                foreach (clsTemplateLabelXmlwork objdetailsval in objtemplatedetailslist)
                {
                    // Stored positions are inches held as strings; for example, xposition "0.25"
                    // gives an x of about 24 page units from the left edge.
                    xpos = Convert.ToSingle(objdetailsval.xposition) / inchesPerPoint;
                    ypos = Convert.ToSingle(objdetailsval.yposition) / inchesPerPoint;
                    // An empty fontsize becomes 0, and that 0 is then used as the barcode text
                    // size and baseline or as the text font size.
                    fontSize = objdetailsval.fontsize != "" ? Convert.ToSingle(objdetailsval.fontsize) : 0F;
                    // Barcode height and width are converted from inches like positions;
                    // imgnewwidth is used further down as both sides of the square DataMatrix
                    // symbol.
                    imgheight = objdetailsval.imgheight != "" ? Convert.ToSingle(objdetailsval.imgheight) / inchesPerPoint : 0F;
                    imgwidth = objdetailsval.imgwidth != "" ? Convert.ToSingle(objdetailsval.imgwidth) / inchesPerPoint : 0F;
                    imgnewwidth = objdetailsval.imgnewwidth != "" ? Convert.ToSingle(objdetailsval.imgnewwidth) / inchesPerPoint : 0F;

                    // The type is lower-cased and trimmed first, so "Image", " line " and "LINE"
                    // all take this branch.
                    if (objdetailsval.fieldtype.ToLower().Trim() == "image" || objdetailsval.fieldtype.ToLower().Trim() == "line")
                    {
                        float? x = Convert.ToSingle(objdetailsval.xposition) / inchesPerPoint;
                        float? y = Convert.ToSingle(objdetailsval.yposition) / inchesPerPoint;
                        iTextSharp.text.Image img;

                        // A resized picture file on disk wins; without one, a line falls back to
                        // bar.jpg and any other picture falls back to default.png, both stretched
                        // to the element's size.
                        if (System.IO.File.Exists(objdetailsval.resizeimgpath))
                        {
                            img = iTextSharp.text.Image.GetInstance(objdetailsval.resizeimgpath);

                            // The size that remains is the one set by ScaleAbsolute, which sets
                            // width and height separately, so the picture is stretched to exactly
                            // imgwidth by imgheight whatever its own aspect ratio.
                            img.ScaleToFit(Convert.ToSingle(objdetailsval.imgwidth),
                                Convert.ToSingle(objdetailsval.imgheight));
                            img.ScaleAbsolute(Convert.ToSingle(objdetailsval.imgwidth),
                                Convert.ToSingle(objdetailsval.imgheight));

                            img.SetAbsolutePosition(x.Value, y.Value);

                            // Orientation is in degrees; empty means 0. Only a picture loaded from
                            // its own file is rotated; the bar.jpg and default.png fallbacks are
                            // always drawn unrotated.
                            img.RotationDegrees = objdetailsval.orientation != "" ? Convert.ToSingle(objdetailsval.orientation) : 0F;
                            cb.AddImage(img);
                        }
                        else
                        {
                            if (objdetailsval.fieldtype.ToLower().Trim() == "line")
                            {
                                // bar.jpg stretched to the element's width and height serves as
                                // the drawn line.
                                img = iTextSharp.text.Image.GetInstance(Application.StartupPath + "\\Images\\bar.jpg");

                                img.ScaleToFit(Convert.ToSingle(objdetailsval.imgwidth), Convert.ToSingle(objdetailsval.imgheight));
                                img.ScaleAbsolute(Convert.ToSingle(objdetailsval.imgwidth), Convert.ToSingle(objdetailsval.imgheight));

                                img.SetAbsolutePosition(x.Value, y.Value);
                                cb.AddImage(img);
                            }
                            else
                            {
                                // Placeholder picture used when the element's resized picture file
                                // is missing.
                                img = iTextSharp.text.Image.GetInstance(Application.StartupPath + "\\Images\\default.png");
                                img.ScaleToFit(Convert.ToSingle(objdetailsval.imgwidth),
                                    Convert.ToSingle(objdetailsval.imgheight));
                                img.ScaleAbsolute(Convert.ToSingle(objdetailsval.imgwidth),
                                    Convert.ToSingle(objdetailsval.imgheight));
                                img.SetAbsolutePosition(x.Value, y.Value);
                                cb.AddImage(img);
                            }
                        }
                    }
                    else if (objdetailsval.fieldtype.ToLower().Trim() == "barcode")
                    {
                        // Barcode kinds are matched lower-case; code128, gs1 and datamatrix are
                        // tested by separate ifs, then upc-a, code39 and barcodeinter25 form one
                        // if/else-if chain.
                        if (objdetailsval.barcodetype.ToString().ToLower() == "code128")
                        {
                            Barcode128 code128 = new Barcode128();
                            code128.TextAlignment = Element.ALIGN_CENTER;
                            // The data source only decides whether the element is drawn: its
                            // datasourcetext must equal some ItemFieldName, ignoring case and
                            // outer spaces. The encoded value is always the element's testdata.
                            // For salesprice, numeric testdata is formatted "N2" in the current
                            // culture, so "1234.5" becomes "1,234.50" where the group separator is
                            // a comma. Several matching fields simply set the same value again.
                            for (int i = 0; i < objdatasource.Count; i++)
                            {
                                scanvalue = objdatasource[i].ItemFieldName.ToLower().Trim();
                                if (objdetailsval.datasourcetext.ToLower().Trim() == scanvalue)
                                {
                                    if (scanvalue == "salesprice")
                                    {
                                        if (double.TryParse(objdetailsval.testdata.Trim(), out number))
                                            code128.Code = Convert.ToDouble(objdetailsval.testdata).ToString("N2");
                                        else
                                            code128.Code = objdetailsval.testdata;
                                    }
                                    else
                                        code128.Code = objdetailsval.testdata;
                                }
                            }
                            // Start and stop characters are not printed in the readable text under
                            // the bars.
                            code128.StartStopText = false;
                            try
                            {
                                // If no field matched, Code is still null and nothing is drawn.
                                // Any exception while building or placing the barcode is
                                // swallowed, so only this element is dropped and the rest of the
                                // page still renders.
                                if (code128.Code != null && code128.Code != string.Empty)
                                {
                                    code128.CodeType = Barcode.EAN13;
                                    code128.Extended = true;
                                    code128.Font = BaseFont.CreateFont("Helvetica", BaseFont.CP1252, false);
                                    // Size sets the height of the readable text and Baseline its
                                    // distance from the bars; both come from the element's font
                                    // size.
                                    code128.Size = fontSize;
                                    code128.Baseline = fontSize;
                                    // Bars and readable text are both drawn in black.
                                    iTextSharp.text.Image image128 = code128.CreateImageWithBarcode(cb, iTextSharp.text.BaseColor.BLACK, iTextSharp.text.BaseColor.BLACK);

                                    // The generated symbol is stretched to the converted width and
                                    // height, and its lower-left corner is placed at the element
                                    // position.
                                    image128.ScaleAbsolute(imgwidth.Value, imgheight.Value);
                                    image128.SetAbsolutePosition(xpos, ypos);
                                    image128.RotationDegrees = objdetailsval.orientation != "" ? Convert.ToSingle(objdetailsval.orientation) : 0F;
                                    cb.AddImage(image128);
                                }
                            }
                            catch (Exception ex) { }
                        }
                        if (objdetailsval.barcodetype.ToString().ToLower() == "gs1")
                        {
                            Barcode128 BarcodeGs = new Barcode128();
                            // CODE128_UCC is the GS1 form of Code 128, so a GS1 element is
                            // otherwise built exactly like a Code 128 one.
                            BarcodeGs.CodeType = Barcode.CODE128_UCC;
                            BarcodeGs.TextAlignment = Element.ALIGN_CENTER;
                            for (int i = 0; i < objdatasource.Count; i++)
                            {
                                scanvalue = objdatasource[i].ItemFieldName.ToLower().Trim();
                                if (objdetailsval.datasourcetext.ToLower().Trim() == scanvalue)
                                {
                                    if (scanvalue == "salesprice")
                                    {
                                        if (double.TryParse(objdetailsval.testdata.Trim(), out number))
                                            BarcodeGs.Code = Convert.ToDouble(objdetailsval.testdata).ToString("N2");
                                        else
                                            BarcodeGs.Code = objdetailsval.testdata;
                                    }
                                    else
                                        BarcodeGs.Code = objdetailsval.testdata;
                                }
                            }
                            BarcodeGs.StartStopText = false;
                            try
                            {
                                if (BarcodeGs.Code != null && BarcodeGs.Code != string.Empty)
                                {
                                    BarcodeGs.Extended = true;
                                    BarcodeGs.Font = BaseFont.CreateFont("Helvetica", BaseFont.CP1252, false);
                                    BarcodeGs.Size = fontSize;
                                    BarcodeGs.Baseline = fontSize;
                                    iTextSharp.text.Image imagegs = BarcodeGs.CreateImageWithBarcode(cb, iTextSharp.text.BaseColor.BLACK, iTextSharp.text.BaseColor.BLACK);
                                    imagegs.ScaleAbsolute(imgwidth.Value, imgheight.Value);
                                    imagegs.SetAbsolutePosition(xpos, ypos);
                                    imagegs.RotationDegrees = objdetailsval.orientation != "" ? Convert.ToSingle(objdetailsval.orientation) : 0F;
                                    cb.AddImage(imagegs);
                                }
                            }
                            catch (Exception ex) { }
                        }
                        // Here id holds Generate's status code and only 0 leads to drawing; an
                        // IndexOutOfRangeException from Generate is turned into 1 so the symbol is
                        // skipped rather than the whole PDF failing.
                        if (objdetailsval.barcodetype.ToString().ToLower() == "datamatrix")
                        {

                            BarcodeDatamatrix datamatrixBarcode = new BarcodeDatamatrix();
                            // DM_AUTO lets the library choose the symbol size that fits the data.
                            datamatrixBarcode.Options = BarcodeDatamatrix.DM_AUTO;
                            for (int i = 0; i < objdatasource.Count; i++)
                            {
                                scanvalue = objdatasource[i].ItemFieldName.ToLower().Trim();
                                if (objdetailsval.datasourcetext.ToLower().Trim() == scanvalue)
                                {
                                    if (scanvalue == "salesprice")
                                    {
                                        if (double.TryParse(objdetailsval.testdata.Trim(), out number))
                                        {
                                            try
                                            {
                                                // Same "N2" formatting of a numeric sales price as
                                                // for the other barcode kinds, before encoding.
                                                id = datamatrixBarcode.Generate(Convert.ToDouble(objdetailsval.testdata).ToString("N2"));
                                            }
                                            catch (System.IndexOutOfRangeException ex)
                                            {
                                                id = 1;
                                            }
                                        }

                                        else
                                        {
                                            try
                                            {
                                                id = datamatrixBarcode.Generate(objdetailsval.testdata);
                                            }
                                            catch (System.IndexOutOfRangeException ex)
                                            {
                                                id = 1;
                                            }
                                        }
                                    }
                                    else
                                    {
                                        try
                                        {
                                            id = datamatrixBarcode.Generate(objdetailsval.testdata);
                                        }
                                        catch (System.IndexOutOfRangeException ex)
                                        {
                                            id = 1;
                                        }
                                    }

                                }
                            }
                            try
                            {
                                if (id == 0)
                                {
                                    iTextSharp.text.Image image2;
                                    image2 = datamatrixBarcode.CreateImage();
                                    // Width and height both come from imgnewwidth, keeping the
                                    // symbol square.
                                    image2.ScaleAbsolute(imgnewwidth.Value, imgnewwidth.Value);
                                    image2.SetAbsolutePosition(xpos, ypos);
                                    image2.RotationDegrees = objdetailsval.orientation != "" ? Convert.ToSingle(objdetailsval.orientation) : 0F;
                                    cb.AddImage(image2);
                                }
                            }
                            catch (Exception ex) { }
                        }
                        // This if starts its own chain, so a code39 or barcodeinter25 element is
                        // checked only after this test fails.
                        if (objdetailsval.barcodetype.ToString().ToLower() == "upc-a")
                        {
                            BarcodeEAN upcbarcode = new BarcodeEAN();
                            upcbarcode.TextAlignment = Element.ALIGN_CENTER;
                            for (int i = 0; i < objdatasource.Count; i++)
                            {
                                scanvalue = objdatasource[i].ItemFieldName.ToLower().Trim();
                                if (objdetailsval.datasourcetext.ToLower().Trim() == scanvalue)
                                {
                                    if (scanvalue == "salesprice")
                                    {
                                        // For a sales price field, testdata exactly 12 characters
                                        // long sets Code to null, so the UPC-A element is not
                                        // drawn; any other length goes through the usual numeric
                                        // "N2" formatting.
                                        if (objdetailsval.testdata.ToString().Trim().Length == 12)
                                        {
                                            upcbarcode.Code = null;
                                        }
                                        else if (double.TryParse(objdetailsval.testdata.Trim(), out number))
                                            upcbarcode.Code = Convert.ToDouble(objdetailsval.testdata).ToString("N2");
                                        else
                                            upcbarcode.Code = objdetailsval.testdata;
                                    }
                                    else
                                        upcbarcode.Code = objdetailsval.testdata;
                                }
                            }
                            upcbarcode.StartStopText = false;
                            // The type is fixed to UPC-A after the value is chosen; a value
                            // outside what UPC-A accepts throws during image creation and is
                            // swallowed below.
                            upcbarcode.CodeType = Barcode.UPCA;
                            upcbarcode.Extended = true;
                            // As with the other barcode kinds, a code UPC-A cannot encode drops only
                            // this field.
                            try
                            {
                            if (upcbarcode.Code != null && upcbarcode.Code != string.Empty)
                            {
                                upcbarcode.Font = BaseFont.CreateFont("Helvetica", BaseFont.CP1252, false);
                                upcbarcode.Size = fontSize;
                                upcbarcode.Baseline = fontSize;
                                iTextSharp.text.Image imageupc = upcbarcode.CreateImageWithBarcode(cb, BaseColor.BLACK, BaseColor.BLACK);
                                imageupc.ScaleAbsolute(imgwidth.Value, imgheight.Value);
                                imageupc.SetAbsolutePosition(xpos, ypos);
                                imageupc.RotationDegrees = objdetailsval.orientation != "" ? Convert.ToSingle(objdetailsval.orientation) : 0F;
                                cb.AddImage(imageupc);
                            }
                            }
                            catch (Exception ex) { }
                        }
                        else if (objdetailsval.barcodetype.ToString().ToLower() == "code39")
                        {
                            // Extended mode on Code 39 lets the full ASCII range be encoded, not
                            // just the basic 43-character set.
                            Barcode39 barCode39 = new Barcode39();
                            barCode39.TextAlignment = Element.ALIGN_CENTER;
                            for (int i = 0; i < objdatasource.Count; i++)
                            {
                                scanvalue = objdatasource[i].ItemFieldName.ToLower().Trim();
                                if (objdetailsval.datasourcetext.ToLower().Trim() == scanvalue)
                                {
                                    if (scanvalue == "salesprice")
                                    {
                                        if (double.TryParse(objdetailsval.testdata.Trim(), out number))
                                            barCode39.Code = Convert.ToDouble(objdetailsval.testdata).ToString("N2");
                                        else
                                            barCode39.Code = objdetailsval.testdata;
                                    }
                                    else
                                        barCode39.Code = objdetailsval.testdata;
                                }
                            }
                            barCode39.StartStopText = false;
                            barCode39.Extended = true;
                            try
                            {
                                if (barCode39.Code != null && barCode39.Code != string.Empty)
                                {
                                    barCode39.Font = BaseFont.CreateFont("Helvetica", BaseFont.CP1252, false);
                                    barCode39.Size = fontSize;
                                    barCode39.Baseline = fontSize;
                                    iTextSharp.text.Image image39 = barCode39.CreateImageWithBarcode(cb, BaseColor.BLACK, BaseColor.BLACK);
                                    image39.ScaleAbsolute(imgwidth.Value, imgheight.Value);
                                    image39.SetAbsolutePosition(xpos, ypos);
                                    image39.RotationDegrees = objdetailsval.orientation != "" ? Convert.ToSingle(objdetailsval.orientation) : 0F;
                                    cb.AddImage(image39);
                                }
                            }
                            catch (Exception ex) { }
                        }
                        else if (objdetailsval.barcodetype.ToString().ToLower() == "barcodeinter25")
                        {
                            BarcodeInter25 inter = new BarcodeInter25();
                            inter.TextAlignment = Element.ALIGN_CENTER;
                            // The check digit is not added to the readable text under the bars.
                            inter.ChecksumText = false;
                            for (int i = 0; i < objdatasource.Count; i++)
                            {
                                scanvalue = objdatasource[i].ItemFieldName.ToLower().Trim();
                                if (objdetailsval.datasourcetext.ToLower().Trim() == scanvalue)
                                {
                                    if (scanvalue == "salesprice")
                                    {
                                        if (double.TryParse(objdetailsval.testdata.Trim(), out number))
                                            inter.Code = Convert.ToDouble(objdetailsval.testdata).ToString("N2");
                                        else
                                            inter.Code = objdetailsval.testdata;
                                    }
                                    else
                                        inter.Code = objdetailsval.testdata;
                                }
                            }
                            inter.StartStopText = false;
                            inter.Extended = true;
                            try
                            {
                                if (inter.Code != null && inter.Code != string.Empty)
                                {
                                    inter.Font = BaseFont.CreateFont("Helvetica", BaseFont.CP1252, false);
                                    inter.Size = fontSize;
                                    inter.Baseline = fontSize;
                                    iTextSharp.text.Image image8 = inter.CreateImageWithBarcode(cb, BaseColor.BLACK, BaseColor.BLACK);
                                    image8.ScaleAbsolute(imgwidth.Value, imgheight.Value);
                                    image8.SetAbsolutePosition(xpos, ypos);
                                    image8.RotationDegrees = objdetailsval.orientation != "" ? Convert.ToSingle(objdetailsval.orientation) : 0F;
                                    cb.AddImage(image8);
                                }
                            }
                            catch (Exception ex) { }
                        }
                    }
                    else
                    {
                        // Every other field type is drawn as text in Helvetica-Bold at the
                        // element's font size. The text block is opened and closed even when no
                        // data-source field matches and nothing is shown.
                        cb.BeginText();
                        cb.SetFontAndSize(FontFactory.GetFont("Helvetica-Bold").BaseFont, fontSize);
                        // ShowTextAligned below is given its own coordinates and rotation, so
                        // those set the final placement.
                        cb.SetTextMatrix(xpos, ypos);
                        for (int i = 0; i < objdatasource.Count; i++)
                        {
                            scanvalue = objdatasource[i].ItemFieldName.ToLower().Trim();
                            if (objdetailsval.datasourcetext.ToLower().Trim() == scanvalue)
                            {
                                if (scanvalue == "salesprice")
                                {
                                    // Sales price text is formatted the same way as sales price
                                    // barcode values.
                                    if (double.TryParse(objdetailsval.testdata.Trim(), out number))
                                        cb.ShowTextAligned(Element.ALIGN_LEFT, Convert.ToDouble(objdetailsval.testdata).ToString("N2"), xpos, ypos, objdetailsval.orientation != "" ? Convert.ToSingle(objdetailsval.orientation) : 0F);
                                    else
                                        cb.ShowTextAligned(Element.ALIGN_LEFT, objdetailsval.testdata, xpos, ypos, objdetailsval.orientation != "" ? Convert.ToSingle(objdetailsval.orientation) : 0F);
                                }
                                else if ((objdetailsval.wordwrap != "" ? Convert.ToInt32(objdetailsval.wordwrap) : 0) > 0 || (objdetailsval.orientation != "" ? Convert.ToSingle(objdetailsval.orientation) : 0) > 0)
                                {
                                    // WordWrap's output is treated as lines separated by CRLF.
                                    wrappedText = WordWrap(objdetailsval.testdata, (objdetailsval.wordwrap != "" ? Convert.ToInt32(objdetailsval.wordwrap) : 0), fontSize);

                                    // StringSplitOptions.None keeps empty entries, so blank lines
                                    // are still counted when stepping the offsets.
                                    string[] lines = wrappedText.Split(new string[] { "\r\n" }, StringSplitOptions.None);

                                    // Each wrapped line is shifted from the element origin by a
                                    // fixed step per orientation: at 30 degrees, 5 right and 8
                                    // down per line, so the third line sits at xpos + 10, ypos -
                                    // 16. The step is added even for blank lines, so a blank line
                                    // still leaves a gap. Any orientation other than 30, 45, 60,
                                    // 90, 180 and 270 takes the steps of 0.
                                    if ((objdetailsval.orientation != "" ? Convert.ToSingle(objdetailsval.orientation) : 0) == 30)
                                    {
                                        x_pos = 0;
                                        y_pos = 0;
                                        foreach (string lines1 in lines)
                                        {
                                            if (!string.IsNullOrWhiteSpace(lines1))
                                                cb.ShowTextAligned(Element.ALIGN_LEFT,
                                                  lines1, xpos + x_pos, ypos - y_pos,
                                                  objdetailsval.orientation != "" ? Convert.ToSingle(objdetailsval.orientation) : 0F);
                                            x_pos += 5;
                                            y_pos += 8;
                                        }
                                    }
                                    else if ((objdetailsval.orientation != "" ? Convert.ToSingle(objdetailsval.orientation) : 0) == 60)
                                    {
                                        x_pos = 0;
                                        y_pos = 0;
                                        foreach (string lines1 in lines)
                                        {
                                            if (!string.IsNullOrWhiteSpace(lines1))
                                                cb.ShowTextAligned(Element.ALIGN_LEFT,
                                                  lines1, xpos + x_pos, ypos - y_pos,
                                                  objdetailsval.orientation != "" ? Convert.ToSingle(objdetailsval.orientation) : 0F);
                                            x_pos += 8;
                                            y_pos += 6;
                                        }
                                    }
                                    else if ((objdetailsval.orientation != "" ? Convert.ToSingle(objdetailsval.orientation) : 0) == 90)
                                    {
                                        x_pos = 0;
                                        y_pos = 0;
                                        foreach (string lines1 in lines)
                                        {
                                            if (!string.IsNullOrWhiteSpace(lines1))
                                                cb.ShowTextAligned(Element.ALIGN_LEFT,
                                                  lines1, xpos + x_pos, ypos - y_pos,
                                                  objdetailsval.orientation != "" ? Convert.ToSingle(objdetailsval.orientation) : 0F);
                                            // At 90 degrees lines step 9 units to the right and
                                            // stay at the same y.
                                            x_pos += 9;
                                            y_pos += 0;
                                        }
                                    }
                                    else if ((objdetailsval.orientation != "" ? Convert.ToSingle(objdetailsval.orientation) : 0) == 180)
                                    {
                                        x_pos = 0;
                                        y_pos = 0;
                                        // At 180 degrees the lines are reversed, so the last line
                                        // is drawn at the origin and earlier lines go 9 units
                                        // further down each: with three lines the first sits at
                                        // ypos - 18.
                                        Array.Reverse(lines);
                                        foreach (string lines1 in lines)
                                        {
                                            if (!string.IsNullOrWhiteSpace(lines1))
                                                cb.ShowTextAligned(Element.ALIGN_LEFT,
                                                  lines1, xpos + x_pos, ypos - y_pos,
                                                  objdetailsval.orientation != "" ? Convert.ToSingle(objdetailsval.orientation) : 0F);
                                            x_pos += 0;
                                            y_pos += 9;
                                        }
                                    }
                                    else if ((objdetailsval.orientation != "" ? Convert.ToSingle(objdetailsval.orientation) : 0) == 270)
                                    {
                                        x_pos = 0;
                                        y_pos = 0;
                                        foreach (string lines1 in lines)
                                        {
                                            if (!string.IsNullOrWhiteSpace(lines1))
                                                cb.ShowTextAligned(Element.ALIGN_LEFT,
                                                  lines1, xpos - x_pos, ypos - y_pos,
                                                  objdetailsval.orientation != "" ? Convert.ToSingle(objdetailsval.orientation) : 0F);
                                            x_pos += 10;
                                            y_pos += 0;
                                        }
                                    }
                                    else if ((objdetailsval.orientation != "" ? Convert.ToSingle(objdetailsval.orientation) : 0) == 45)
                                    {
                                        x_pos = 0;
                                        y_pos = 0;
                                        foreach (string lines1 in lines)
                                        {
                                            if (!string.IsNullOrWhiteSpace(lines1))
                                                cb.ShowTextAligned(Element.ALIGN_LEFT,
                                                  lines1, xpos + x_pos, ypos - y_pos,
                                                  objdetailsval.orientation != "" ? Convert.ToSingle(objdetailsval.orientation) : 0F);
                                            x_pos += 7;
                                            y_pos += 7;
                                        }
                                    }
                                    else
                                    {
                                        x_pos = 0;
                                        y_pos = 0;
                                        foreach (string lines1 in lines)
                                        {
                                            if (!string.IsNullOrWhiteSpace(lines1))
                                                cb.ShowTextAligned(Element.ALIGN_LEFT,
                                                  lines1, xpos + x_pos, ypos - y_pos,
                                                  objdetailsval.orientation != "" ? Convert.ToSingle(objdetailsval.orientation) : 0F);
                                            x_pos += 0;
                                            // At 0 degrees, or any orientation without its own
                                            // branch, lines stack 12 units apart downward: the
                                            // second line sits at ypos - 12.
                                            y_pos += 12;
                                        }
                                    }
                                }
                                else
                                    cb.ShowTextAligned(Element.ALIGN_LEFT, objdetailsval.testdata, xpos, ypos, objdetailsval.orientation != "" ? Convert.ToSingle(objdetailsval.orientation) : 0F);
                            }
                        }
                        cb.EndText();
                    }
                }
            }

            // An empty template would leave a PDF without content, which iTextSharp will not
            // close, so a single small dot is written to give the page content.
            if (objtemplatedetailslist.Count == 0)
            {
                cb.BeginText();
                BaseFont bfinch = BaseFont.CreateFont("Helvetica", BaseFont.CP1252, false);
                cb.SetFontAndSize(bfinch, 9);
                cb.ShowText(".");
                cb.EndText();
            }
            // A second guard writes the same dot when the document still reports page number 0.
            if (doc.PageNumber == 0)
            {
                cb.BeginText();
                BaseFont bfinch = BaseFont.CreateFont("Helvetica", BaseFont.CP1252, false);
                cb.SetFontAndSize(bfinch, 9);
                cb.ShowText(".");
                cb.EndText();
            }
            // The document is closed before the writer so the PDF file is complete on disk before
            // ConvertPdfToImage reads it.
            doc.Close();
            wri.Close();
            if (objtemplatedetailslist.Count == 0)
            {
                // The preview image is twice the page size: a 2 × 1 inch header gives a 192 × 96
                // page and a 384 × 192 image.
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
            return outputFile;
        }

        /// <summary>
        /// Creating Test Template for Print
        /// </summary>
        public void CreateTestTemplate(string pstrTemplatename)
        {
            // Needs the ZPLFormat PDF written by InsertImageToPDF for the same template name. Page
            // 1 is rendered to a TIFF in TestPrint, named after the template, and that file is
            // passed to TestPrint.
            string DestFilePath = string.Empty;
            DirectoryInfo dirInfo = new DirectoryInfo(Application.StartupPath + "\\TestPrint");
            if (!dirInfo.Exists)
                dirInfo.Create();
            string filesPath = Application.StartupPath + "\\ZPLFormat\\" + pstrTemplatename + ".pdf";
            if (!string.IsNullOrWhiteSpace(filesPath))
            {
                var pdfFile = filesPath;
                PdfToImageConverter pdfConverter = new PdfToImageConverter();
                // Rendering writes straight to the TIFF path that is then passed to TestPrint.
                pdfConverter.GenerateImage(pdfFile, 1, NReco.PdfRenderer.ImageFormat.Tiff, Application.StartupPath + "\\TestPrint\\" + pstrTemplatename + ".Tiff");
                DestFilePath = Application.StartupPath + "\\TestPrint\\" + pstrTemplatename + ".Tiff";
                TestPrint(DestFilePath);
            }
        }

        /// <summary>
        /// Deletes every file whose base name equals pstrresizeimage, with any extension, from both
        /// the OriginalImages and ResizeImages folders of the template. Each folder is created
        /// first when missing, so GetFiles does not throw on a missing directory.
        /// </summary>
        public void DeleteResizeImage(string pstrresizeimage, string pstrtemplatename)
        {
            string DestFilePath = string.Empty;
            DirectoryInfo dirInfo = new DirectoryInfo(Application.StartupPath + "\\OriginalImages\\" + pstrtemplatename + "");
            if (!dirInfo.Exists)
                dirInfo.Create();
            // The pattern "name.*" matches "logo.png" and "logo.jpg" but not "logo2.png".
            string[] oriFiles = Directory.GetFiles(Application.StartupPath + "\\OriginalImages\\" + pstrtemplatename + "", pstrresizeimage + ".*");
            if (oriFiles.Length != 0)
                foreach (string file in oriFiles)
                {
                    // Forcing a collection and waiting for finalizers before each delete lets
                    // objects that were never disposed, such as images loaded from these files,
                    // release their file handles, so Delete is less likely to fail with a sharing
                    // error.
                    GC.Collect();
                    GC.WaitForPendingFinalizers();
                    System.IO.File.Delete(file);
                }

            DirectoryInfo dirresizeInfo = new DirectoryInfo(Application.StartupPath + "\\ResizeImages\\" + pstrtemplatename + "");
            if (!dirresizeInfo.Exists)
                dirresizeInfo.Create();
            string[] resizeFiles = Directory.GetFiles(Application.StartupPath + "\\ResizeImages\\" + pstrtemplatename + "", pstrresizeimage + ".*");
            if (resizeFiles.Length != 0)
                foreach (string file in resizeFiles)
                {
                    GC.Collect();
                    GC.WaitForPendingFinalizers();
                    System.IO.File.Delete(file);
                }
        }

        #region Test Print
        /// <summary>
        /// Prints one image file on a printer the user picks. The last printer chosen is read from
        /// and saved back to the TestPrinter configuration setting. Errors are logged, not
        /// rethrown.
        /// </summary>
        public void TestPrint(string FileName)
        {
            PrintDocument pd = null;
            StringBuilder sb = new StringBuilder();
            SageConfiguration config = new SageConfiguration();
            string tempprintername = string.Empty;
            try
            {

                // An empty name returns at once; the finally block still writes its log entry.
                if (string.IsNullOrWhiteSpace(FileName))
                    return;
                /* PrintDocument */
                pd = new PrintDocument();
                // The handler loads the image on each page event and never sets HasMorePages, so
                // exactly one page is printed.
                pd.PrintPage += new PrintPageEventHandler(
                   delegate (Object sndr, PrintPageEventArgs args)
                   {
                       System.Drawing.Image i = System.Drawing.Image.FromFile(FileName.Replace('\\', Path.DirectorySeparatorChar));
                       System.Drawing.Rectangle m = args.MarginBounds;
                       // Fits the image inside the margin bounds, keeping its aspect ratio. For
                       // example, a 384 × 192 image (ratio 2) on an 800 × 1000 area (ratio 0.8) is
                       // wider, so the height becomes 192 / 384 × 800 = 400 and the width stays
                       // 800.
                       if ((double)i.Width / (double)i.Height > (double)m.Width / (double)m.Height)
                       {
                           m.Height = (int)((double)i.Height / (double)i.Width * (double)m.Width);
                       }
                       else
                       {
                           m.Width = (int)((double)i.Width / (double)i.Height * (double)m.Height);
                       }
                       // Landscape is set when the fitted rectangle is wider than it is tall.
                       pd.DefaultPageSettings.Landscape = m.Width > m.Height;
                       args.Graphics.DrawImage(i, m);
                   }
                );

                PrintDialog printDialog1 = new PrintDialog();
                // StandardPrintController prints without the progress window that the default
                // controller shows.
                PrintController printerdialog = new StandardPrintController();
                pd.PrintController = printerdialog;
                printDialog1.Document = pd;
                // The saved printer is preselected in the dialog; after OK, whatever printer the
                // user chose is saved under the same key, so the next test print starts with it.
                pd.PrinterSettings.PrinterName = Convert.ToString(config.GetLabelConfigSettings("TestPrinter"));
                // With zero margins, MarginBounds in the page handler covers the whole printable
                // page.
                pd.DefaultPageSettings.Margins = new Margins(0, 0, 0, 0);
                pd.PrinterSettings.DefaultPageSettings.Margins = new Margins(0, 0, 0, 0);
                if (printDialog1.ShowDialog() == DialogResult.OK)
                {
                    tempprintername = pd.PrinterSettings.PrinterName;
                    config.SaveLabelFilePathSettings(tempprintername, "TestPrinter");
                    pd.Print();
                }
            }
            catch (Exception ex)
            {
                // Any failure, including a missing image file or an unknown printer, ends up here
                // and is only logged.
                SageHelper.WriteLog("ErrorCatch : {0}" + ex.ToString());
            }
            finally
            {
                // Runs on every path, including the early return, and logs an end marker with the
                // method name and the current date.
                sb.AppendLine(string.Format(CultureInfo.InvariantCulture, "-------------------[ END  - {0} - {1} -------------------]", MethodBase.GetCurrentMethod().Name, DateTime.Now.ToShortDateString()));
                SageHelper.WriteLog("ErrorFinally : {0}" + sb.ToString());
            }
        }
        #endregion

        /// <summary>
        /// Renders page 1 of the template's ZPLFormat PDF to a bitmap, resizes it through
        /// ResizeImage to the given size rounded up, and saves it as
        /// PdfImagesList\&lt;template&gt;\&lt;template&gt;.Tiff, replacing any earlier preview of
        /// that name.
        /// </summary>
        private void ConvertPdfToImage(string pstrTemplatename, float pfltImgWidth, float pfltImgHeight)
        {
            DirectoryInfo dirInfo = new DirectoryInfo(Application.StartupPath + "\\PdfImagesList");
            if (!dirInfo.Exists)
                dirInfo.Create();
            // CreateSubdirectory does not fail when the folder already exists, so repeated
            // previews of one template reuse it.
            dirInfo.CreateSubdirectory(pstrTemplatename);
            string filesPath = Application.StartupPath + "\\ZPLFormat\\" + pstrTemplatename + ".pdf";
            if (!string.IsNullOrWhiteSpace(filesPath))
            {
                PdfToImageConverter pdfConverter = new PdfToImageConverter();
                var img = pdfConverter.GenerateImage(filesPath, 1);
                // Sizes are rounded up, so a width of 192.5 becomes 193 pixels.
                var out_file = ResizeImage(img, Convert.ToInt32(Math.Ceiling(pfltImgWidth)), Convert.ToInt32(Math.Ceiling(pfltImgHeight)));
                out_file.Save((Application.StartupPath + "\\PdfImagesList\\" + pstrTemplatename + "\\" + pstrTemplatename + ".Tiff").Replace('\\', Path.DirectorySeparatorChar), System.Drawing.Imaging.ImageFormat.Tiff);
                // Both bitmaps are disposed after saving so the TIFF file and memory are released
                // at once.
                img.Dispose();
                out_file.Dispose();
            }
        }

        /// <summary>
        /// Renders page 1 of the template's ZPLPrint PDF, not the ZPLFormat preview PDF, into
        /// PdfPrintImagesList\&lt;template&gt;\&lt;template&gt;.Tiff. The template's folder is
        /// deleted and recreated first, so only the fresh image remains.
        /// </summary>
        private void ConvertPdfToPrintImage(string pstrTemplatename, float pfltimgwidth, float pfltimgheight, string printName)
        {
            // Finalizers run first so handles left open on the old print image are released before
            // its folder is deleted.
            GC.Collect();
            GC.WaitForPendingFinalizers();
            string pdfimgPath = Application.StartupPath + "\\PdfPrintImagesList\\" + pstrTemplatename + "\\";
            if (Directory.Exists(pdfimgPath))
            {
                // Recursive delete removes the old TIFF together with anything else in the
                // template's folder.
                Directory.Delete(pdfimgPath, true);
            }
            DirectoryInfo dirInfo = new DirectoryInfo(Application.StartupPath + "\\PdfPrintImagesList");
            if (!dirInfo.Exists)
                dirInfo.Create();
            dirInfo.CreateSubdirectory(pstrTemplatename);
            string filesPath = Application.StartupPath + "\\ZPLPrint\\" + pstrTemplatename + ".pdf";
            if (!string.IsNullOrWhiteSpace(filesPath))
            {
                var pdfFile = filesPath;
                PdfToImageConverter pdfConverter = new PdfToImageConverter();

                // When a printer is named, the render DPI is set to that printer's horizontal
                // resolution, e.g. 203 for a 203 dpi printer, so the image matches the printer's
                // dot grid; the PrintDocument here is used only to read that setting. Without a
                // name, the converter's own default DPI is used.
                if (!string.IsNullOrWhiteSpace(printName))
                {
                    PrintDocument pd = new PrintDocument();
                    PrintController printerdialog = new StandardPrintController();
                    pd.PrintController = printerdialog;
                    pd.PrinterSettings.PrinterName = printName;
                    pdfConverter.EnableVectorAntiAliasing = true;
                    pdfConverter.Dpi = pd.PrinterSettings.DefaultPageSettings.PrinterResolution.X;
                }
                pdfConverter.GenerateImage(pdfFile, 1, NReco.PdfRenderer.ImageFormat.Tiff, Application.StartupPath + "\\PdfPrintImagesList\\" + pstrTemplatename + "\\" + pstrTemplatename + ".Tiff");
            }
        }
    }
}
