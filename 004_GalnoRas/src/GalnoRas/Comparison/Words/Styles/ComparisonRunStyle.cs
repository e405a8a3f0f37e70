/*
 * Wraps one Run so that its font formatting can be read and written through plain properties. Each
 * getter and setter goes straight to the run's Font and keeps no copy of its own, so every write
 * lands on the run at once. Underline is exposed as a string and converted to and from the
 * library's Underline enum by member name. SetStyle copies the full set of font properties from
 * another ComparisonRunStyle onto this run and ignores holders of any other type.
 */
using System;
using ZenbeMex;

namespace GalnoRas.Comparison.Words.Styles
{
    class ComparisonRunStyle : IStyleHolder, IComparisonStyle2
    {
        /// <summary>
        /// The run behind every property. It is assigned once in the constructor, so one wrapper
        /// always edits the same run.
        /// </summary>
        readonly Run _run;
        internal ComparisonRunStyle(Run run)
        {
            _run = run;
        }

        public bool Bold
        {
            get { return _run.Font.Bold; }
            set { _run.Font.Bold = value; }
        }

        public System.Drawing.Color Color
        {
            get { return _run.Font.Color; }
            set { _run.Font.Color = value; }
        }

        public string FontName
        {
            get { return _run.Font.Name; }
            set { _run.Font.Name = value; }
        }

        public System.Drawing.Color HighlightColor
        {
            get { return _run.Font.HighlightColor; }
            set { _run.Font.HighlightColor = value; }
        }

        public bool Italic
        {
            get { return _run.Font.Italic; }
            set { _run.Font.Italic = value; }
        }

        public string Underline
        {
            get { return _run.Font.Underline.ToString(); }
            // Enum.Parse accepts a member name, matched case-sensitively and in the form the
            // getter's ToString produces, or a numeric string. A null value throws
            // ArgumentNullException and an unknown name throws ArgumentException; in both cases
            // the font's underline is left unchanged.
            set { _run.Font.Underline = (ZenbeMex.Underline)Enum.Parse(typeof(ZenbeMex.Underline), value); }
        }

        public bool SmallCaps
        {
            get { return _run.Font.SmallCaps; }
            set { _run.Font.SmallCaps = value; }
        }

        public double Size
        {
            get { return _run.Font.Size; }
            set { _run.Font.Size = value; }
        }

        public bool Subscript
        {
            get { return _run.Font.Subscript; }
            set { _run.Font.Subscript = value; }
        }

        public bool Superscript
        {
            get { return _run.Font.Superscript; }
            set { _run.Font.Superscript = value; }
        }

        public System.Drawing.Color UnderlineColor
        {
            get { return _run.Font.UnderlineColor; }
            set { _run.Font.UnderlineColor = value; }
        }

        /// <summary>
        /// Returns or sets the strike through format for the font.
        /// Returns true for font strike through.
        /// </summary>
        public bool StrikeThrough
        {
            get { return _run.Font.StrikeThrough; }
            set { _run.Font.StrikeThrough = value; }
        }

        /// <summary>
        /// Returns or sets the double strike-through format for the font.
        /// Returns true for font double strike-through.
        /// </summary>
        public bool DoubleStrikeThrough
        {
            get { return _run.Font.DoubleStrikeThrough; }
            set { _run.Font.DoubleStrikeThrough = value; }
        }

        /// <summary>
        /// Reads each property from the source wrapper and writes it through this object's own
        /// setters, so both runs are touched live. A holder that is not a ComparisonRunStyle, null
        /// included, fails the pattern match and nothing is changed.
        /// </summary>
        public void SetStyle(IStyleHolder iStyle)
        {
            if (iStyle is ComparisonRunStyle style)
            {
                Size = style.Size;
                Bold = style.Bold;
                Color = style.Color;
                FontName = style.FontName;
                Italic = style.Italic;
                SmallCaps = style.SmallCaps;
                // Underline passes through as its enum name. The source getter's ToString output
                // is parsed back by this wrapper's setter, so the round trip keeps the same
                // member.
                Underline = style.Underline;
                UnderlineColor = style.UnderlineColor;
                HighlightColor = style.HighlightColor;
                Subscript = style.Subscript;
                Superscript = style.Superscript;
                StrikeThrough = style.StrikeThrough;
                DoubleStrikeThrough = style.DoubleStrikeThrough;
            }
        }
    }
}
