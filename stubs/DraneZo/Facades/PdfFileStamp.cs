// Stand-in for the DraneZo PDF library's PdfFileStamp facade and its Stamp and FormattedText: stamps drawn with PDFsharp's XGraphics.
using System;
using System.Collections.Generic;
using System.IO;
using PdfSharp.Drawing;

namespace DraneZo.Facades
{
    public enum FontStyle
    {
        Courier,
        Helvetica,
        TimesRoman,
        Unknown
    }

    public enum EncodingType
    {
        Winansi
    }

    public class PdfFileStamp : IDisposable
    {
        private DraneZo.Document _doc;
        private Stream _input;
        private readonly List<Stamp> _stamps = new List<Stamp>();

        /// <summary>
        /// Without it the saved file loses the password protection it was opened with.
        /// </summary>
        public bool KeepSecurity { get; set; }

        public void BindPdf(Stream srcStream)
        {
            _input = srcStream;
            _doc = new DraneZo.Document(srcStream);
        }

        public void AddStamp(Stamp stamp)
        {
            _stamps.Add(stamp);
        }

        /// <summary>
        /// Writes the stamped document; into the bound stream itself, that stream is written over from its start.
        /// </summary>
        public void Save(Stream destStream)
        {
            foreach (Stamp stamp in _stamps)
            {
                foreach (DraneZo.Page page in _doc.Pages)
                {
                    if (stamp.Pages == null || Array.IndexOf(stamp.Pages, page.Number) >= 0)
                        stamp.Put(page);
                }
            }
            _stamps.Clear();
            if (!KeepSecurity)
                _doc.Decrypt();
            MemoryStream result = new MemoryStream();
            _doc.Save(result);
            if (destStream == _input && destStream.CanSeek)
            {
                destStream.Seek(0, SeekOrigin.Begin);
                destStream.SetLength(0);
            }
            result.WriteTo(destStream);
        }

        public void Dispose()
        {
            if (_doc != null)
                _doc.Dispose();
        }
    }

    /// <summary>
    /// Text (BindLogo) or a picture (BindImage) put with its lower-left corner at the origin, in points from the
    /// page's lower-left corner, turned Rotation degrees counter-clockwise about that corner.
    /// </summary>
    public class Stamp
    {
        private FormattedText _text;
        private string _image;
        private double _imageWidth, _imageHeight;
        private double _x, _y;

        public Stamp()
        {
            Opacity = 1;
        }

        public float Rotation { get; set; }

        /// <summary>
        /// 1-based numbers of the pages to stamp; null for all.
        /// </summary>
        public int[] Pages { get; set; }

        public bool IsBackground { get; set; }

        public float Opacity { get; set; }

        public void BindLogo(FormattedText formattedText)
        {
            _text = formattedText;
        }

        public void BindImage(string imageFile)
        {
            _image = imageFile;
        }

        public void SetImageSize(float width, float height)
        {
            _imageWidth = width;
            _imageHeight = height;
        }

        public void SetOrigin(float originX, float originY)
        {
            _x = originX;
            _y = originY;
        }

        internal void Put(DraneZo.Page page)
        {
            double pageWidth, pageHeight;
            page.Owner.Touch();
            using (XGraphics gfx = PageDraw.Open(page.PdfPage, IsBackground, out pageWidth, out pageHeight))
            {
                // The lower-left corner is the origin; rotating about it turns the stamp counter-clockwise.
                gfx.TranslateTransform(_x, pageHeight - _y);
                gfx.RotateTransform(-Rotation);
                if (_image != null)
                {
                    byte[] data = File.ReadAllBytes(_image);
                    double w = _imageWidth, h = _imageHeight;
                    if (w <= 0 || h <= 0)
                    {
                        System.Drawing.Size pixels = PageDraw.PixelSize(data);
                        w = pixels.Width;
                        h = pixels.Height;
                    }
                    PageDraw.DrawImage(gfx, data, Opacity, 0, -h, w, h, 0);
                }
                if (_text != null)
                    _text.Draw(gfx, Opacity);
            }
        }
    }

    /// <summary>
    /// Lines of text in one font, size and colour; the three core fonts map to the nearest fonts found here.
    /// </summary>
    public class FormattedText
    {
        private readonly List<string> _lines = new List<string>();
        private readonly System.Drawing.Color _color;
        private readonly XFont _font;

        public FormattedText(string text, System.Drawing.Color color, FontStyle fontStyle, EncodingType encodingType, bool embedded, float fontSize)
            : this(text, color, CoreFont(fontStyle), encodingType, embedded, fontSize)
        {
        }

        public FormattedText(string text, System.Drawing.Color color, string fontName, EncodingType encodingType, bool embedded, float fontSize)
        {
            _lines.Add(text ?? "");
            _color = color;
            _font = PageDraw.Font(fontName, fontSize, false);
        }

        public void AddNewLineText(string newLineText)
        {
            _lines.Add(newLineText ?? "");
        }

        /// <summary>
        /// Width of the widest line, in points.
        /// </summary>
        public float TextWidth
        {
            get
            {
                double width = 0;
                XGraphics gfx = XGraphics.CreateMeasureContext(new XSize(2000, 2000), XGraphicsUnit.Point, XPageDirection.Downwards);
                foreach (string line in _lines)
                    width = Math.Max(width, gfx.MeasureString(line, _font).Width);
                return (float)width;
            }
        }

        /// <summary>
        /// Height of all the lines, in points.
        /// </summary>
        public float TextHeight
        {
            get { return (float)(_font.GetHeight() * _lines.Count); }
        }

        /// <summary>
        /// Draws the lines upwards of the origin, the last line lowest.
        /// </summary>
        internal void Draw(XGraphics gfx, double opacity)
        {
            double lineHeight = _font.GetHeight();
            XBrush brush = PageDraw.Brush(_color, opacity);
            for (int i = 0; i < _lines.Count; i++)
            {
                double top = -(lineHeight * (_lines.Count - i));
                gfx.DrawString(_lines[i], _font, brush, new XRect(0, top, 10000, lineHeight), XStringFormats.TopLeft);
            }
        }

        private static string CoreFont(FontStyle style)
        {
            switch (style)
            {
                case FontStyle.Courier:
                    return "Courier";
                case FontStyle.TimesRoman:
                    return "Times";
                default:
                    return "Helvetica";
            }
        }
    }
}
