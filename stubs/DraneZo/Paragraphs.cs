// Stand-in for the DraneZo PDF library's page paragraphs (BaseParagraph, Image): laid out with PDFsharp's XGraphics when the document is written.
using System;
using System.Drawing;
using System.IO;
using PdfSharp.Drawing;

namespace DraneZo
{
    public abstract class BaseParagraph
    {
        protected BaseParagraph()
        {
            Margin = new MarginInfo();
        }

        public MarginInfo Margin { get; set; }

        public HorizontalAlignment HorizontalAlignment { get; set; }

        public VerticalAlignment VerticalAlignment { get; set; }

        /// <summary>
        /// Draws the paragraph inside the page's area (points, y down) from y on; returns where the next one starts.
        /// </summary>
        internal abstract double Draw(XGraphics gfx, double left, double top, double width, double height, double y);
    }

    /// <summary>
    /// A picture from a file or a stream, at FixWidth x FixHeight points, else at its pixel size (one pixel a point)
    /// shrunk to fit the page's area.
    /// </summary>
    public class Image : BaseParagraph
    {
        public string File { get; set; }

        public Stream ImageStream { get; set; }

        public double FixWidth { get; set; }

        public double FixHeight { get; set; }

        internal byte[] Data()
        {
            return ImageStream != null ? PageDraw.ReadAll(ImageStream) : System.IO.File.ReadAllBytes(File);
        }

        internal Size Size(byte[] data, out double width, out double height)
        {
            Size pixels = PageDraw.PixelSize(data);
            width = FixWidth;
            height = FixHeight;
            if (width <= 0 && height <= 0)
            {
                width = pixels.Width;
                height = pixels.Height;
            }
            else if (width <= 0)
                width = height * pixels.Width / pixels.Height;
            else if (height <= 0)
                height = width * pixels.Height / pixels.Width;
            return pixels;
        }

        internal override double Draw(XGraphics gfx, double left, double top, double width, double height, double y)
        {
            byte[] data = Data();
            double w, h;
            Size(data, out w, out h);
            if (FixWidth <= 0 && FixHeight <= 0 && (w > width || h > height))
            {
                double scale = Math.Min(width / w, height / h);
                w *= scale;
                h *= scale;
            }
            double x = HorizontalAlignment == HorizontalAlignment.Center ? left + (width - w) / 2 : left + Margin.Left;
            double yTop = VerticalAlignment == VerticalAlignment.Center ? top + (height - h) / 2 : y + Margin.Top;
            PageDraw.DrawImage(gfx, data, 1, x, yTop, w, h, 0);
            return yTop + h + Margin.Bottom;
        }
    }
}
