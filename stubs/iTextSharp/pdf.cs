// Stand-in for iTextSharp 5.5, namespace iTextSharp.text.pdf: writer, canvas, fonts and barcodes that
// OBLENIA calls, handing the work on to iTextSharp.LGPLv2.Core (extern alias lgpl).
extern alias lgpl;
using System.IO;
using L = lgpl::iTextSharp.text;
using LP = lgpl::iTextSharp.text.pdf;

namespace iTextSharp.text.pdf
{
    public class PdfWriter
    {
        private readonly LP.PdfWriter inner;

        private PdfWriter(LP.PdfWriter writer) { inner = writer; }

        public static PdfWriter GetInstance(L.Document document, Stream os) { return new PdfWriter(LP.PdfWriter.GetInstance(document, os)); }

        /// <summary>
        /// Each read wraps the same canvas in a new object, so two reads are not reference-equal,
        /// unlike iTextSharp 5.5, which returns the same PdfContentByte every time.
        /// </summary>
        public PdfContentByte DirectContent { get { return new PdfContentByte(inner.DirectContent); } }

        public void Close() { inner.Close(); }
    }

    public class PdfContentByte
    {
        public const int ALIGN_LEFT = LP.PdfContentByte.ALIGN_LEFT;

        private readonly LP.PdfContentByte inner;

        internal PdfContentByte(LP.PdfContentByte canvas) { inner = canvas; }

        public static implicit operator LP.PdfContentByte(PdfContentByte canvas) { return canvas.inner; }

        public void AddImage(Image image) { inner.AddImage(image); }

        public void BeginText() { inner.BeginText(); }

        public void EndText() { inner.EndText(); }

        public void SetFontAndSize(LP.BaseFont bf, float size) { inner.SetFontAndSize(bf, size); }

        public void ShowText(string text) { inner.ShowText(text); }

        public void SetTextMatrix(float x, float y) { inner.SetTextMatrix(x, y); }

        public void ShowTextAligned(int alignment, string text, float x, float y, float rotation) { inner.ShowTextAligned(alignment, text, x, y, rotation); }
    }

    public class BaseFont
    {
        public const string HELVETICA = LP.BaseFont.HELVETICA;
        public const string HELVETICA_BOLD = LP.BaseFont.HELVETICA_BOLD;
        public const string CP1252 = LP.BaseFont.CP1252;
        public const bool NOT_EMBEDDED = LP.BaseFont.NOT_EMBEDDED;

        private readonly LP.BaseFont inner;

        private BaseFont(LP.BaseFont font) { inner = font; }

        public static implicit operator LP.BaseFont(BaseFont font) { return font == null ? null : font.inner; }

        public static BaseFont CreateFont(string name, string encoding, bool embedded) { return new BaseFont(LP.BaseFont.CreateFont(name, encoding, embedded)); }
    }

    /// <summary>The barcode kinds below, each drawn by the port's barcode of that kind.</summary>
    public abstract class Barcode
    {
        public const int EAN13 = LP.Barcode.EAN13;
        public const int UPCA = LP.Barcode.UPCA;
        public const int CODE128_UCC = LP.Barcode.CODE128_UCC;

        private readonly LP.Barcode inner;

        protected Barcode(LP.Barcode barcode) { inner = barcode; }

        public string Code { get { return inner.Code; } set { inner.Code = value; } }

        public int CodeType { get { return inner.CodeType; } set { inner.CodeType = value; } }

        public int TextAlignment { get { return inner.TextAlignment; } set { inner.TextAlignment = value; } }

        public LP.BaseFont Font { get { return inner.Font; } set { inner.Font = value; } }

        public float Size { get { return inner.Size; } set { inner.Size = value; } }

        public float Baseline { get { return inner.Baseline; } set { inner.Baseline = value; } }

        public bool ChecksumText { get { return inner.ChecksumText; } set { inner.ChecksumText = value; } }

        public bool GenerateChecksum { get { return inner.GenerateChecksum; } set { inner.GenerateChecksum = value; } }

        public bool Extended { get { return inner.Extended; } set { inner.Extended = value; } }

        public bool StartStopText { get { return inner.StartStopText; } set { inner.StartStopText = value; } }

        public Image CreateImageWithBarcode(LP.PdfContentByte cb, L.BaseColor barColor, L.BaseColor textColor) { return inner.CreateImageWithBarcode(cb, barColor, textColor); }
    }

    public class Barcode128 : Barcode
    {
        public Barcode128() : base(new LP.Barcode128()) { }
    }

    public class Barcode39 : Barcode
    {
        public Barcode39() : base(new LP.Barcode39()) { }
    }

    public class BarcodeInter25 : Barcode
    {
        public BarcodeInter25() : base(new LP.BarcodeInter25()) { }
    }

    /// <summary>EAN and UPC codes, named BarcodeEan in the port.</summary>
    public class BarcodeEAN : Barcode
    {
        public BarcodeEAN() : base(new LP.BarcodeEan()) { }
    }

    public class BarcodeDatamatrix : LP.BarcodeDatamatrix
    {
        public new Image CreateImage() { return base.CreateImage(); }
    }
}
