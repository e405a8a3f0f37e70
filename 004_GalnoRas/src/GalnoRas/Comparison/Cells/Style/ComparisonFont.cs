namespace GalnoRas.Comparison.Cells.Style
{
    using Aspose.Cells;
    using System.Drawing;

    /// <summary>
    /// Font for the Cells comparison result.
    /// </summary>
    internal class ComparisonFont : FontBase
    {
        /// <summary>
        /// The Color value is cached here, and the Color getter returns this cache. A colour set
        /// directly on the wrapped font after construction is not seen through Color.
        /// </summary>
        readonly Aspose.Cells.Font _asposeFont;
        Color _color;

        /// <summary>
        /// Initializes a new instance of the <see cref="ComparisonFont" /> class.
        /// </summary>
        internal ComparisonFont(Aspose.Cells.Font asposeFont) 
        {
            _asposeFont = asposeFont;
            // The cache starts from the font's current colour, so Color reads the right value
            // before anything is assigned.
            _color = asposeFont.Color;
        }

        /// <summary>
        /// Gets or sets the color.
        /// </summary>
        internal override Color Color 
        { 
            get { return _color; }
            set 
            { 
                _color = value;
                // The setter updates the cache and the wrapped font together, so the two stay in
                // step for changes made through this class.
                _asposeFont.Color = _color;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the character is bold.
        /// </summary>
        internal override bool IsBold 
        {
            get { return _asposeFont.IsBold; }
            set { _asposeFont.IsBold = value; }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the character is italic.
        /// </summary>
        internal override bool IsItalic 
        {
            get { return _asposeFont.IsItalic; }
            set { _asposeFont.IsItalic = value; }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the heights of the text are normalized.
        /// </summary>
        internal override bool IsNormalizeHeights 
        {
            get { return _asposeFont.IsNormalizeHeights; }
            set { _asposeFont.IsNormalizeHeights = value; }
        }

        /// <summary>
        /// Indicates whether the specified character has a strikethrough style.  
        /// </summary>
        internal override bool IsStrikeout 
        {
            get { return _asposeFont.IsStrikeout; }
            set { _asposeFont.IsStrikeout = value; }
        }

        /// <summary>
        /// Determines whether the font is displayed as subscript.
        /// </summary>
        internal override bool IsSubscript 
        {
            get { return _asposeFont.IsSubscript; }
            set { _asposeFont.IsSubscript = value; }
        }

        /// <summary>
        /// Determines whether the font is displayed as superscript.
        /// </summary>
        internal override bool IsSuperscript 
        {
            get { return _asposeFont.IsSuperscript; }
            set { _asposeFont.IsSuperscript = value; }
        }

        /// <summary>
        /// Gets or sets the name of the font.     
        /// </summary>
        internal override string Name 
        {
            get { return _asposeFont.Name; }
            set { _asposeFont.Name = value; }
        }

        /// <summary>
        /// Gets or sets the size of the font.     
        /// </summary>
        internal override int Size 
        {
            get { return _asposeFont.Size; }
            set { _asposeFont.Size = value; }
        }

        /// <summary>
        /// Gets or sets the strike type.
        /// </summary>
        internal override string StrikeType 
        {
            get { return _asposeFont.StrikeType.ToString(); }
            // Enum.Parse is case-sensitive. It throws on null or on text that is not a
            // TextStrikeType name or number.
            set { _asposeFont.StrikeType = (TextStrikeType)System.Enum.Parse(typeof(TextStrikeType), value); }
        }

        /// <summary>
        /// Indicates the type of underline that displays below the 
        /// specified character.
        /// </summary>
        internal override string Underline 
        {
            get { return _asposeFont.Underline.ToString(); }
            // Parsing rules match StrikeType: null or an unknown name throws.
            set { _asposeFont.Underline = (FontUnderlineType)System.Enum.Parse(typeof(FontUnderlineType), value); }
        }

        /// <summary>
        /// Copies every font property from targetFont. A null target leaves this font unchanged.
        /// Strike type and underline are parsed from the target's strings, so a bad string throws
        /// after the earlier properties are already copied.
        /// </summary>
        internal override void SetFontProperties(FontBase targetFont)
        {
            if (targetFont != null)
            {
                // Goes through the Color setter so the cache and the wrapped font both change.
                Color = targetFont.Color;
                IsBold = targetFont.IsBold;
                IsItalic = targetFont.IsItalic;
                IsNormalizeHeights = targetFont.IsNormalizeHeights;
                IsStrikeout = targetFont.IsStrikeout;
                IsSubscript = targetFont.IsSubscript;
                IsSuperscript = targetFont.IsSuperscript;
                Name = targetFont.Name;
                Size = targetFont.Size;
                _asposeFont.StrikeType = (TextStrikeType)System.Enum.Parse(typeof(TextStrikeType), targetFont.StrikeType);
                _asposeFont.Underline = (FontUnderlineType)System.Enum.Parse(typeof(FontUnderlineType), targetFont.Underline);
            }
        }

        internal override object GetAsposeObject()
        {
            // Returns the field itself, so changes made through the result land on this wrapper's
            // font.
            return _asposeFont;
        }
    }
}
