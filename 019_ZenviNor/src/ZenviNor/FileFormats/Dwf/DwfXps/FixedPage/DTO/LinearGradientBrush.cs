/*
 * Maps a LinearGradientBrush element to an object with a nested transform, a wrapped list of
 * gradient stops, attributes for opacity, interpolation, spread and mapping mode, and raw start
 * and end point strings. Opacity, ColorInterpolationMode and SpreadMethod are left out on write
 * when they hold 1, SRgbLinearInterpolation and Pad, and their initializers give the same values
 * back when the attributes are missing.
 */
using System;
using System.Xml.Serialization;
using System.ComponentModel;

namespace ZenviNor.FileFormats.Dwf.DwfXps.FixedPage.DTO
{
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute()]
    [System.Xml.Serialization.XmlRootAttribute("LinearGradientBrush", IsNullable = false)]
    [System.Runtime.InteropServices.ComVisibleAttribute(false)]
    public class LinearGradientBrush
    {
        [System.Xml.Serialization.XmlElementAttribute("LinearGradientBrush.Transform")]
        public Transform LinearGradientBrushTransform { get; set; }
        
        /// <summary>
        /// The stops sit inside a LinearGradientBrush.GradientStops wrapper element, with one
        /// GradientStop child per array entry; a null array leaves the wrapper out.
        /// </summary>
        [System.Xml.Serialization.XmlArrayAttribute("LinearGradientBrush.GradientStops")]
        [System.Xml.Serialization.XmlArrayItemAttribute("GradientStop", IsNullable = false)]
        public GradientStop[] LinearGradientBrushGradientStops { get; set; }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [DefaultValueAttribute(1D)]
        public double Opacity { get; set; } = 1;
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [DefaultValueAttribute(ClrIntMode.SRgbLinearInterpolation)]
        public ClrIntMode ColorInterpolationMode { get; set; } = ClrIntMode.SRgbLinearInterpolation;
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [DefaultValueAttribute(SpreadMethod.Pad)]
        public SpreadMethod SpreadMethod { get; set; } = SpreadMethod.Pad;
        
        /// <summary>
        /// MappingMode has an initializer but no DefaultValue, so Absolute is still written out.
        /// </summary>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public MappingMode MappingMode { get; set; } = MappingMode.Absolute;
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string Transform { get; set; }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string StartPoint { get; set; }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string EndPoint { get; set; }
    }
}
