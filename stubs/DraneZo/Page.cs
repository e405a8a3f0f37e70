// Stand-in for the DraneZo PDF library's Page and its geometry classes (a PDFsharp page underneath).
using System.Collections.Generic;
using PdfSharp.Drawing;
using PdfSharp.Pdf;

namespace DraneZo
{
    public class Page
    {
        internal readonly Document Owner;
        internal PdfPage PdfPage;
        private PageInfo _pageInfo;
        private Paragraphs _paragraphs;
        private readonly List<Stamp> _stamps = new List<Stamp>();

        internal Page(Document owner, PdfPage page)
        {
            Owner = owner;
            PdfPage = page;
        }

        /// <summary>
        /// 1-based position of the page in its document.
        /// </summary>
        public int Number
        {
            get { return Owner.PageList.IndexOf(this) + 1; }
        }

        public Rotation Rotate
        {
            get { return (Rotation)((((PdfPage.Rotate % 360) + 360) % 360) / 90); }
            set
            {
                Owner.Touch();
                PdfPage.Rotate = (((int)value % 4) + 4) % 4 * 90;
            }
        }

        /// <summary>
        /// The page rectangle (crop box, else media box).
        /// </summary>
        public Rectangle Rect
        {
            get { return Box(PdfPage.EffectiveCropBoxReadOnly); }
        }

        public Rectangle BleedBox
        {
            get { return Box(PdfPage.EffectiveBleedBoxReadOnly); }
        }

        public double Width
        {
            get { return Rect.Width; }
        }

        public double Height
        {
            get { return Rect.Height; }
        }

        /// <summary>
        /// The trim box; with considerRotation a page turned by 90 or 270 degrees gives its width and height swapped.
        /// </summary>
        public Rectangle GetPageRect(bool considerRotation)
        {
            Rectangle r = Box(PdfPage.EffectiveTrimBoxReadOnly);
            if (considerRotation && (Rotate == Rotation.on90 || Rotate == Rotation.on270))
                return new Rectangle(r.LLX, r.LLY, r.LLX + r.Height, r.LLY + r.Width);
            return r;
        }

        public PageInfo PageInfo
        {
            get { return _pageInfo ?? (_pageInfo = new PageInfo(this)); }
        }

        public Paragraphs Paragraphs
        {
            get { return _paragraphs ?? (_paragraphs = new Paragraphs(this)); }
        }

        public Resources Resources
        {
            get { return new Resources(this); }
        }

        public ArtifactCollection Artifacts
        {
            get { return new ArtifactCollection(this); }
        }

        public Annotations.AnnotationCollection Annotations
        {
            get { return new Annotations.AnnotationCollection(this); }
        }

        public void SetPageSize(double width, double height)
        {
            Owner.Touch();
            PdfPage.MediaBox = new PdfRectangle(new XPoint(0, 0), new XPoint(width, height));
            PdfPage.Elements.Remove("/CropBox");
        }

        public void AddStamp(Stamp stamp)
        {
            Owner.Touch();
            _stamps.Add(stamp.Copy());
        }

        public void Accept(Text.TextAbsorber visitor)
        {
            visitor.Visit(this);
        }

        public void Accept(Text.TextFragmentAbsorber visitor)
        {
            visitor.Visit(this);
        }

        public FormXObject ToForm()
        {
            return new FormXObject { BBox = Rect, FormType = 1 };
        }

        /// <summary>
        /// Puts the stamps added on the page, then lays the page's paragraphs out top-down inside its margins; done
        /// when the document is written.
        /// </summary>
        internal void FlushParagraphs()
        {
            foreach (Stamp stamp in _stamps)
                stamp.Put(this);
            _stamps.Clear();
            if (_paragraphs == null || _paragraphs.Items.Count == 0)
                return;
            double width, height;
            MarginInfo m = PageInfo.Margin;
            using (XGraphics gfx = PageDraw.Open(PdfPage, false, out width, out height))
            {
                double top = m.Top;
                double areaWidth = width - m.Left - m.Right;
                double areaHeight = height - m.Top - m.Bottom;
                double y = top;
                foreach (BaseParagraph paragraph in _paragraphs.Items)
                    y = paragraph.Draw(gfx, m.Left, top, areaWidth, areaHeight, y);
            }
            _paragraphs.Items.Clear();
        }

        private static Rectangle Box(PdfRectangle box)
        {
            return new Rectangle(box.X1, box.Y1, box.X2, box.Y2);
        }
    }

    public class PageInfo
    {
        private readonly Page _page;

        internal PageInfo(Page page)
        {
            _page = page;
            Margin = new MarginInfo();
        }

        public MarginInfo Margin { get; set; }

        public double Width
        {
            get { return _page.PdfPage.MediaBox.Width; }
            set { _page.SetPageSize(value, Height); }
        }

        public double Height
        {
            get { return _page.PdfPage.MediaBox.Height; }
            set { _page.SetPageSize(Width, value); }
        }
    }

    public class MarginInfo
    {
        public double Top { get; set; }

        public double Bottom { get; set; }

        public double Left { get; set; }

        public double Right { get; set; }
    }

    public class Rectangle
    {
        internal readonly double LLX, LLY, URX, URY;

        public Rectangle(double llx, double lly, double urx, double ury)
        {
            LLX = llx;
            LLY = lly;
            URX = urx;
            URY = ury;
        }

        public double Width
        {
            get { return URX - LLX; }
        }

        public double Height
        {
            get { return URY - LLY; }
        }
    }

    public class Point
    {
        public Point(double x, double y)
        {
            X = x;
            Y = y;
        }

        public double X { get; set; }

        public double Y { get; set; }
    }

    /// <summary>
    /// Page sizes in points.
    /// </summary>
    public class PageSize
    {
        public PageSize(float width, float height)
        {
            Width = width;
            Height = height;
        }

        public float Width { get; set; }

        public float Height { get; set; }

        public static PageSize A1 { get { return new PageSize(1684, 2384); } }

        public static PageSize A2 { get { return new PageSize(1191, 1684); } }

        public static PageSize A3 { get { return new PageSize(842, 1191); } }

        public static PageSize A4 { get { return new PageSize(595, 842); } }

        public static PageSize A5 { get { return new PageSize(420, 595); } }

        public static PageSize A6 { get { return new PageSize(297, 420); } }
    }

    public class Paragraphs
    {
        internal readonly List<BaseParagraph> Items = new List<BaseParagraph>();
        private readonly Page _page;

        internal Paragraphs(Page page)
        {
            _page = page;
        }

        public void Add(BaseParagraph paragraph)
        {
            _page.Owner.Touch();
            Items.Add(paragraph);
        }
    }
}
