/*
 * Wraps a chart IFormat so its line dash style, line colour, line width and fill can be read and
 * set as strings, colours and numbers. All access goes live to the wrapped format. The line
 * getters never throw: when the format has no Line object, or reading it fails, they return a
 * fallback value instead.
 */
namespace GalnoRas.Comparison.Slides.Styles
{
    using System;
    using Aspose.Slides.Charts;
    using Drawing = System.Drawing;

    internal class ComparisonFormatStyle : ComparisonStyleBase
    {
        private readonly IFormat _format;

        internal ComparisonFormatStyle(IFormat format)
        {
            this._format = format;
        }

        /// <summary>
        /// Returns the LineDashStyle name, or an empty string when Line is null or reading it
        /// throws. An empty string cannot be fed back to the setter, because Enum.Parse throws
        /// ArgumentException for it.
        /// </summary>
        public string DashStyle
        {
            get
            {
                try
                {
                    if (this._format.Line != null)
                    {
                        var lineDashStyle = this._format.Line.DashStyle;
                        return lineDashStyle.ToString();
                    }

                    return string.Empty;
                }
                catch
                {
                    return string.Empty;
                }
            }
            set
            {
                this._format.Line.DashStyle = (Aspose.Slides.LineDashStyle)Enum.Parse(typeof(Aspose.Slides.LineDashStyle), value);
            }
        }

        public string FillType
        {
            get
            {
                return this._format.Fill.FillType.ToString();
            }

            set
            {
                // Parses the name case-sensitively against FillType. An unknown name throws and
                // leaves the fill unchanged.
                this._format.Fill.FillType = (Aspose.Slides.FillType)Enum.Parse(typeof(Aspose.Slides.FillType), value);                
            }
        }

        public Drawing.Color FillColor
        {
            get
            {
                return this._format.Fill.SolidFillColor.Color;
            }

            set
            {
                this._format.Fill.SolidFillColor.Color = value;
            }
        }

        /// <summary>
        /// With no readable Line, this falls back to FillColor. A format without a line therefore
        /// reports its fill colour as its line colour.
        /// </summary>
        public Drawing.Color LineColor
        {
            get
            {
                try
                {
                    if (this._format.Line != null)
                    {
                        return this._format.Line.FillFormat.SolidFillColor.Color;
                    }

                    return this.FillColor;
                }
                catch
                {
                    return this.FillColor;
                }
            }

            set
            {
                // When Line is null the value is dropped silently, with no error.
                if (this._format.Line != null)
                {
                    this._format.Line.FillFormat.SolidFillColor.Color = value;
                }
            }
        }

        /// <summary>
        /// Reports 0 when the line is missing or cannot be read, the same result as a real
        /// zero-width line.
        /// </summary>
        public double LineWidth
        {
            get
            {
                try
                {
                    if (this._format.Line != null)
                    {
                        return this._format.Line.Width;
                    }

                    return 0;
                }
                catch
                {
                    return 0;
                }
            }
            set
            {
                // Like the LineColor setter, this writes nothing when Line is null.
                if (this._format.Line != null)
                {
                    this._format.Line.Width = value;
                }
            }
        }
    }
}
