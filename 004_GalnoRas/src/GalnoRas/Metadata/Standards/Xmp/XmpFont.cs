namespace GalnoRas.Metadata.Standards.Xmp
{
    using System;
    using System.Collections.Generic;
    using System.Runtime.InteropServices;
    using GalnoRas.Metadata.Common;

    /// <summary>
    /// Represents the object which encapsulates "Font" XMP structure.
    /// </summary>
    [ComVisible(false)]
    public sealed partial class XmpFont : XmpComplexType
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="XmpFont"/> class.
        /// </summary>
        /// <param name="fontFamily">Font family.</param>
        public XmpFont(string fontFamily) : this()
        {
            // Only the family is required at construction. Every other field stays absent until it
            // is set.
            FontFamily = fontFamily;
        }

        /// <summary>
        /// Gets or sets the child font file paths relative to fontFileName (only valid if composite is true).
        /// </summary>
        public string[] ChildFontFiles
        {
            get { return GetStringArray("stFnt:childFontFiles"); }
            // Stored as an ordered array, so the order of the child file paths is kept when the
            // packet is written.
            set { SetValue("stFnt:childFontFiles", value, XmpArrayType.Ordered); }
        }

        /// <summary>
        /// Gets or sets the bool indicating whether font is composite.
        /// </summary>
        public bool? IsComposite
        {
            // An absent composite flag reads as false, so this getter never returns null even
            // though the type is nullable.
            get { return GetBoolean("stFnt:composite").GetValueOrDefault(); }
            set { SetValue("stFnt:composite", value); }
        }

        /// <summary>
        /// Gets or sets the font face.
        /// </summary>
        public string FontFace
        {
            get { return GetString("stFnt:fontFace"); }
            set { SetText("stFnt:fontFace", value); }
        }

        /// <summary>
        /// Gets or sets the font family.
        /// </summary>
        public string FontFamily
        {
            get { return GetString("stFnt:fontFamily"); }
            set { SetText("stFnt:fontFamily", value); }
        }

        /// <summary>
        /// Gets or sets the file name for the printer font that matches this font.
        /// PostScript font name of the printer font that should be used to draw this font,
        /// regardless of what the raw font (outline) data says.
        /// </summary>
        public string FontFileName
        {
            get { return GetString("stFnt:fontFileName"); }
            set { SetText("stFnt:fontFileName", value); }
        }

        /// <summary>
        /// Gets or sets the full font name.
        /// The platform-specific font identifier, as used by GetOutlineTextMetrics and other
        /// Windows font APIs or by the Mac's ATS.
        /// </summary>
        public string FontName
        {
            get { return GetString("stFnt:fontName"); }
            set { SetText("stFnt:fontName", value); }
        }

        /// <summary>
        /// Gets or sets the type of the font file. Values include TrueType, Type 1, Open Type.
        /// </summary>
        public string FontType
        {
            get { return GetString("stFnt:fontType"); }
            set { SetText("stFnt:fontType", value); }
        }

        /// <summary>
        /// Gets or sets the version string of the font.
        /// </summary>
        public string Version
        {
            get { return GetString("stFnt:versionString"); }
            set { SetText("stFnt:versionString", value); }
        }

        /// <summary>
        /// Gets the definition of the object.
        /// </summary>
        /// <returns>
        /// Returns the definition of the object.
        /// </returns>
        internal override IEnumerable<PropertyDescriptor> FetchKnownPropertyDescriptors()
        {
            // The descriptor types and the array kind must match the setters above. childFontFiles
            // is declared ordered, just as the setter writes it.
            yield return XmpPropertyDescriptor.CreateArray("stFnt:childFontFiles", typeof(XmpText), XmpArrayType.Ordered, PropertyAccessLevels.Full);
            // The composite flag is typed boolean, which is why IsComposite reads it through
            // GetBoolean.
            yield return XmpPropertyDescriptor.CreateScalar("stFnt:composite", typeof(XmpBoolean), PropertyAccessLevels.Full);
            yield return XmpPropertyDescriptor.CreateScalar("stFnt:fontFace", typeof(XmpText), PropertyAccessLevels.Full);
            yield return XmpPropertyDescriptor.CreateScalar("stFnt:fontFamily", typeof(XmpText), PropertyAccessLevels.Full);
            yield return XmpPropertyDescriptor.CreateScalar("stFnt:fontFileName", typeof(XmpText), PropertyAccessLevels.Full);
            yield return XmpPropertyDescriptor.CreateScalar("stFnt:fontName", typeof(XmpText), PropertyAccessLevels.Full);
            yield return XmpPropertyDescriptor.CreateScalar("stFnt:fontType", typeof(XmpText), PropertyAccessLevels.Full);
            yield return XmpPropertyDescriptor.CreateScalar("stFnt:versionString", typeof(XmpText), PropertyAccessLevels.Full);
        }
    }
}
