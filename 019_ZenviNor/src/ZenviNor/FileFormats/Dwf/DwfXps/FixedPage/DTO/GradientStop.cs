/*
 * Maps one GradientStop element to a color string and an offset. Offset has no default, so it is
 * written even at 0 and reads back as 0 when the attribute is absent.
 */
using System;
using System.Xml.Serialization;

namespace ZenviNor.FileFormats.Dwf.DwfXps.FixedPage.DTO
{
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute()]
    [System.Xml.Serialization.XmlRootAttribute("GradientStop", IsNullable = false)]
    [System.Runtime.InteropServices.ComVisibleAttribute(false)]
    public class GradientStop
    {
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string Color { get; set; }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double Offset { get; set; }
    }
}
