/*
 * Holds the character formatting of a text run for diagram comparison: font names and numbers,
 * colour, size, scale, letter spacing and a set of flags. New instances start from fixed defaults,
 * Clone copies every property into a new instance, and Equals and GetHashCode compare two
 * instances by their values rather than by reference.
 */
namespace GalnoRas.Comparison.Diagram.ComparisonParagraphStyleElement
{
    using System;

    internal class ComparisonTxTStyle : IFontFormat
    {
        /// <summary>
        /// Backing field for Letterspace. The setter never stores a negative value here, but the
        /// constructor writes this field directly.
        /// </summary>
        private double _letterSpace;

        public string Color { get; set; }
        public int StyleForAspose { get; set; }
        public string FontName { get; set; }
        public bool Underline { get; set; }
        public bool Italic { get; set; }
        public bool Bold { get; set; }
        public bool SmallCaps { get; set; }
        public IFlag Strikethrough { get; set; }
        public int AsianFont { get; set; }
        public string AsianFontName { get; set; }
        public int CaseOfLatter { get; set; }
        public double ColorTrans { get; set; }
        public int ComplexScriptFont { get; set; }
        public string ComplexScriptFontName { get; set; }
        public double ComplexScriptSize { get; set; }
        public IFlag DoubleUnderline { get; set; }
        public IFlag DoubleStrikethrough { get; set; }
        public int Font { get; set; }
        public double FontScale { get; set; }
        public IFlag Highlight { get; set; }
        public double Size { get; set; }
        public IFlag Overline { get; set; }
        public int LocalizeFont { get; set; }
        public IFlag UseVertical { get; set; }
        public double Letterspace
        {
            get
            {
                return _letterSpace;
            }
            set
            {
                // A negative value is replaced by 0.1 rather than rejected, so setting -2 stores
                // 0.1, while 0 is kept as 0.
                if (value < 0)
                {
                    _letterSpace = 0.1;
                    return;
                }

                _letterSpace = value;
            }
        }

        /// <summary>
        /// Defaults are assigned directly, and Letterspace's field is written without going through
        /// its setter. The IFlag properties stay null until they are assigned.
        /// </summary>
        internal ComparisonTxTStyle()
        {
            Color = "#164326";
            FontName = "Calibri";
            AsianFontName = "";
            ComplexScriptFontName = "";
            _letterSpace = 0.09;
            Size = 0.111111111;
        }


        public IFontFormat Clone()
        {
            // Every property is copied in turn. The IFlag properties are assigned as they are, so
            // the copy refers to the same flag objects. Letterspace passes through its setter,
            // which leaves it unchanged because the stored value is never negative.
            var style = new ComparisonTxTStyle
            {
                Color = Color,
                StyleForAspose = StyleForAspose,
                FontName = FontName,
                Underline = Underline,
                Italic = Italic,
                Bold = Bold,
                SmallCaps = SmallCaps,
                Strikethrough = Strikethrough,
                AsianFont = AsianFont,
                AsianFontName = AsianFontName,
                CaseOfLatter = CaseOfLatter,
                ColorTrans = ColorTrans,
                ComplexScriptFont = ComplexScriptFont,
                ComplexScriptFontName = ComplexScriptFontName,
                ComplexScriptSize = ComplexScriptSize,
                DoubleUnderline = DoubleUnderline,
                DoubleStrikethrough = DoubleStrikethrough,
                Font = Font,
                FontScale = FontScale,
                Highlight = Highlight,
                Size = Size,
                Overline = Overline,
                LocalizeFont = LocalizeFont,
                UseVertical = UseVertical,
                Letterspace = Letterspace
            };

            return style;
        }

        public override bool Equals(object obj)
        {
            // Only objects of exactly the same runtime type can be equal, so a subclass instance
            // never equals a base-class instance.
            if (obj == null || GetType() != obj.GetType())
            {
                return false;
            }

            ComparisonTxTStyle otherStyle = (ComparisonTxTStyle)obj;

            // Each slot holds the result of one property comparison. Strings, ints, bools and
            // IFlag values use their own Equals, and the five double properties go through
            // ValueHelpers2.AreNearlyEqual.
            bool[] flags = new bool[26];

            flags[0] = Color.Equals(otherStyle.Color);
            flags[1] = FontName.Equals(otherStyle.FontName);
            flags[2] = Underline.Equals(otherStyle.Underline);
            flags[3] = Italic.Equals(otherStyle.Italic);
            flags[4] = Bold.Equals(otherStyle.Bold);
            flags[5] = Strikethrough.Equals(otherStyle.Strikethrough);
            flags[6] = AsianFont.Equals(otherStyle.AsianFont);
            flags[7] = AsianFontName.Equals(otherStyle.AsianFontName);
            flags[8] = CaseOfLatter.Equals(otherStyle.CaseOfLatter);
            flags[9] = Bold.Equals(otherStyle.Bold);
            flags[10] = Strikethrough.Equals(otherStyle.Strikethrough);
            flags[11] = ComplexScriptFont.Equals(otherStyle.ComplexScriptFont);
            flags[12] = ComplexScriptFontName.Equals(otherStyle.ComplexScriptFontName);
            flags[13] = DoubleUnderline.Equals(otherStyle.DoubleUnderline);
            flags[14] = DoubleStrikethrough.Equals(otherStyle.DoubleStrikethrough);
            flags[15] = Font.Equals(otherStyle.Font);
            flags[16] = Highlight.Equals(otherStyle.Highlight);
            flags[17] = DoubleUnderline.Equals(otherStyle.DoubleUnderline);
            flags[18] = Overline.Equals(otherStyle.Overline);
            flags[19] = LocalizeFont.Equals(otherStyle.LocalizeFont);
            flags[20] = UseVertical.Equals(otherStyle.UseVertical);
            flags[21] = ValueHelpers2.AreNearlyEqual(ColorTrans, otherStyle.ColorTrans);
            flags[22] = ValueHelpers2.AreNearlyEqual(ComplexScriptSize, otherStyle.ComplexScriptSize);
            flags[23] = ValueHelpers2.AreNearlyEqual(FontScale, otherStyle.FontScale);
            flags[24] = ValueHelpers2.AreNearlyEqual(Size, otherStyle.Size);
            flags[25] = ValueHelpers2.AreNearlyEqual(Letterspace, otherStyle.Letterspace);

            // The result is whatever BoolArrays.AllTrue makes of the 26 results. SmallCaps and
            // StyleForAspose are never compared, so two styles that differ only in those count as
            // equal.
            return BoolArrays.AllTrue(flags);
        }

        public override int GetHashCode()
        {
            // unchecked lets the multiply-and-xor chain wrap on overflow rather than throw when
            // overflow checking is on. Null strings contribute 0. The double values are left out
            // because Equals compares them within a tolerance.
            unchecked
            {
                // The hash starts from a fixed seed combined with Color's hash. For each further
                // property it multiplies the running value by 397 and XORs in that property's
                // hash, so the order of the properties changes the result.
                int hashCode = 6749 ^ (Color != null ? Color.GetHashCode() : 0);
                hashCode = (hashCode * 397) ^ (FontName != null ? FontName.GetHashCode() : 0);
                hashCode = (hashCode * 397) ^ Underline.GetHashCode();
                hashCode = (hashCode * 397) ^ Italic.GetHashCode();
                hashCode = (hashCode * 397) ^ Bold.GetHashCode();
                hashCode = (hashCode * 397) ^ Strikethrough.GetHashCode();
                hashCode = (hashCode * 397) ^ AsianFont.GetHashCode();
                hashCode = (hashCode * 397) ^ (AsianFontName != null ? AsianFontName.GetHashCode() : 0);
                hashCode = (hashCode * 397) ^ CaseOfLatter.GetHashCode();
                hashCode = (hashCode * 397) ^ ComplexScriptFont.GetHashCode();
                hashCode = (hashCode * 397) ^ (ComplexScriptFontName != null ? ComplexScriptFontName.GetHashCode() : 0);
                hashCode = (hashCode * 397) ^ DoubleUnderline.GetHashCode();
                hashCode = (hashCode * 397) ^ DoubleStrikethrough.GetHashCode();
                hashCode = (hashCode * 397) ^ Font.GetHashCode();
                hashCode = (hashCode * 397) ^ Highlight.GetHashCode();
                hashCode = (hashCode * 397) ^ Overline.GetHashCode();
                hashCode = (hashCode * 397) ^ LocalizeFont.GetHashCode();
                hashCode = (hashCode * 397) ^ UseVertical.GetHashCode();
                // SmallCaps and StyleForAspose are left out of the hash as well, matching Equals,
                // which ignores them too.
                return hashCode;
            }
        }
    }
}
