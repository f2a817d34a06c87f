/*
 * Renders label pages as a PDF from a list of template fields and a set of invoice records, then
 * passes the finished file on for image conversion. For each requested invoice number,
 * GetInvUDFFilterOrdersDefault finds the matching records and draws one page per record with every
 * template field on it: images and rule lines, Code 128, GS1-128, QR, UPC-A and Code 39 barcodes,
 * or plain and wrapped text. Each field value comes from a clsInvoice property found by
 * reflection, from the template's test data for "static" and "routingno", or from the extension
 * dictionary when the property lookup throws. The old PDF and TIFF for the template are removed
 * first, and the PDF is closed before conversion is called. An exception that reaches the outer
 * handler is returned as its message; otherwise the result is an empty string.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Windows.Forms;
using iTextSharp.text;
using iTextSharp.text.pdf;

namespace OBLENIA
{
    public partial class clsTemplateLabelXmlwork
    {
        /// <summary>
        /// Returns an empty string on success, or the message of the exception caught by the outer
        /// handler. arrinvoicelist gives the invoice numbers to print, and each is matched against
        /// clsInvoice.InvoiceNo in objdatasource. objtemplatedetailslist gives the fields drawn on
        /// every page, and lobjDataExtension maps uppercased, trimmed field names to extra values.
        /// templateheaderwidth and templateheaderheight are parsed as numbers and scaled by
        /// pointmultiplier to give the page size.
        /// </summary>
        public string GetInvUDFFilterOrdersDefault(
            string Invsearchno,
            ArrayList arrinvoicelist,
            ArrayList selitemlist,
            string Templatename,
            string templateheaderwidth,
            string templateheaderheight,
            string TransType,
            List<clsTemplateLabelXmlwork> objtemplatedetailslist,
            ArrayList objdatasource,
            string pstrprintername,
            Dictionary<string, string> lobjDataExtension)
        {
            // SGDiff and SGCurr are the sideways and downward offsets added to each wrapped line
            // of text. Every wrapping branch resets both to 0 before it uses them. After the PDF
            // is closed they are reused to carry the scaled page width and height.
            float SGDiff = 48f;
            float SGCurr = 48f;
            // Template positions and sizes are divided by this factor to get PDF units. For
            // example, an xposition of 0.5 gives 0.5 / 0.010416, about 48.0.
            float inchesPerPoint = 0.010416F;
            float xLocvalue, yLocValue, fontSizeValue;
            float? imgHeight, imgWidth;
            // Stays empty unless the outer catch stores an exception message, and is the method's
            // return value.
            string errorMessage = string.Empty;
            // imageMargin and newimageMargin set the QR code size. They are filled from the first
            // qrcode field in the template list and keep their values across fields and pages.
            double imageMargin = 0;
            int newimageMargin = 0;
            string wrappedText = string.Empty;
            string tiffPath = string.Empty;
            string pdfPath = string.Empty;
            // Rebuilt for each invoice record so that it holds only that record. Every value
            // lookup below loops over it, so each lookup runs once per field.
            List<clsInvoice> lobjcusagentlist;
            // Both files are named after the template and sit under the application folder: the
            // TIFF in PdfPrintImagesList\<template>\ and the PDF in ZPLPrint\. The PDF is written
            // again on every call.
            tiffPath = Application.StartupPath + "\\PdfPrintImagesList\\" + Templatename + "\\" + Templatename + @".Tiff";
            pdfPath = Application.StartupPath + "\\ZPLPrint\\" + Templatename + @".pdf";
            if (File.Exists(pdfPath))
            {
                // Forcing a collection and waiting for finalizers lets unreachable objects that
                // still hold the file release it first, so File.Delete is less likely to fail
                // because the file is in use. A failure here is outside the try block, so it
                // reaches the caller instead of being returned as a message.
                GC.Collect();
                GC.WaitForPendingFinalizers();
                File.Delete(pdfPath);
            }
            // The TIFF of the same name is removed the same way before the new PDF is produced.
            if (File.Exists(tiffPath))
            {
                GC.Collect();
                GC.WaitForPendingFinalizers();
                File.Delete(tiffPath);
            }
            // Shared by every field and every record: each lookup overwrites it. In the QR branch,
            // a part whose lookup throws and which has no extension entry leaves the previous
            // value here, but that value is not appended again.
            object fieldvalue = null;
            // From here on, any exception not handled at field level ends the whole render and
            // becomes the returned message.
            try
            {
                clsInvoice clsPackingslipData = new clsInvoice();
                Type type = clsPackingslipData.GetType();
                SageHelper.WriteLog("Step7: before loop");

                clsInvoice obj = new clsInvoice();
                // This clsInvoice Type drives every reflection lookup below. A field's
                // datasourcetext (or, for QR codes, each part of datasource) must match a public
                // property name exactly, including case, for GetProperty to find it.
                type = obj.GetType();
                {
                    // The ZPLPrint folder must exist before the FileStream below opens the PDF
                    // inside it.
                    if (!Directory.Exists(Application.StartupPath + "\\ZPLPrint"))
                    {
                        Directory.CreateDirectory(Application.StartupPath + "\\ZPLPrint");
                    }
                    // The page size is the template width and height, each multiplied by
                    // pointmultiplier. All four margins are 0, so fields are placed with absolute
                    // coordinates measured from the lower-left corner of the page. A non-numeric
                    // width or height makes Convert.ToSingle throw into the outer catch.
                    Document document = new Document(new Rectangle(Convert.ToSingle(templateheaderwidth) * pointmultiplier, Convert.ToSingle(templateheaderheight) * pointmultiplier), 0, 0, 0, 0);
                    // FileMode.Create replaces any existing file at pdfPath.
                    PdfWriter writer = PdfWriter.GetInstance(document, new FileStream(pdfPath, FileMode.Create));
                    // The document must be open before DirectContent is used or anything is drawn.
                    document.Open();
                    // All fields are drawn directly onto this content layer at absolute positions;
                    // no layout elements are added to the document.
                    PdfContentByte cb = writer.DirectContent;
                    Rectangle rect = new Rectangle(document.PageSize);
                    rect.Left += document.LeftMargin;
                    rect.Right -= document.RightMargin;
                    rect.Top -= document.TopMargin;
                    rect.Bottom += document.BottomMargin;
                    // With no template fields, no page content is drawn and the conversion step
                    // after closing is skipped.
                    if (objtemplatedetailslist.Count > 0)
                    {
                        // Each entry is compared through ToString().Trim(), so surrounding spaces
                        // in the list do not matter. The records' own InvoiceNo is compared
                        // untrimmed and case-sensitive.
                        foreach (var invlist in arrinvoicelist)
                        {
                            // Cast throws if the data source holds anything other than clsInvoice,
                            // which ends the render through the outer catch. The query is lazy and
                            // runs in the foreach below; an invoice number with no matching record
                            // adds no page.
                            var lstInvorders = from objinvitem in objdatasource.Cast<clsInvoice>()
                                               where objinvitem.InvoiceNo == invlist.ToString().Trim()
                                               select objinvitem;
                            SageHelper.WriteLog("Step8: Get items for selected order");
                            foreach (var item in lstInvorders)
                            {
                                // A new one-item list for each record keeps the value loops below
                                // tied to that record only.
                                lobjcusagentlist = new List<clsInvoice>();
                                lobjcusagentlist.Clear();
                                lobjcusagentlist.Add(item);
                                // Every template field is drawn on the current page in list order,
                                // so where fields overlap, later ones paint over earlier ones.
                                foreach (clsTemplateLabelXmlwork IndLblDProp in objtemplatedetailslist)
                                {
                                    SageHelper.WriteLog("Step9: In for each getting dimensions start");
                                    // Positions and sizes are converted the same way. For example,
                                    // an imgheight of 0.25 becomes 0.25 / 0.010416, about 24.0. An
                                    // empty fontsize, imgheight or imgwidth gives 0 instead.
                                    xLocvalue = Convert.ToSingle(IndLblDProp.xposition) / inchesPerPoint;
                                    yLocValue = Convert.ToSingle(IndLblDProp.yposition) / inchesPerPoint;
                                    // An empty fontsize gives 0. That turns off the barcode text
                                    // for Code 128, GS1-128 and Code 39, and draws text fields and
                                    // UPC-A text at size 0.
                                    fontSizeValue = IndLblDProp.fontsize != "" ? Convert.ToSingle(IndLblDProp.fontsize) : 0;
                                    imgHeight = IndLblDProp.imgheight != "" ? Convert.ToSingle(IndLblDProp.imgheight) / inchesPerPoint : 0;
                                    imgWidth = IndLblDProp.imgwidth != "" ? Convert.ToSingle(IndLblDProp.imgwidth) / inchesPerPoint : 0;
                                    float? imgNewWidth;
                                    if (IndLblDProp.imgnewwidth != "")
                                        imgNewWidth = Convert.ToSingle(IndLblDProp.imgnewwidth) / inchesPerPoint;
                                    SageHelper.WriteLog("Step:10 getting dimenstions end");
                                    // Image and line fields show the file at resizeimgpath when it
                                    // exists. Otherwise a line falls back to Images\bar.jpg and an
                                    // image to Images\default.png, both under the application
                                    // folder.
                                    if (IndLblDProp.fieldtype.ToLower().Trim() == "image" || IndLblDProp.fieldtype.ToLower().Trim() == "line")
                                    {
                                        if (File.Exists(IndLblDProp.resizeimgpath))
                                        {
                                            // ScaleAbsolute runs after ScaleToFit and sets both
                                            // dimensions, so the final size is imgwidth by
                                            // imgheight exactly as given. The inchesPerPoint
                                            // division used for barcode sizes is not applied to
                                            // these values.
                                            Image img = Image.GetInstance(IndLblDProp.resizeimgpath);

                                            img.ScaleToFit(Convert.ToSingle(IndLblDProp.imgwidth), Convert.ToSingle(IndLblDProp.imgheight));
                                            img.ScaleAbsolute(Convert.ToSingle(IndLblDProp.imgwidth), Convert.ToSingle(IndLblDProp.imgheight));
                                            img.SetAbsolutePosition(xLocvalue, yLocValue);
                                            // Orientation is in degrees and rotates the image
                                            // about its placement; an empty value means no
                                            // rotation. Every kind of field reads orientation the
                                            // same way.
                                            img.RotationDegrees = IndLblDProp.orientation != "" ? Convert.ToSingle(IndLblDProp.orientation) : 0;
                                            cb.AddImage(img);
                                        }
                                        else if (IndLblDProp.fieldtype.ToLower().Trim() == "line")
                                        {
                                            // A line field with no image file is drawn with the
                                            // stock bar image, stretched to the field's width and
                                            // height.
                                            Image imgDefault = Image.GetInstance(Application.StartupPath + "\\Images\\bar.jpg");
                                            imgDefault.ScaleToFit(Convert.ToSingle(IndLblDProp.imgwidth), Convert.ToSingle(IndLblDProp.imgheight));
                                            imgDefault.ScaleAbsolute(Convert.ToSingle(IndLblDProp.imgwidth), Convert.ToSingle(IndLblDProp.imgheight));
                                            imgDefault.SetAbsolutePosition(xLocvalue, yLocValue);
                                            imgDefault.RotationDegrees = IndLblDProp.orientation != "" ? Convert.ToSingle(IndLblDProp.orientation) : 0;
                                            cb.AddImage(imgDefault);
                                        }
                                        else
                                        {
                                            // Any other image field with no file gets the default
                                            // placeholder, sized, placed and rotated the same way.
                                            Image imgDefault = Image.GetInstance(Application.StartupPath + "\\Images\\default.png");
                                            imgDefault.ScaleToFit(Convert.ToSingle(IndLblDProp.imgwidth), Convert.ToSingle(IndLblDProp.imgheight));
                                            imgDefault.ScaleAbsolute(Convert.ToSingle(IndLblDProp.imgwidth), Convert.ToSingle(IndLblDProp.imgheight));
                                            imgDefault.SetAbsolutePosition(xLocvalue, yLocValue);
                                            imgDefault.RotationDegrees = IndLblDProp.orientation != "" ? Convert.ToSingle(IndLblDProp.orientation) : 0;
                                            cb.AddImage(imgDefault);
                                        }
                                    }
                                    else
                                        if (IndLblDProp.fieldtype.ToLower().Trim() == "barcode")
                                    {
                                        // The five barcode kinds are tested with separate ifs on
                                        // the lowercased barcodetype, so a type that matches none
                                        // of them draws nothing. A field that reaches this branch
                                        // needs a non-null barcodetype, or ToString throws into
                                        // the outer catch.
                                        if (IndLblDProp.barcodetype.ToString().ToLower() == "code128")
                                        {

                                            // Code 128 field: the value is looked up, the barcode
                                            // options are set, and the image is drawn only when
                                            // the value is non-empty.
                                            Barcode128 code128Barcode1 = new Barcode128 { TextAlignment = Element.ALIGN_CENTER };

                                            for (int i = 0; i < lobjcusagentlist.Count; i++)
                                            {

                                                // GetProperty returns null when no property has this
                                                // name. The GetValue call below then throws, and the
                                                // catch looks the name up in the extension
                                                // dictionary instead. For static and routingno the
                                                // property is not needed, because the template's
                                                // testdata is used.
                                                PropertyInfo propertyInfo = type.GetProperty(IndLblDProp.datasourcetext.ToString().Replace(Environment.NewLine, string.Empty).Trim());
                                                try
                                                {
                                                    // static and routingno both print testdata as it is.
                                                    // This comparison lowercases the name but does not
                                                    // trim it, unlike the property lookup above.
                                                    if (IndLblDProp.datasourcetext.ToString().ToLower() == "static")
                                                    {
                                                        fieldvalue = (IndLblDProp.testdata).ToString();

                                                    }
                                                    else if (IndLblDProp.datasourcetext.ToString().ToLower() == "routingno")
                                                    {
                                                        fieldvalue = (IndLblDProp.testdata).ToString();

                                                    }
                                                    else
                                                    {
                                                        // A property that exists but holds null leaves
                                                        // fieldvalue null, which gives an empty Code and no
                                                        // barcode.
                                                        fieldvalue = propertyInfo.GetValue(lobjcusagentlist[i], null);
                                                    }
                                                }
                                                catch (Exception)
                                                {
                                                    // The fallback tries the uppercased, trimmed
                                                    // datasourcetext first, then the uppercased, trimmed
                                                    // datasource; if neither key exists, the value is
                                                    // empty. For example, a datasourcetext of " Lot " is
                                                    // looked up as "LOT". A null datasource throws in
                                                    // Trim, and the inner catch leaves the value empty.
                                                    fieldvalue = string.Empty;
                                                    try
                                                    {
                                                        string customFielValue = string.Empty;
                                                        if (lobjDataExtension.ContainsKey(IndLblDProp.datasourcetext.Trim().ToUpper()))
                                                        {
                                                            lobjDataExtension.TryGetValue(IndLblDProp.datasourcetext.Trim().ToUpper(), out customFielValue);
                                                            fieldvalue = customFielValue;
                                                        }
                                                        else if (lobjDataExtension.ContainsKey(IndLblDProp.datasource.Trim().ToUpper()))
                                                        {
                                                            lobjDataExtension.TryGetValue(IndLblDProp.datasource.Trim().ToUpper(), out customFielValue);
                                                            fieldvalue = customFielValue;
                                                        }
                                                        else
                                                        {
                                                            fieldvalue = string.Empty;
                                                        }
                                                    }
                                                    catch (Exception)
                                                    {
                                                        fieldvalue = string.Empty;

                                                    }
                                                }
                                                // For salesprice, a numeric value is reformatted
                                                // with N2 in the current culture, so 1234.5 becomes
                                                // 1,234.50 under en-US; a non-numeric value is used
                                                // as it is. Each pass of the loop overwrites Code,
                                                // so with one record in the list, Code ends up
                                                // holding that record's value.
                                                if (IndLblDProp.datasourcetext.ToLower().Trim() == "salesprice" && fieldvalue != null)
                                                {
                                                    double resultdata;
                                                    if (double.TryParse(fieldvalue.ToString(), out resultdata))
                                                        code128Barcode1.Code = Convert.ToDouble(fieldvalue.ToString()).ToString("N2");
                                                    else
                                                        code128Barcode1.Code = fieldvalue != null ? fieldvalue.ToString() : string.Empty;
                                                }
                                                else
                                                    code128Barcode1.Code = fieldvalue != null ? fieldvalue.ToString() : string.Empty;
                                            }
                                            code128Barcode1.StartStopText = false;
                                            code128Barcode1.CodeType = Barcode.EAN13;
                                            code128Barcode1.ChecksumText = true;
                                            code128Barcode1.GenerateChecksum = true;
                                            code128Barcode1.Extended = true;
                                            try
                                            {
                                                // Only a non-empty value is drawn. Any failure while
                                                // building or placing the barcode is caught here, so
                                                // only this field is skipped and the other fields
                                                // still print.
                                                if (code128Barcode1.Code != null && code128Barcode1.Code != string.Empty)
                                                {

                                                    // A font size of 0 sets Font to null, which draws
                                                    // the bars with no human-readable text. Otherwise
                                                    // Helvetica is used at that size, and a positive
                                                    // Baseline puts the text that distance below the
                                                    // bars.
                                                    if (fontSizeValue == 0)
                                                    {
                                                        code128Barcode1.Font = null;
                                                    }
                                                    else
                                                    {
                                                        code128Barcode1.Font = BaseFont.CreateFont(
                                                            BaseFont.HELVETICA, BaseFont.CP1252, BaseFont.NOT_EMBEDDED);
                                                        code128Barcode1.Size = fontSizeValue;
                                                        code128Barcode1.Baseline = fontSizeValue;
                                                    }
                                                    // Bars and text are both black. The image is then
                                                    // stretched to the converted imgWidth by imgHeight,
                                                    // so an empty imgwidth or imgheight scales it to 0
                                                    // in that direction.
                                                    Image imgCode128Barcode = code128Barcode1.CreateImageWithBarcode(cb, BaseColor.BLACK, BaseColor.BLACK);
                                                    imgCode128Barcode.ScaleAbsolute((float)imgWidth, (float)imgHeight);
                                                    imgCode128Barcode.SetAbsolutePosition(xLocvalue, yLocValue);
                                                    imgCode128Barcode.RotationDegrees = IndLblDProp.orientation != "" ? Convert.ToSingle(IndLblDProp.orientation) : 0;
                                                    cb.AddImage(imgCode128Barcode);
                                                }
                                            }
                                            catch (Exception ex)
                                            {
                                            }
                                        }
                                        //GS1-128 Barcode implementation
                                        if (IndLblDProp.barcodetype.ToString().ToLower() == "gs1")
                                        {

                                            // GS1-128 field: the lookup and drawing match Code
                                            // 128, with CODE128_UCC set as the code type before
                                            // the value is assigned.
                                            Barcode128 gs128Barcode = new Barcode128 { TextAlignment = Element.ALIGN_CENTER };
                                            gs128Barcode.CodeType = Barcode.CODE128_UCC;

                                            for (int i = 0; i < lobjcusagentlist.Count; i++)
                                            {

                                                PropertyInfo propertyInfo = type.GetProperty(IndLblDProp.datasourcetext.ToString().Replace(Environment.NewLine, string.Empty).Trim());
                                                try
                                                {
                                                    if (IndLblDProp.datasourcetext.ToString().ToLower() == "static")
                                                    {

                                                        // For static, the last character of testdata is
                                                        // dropped and the labelincrement setting is appended
                                                        // as text rather than added as a number. Then a
                                                        // mod-10 check digit is appended, with digits
                                                        // weighted 3, 1, 3, 1 starting from the right.
                                                        // Example: testdata 0129 with labelincrement 4 gives
                                                        // 0124; reversed, that is 4, 2, 1, 0, giving 12 + 2
                                                        // + 3 + 0 = 17, and (10 - 7) % 10 = 3, so the value
                                                        // is 01243. An empty testdata makes Remove(-1)
                                                        // throw, so the value then comes from the catch's
                                                        // fallback.
                                                        var withoutLastDigit = (IndLblDProp.testdata).Remove((IndLblDProp.testdata).Length - 1);
                                                        var labelIncrement = lobjSageConfiguration.GetLabelConfigSettings("labelincrement");
                                                        var incremented = withoutLastDigit + labelIncrement;
                                                        char[] reversed = incremented.Reverse().ToArray();
                                                        // Char.GetNumericValue returns -1 for a non-digit,
                                                        // so such a character subtracts its weight from the
                                                        // sum instead of causing a failure.
                                                        int sum = Enumerable.Range(0, reversed.Count())
                                                                   .Sum(b => (((int)Char.GetNumericValue(reversed[b])) * ((b % 2) == 0 ? 3 : 1)));

                                                        // The outer % 10 turns a sum that already ends in 0
                                                        // into check digit 0 rather than 10. For example, a
                                                        // sum of 20 gives (10 - 0) % 10 = 0.
                                                        int checkDigit = (10 - (sum % 10)) % 10;

                                                        fieldvalue = incremented + checkDigit.ToString();
                                                    }
                                                    else if (IndLblDProp.datasourcetext.ToString().ToLower() == "routingno")
                                                    {
                                                        fieldvalue = (IndLblDProp.testdata).ToString();
                                                    }
                                                    else
                                                    {
                                                        fieldvalue = propertyInfo.GetValue(lobjcusagentlist[i], null);
                                                    }
                                                }
                                                catch (Exception)
                                                {

                                                    fieldvalue = string.Empty;
                                                    try
                                                    {
                                                        string customFielValue = string.Empty;
                                                        if (lobjDataExtension.ContainsKey(IndLblDProp.datasourcetext.Trim().ToUpper()))
                                                        {
                                                            lobjDataExtension.TryGetValue(IndLblDProp.datasourcetext.Trim().ToUpper(), out customFielValue);
                                                            fieldvalue = customFielValue;
                                                        }
                                                        else if (lobjDataExtension.ContainsKey(IndLblDProp.datasource.Trim().ToUpper()))
                                                        {
                                                            lobjDataExtension.TryGetValue(IndLblDProp.datasource.Trim().ToUpper(), out customFielValue);
                                                            fieldvalue = customFielValue;
                                                        }
                                                        else
                                                        {
                                                            fieldvalue = string.Empty;
                                                        }
                                                    }
                                                    catch (Exception)
                                                    {
                                                        fieldvalue = string.Empty;

                                                    }
                                                }
                                                // Same salesprice rule as for Code 128: a number is
                                                // printed with N2, and anything else as it is.
                                                if (IndLblDProp.datasourcetext.ToLower().Trim() == "salesprice" && fieldvalue != null)
                                                {
                                                    double resultdata;
                                                    if (double.TryParse(fieldvalue.ToString(), out resultdata))
                                                        gs128Barcode.Code = Convert.ToDouble(fieldvalue.ToString()).ToString("N2");
                                                    else
                                                        gs128Barcode.Code = fieldvalue != null ? fieldvalue.ToString() : string.Empty;
                                                }
                                                else
                                                    gs128Barcode.Code = fieldvalue != null ? fieldvalue.ToString() : string.Empty;
                                            }
                                            gs128Barcode.StartStopText = false;
                                            gs128Barcode.ChecksumText = true;
                                            gs128Barcode.GenerateChecksum = true;
                                            gs128Barcode.Extended = true;
                                            try
                                            {
                                                // As with Code 128, an empty value draws nothing,
                                                // and any failure while building or placing the
                                                // image skips only this field.
                                                if (gs128Barcode.Code != null && gs128Barcode.Code != string.Empty)
                                                {

                                                    if (fontSizeValue == 0)
                                                    {
                                                        gs128Barcode.Font = null;
                                                    }
                                                    else
                                                    {
                                                        gs128Barcode.Font = BaseFont.CreateFont(
                                                            BaseFont.HELVETICA, BaseFont.CP1252, BaseFont.NOT_EMBEDDED);
                                                        gs128Barcode.Size = fontSizeValue;
                                                        gs128Barcode.Baseline = fontSizeValue;
                                                    }
                                                    Image imgGS128Barcode = gs128Barcode.CreateImageWithBarcode(cb, BaseColor.BLACK, BaseColor.BLACK);
                                                    imgGS128Barcode.ScaleAbsolute((float)imgWidth, (float)imgHeight);
                                                    imgGS128Barcode.SetAbsolutePosition(xLocvalue, yLocValue);
                                                    imgGS128Barcode.RotationDegrees = IndLblDProp.orientation != "" ? Convert.ToSingle(IndLblDProp.orientation) : 0;
                                                    cb.AddImage(imgGS128Barcode);
                                                }
                                            }
                                            catch (Exception ex) { }
                                        }
                                        // QR field: the value is built from several sources named
                                        // in datasource, split on the delimiter. A null delimiter
                                        // leaves the value empty, so nothing is drawn.
                                        if (IndLblDProp.barcodetype.ToString().ToLower() == "qrcode")
                                        {
                                            string FinalBarcodeValue = string.Empty;
                                            var qrBuilder = new StringBuilder();
                                            for (int j = 0; j < lobjcusagentlist.Count; j++)
                                            {
                                                if (IndLblDProp.delimiter != null)
                                                {
                                                    // Only the first character of delimiter is used, for
                                                    // both splitting and joining. For example, with
                                                    // delimiter "|" and datasource "InvoiceNo|static",
                                                    // an InvoiceNo of INV1 and testdata X give INV1|X.
                                                    var delimiter = IndLblDProp.delimiter.ToCharArray()[0];

                                                    var words = IndLblDProp.datasource.Split(delimiter).ToList();
                                                    foreach (var word in words)
                                                    {
                                                        // Each part is trimmed only for the property lookup.
                                                        // The static, routingno and timestamp checks
                                                        // lowercase the part but do not trim it, so "
                                                        // static" with a leading space goes to the property
                                                        // lookup and then to the extension dictionary.
                                                        PropertyInfo propertyInfo = type.GetProperty(word.ToString().Replace(Environment.NewLine, "").Trim());
                                                        try
                                                        {

                                                            if (word.ToString().ToLower() == "static")
                                                            {
                                                                fieldvalue = (IndLblDProp.testdata).ToString();

                                                            }
                                                            else if (word.ToString().ToLower() == "routingno")
                                                            {
                                                                fieldvalue = (IndLblDProp.testdata).ToString();

                                                            }
                                                            else if (word.ToString().ToLower() == "timestamp")
                                                            {
                                                                // timestamp inserts the current local time as twelve
                                                                // digits: two-digit year, month, day, hour, minute
                                                                // and second.
                                                                fieldvalue = System.DateTime.Now.ToString("yyMMddHHmmss");
                                                            }
                                                            else
                                                            {
                                                                fieldvalue = propertyInfo.GetValue(lobjcusagentlist[j],
                                                                    null);
                                                            }
                                                            // A property of any type is appended as its text.
                                                            // Null or
                                                            // empty parts are left out, delimiter included.
                                                            if (!string.IsNullOrEmpty(Convert.ToString(fieldvalue)))
                                                            {
                                                                qrBuilder.Append(fieldvalue);
                                                                qrBuilder.Append(delimiter);
                                                            }
                                                        }
                                                        catch (Exception)
                                                        {
                                                            // A part found neither as a property nor in the
                                                            // extension dictionary is simply left out. Only the
                                                            // uppercased, trimmed part name is tried as a key
                                                            // here, never datasource.
                                                            try
                                                            {
                                                                string customFielValue = string.Empty;
                                                                if (lobjDataExtension.ContainsKey(word.ToString().Trim().ToUpper()))
                                                                {
                                                                    lobjDataExtension.TryGetValue(word.ToString().Trim().ToUpper(), out customFielValue);
                                                                    fieldvalue = customFielValue;
                                                                    if (!string.IsNullOrEmpty(Convert.ToString(fieldvalue)))
                                                                    {
                                                                        qrBuilder.Append(fieldvalue);
                                                                        qrBuilder.Append(delimiter);
                                                                    }
                                                                }

                                                            }
                                                            catch (Exception)
                                                            {
                                                                fieldvalue = string.Empty;

                                                            }
                                                        }
                                                    }
                                                    // Every appended part is followed by the delimiter,
                                                    // so the last character is dropped: INV1|X| becomes
                                                    // INV1|X. If nothing was appended, the value stays
                                                    // empty.
                                                    FinalBarcodeValue = qrBuilder.Length > 0 ? qrBuilder.ToString().Remove(qrBuilder.Length - 1, 1) : string.Empty;
                                                }
                                            }
                                            try
                                            {
                                                // A value that is only whitespace is treated as
                                                // empty and draws nothing.
                                                if (!string.IsNullOrWhiteSpace(FinalBarcodeValue))
                                                {


                                                    Image qrImage;
                                                    foreach (var IndLblDPropQ in objtemplatedetailslist)
                                                    {
                                                        // A field with a null barcodetype is passed over in
                                                        // this search instead of throwing.
                                                        if (IndLblDPropQ.barcodetype != null && IndLblDPropQ.barcodetype.ToLower().Trim() == "qrcode")
                                                        {
                                                            imageMargin = Convert.ToDouble(IndLblDPropQ.imgwidth) + .25;
                                                            newimageMargin = (int)Math.Round(Convert.ToDecimal((IndLblDPropQ.imgwidth != "" ? imageMargin / inchesPerPoint : 0)));
                                                            break;
                                                        }
                                                    }
                                                    // No encoding hints are passed. The image is placed
                                                    // at the field position and rotated by its
                                                    // orientation, with no further scaling.
                                                    qrImage = new BarcodeQRCode(FinalBarcodeValue, newimageMargin, newimageMargin, null).GetImage();
                                                    qrImage.SetAbsolutePosition(xLocvalue, yLocValue);
                                                    qrImage.RotationDegrees = IndLblDProp.orientation != "" ? Convert.ToSingle(IndLblDProp.orientation) : 0;
                                                    cb.AddImage(qrImage);
                                                }
                                            }
                                            catch (Exception ex) { }
                                        }
                                        // UPC-A field: the value is looked up the same way, but
                                        // Code is set only when ValidateChecksumDigit accepts the
                                        // text. A rejected value leaves Code unset, and nothing is
                                        // drawn.
                                        if (IndLblDProp.barcodetype.ToString().ToLower() == "upc-a")
                                        {
                                            BarcodeEAN UPCABarcode = new BarcodeEAN { TextAlignment = Element.ALIGN_CENTER };

                                            for (int i = 0; i < lobjcusagentlist.Count; i++)
                                            {

                                                PropertyInfo propertyInfo = type.GetProperty(IndLblDProp.datasourcetext.ToString().Replace(Environment.NewLine, string.Empty).Trim());
                                                try
                                                {
                                                    if (IndLblDProp.datasourcetext.ToString().ToLower() == "static")
                                                    {
                                                        fieldvalue = IndLblDProp.testdata.ToString();
                                                    }
                                                    else if (IndLblDProp.datasourcetext.ToString().ToLower() == "routingno")
                                                    {
                                                        fieldvalue = IndLblDProp.testdata.ToString();
                                                    }
                                                    else if (IndLblDProp.datasourcetext.ToString().ToLower() != "static")
                                                    {
                                                        fieldvalue = propertyInfo.GetValue(lobjcusagentlist[i], null);
                                                    }
                                                }
                                                catch (Exception)
                                                {
                                                    fieldvalue = string.Empty;
                                                    try
                                                    {
                                                        string customFielValue = string.Empty;
                                                        if (lobjDataExtension.ContainsKey(IndLblDProp.datasourcetext.Trim().ToUpper()))
                                                        {
                                                            lobjDataExtension.TryGetValue(IndLblDProp.datasourcetext.Trim().ToUpper(), out customFielValue);
                                                            fieldvalue = customFielValue;
                                                        }
                                                        else if (lobjDataExtension.ContainsKey(IndLblDProp.datasource.Trim().ToUpper()))
                                                        {
                                                            lobjDataExtension.TryGetValue(IndLblDProp.datasource.Trim().ToUpper(), out customFielValue);
                                                            fieldvalue = customFielValue;
                                                        }
                                                        else
                                                        {
                                                            fieldvalue = string.Empty;
                                                        }
                                                    }
                                                    catch (Exception)
                                                    {
                                                        fieldvalue = string.Empty;

                                                    }
                                                }
                                                // Convert.ToString turns a null value into an empty
                                                // string before the check.
                                                if (ValidateChecksumDigit(Convert.ToString(fieldvalue)))
                                                {
                                                    if (IndLblDProp.datasourcetext.ToLower().Trim() == "salesprice" && fieldvalue != null)
                                                    {
                                                        double resultdata;
                                                        // Here the salesprice text is trimmed before
                                                        // parsing, unlike in the other barcode branches.
                                                        if (double.TryParse(fieldvalue.ToString().Trim(), out resultdata))
                                                            UPCABarcode.Code = Convert.ToDouble(fieldvalue.ToString()).ToString("N2");
                                                        else
                                                            UPCABarcode.Code = fieldvalue != null ? fieldvalue.ToString() : string.Empty;
                                                    }
                                                    else
                                                        UPCABarcode.Code = fieldvalue != null ? fieldvalue.ToString() : string.Empty;
                                                }
                                            }
                                            UPCABarcode.StartStopText = false;
                                            UPCABarcode.CodeType = Barcode.UPCA;
                                            UPCABarcode.Extended = true;
                                            try
                                            {
                                                if (UPCABarcode.Code != null && UPCABarcode.Code != string.Empty)
                                                {
                                                    // Unlike the other barcodes, the font is always set
                                                    // and never turned off; size and baseline come
                                                    // straight from fontsize, even when it is 0. As with
                                                    // the others, the image is stretched to imgWidth by
                                                    // imgHeight, and any failure skips only this field.
                                                    UPCABarcode.Font = BaseFont.CreateFont(
                                                        BaseFont.HELVETICA, BaseFont.CP1252, BaseFont.NOT_EMBEDDED);
                                                    UPCABarcode.Size = fontSizeValue;
                                                    UPCABarcode.Baseline = fontSizeValue;
                                                    Image imgUPCABarcode = UPCABarcode.CreateImageWithBarcode(cb, BaseColor.BLACK, BaseColor.BLACK);
                                                    imgUPCABarcode.ScaleAbsolute((float)imgWidth, (float)imgHeight);
                                                    imgUPCABarcode.SetAbsolutePosition(xLocvalue, yLocValue);
                                                    imgUPCABarcode.RotationDegrees = IndLblDProp.orientation != "" ? Convert.ToSingle(IndLblDProp.orientation) : 0;
                                                    cb.AddImage(imgUPCABarcode);
                                                }
                                            }
                                            catch (Exception ex) { }
                                        }
                                        //upc a barcode end
                                        //code39 barcode implemantation start
                                        if (IndLblDProp.barcodetype.ToString().ToLower() == "code39")
                                        {
                                            // Code 39 field: uses the same lookup, fallback and
                                            // drawing rules as Code 128.
                                            Barcode39 code39Barcode = new Barcode39 { TextAlignment = Element.ALIGN_CENTER };
                                            for (int i = 0; i < lobjcusagentlist.Count; i++)
                                            {
                                                PropertyInfo propertyInfo = type.GetProperty(IndLblDProp.datasourcetext.ToString().Replace(Environment.NewLine, string.Empty).Trim());
                                                try
                                                {
                                                    if (IndLblDProp.datasourcetext.ToString().ToLower() == "static")
                                                    {
                                                        fieldvalue = (IndLblDProp.testdata).ToString();

                                                    }
                                                    else if (IndLblDProp.datasourcetext.ToString().ToLower() == "routingno")
                                                    {
                                                        fieldvalue = (IndLblDProp.testdata).ToString();

                                                    }
                                                    else
                                                    {
                                                        fieldvalue = propertyInfo.GetValue(lobjcusagentlist[i], null);
                                                    }
                                                }
                                                catch (Exception)
                                                {
                                                    fieldvalue = string.Empty;
                                                    try
                                                    {
                                                        string customFielValue = string.Empty;
                                                        if (lobjDataExtension.ContainsKey(IndLblDProp.datasourcetext.Trim().ToUpper()))
                                                        {
                                                            lobjDataExtension.TryGetValue(IndLblDProp.datasourcetext.Trim().ToUpper(), out customFielValue);
                                                            fieldvalue = customFielValue;
                                                        }
                                                        else if (lobjDataExtension.ContainsKey(IndLblDProp.datasource.Trim().ToUpper()))
                                                        {
                                                            lobjDataExtension.TryGetValue(IndLblDProp.datasource.Trim().ToUpper(), out customFielValue);
                                                            fieldvalue = customFielValue;
                                                        }
                                                        else
                                                        {
                                                            fieldvalue = string.Empty;
                                                        }
                                                    }
                                                    catch (Exception)
                                                    {
                                                        fieldvalue = string.Empty;

                                                    }
                                                }
                                                // This salesprice check lowercases the name without
                                                // trimming it, so a name with surrounding spaces is
                                                // printed without N2 formatting.
                                                if (IndLblDProp.datasourcetext.ToLower() == "salesprice" && fieldvalue != null)
                                                {
                                                    double resultdata;
                                                    if (double.TryParse(fieldvalue.ToString(), out resultdata))
                                                        code39Barcode.Code = Convert.ToDouble(fieldvalue.ToString()).ToString("N2");
                                                    else
                                                        code39Barcode.Code = fieldvalue != null ? fieldvalue.ToString() : string.Empty;
                                                }
                                                else
                                                    code39Barcode.Code = fieldvalue != null ? fieldvalue.ToString() : string.Empty;
                                            }
                                            // No start or stop characters appear in the text.
                                            // Extended turns on Code 39's extended mode, which
                                            // encodes characters outside the basic set.
                                            code39Barcode.StartStopText = false;
                                            code39Barcode.Extended = true;
                                            try
                                            {
                                                if (code39Barcode.Code != null && code39Barcode.Code != string.Empty)
                                                {
                                                    if (fontSizeValue == 0)
                                                    {
                                                        code39Barcode.Font = null;
                                                    }
                                                    else
                                                    {
                                                        code39Barcode.Font = BaseFont.CreateFont(
                                                                                BaseFont.HELVETICA, BaseFont.CP1252, BaseFont.NOT_EMBEDDED);
                                                        code39Barcode.Size = fontSizeValue;
                                                        code39Barcode.Baseline = fontSizeValue;
                                                    }
                                                    Image imgCode39Barcode = code39Barcode.CreateImageWithBarcode(cb, BaseColor.BLACK, BaseColor.BLACK);
                                                    imgCode39Barcode.ScaleAbsolute((float)imgWidth, (float)imgHeight);
                                                    imgCode39Barcode.SetAbsolutePosition(xLocvalue, yLocValue);
                                                    imgCode39Barcode.RotationDegrees = IndLblDProp.orientation != "" ? Convert.ToSingle(IndLblDProp.orientation) : 0;
                                                    cb.AddImage(imgCode39Barcode);
                                                }
                                            }
                                            catch (Exception ex)
                                            {
                                            }
                                        }
                                    }
                                    else
                                    {
                                        // Text fields are drawn inside a BeginText/EndText block
                                        // in bold Helvetica at fontsize. The text matrix is set to
                                        // the field position, while each ShowTextAligned call
                                        // below passes its own position and rotation.
                                        SageHelper.WriteLog("Step11: Text printing start..");
                                        cb.BeginText();
                                        cb.SetFontAndSize(FontFactory.GetFont(FontFactory.HELVETICA_BOLD).BaseFont, fontSizeValue);
                                        cb.SetTextMatrix(xLocvalue, yLocValue);
                                        for (int i = 0; i < lobjcusagentlist.Count; i++)
                                        {
                                            PropertyInfo propertyInfo = type.GetProperty(IndLblDProp.datasourcetext.ToString().Replace(Environment.NewLine, string.Empty).Trim());
                                            try
                                            {
                                                if (IndLblDProp.datasourcetext.ToString().ToLower() == "static")
                                                {
                                                    fieldvalue = (IndLblDProp.testdata).ToString();
                                                }
                                                else if (IndLblDProp.datasourcetext.ToString().ToLower() == "routingno")
                                                {
                                                    fieldvalue = (IndLblDProp.testdata).ToString();
                                                }
                                                else
                                                {
                                                    fieldvalue = propertyInfo.GetValue(lobjcusagentlist[i], null);
                                                }
                                            }
                                            catch (Exception)
                                            {
                                                // Text fields fall back only to the uppercased,
                                                // trimmed datasourcetext key, not to datasource.
                                                // When that key is missing, the text is empty.
                                                fieldvalue = string.Empty;
                                                try
                                                {
                                                    string customFielValue = string.Empty;
                                                    if (lobjDataExtension.ContainsKey(IndLblDProp.datasourcetext.Trim().ToUpper()))
                                                    {
                                                        lobjDataExtension.TryGetValue(IndLblDProp.datasourcetext.Trim().ToUpper(), out customFielValue);
                                                        fieldvalue = customFielValue;
                                                        SageHelper.WriteLog("Step12: Get Custom field value" + fieldvalue);
                                                    }
                                                    else
                                                    {
                                                        fieldvalue = string.Empty;
                                                    }
                                                }
                                                catch (Exception)
                                                {
                                                    fieldvalue = string.Empty;

                                                }
                                            }
                                            // A salesprice is drawn on one line and never goes
                                            // through the wrapping path; a missing one is drawn as
                                            // other text is.
                                            if (IndLblDProp.datasourcetext.ToLower() == "salesprice" && fieldvalue != null)
                                            {
                                                double resultdata;
                                                // A numeric salesprice is printed with N2, so 12
                                                // becomes 12.00; otherwise the raw text is printed.
                                                // In both cases an empty orientation means no
                                                // rotation.
                                                if (double.TryParse(fieldvalue.ToString(), out resultdata))
                                                {
                                                    cb.ShowTextAligned(Element.ALIGN_LEFT,
                                                        Convert.ToDouble(fieldvalue.ToString()).ToString("N2"),
                                                        xLocvalue, yLocValue, IndLblDProp.orientation != "" ? Convert.ToSingle(IndLblDProp.orientation) : 0);
                                                    SageHelper.WriteLog("SalesPrice Printed");
                                                }
                                                else
                                                    cb.ShowTextAligned(Element.ALIGN_LEFT, fieldvalue.ToString(), xLocvalue, yLocValue, IndLblDProp.orientation != "" ? Convert.ToSingle(IndLblDProp.orientation) : 0);
                                            }
                                            else
                                            {
                                                // Wrapping is used when wordwrap or orientation is
                                                // above 0. An empty value counts as 0.
                                                if ((IndLblDProp.wordwrap != "" ? Convert.ToInt32(IndLblDProp.wordwrap) : 0) > 0 ||
                                                    (IndLblDProp.orientation != "" ? Convert.ToSingle(IndLblDProp.orientation) : 0) > 0)
                                                {
                                                    if (fieldvalue != null)
                                                    {
                                                        // WordWrap receives the value, the wordwrap count (0
                                                        // when empty) and the font size. Its result is split
                                                        // on Environment.NewLine into the pieces drawn
                                                        // below, and StringSplitOptions.None keeps empty
                                                        // pieces in the array.
                                                        wrappedText = WordWrap(fieldvalue.ToString(),
                                                                               (IndLblDProp.wordwrap != "" ? Convert.ToInt32(IndLblDProp.wordwrap) : 0),
                                                                               fontSizeValue);
                                                        string[] newline = { Environment.NewLine };
                                                        string[] newStringArray = wrappedText.Split(newline,
                                                                                                    StringSplitOptions.
                                                                                                        None);

                                                        // Each angle has its own step between lines, added
                                                        // after every piece including blank ones, so a blank
                                                        // piece still leaves its gap. At 30° each line moves
                                                        // 5 right and 8 down. Angles other than 30, 45,
                                                        // 60, 90, 180 and 270 take the steps of 0.
                                                        if ((IndLblDProp.orientation != "" ? Convert.ToSingle(IndLblDProp.orientation) : 0) == 30)
                                                        {
                                                            SGDiff = 0;
                                                            SGCurr = 0;
                                                            foreach (string value in newStringArray)
                                                            {
                                                                if (!string.IsNullOrWhiteSpace(value))
                                                                {
                                                                    cb.ShowTextAligned(Element.ALIGN_LEFT, value,
                                                                                       xLocvalue + SGDiff,
                                                                                       yLocValue - SGCurr,
                                                                                       IndLblDProp.orientation != ""
                                                                                           ? Convert.ToSingle(IndLblDProp
                                                                                                                  .
                                                                                                                  orientation)
                                                                                           : 0);
                                                                }
                                                                SGDiff += 5;
                                                                SGCurr += 8;
                                                            }
                                                        }
                                                        else if ((IndLblDProp.orientation != "" ? Convert.ToSingle(IndLblDProp.orientation) : 0) == 60)
                                                        {
                                                            // At 60°, each piece moves 8 right and 6 down, so
                                                            // three pieces start at (x, y), (x+8, y-6) and
                                                            // (x+16, y-12).
                                                            SGDiff = 0;
                                                            SGCurr = 0;
                                                            foreach (string value in newStringArray)
                                                            {
                                                                if (!string.IsNullOrWhiteSpace(value))
                                                                {
                                                                    cb.ShowTextAligned(Element.ALIGN_LEFT, value,
                                                                                       xLocvalue + SGDiff,
                                                                                       yLocValue - SGCurr,
                                                                                       IndLblDProp.orientation != ""
                                                                                           ? Convert.ToSingle(IndLblDProp
                                                                                                                  .
                                                                                                                  orientation)
                                                                                           : 0);
                                                                }
                                                                SGDiff += 8;
                                                                SGCurr += 6;
                                                            }
                                                        }
                                                        else if ((IndLblDProp.orientation != "" ? Convert.ToSingle(IndLblDProp.orientation) : 0) == 90)
                                                        {
                                                            // At 90°, pieces only move right, 9 per piece, so
                                                            // the rotated lines sit side by side.
                                                            SGDiff = 0;
                                                            SGCurr = 0;
                                                            foreach (string value in newStringArray)
                                                            {
                                                                if (!string.IsNullOrWhiteSpace(value))
                                                                {
                                                                    cb.ShowTextAligned(Element.ALIGN_LEFT, value,
                                                                                       xLocvalue + SGDiff,
                                                                                       yLocValue - SGCurr,
                                                                                       IndLblDProp.orientation != ""
                                                                                           ? Convert.ToSingle(IndLblDProp
                                                                                                                  .
                                                                                                                  orientation)
                                                                                           : 0);
                                                                }
                                                                SGDiff += 9;
                                                                SGCurr += 0;
                                                            }
                                                        }
                                                        else if ((IndLblDProp.orientation != "" ? Convert.ToSingle(IndLblDProp.orientation) : 0) == 180)
                                                        {
                                                            SGDiff = 0;
                                                            SGCurr = 0;
                                                            // At 180°, the pieces are reversed first and each
                                                            // moves 9 down. The last wrapped piece is therefore
                                                            // drawn at the field position and the first one
                                                            // lowest.
                                                            Array.Reverse(newStringArray);
                                                            foreach (string value in newStringArray)
                                                            {
                                                                if (!string.IsNullOrWhiteSpace(value))
                                                                {
                                                                    cb.ShowTextAligned(Element.ALIGN_LEFT, value,
                                                                                       xLocvalue + SGDiff,
                                                                                       yLocValue - SGCurr,
                                                                                       IndLblDProp.orientation != ""
                                                                                           ? Convert.ToSingle(IndLblDProp
                                                                                                                  .
                                                                                                                  orientation)
                                                                                           : 0);
                                                                }
                                                                SGDiff += 0;
                                                                SGCurr += 9;
                                                            }
                                                        }
                                                        else if ((IndLblDProp.orientation != "" ? Convert.ToSingle(IndLblDProp.orientation) : 0) == 270)
                                                        {
                                                            // At 270°, each piece moves 10 to the left, because
                                                            // the offset is subtracted from x here instead of
                                                            // added.
                                                            SGDiff = 0;
                                                            SGCurr = 0;
                                                            foreach (string value in newStringArray)
                                                            {
                                                                if (!string.IsNullOrWhiteSpace(value))
                                                                {
                                                                    cb.ShowTextAligned(Element.ALIGN_LEFT, value,
                                                                                       xLocvalue - SGDiff,
                                                                                       yLocValue - SGCurr,
                                                                                       IndLblDProp.orientation != ""
                                                                                           ? Convert.ToSingle(IndLblDProp
                                                                                                                  .
                                                                                                                  orientation)
                                                                                           : 0);
                                                                }
                                                                SGDiff += 10;
                                                                SGCurr += 0;
                                                            }
                                                        }
                                                        else if ((IndLblDProp.orientation != "" ? Convert.ToSingle(IndLblDProp.orientation) : 0) == 45)
                                                        {
                                                            // At 45°, each piece moves 7 right and 7 down.
                                                            SGDiff = 0;
                                                            SGCurr = 0;
                                                            foreach (string value in newStringArray)
                                                            {
                                                                if (!string.IsNullOrWhiteSpace(value))
                                                                {
                                                                    cb.ShowTextAligned(Element.ALIGN_LEFT, value,
                                                                                       xLocvalue + SGDiff,
                                                                                       yLocValue - SGCurr,
                                                                                       IndLblDProp.orientation != ""
                                                                                           ? Convert.ToSingle(IndLblDProp
                                                                                                                  .
                                                                                                                  orientation)
                                                                                           : 0);
                                                                }
                                                                SGDiff += 7;
                                                                SGCurr += 7;
                                                            }
                                                        }
                                                        else
                                                        {
                                                            // Any other angle, including 0 with a positive
                                                            // wordwrap, stacks the pieces 12 apart downward with
                                                            // no sideways move, each still rotated by
                                                            // orientation.
                                                            SGDiff = 0;
                                                            SGCurr = 0;
                                                            foreach (string value in newStringArray)
                                                            {
                                                                if (!string.IsNullOrWhiteSpace(value))
                                                                {
                                                                    cb.ShowTextAligned(Element.ALIGN_LEFT, value,
                                                                                       xLocvalue + SGDiff,
                                                                                       yLocValue - SGCurr,
                                                                                       IndLblDProp.orientation != ""
                                                                                           ? Convert.ToSingle(IndLblDProp
                                                                                                                  .
                                                                                                                  orientation)
                                                                                           : 0);
                                                                }
                                                                SGDiff += 0;
                                                                SGCurr += 12;
                                                            }
                                                        }
                                                    }
                                                    else
                                                    {
                                                        // A wrapped field with a null value draws an empty
                                                        // string at its position.
                                                        cb.ShowTextAligned(Element.ALIGN_LEFT, string.Empty, xLocvalue, yLocValue, IndLblDProp.orientation != "" ? Convert.ToSingle(IndLblDProp.orientation) : 0);
                                                        SageHelper.WriteLog("Step14: Print text value");
                                                    }
                                                }
                                                else
                                                {
                                                    // Unwrapped text is drawn on one line at the field
                                                    // position, and null prints as empty.
                                                    cb.ShowTextAligned(Element.ALIGN_LEFT, fieldvalue != null ? fieldvalue.ToString() : string.Empty, xLocvalue, yLocValue, IndLblDProp.orientation != "" ? Convert.ToSingle(IndLblDProp.orientation) : 0);
                                                    SageHelper.WriteLog("Step14: Print text value");
                                                }
                                            }
                                        }
                                        // Closes the text block opened for this field; each text
                                        // field opens and closes its own.
                                        cb.EndText();
                                    }
                                }
                                // Each matching record gets its own page carrying every template
                                // field.
                                document.NewPage();
                            }
                        }
                    }
                    // The document is closed before the writer, and both are closed before the
                    // conversion call, so the PDF is finished before it is handed on.
                    document.Close();
                    writer.Close();
                    if (objtemplatedetailslist.Count > 0)
                    {
                        // SGDiff and SGCurr are reused here as the page width and height, computed
                        // as for the page size above, and passed along with the template name.
                        SGDiff = Convert.ToSingle(templateheaderwidth) * pointmultiplier;
                        SGCurr = Convert.ToSingle(templateheaderheight) * pointmultiplier;
                        ConvertPdfToPrintMultipleImageCopies(Templatename, SGDiff, SGCurr);
                    }
                }
            }
            catch (Exception ex)
            {
                // Only exceptions that escape the field-level handlers arrive here. The message is
                // stored for return, and nothing is rethrown.
                errorMessage = ex.Message;
            }
            // An empty string means the render and the conversion call finished without any
            // exception reaching the outer handler.
            return errorMessage;
        }
    }
}
