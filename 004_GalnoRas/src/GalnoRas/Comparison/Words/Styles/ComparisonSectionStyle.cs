/*
 * Exposes the page setup of one Section as properties that forward directly to its PageSetup:
 * margins, footer distance, page height, orientation, and the width and colour of the page
 * borders. No values are cached, so each read reflects the section's current state and each write
 * changes it immediately. Orientation travels as a string and is converted by enum member name.
 */
using System;
using ZenbeMex;

namespace GalnoRas.Comparison.Words.Styles
{
    class ComparisonSectionStyle : IComparisonStyle2
    {
        readonly Section _section;
        internal ComparisonSectionStyle(Section section)
        {
            _section = section;
        }
        public double FooterDistance
        {
            get { return _section.PageSetup.FooterDistance; }
            set { _section.PageSetup.FooterDistance = value; }
        }

        public double PageHeight
        {
            get { return _section.PageSetup.PageHeight; }
            set { _section.PageSetup.PageHeight = value; }
        }

        public string Orientation
        {
            get { return _section.PageSetup.Orientation.ToString(); }
            // The string must name an Orientation member exactly as ToString returns it, or be a
            // numeric string. Any other value throws and leaves the page orientation as it was.
            set { _section.PageSetup.Orientation = (ZenbeMex.Orientation)Enum.Parse(typeof(ZenbeMex.Orientation), value); }
        }

        public double LeftMargin
        {
            get { return _section.PageSetup.LeftMargin; }
            set { _section.PageSetup.LeftMargin = value; }
        }

        public double RightMargin
        {
            get { return _section.PageSetup.RightMargin; }
            set { _section.PageSetup.RightMargin = value; }
        }

        public double TopMargin
        {
            get { return _section.PageSetup.TopMargin; }
            set { _section.PageSetup.TopMargin = value; }
        }

        public double BottomMargin
        {
            get { return _section.PageSetup.BottomMargin; }
            set { _section.PageSetup.BottomMargin = value; }
        }

        public double BorderLineWidth
        {
            get { return _section.PageSetup.Borders.LineWidth; }
            // Width and colour act on the Borders object as a whole; this class never selects an
            // individual border side.
            set { _section.PageSetup.Borders.LineWidth = value; }
        }

        public System.Drawing.Color BorderColor
        {
            get { return _section.PageSetup.Borders.Color; }
            set { _section.PageSetup.Borders.Color = value; }
        }
    }
}
