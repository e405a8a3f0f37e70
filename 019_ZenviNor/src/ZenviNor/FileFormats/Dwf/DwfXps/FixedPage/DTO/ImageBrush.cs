/*
 * Maps an ImageBrush element to an object with a nested ImageBrush.Transform element and string
 * attributes for the transform, viewbox, viewport and image source, all kept as raw text. Opacity
 * and TileMode are left out on write while they hold 1 and None, and their initializers restore
 * those values on read.
 */
using System;
using System.Xml.Serialization;
using System.ComponentModel;

namespace ZenviNor.FileFormats.Dwf.DwfXps.FixedPage.DTO
{
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute()]
    [System.Xml.Serialization.XmlRootAttribute("ImageBrush", IsNullable = false)]
    [System.Runtime.InteropServices.ComVisibleAttribute(false)]
    public class ImageBrush
    {
        [System.Xml.Serialization.XmlElementAttribute("ImageBrush.Transform")]
        public Transform ImageBrushTransform { get; set; }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [DefaultValueAttribute(1D)]
        public double Opacity { get; set; } = 1;
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string Transform { get; set; }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string Viewbox { get; set; }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string Viewport { get; set; }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [DefaultValueAttribute(TileMode.None)]
        public TileMode TileMode { get; set; } = TileMode.None;
        
        /// <summary>
        /// ViewboxUnits and ViewportUnits have initializers but no DefaultValue, so they are
        /// written on every serialization, even when they hold Absolute.
        /// </summary>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public ViewUnits ViewboxUnits { get; set; } = ViewUnits.Absolute;
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public ViewUnits ViewportUnits { get; set; } = ViewUnits.Absolute;
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string ImageSource { get; set; }
    }
}
