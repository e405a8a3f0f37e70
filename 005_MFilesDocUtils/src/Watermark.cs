/*
 * Holds the text and look of a tilted text watermark and stamps it into a document. The settings
 * are plain fields with defaults, and the colours are exposed to callers as HTML colour strings.
 * AppendTo builds a single plain-text shape centred on the page and wraps it in a centred
 * paragraph. It then gives the primary, first-page and even-page header of every section its own
 * copy of that paragraph. Callers set the properties first; each AppendTo call adds another copy
 * to the headers.
 */
using System.Runtime.InteropServices;
using System.Drawing;
using System;

using ZenbeMex;
using ZenbeMex.Saving;
using ZenbeMex.Drawing;
using ZenbeMex.Fields;
using ZenbeMex.Properties;

namespace MFiles.DocUtils
{
    [Guid("EB267CF3-FABD-4A67-9CEA-B6A6740AB4EA")]
    public class Watermark
    {
        /// <summary>
        /// Stays null until set; the caller in WordDocument skips AppendTo while this is null or
        /// empty.
        /// </summary>
        private string _text;
        private string _font = "Arial";
        private double _width = 580;
        private double _height = 130;
        /// <summary>
        /// Default tilt of -40, passed straight to the shape's Rotation, so the text runs on a
        /// diagonal.
        /// </summary>
        private double _rotation = -40;
        private Color _fill = Color.LightGray;
        private Color _stroke = Color.LightGray;

        public Watermark()
        {
        }

        public string Text
        {
            get
            {
                return _text;
            }

            set
            {
                _text = value;
            }
        }

        public string Font
        {
            get
            {
                return _font;
            }

            set
            {
                _font = value;
            }
        }

        public double Width
        {
            get
            {
                return _width;
            }

            set
            {
                _width = value;
            }
        }

        public double Height
        {
            get
            {
                return _height;
            }

            set
            {
                _height = value;
            }
        }

        public double Rotation
        {
            get
            {
                return _rotation;
            }

            set
            {
                _rotation = value;
            }
        }

        /// <summary>
        /// Stored as a Color, but read and written as HTML colour text (a name or #RRGGBB) through
        /// ColorTranslator, so late-bound callers can pass plain strings.
        /// </summary>
        public string FillColor
        {
            get
            {
                return ColorTranslator.ToHtml(_fill);
            }

            set
            {
                _fill = ColorTranslator.FromHtml(value);
            }
        }

        /// <summary>
        /// Parsed and formatted the same way as FillColor, and applied as the outline colour of the
        /// text shape.
        /// </summary>
        public string StrokeColor
        {
            get
            {
                return ColorTranslator.ToHtml(_stroke);
            }

            set
            {
                _stroke = ColorTranslator.FromHtml(value);
            }
        }

        /// <summary>
        /// Builds the watermark once and hands a deep copy of it to each header. Page-relative
        /// positioning with centre alignment keeps it in the middle of every page, whatever the
        /// margins are.
        /// </summary>
        internal void AppendTo(Document doc)
        {
            Shape shp = new Shape(doc, ShapeType.TextPlainText);
            shp.TextPath.Text = _text;
            shp.TextPath.FontFamily = _font;
            shp.Width = _width;
            shp.Height = _height;
            shp.Rotation = _rotation;
            shp.Fill.Color = _fill;
            shp.StrokeColor = _stroke;
            shp.RelativeHorizontalPosition = RelativeHorizontalPosition.Page;
            shp.RelativeVerticalPosition = RelativeVerticalPosition.Page;
            shp.VerticalAlignment = VerticalAlignment.Center;
            shp.HorizontalAlignment = HorizontalAlignment.Center;

            Paragraph watermarkPara = new Paragraph(doc);
            watermarkPara.ParagraphFormat.Alignment = ParagraphAlignment.Center;
            watermarkPara.AppendChild(shp);

            // All three header kinds are covered, so the watermark still shows when a section uses
            // a distinct first page or different odd and even headers.
            foreach (Section sect in doc.Sections)
            {
                Console.WriteLine("Writing Watermark in section {0}", doc.Sections.IndexOf(sect));
                InsertWatermarkIntoHeader(watermarkPara, sect, HeaderFooterType.HeaderPrimary);
                InsertWatermarkIntoHeader(watermarkPara, sect, HeaderFooterType.HeaderFirst);
                InsertWatermarkIntoHeader(watermarkPara, sect, HeaderFooterType.HeaderEven);
            }
        }

        private void InsertWatermarkIntoHeader(Paragraph watermarkPara, Section sect, HeaderFooterType headerType)
        {
            HeaderFooter header = sect.HeadersFooters[headerType];
            // A missing header is created so that its pages still get the watermark. An existing
            // header keeps its content, and the watermark is appended after it.
            if (header == null)
            {
                header = new HeaderFooter(sect.Document, headerType);
                sect.HeadersFooters.Add(header);
            }
            // Each header needs its own deep clone, because one paragraph node can belong to only
            // one parent at a time.
            header.AppendChild(watermarkPara.Clone(true));
        }
    }
}
