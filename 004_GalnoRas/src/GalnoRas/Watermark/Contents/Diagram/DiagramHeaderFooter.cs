using Aspose.Diagram;

using System;
using System.Diagnostics;
using System.Runtime.InteropServices;
using Color = GalnoRas.Watermark.Watermarks.Color;

namespace GalnoRas.Watermark.Contents.Diagram
{
    /// <summary>
    /// Represents a page header information.
    /// </summary>
    [ComVisible(false)]
    public class DiagramHeaderFooter
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private HeaderFooter mAptHeaderFooter;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private DiagramHeaderFooterFont mFont;

        internal DiagramHeaderFooter(HeaderFooter headerFooter)
        {
            this.SetUnderlyingObject(headerFooter);
            this.SetUnderlyingObject(new DiagramHeaderFooterFont(headerFooter.HeaderFooterFont));
        }

        internal HeaderFooter GetHeaderFooter()
        {
            return this.mAptHeaderFooter;
        }

        private void SetUnderlyingObject(HeaderFooter headerFooter)
        {
            this.mAptHeaderFooter = headerFooter;
        }

        /// <summary>
        /// Gets or sets text that appears in the left portion of the specified headers/footers.
        /// If multiple lines of text appear in the header/footer, or if a list-level specifier is given in the text,
        /// then this attribute is a string that contains a:
        ///  clsCR.gif)
        /// character between lines and a:
        ///clsTab.gif
        ///  mark followed by a decimal digit between list text levels.
        /// </summary>
        public string HeaderLeft
        {
            get { return this.GetHeaderFooter().HeaderLeft; }
            set { EvaluationLimits.ValidatePartChange(); 
                this.GetHeaderFooter().HeaderLeft = value; }
        }

        /// <summary>
        /// Gets or sets text that appears in the center portion of the specified headers/footers.
        /// If multiple lines of text appear in the header/footer, or if a list-level specifier is given in the text,
        /// then this attribute is a string that contains a:
        /// clsCR.gif)
        /// character between lines and a:
        /// clsTab.gif
        /// mark followed by a decimal digit between list text levels.
        /// </summary>
        public string HeaderCenter
        {
            get { return this.GetHeaderFooter().HeaderCenter; }
            set { EvaluationLimits.ValidatePartChange(); 
                this.GetHeaderFooter().HeaderCenter = value; }
        }

        /// <summary>
        /// Gets or sets text that appears in the right portion of the specified headers/footers.
        /// If multiple lines of text appear in the header/footer, or if a list-level specifier is given in the text,
        /// then this attribute is a string that contains a:
        /// clsCR.gif)
        /// character between lines and a:
        /// clsTab.gif
        /// mark followed by a decimal digit between list text levels.
        /// </summary>
        public string HeaderRight
        {
            get { return this.GetHeaderFooter().HeaderRight; }
            set { EvaluationLimits.ValidatePartChange(); 
                this.GetHeaderFooter().HeaderRight = value; }
        }

        /// <summary>
        /// Gets or sets text that appears in the left portion of the specified headers/footers.
        /// If multiple lines of text appear in the header/footer, or if a list-level specifier is given in the text,
        /// then this attribute is a string that contains a:
        /// clsCR.gif)
        /// character between lines and a:
        /// clsTab.gif
        /// mark followed by a decimal digit between list text levels.
        /// </summary>
        public string FooterLeft
        {
            get { return this.GetHeaderFooter().FooterLeft; }
            set { EvaluationLimits.ValidatePartChange(); 
                this.GetHeaderFooter().FooterLeft = value; }
        }

        /// <summary>
        /// Gets or sets text that appears in the center portion of the specified headers/footers.
        /// If multiple lines of text appear in the header/footer, or if a list-level specifier is given in the text,
        /// then this attribute is a string that contains a:
        /// clsCR.gif)
        /// character between lines and a:
        /// clsTab.gif
        /// mark followed by a decimal digit between list text levels.
        /// </summary>
        public string FooterCenter
        {
            get { return this.GetHeaderFooter().FooterCenter; }
            set { EvaluationLimits.ValidatePartChange(); 
                this.GetHeaderFooter().FooterCenter = value; }
        }

        /// <summary>
        /// Gets or sets text that appears in the right portion of the specified headers/footers.
        /// If multiple lines of text appear in the header/footer, or if a list-level specifier is given in the text,
        /// then this attribute is a string that contains a:
        /// clsCR.gif)
        /// character between lines and a:
        /// clsTab.gif
        /// mark followed by a decimal digit between list text levels.
        /// </summary>
        public string FooterRight
        {
            get { return this.GetHeaderFooter().FooterRight; }
            set { EvaluationLimits.ValidatePartChange(); 
                this.GetHeaderFooter().FooterRight = value; }
        }

        /// <summary>
        /// Gets or sets the distance between the top of the printed page and the current header.
        /// </summary>
        public double HeaderMargin
        {
            get { return UnitConverter6.InchesToPoints(this.GetHeaderFooter().HeaderMargin.Value); }
            set { this.GetHeaderFooter().HeaderMargin.Value = UnitConverter6.PointsToInches(value); }
        }

        /// <summary>
        /// Gets or sets the distance between the bottom of the printed page and the current footer.
        /// </summary>
        public double FooterMargin
        {
            get { return UnitConverter6.InchesToPoints(this.GetHeaderFooter().FooterMargin.Value); }
            set { this.GetHeaderFooter().FooterMargin.Value = UnitConverter6.PointsToInches(value); }
        }

        /// <summary>
        /// Gets or sets the color of header/footer text.
        /// </summary>
        public Color TextColor
        {
            get { return ColorConverter.Convert(this.GetHeaderFooter().HeaderFooterColor); }
            set { this.GetHeaderFooter().HeaderFooterColor = ColorConverter.Convert(value); }
        }

        /// <summary>
        /// Gets the font information.
        /// </summary>
        public DiagramHeaderFooterFont Font
        {
            get { return this.mFont; }
        }

        private void SetUnderlyingObject(DiagramHeaderFooterFont value)
        {
            this.mFont = value;
        }

        /// <summary>
        /// Gets or sets the text that appear in the specified headers/footers.
        /// If multiple lines of text appear in the header/footer, or if a list-level specifier is given in the text,
        /// then this attribute is a string that contains a:
        /// clsCR.gif)
        /// character between lines and a:
        /// clsTab.gif
        /// mark followed by a decimal digit between list text levels.
        /// </summary>
        /// <param name="headerFooterType">Type of the header footer.</param>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal string this[DiagramHeaderFooterKey headerFooterType]
        {
            get
            {
                switch (headerFooterType)
                {
                    case DiagramHeaderFooterKey.HeaderLeft: return this.HeaderLeft;
                    case DiagramHeaderFooterKey.HeaderCenter: return this.HeaderCenter;
                    case DiagramHeaderFooterKey.HeaderRight: return this.HeaderRight;
                    case DiagramHeaderFooterKey.FooterLeft: return this.FooterLeft;
                    case DiagramHeaderFooterKey.FooterCenter: return this.FooterCenter;
                    case DiagramHeaderFooterKey.FooterRight: return this.FooterRight;
                    default: throw new ArgumentOutOfRangeException("headerFooterType");
                }
            }
            set
            {
                switch (headerFooterType)
                {
                    case DiagramHeaderFooterKey.HeaderLeft:
                        this.HeaderLeft = value;
                        break;
                    case DiagramHeaderFooterKey.HeaderCenter:
                        this.HeaderCenter = value;
                        break;
                    case DiagramHeaderFooterKey.HeaderRight:
                        this.HeaderRight = value;
                        break;
                    case DiagramHeaderFooterKey.FooterLeft:
                        this.FooterLeft = value;
                        break;
                    case DiagramHeaderFooterKey.FooterCenter:
                        this.FooterCenter = value;
                        break;
                    case DiagramHeaderFooterKey.FooterRight:
                        this.FooterRight = value;
                        break;
                    default:
                        throw new ArgumentOutOfRangeException("headerFooterType");
                }
            }
        }
    }
}
