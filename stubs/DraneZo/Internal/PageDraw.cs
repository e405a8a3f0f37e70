// Stand-in helper: draws stamps, images and text onto PDFsharp pages with XGraphics.
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using PdfSharp.Drawing;
using PdfSharp.Pdf;

namespace DraneZo
{
    internal static class PageDraw
    {
        /// <summary>
        /// XGraphics on the page whose frame is the visible page: the crop box as the viewer shows it (its /Rotate
        /// applied), origin at the top-left corner, y down, in points. Background drawing goes under the content.
        /// </summary>
        internal static XGraphics Open(PdfPage page, bool background, out double width, out double height)
        {
            Fonts.Ensure();
            PdfRectangle box = page.EffectiveCropBoxReadOnly;
            if (box.IsZero)
                box = page.MediaBox;
            double llx = box.X1, lly = box.Y1, urx = box.X2, ury = box.Y2;
            // XGraphics writes y as (page height - y) in the page's own space.
            double flip = page.Height.Point;
            int rotate = ((page.Rotate % 360) + 360) % 360;
            Func<double, double, XPoint> map = (u, v) =>
            {
                double x, y;
                switch (rotate)
                {
                    case 90: x = llx + v; y = lly + u; break;
                    case 180: x = urx - u; y = lly + v; break;
                    case 270: x = urx - v; y = ury - u; break;
                    default: x = llx + u; y = ury - v; break;
                }
                return new XPoint(x, flip - y);
            };
            XPoint p0 = map(0, 0), p1 = map(1, 0), p2 = map(0, 1);
            width = rotate % 180 == 90 ? ury - lly : urx - llx;
            height = rotate % 180 == 90 ? urx - llx : ury - lly;
            XGraphics gfx = XGraphics.FromPdfPage(page, background ? XGraphicsPdfPageOptions.Prepend : XGraphicsPdfPageOptions.Append);
            gfx.MultiplyTransform(new XMatrix(p1.X - p0.X, p1.Y - p0.Y, p2.X - p0.X, p2.Y - p0.Y, p0.X, p0.Y));
            return gfx;
        }

        /// <summary>
        /// Draws an image with its top-left corner at (x, y) of the frame, turned counter-clockwise by angle degrees
        /// about its centre.
        /// </summary>
        internal static void DrawImage(XGraphics gfx, byte[] data, double opacity, double x, double y, double w, double h, double angle)
        {
            PdfSharp.Drawing.XImage image = LoadImage(data, opacity);
            XGraphicsState state = gfx.Save();
            if (angle != 0)
                gfx.RotateAtTransform(-angle, new XPoint(x + w / 2, y + h / 2));
            gfx.DrawImage(image, x, y, w, h);
            gfx.Restore(state);
        }

        /// <summary>
        /// Pixel size of an image; the stamps take one pixel as one point.
        /// </summary>
        internal static Size PixelSize(byte[] data)
        {
            using (MemoryStream ms = new MemoryStream(data))
            using (System.Drawing.Image img = System.Drawing.Image.FromStream(ms))
                return img.Size;
        }

        /// <summary>
        /// PDFsharp takes JPEG and PNG as they are; other formats, and any opacity below 1 (folded into the alpha
        /// channel), go through System.Drawing as PNG.
        /// </summary>
        internal static PdfSharp.Drawing.XImage LoadImage(byte[] data, double opacity)
        {
            bool jpeg = data.Length > 2 && data[0] == 0xFF && data[1] == 0xD8;
            bool png = data.Length > 4 && data[0] == 0x89 && data[1] == 0x50 && data[2] == 0x4E && data[3] == 0x47;
            if (opacity >= 1 && (jpeg || png))
            {
                try
                {
                    return PdfSharp.Drawing.XImage.FromStream(new MemoryStream(data));
                }
                catch (Exception)
                {
                }
            }
            using (MemoryStream ms = new MemoryStream(data))
            using (System.Drawing.Image src = System.Drawing.Image.FromStream(ms))
            using (Bitmap bmp = new Bitmap(src.Width, src.Height, PixelFormat.Format32bppArgb))
            {
                using (Graphics g = Graphics.FromImage(bmp))
                using (ImageAttributes attributes = new ImageAttributes())
                {
                    ColorMatrix matrix = new ColorMatrix();
                    matrix.Matrix33 = (float)Math.Max(0, Math.Min(1, opacity));
                    attributes.SetColorMatrix(matrix);
                    g.DrawImage(src, new System.Drawing.Rectangle(0, 0, src.Width, src.Height), 0, 0, src.Width, src.Height, GraphicsUnit.Pixel, attributes);
                }
                MemoryStream result = new MemoryStream();
                bmp.Save(result, ImageFormat.Png);
                result.Position = 0;
                return PdfSharp.Drawing.XImage.FromStream(result);
            }
        }

        internal static XFont Font(string family, double size, bool bold)
        {
            Fonts.Ensure();
            return new XFont(string.IsNullOrEmpty(family) ? "Helvetica" : family, size, bold ? XFontStyleEx.Bold : XFontStyleEx.Regular);
        }

        internal static XBrush Brush(Color color, double opacity)
        {
            int alpha = (int)Math.Round(color.A * Math.Max(0, Math.Min(1, opacity)));
            return new XSolidBrush(XColor.FromArgb(alpha, color.R, color.G, color.B));
        }

        internal static byte[] ReadAll(Stream stream)
        {
            if (stream.CanSeek)
                stream.Seek(0, SeekOrigin.Begin);
            MemoryStream ms = new MemoryStream();
            stream.CopyTo(ms);
            return ms.ToArray();
        }
    }
}
