/*
 * Presents an Aspose.Slides auto shape's line, fill, text frame, size, rotation and flip settings
 * as plain properties, reading and writing straight through to the wrapped shape without holding
 * copies. Enum-valued settings are exchanged as their enum names, produced by ToString and turned
 * back by Enum.Parse, so a name read from one shape can be assigned to another. Where the line
 * format, shape style or text frame is null, getters return null, an empty Color or 0, and setters
 * do nothing.
 */
using System;
using System.Drawing;
using Aspose.Slides;

namespace GalnoRas.Comparison.Slides.Styles
{
    internal class ComparisonAutoShapeStyle : ComparisonStyleBase
    {
        private readonly IAutoShape _autoShape;

        /// <summary>
        /// Keeps a reference to the shape rather than a copy, so later setters change that shape;
        /// every member dereferences it, so it must not be null.
        /// </summary>
        internal ComparisonAutoShapeStyle(IAutoShape autoShape)
        {
            _autoShape = autoShape;
        }


        public string DashStyle
        {
            get { return _autoShape.LineFormat != null ? _autoShape.LineFormat.DashStyle.ToString() : null; }
            // Enum.Parse is case-sensitive here: "Solid" parses to LineDashStyle.Solid, while an
            // unknown name or null throws instead of being ignored.
            set
            {
                if (_autoShape.LineFormat != null)
                    _autoShape.LineFormat.DashStyle = (LineDashStyle)Enum.Parse(typeof(LineDashStyle), value);
            }
        }
        public string AlternativeText { get { return _autoShape.AlternativeText; } set { _autoShape.AlternativeText = value; } }

        public string AlternativeTextTitle
        {
            get { return _autoShape.AlternativeTextTitle; }
            set { _autoShape.AlternativeTextTitle = value; }
        }

        /// <summary>
        /// The string is an Aspose.Slides.FillType member name such as "Solid", parsed back
        /// case-sensitively on set.
        /// </summary>
        public string FillType { get { return _autoShape.FillFormat.FillType.ToString(); } set { _autoShape.FillFormat.FillType = (Aspose.Slides.FillType)Enum.Parse(typeof(Aspose.Slides.FillType), value); } }
        public Color FillColor
        {
            get { return _autoShape.FillFormat.SolidFillColor.Color; }
            set { _autoShape.FillFormat.SolidFillColor.Color = value; }
        }

        public Color ShapeFillColor
        {
            // new Color() is Color.Empty, so a shape without a style reports an empty colour
            // rather than black.
            get { return _autoShape.ShapeStyle != null ? _autoShape.ShapeStyle.FillColor.Color : new Color(); }
            set
            {
                if (_autoShape.ShapeStyle != null)
                    _autoShape.ShapeStyle.FillColor.Color = value;
            }
        }

        public float Height { get { return _autoShape.Height; } set { _autoShape.Height = value; } }
        public float Width { get { return _autoShape.Width; } set { _autoShape.Width = value; } }

        public string AnchoringType
        {
            get { return _autoShape.TextFrame != null ? _autoShape.TextFrame.TextFrameFormat.AnchoringType.ToString() : null; }
            set
            {
                if (_autoShape.TextFrame != null)
                    _autoShape.TextFrame.TextFrameFormat.AnchoringType = (TextAnchorType)Enum.Parse(typeof(TextAnchorType), value);
            }
        }

        public string TextVerticalType
        {
            get { return _autoShape.TextFrame != null ? _autoShape.TextFrame.TextFrameFormat.TextVerticalType.ToString() : null; }
            set
            {
                if (_autoShape.TextFrame != null)
                    _autoShape.TextFrame.TextFrameFormat.TextVerticalType = (Aspose.Slides.TextVerticalType)Enum.Parse(typeof(Aspose.Slides.TextVerticalType), value);
            }
        }

        public Color LineColor
        {
            get
            {
                try
                {
                    // With no line format, or when reading the line colour throws, the fill colour
                    // is returned instead.
                    return _autoShape.LineFormat != null ? _autoShape.LineFormat.FillFormat.SolidFillColor.Color : FillColor;
                }
                catch
                {
                    return FillColor;
                }
            }
            set
            {
                if (_autoShape.LineFormat != null)
                    _autoShape.LineFormat.FillFormat.SolidFillColor.Color = value;
            }
        }

        public Color ShapeLineColor
        {
            get { return _autoShape.ShapeStyle != null ? _autoShape.ShapeStyle.LineColor.Color : new Color(); }
            set
            {
                if (_autoShape.ShapeStyle != null)
                    _autoShape.ShapeStyle.LineColor.Color = value;
            }
        }

        public double LineWidth
        {
            get
            {
                try
                {
                    // A missing line format and an exception while reading both yield 0, so a zero
                    // width cannot be told apart from no line.
                    return _autoShape.LineFormat != null ? _autoShape.LineFormat.Width : 0;
                }
                catch
                {
                    return 0;
                }
            }
            set
            {
                if (_autoShape.LineFormat != null)
                    _autoShape.LineFormat.Width = value;
            }
        }
        public float Rotation { get { return _autoShape.Rotation; } set { _autoShape.Rotation = value; } }
        /// <summary>
        /// Only NullableBool.True counts, so False and NotDefined both read as false; neither flip
        /// has a setter.
        /// </summary>
        public bool FlipV { get { return (_autoShape.Frame.FlipV == NullableBool.True); } }
        public bool FlipH { get { return (_autoShape.Frame.FlipH == NullableBool.True); } }

        /// <summary>
        /// An auto-property not backed by the shape, so it stays null until assigned.
        /// </summary>
        public IGeometry XForm { get; set; }

    }
}
