// Stand-in for the DraneZo PDF library's stamps and artifacts: drawn onto the page with PDFsharp's XGraphics (stamps when the document is written, artifacts at once).
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using PdfSharp.Drawing;

namespace DraneZo
{
    /// <summary>
    /// Placed by its lower-left corner, XIndent and YIndent points from the lower-left corner of the page as shown.
    /// </summary>
    public abstract class Stamp
    {
        protected Stamp()
        {
            Opacity = 1;
        }

        public bool Background { get; set; }

        public double Width { get; set; }

        public double Height { get; set; }

        public double Opacity { get; set; }

        public double XIndent { get; set; }

        public double YIndent { get; set; }

        public Rotation Rotate { get; set; }

        /// <summary>
        /// The stamp as it stands when added; Page.AddStamp puts it on the page when the document is written.
        /// </summary>
        internal virtual Stamp Copy()
        {
            return (Stamp)MemberwiseClone();
        }

        internal abstract void Put(Page page);
    }

    /// <summary>
    /// A picture stamp; without Width and Height it takes one pixel as one point.
    /// </summary>
    public class ImageStamp : Stamp
    {
        private readonly string _file;
        private byte[] _data;

        public ImageStamp(string imageFile)
        {
            _file = imageFile;
        }

        public ImageStamp(Stream image)
        {
            Image = image;
        }

        public Stream Image { get; private set; }

        internal override Stamp Copy()
        {
            ImageStamp copy = (ImageStamp)MemberwiseClone();
            copy._data = _file != null ? File.ReadAllBytes(_file) : PageDraw.ReadAll(Image);
            return copy;
        }

        internal override void Put(Page page)
        {
            byte[] data = _data;
            Size pixels = PageDraw.PixelSize(data);
            double w = Width > 0 ? Width : pixels.Width;
            double h = Height > 0 ? Height : pixels.Height;
            double pageWidth, pageHeight;
            using (XGraphics gfx = PageDraw.Open(page.PdfPage, Background, out pageWidth, out pageHeight))
                PageDraw.DrawImage(gfx, data, Opacity, XIndent, pageHeight - YIndent - h, w, h, (int)Rotate * 90);
        }
    }

    /// <summary>
    /// A one-line text stamp in 14-point Helvetica (or the nearest font here), black.
    /// </summary>
    public class TextStamp : Stamp
    {
        private readonly string _value;

        public TextStamp(string value)
        {
            _value = value;
        }

        internal override void Put(Page page)
        {
            if (string.IsNullOrEmpty(_value))
                return;
            double pageWidth, pageHeight;
            using (XGraphics gfx = PageDraw.Open(page.PdfPage, Background, out pageWidth, out pageHeight))
            {
                XFont font = PageDraw.Font("Helvetica", 14, false);
                XSize size = gfx.MeasureString(_value, font);
                double x = XIndent, y = pageHeight - YIndent - size.Height;
                if ((int)Rotate != 0)
                    gfx.RotateAtTransform(-(int)Rotate * 90, new XPoint(x + size.Width / 2, y + size.Height / 2));
                gfx.DrawString(_value, font, PageDraw.Brush(Color.Black, Opacity), new XRect(x, y, size.Width, size.Height), XStringFormats.TopLeft);
            }
        }
    }

    public class Artifact
    {
        public Artifact()
        {
            ArtifactPositionList = new List<OffsetPosition>();
            Opacity = 1;
        }

        public FormXObject ArtifactFormXObject { get; set; }

        public List<OffsetPosition> ArtifactPositionList { get; private set; }

        public ArtifactType ArtifactType { get; set; }

        public double Opacity { get; set; }

        /// <summary>
        /// Degrees, counter-clockwise.
        /// </summary>
        public double Rotate { get; set; }

        /// <summary>
        /// Draws the form's picture at each position (lower-left corner, points from the page's lower-left corner).
        /// </summary>
        internal virtual void Put(Page page)
        {
            Image image = ArtifactFormXObject == null ? null : ArtifactFormXObject.Content as Image;
            if (image == null)
                return;
            byte[] data = image.Data();
            double w, h;
            image.Size(data, out w, out h);
            double pageWidth, pageHeight;
            using (XGraphics gfx = PageDraw.Open(page.PdfPage, false, out pageWidth, out pageHeight))
            {
                foreach (OffsetPosition position in ArtifactPositionList)
                    PageDraw.DrawImage(gfx, data, Opacity, position.XOffset, pageHeight - position.YOffset - h, w, h, Rotate);
            }
        }
    }

    /// <summary>
    /// A watermark picture placed by its lower-left corner at Position, one pixel as one point.
    /// </summary>
    public class WatermarkArtifact : Artifact
    {
        private byte[] _image;

        public WatermarkArtifact()
        {
            ArtifactType = ArtifactType.Watermark;
        }

        public Point Position { get; set; }

        public void SetImage(Stream image)
        {
            _image = PageDraw.ReadAll(image);
        }

        internal override void Put(Page page)
        {
            if (_image == null)
                return;
            Size pixels = PageDraw.PixelSize(_image);
            double x = Position == null ? 0 : Position.X, y = Position == null ? 0 : Position.Y;
            double pageWidth, pageHeight;
            using (XGraphics gfx = PageDraw.Open(page.PdfPage, false, out pageWidth, out pageHeight))
                PageDraw.DrawImage(gfx, _image, Opacity, x, pageHeight - y - pixels.Height, pixels.Width, pixels.Height, Rotate);
        }
    }

    public class ArtifactCollection
    {
        private readonly Page _page;

        internal ArtifactCollection(Page page)
        {
            _page = page;
        }

        public void Add(Artifact artifact)
        {
            _page.Owner.Touch();
            artifact.Put(_page);
        }
    }

    public class FormXObject
    {
        public Rectangle BBox { get; set; }

        public BaseParagraph Content { get; set; }

        public int FormType { get; set; }
    }

    public class OffsetPosition
    {
        public double XOffset { get; set; }

        public double YOffset { get; set; }
    }
}
