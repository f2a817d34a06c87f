// Stand-in for iTextSharp 5.5, namespace iTextSharp.text: the types OBLENIA calls, each handing the
// work on to iTextSharp.LGPLv2.Core (extern alias lgpl), which draws the same PDF objects.
extern alias lgpl;
using L = lgpl::iTextSharp.text;

namespace iTextSharp.text
{
    public class Document : L.Document
    {
        public Document(L.Rectangle pageSize, float marginLeft, float marginRight, float marginTop, float marginBottom)
            : base(pageSize, marginLeft, marginRight, marginTop, marginBottom) { }

        public Document(L.Rectangle pageSize) : base(pageSize) { }
    }

    public class Rectangle : L.Rectangle
    {
        public Rectangle(float urx, float ury) : base(urx, ury) { }
        public Rectangle(L.Rectangle rect) : base(rect) { }
    }

    public class Element : L.Element { }

    public static class PageSize
    {
        public static readonly Rectangle A4 = new Rectangle(L.PageSize.A4);
    }

    public class Font : L.Font { }

    public static class FontFactory
    {
        public const string HELVETICA_BOLD = L.FontFactory.HELVETICA_BOLD;

        public static L.Font GetFont(string fontname) { return L.FontFactory.GetFont(fontname); }
    }

    public class BaseColor : L.BaseColor
    {
        public static readonly BaseColor BLACK = new BaseColor(0, 0, 0);

        public BaseColor(int red, int green, int blue) : base(red, green, blue) { }
    }

    /// <summary>An image of the port, under the 5.5 name; converts both ways.</summary>
    public class Image
    {
        /// <summary>
        /// Unlike iTextSharp 5.5, where Image derives from Rectangle, this class derives from
        /// nothing; it holds the port's image here and passes each call below on to it, so no
        /// Rectangle member of the real Image can be reached through it.
        /// </summary>
        internal readonly L.Image Inner;

        private Image(L.Image inner) { Inner = inner; }

        public static implicit operator Image(L.Image inner) { return inner == null ? null : new Image(inner); }

        public static implicit operator L.Image(Image image) { return image == null ? null : image.Inner; }

        /// <summary>The port reads files by absolute path only.</summary>
        public static Image GetInstance(string filename)
        {
            return L.Image.GetInstance(System.IO.Path.GetFullPath(filename));
        }

        public float RotationDegrees { set { Inner.RotationDegrees = value; } }

        public void ScaleToFit(float fitWidth, float fitHeight) { Inner.ScaleToFit(fitWidth, fitHeight); }

        public void ScaleAbsolute(float newWidth, float newHeight) { Inner.ScaleAbsolute(newWidth, newHeight); }

        public void SetAbsolutePosition(float absoluteX, float absoluteY) { Inner.SetAbsolutePosition(absoluteX, absoluteY); }
    }
}

namespace iTextSharp.text.html { internal static class Namespace { } }
namespace iTextSharp.text.html.simpleparser { internal static class Namespace { } }
namespace iTextSharp.text.xml { internal static class Namespace { } }
