/*
 * Holds one text run from a fixed page as an object that XmlSerializer reads from and writes to a
 * Glyphs element. Child elements with a "Glyphs." prefix carry structured transform, clip and
 * brush objects, while the string attributes RenderTransform, Clip, OpacityMask and Fill carry the
 * compact text form. Both forms are kept side by side, and nothing here reconciles them. Optional
 * attributes pair a DefaultValue with a matching initializer, so an unset value is left out on
 * write and comes back unchanged on read.
 */
using System;
using System.Xml.Serialization;
using System.ComponentModel;


namespace ZenviNor.FileFormats.Dwf.DwfXps.FixedPage.DTO
{
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute()]
    [System.Xml.Serialization.XmlRootAttribute("Glyphs", IsNullable = false)]
    [System.Runtime.InteropServices.ComVisibleAttribute(false)]
    public class Glyphs
    {
        /// <summary>
        /// This is the property-element form of the transform; when it is null the element is left
        /// out on write.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute("Glyphs.RenderTransform")]
        public Transform GlyphsRenderTransform { get; set; }
        
        [System.Xml.Serialization.XmlElementAttribute("Glyphs.Clip")]
        public Geometry GlyphsClip { get; set; }
        
        [System.Xml.Serialization.XmlElementAttribute("Glyphs.OpacityMask")]
        public Brush GlyphsOpacityMask { get; set; }
        
        [System.Xml.Serialization.XmlElementAttribute("Glyphs.Fill")]
        public Brush GlyphsFill { get; set; }
        
        /// <summary>
        /// The value is kept as a string although the schema types it as integer, so the default
        /// check is textual: only the exact text "0" is left out on write.
        /// </summary>
        [System.Xml.Serialization.XmlAttributeAttribute(DataType = "integer")]
        [DefaultValueAttribute("0")]
        public string BidiLevel { get; set; } = "0";
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string CaretStops { get; set; }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string DeviceFontName { get; set; }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string Fill { get; set; }
        
        /// <summary>
        /// FontRenderingEmSize, OriginX and OriginY have no default, so they are written even when
        /// they are 0, and they read back as 0 when the attribute is missing.
        /// </summary>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double FontRenderingEmSize { get; set; }
        
        [System.Xml.Serialization.XmlAttributeAttribute(DataType = "anyURI")]
        public string FontUri { get; set; }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double OriginX { get; set; }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double OriginY { get; set; }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [DefaultValueAttribute(false)]
        public bool IsSideways { get; set; } = false;
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string Indices { get; set; }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string UnicodeString { get; set; }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [DefaultValueAttribute(StyleSimulations.None)]
        public StyleSimulations StyleSimulations { get; set; } = StyleSimulations.None;
        
        /// <summary>
        /// This is the string counterpart of GlyphsRenderTransform, stored as raw text with no
        /// parsing.
        /// </summary>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string RenderTransform { get; set; }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string Clip { get; set; }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [DefaultValueAttribute(1D)]
        public double Opacity { get; set; } = 1;
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string OpacityMask { get; set; }
        
        [System.Xml.Serialization.XmlAttributeAttribute(DataType = "ID")]
        public string Name { get; set; }
        
        /// <summary>
        /// The dotted name is written as it stands, as an attribute named FixedPage.NavigateUri on
        /// this element.
        /// </summary>
        [System.Xml.Serialization.XmlAttributeAttribute("FixedPage.NavigateUri", DataType = "anyURI")]
        public string FixedPageNavigateUri { get; set; }
        
        /// <summary>
        /// This maps to an attribute named lang in qualified form, unlike every other attribute in
        /// this class, which uses the default unqualified form.
        /// </summary>
        [System.Xml.Serialization.XmlAttributeAttribute(AttributeName = "lang", Form = System.Xml.Schema.XmlSchemaForm.Qualified)]
        public string Language { get; set; }
    }
}
