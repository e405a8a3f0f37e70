/*
 * Holds the content of a VisualBrush.Visual XML element for XmlSerializer: its single child
 * element is read into Item as a Canvas, Glyphs or Path object, chosen by the element name.
 */
using System;
using System.Runtime.InteropServices;
using System.Xml.Serialization;

namespace ZenviNor.FileFormats.Dwf.DwfXps.FixedPage.DTO
{
    /// <remarks>
    /// <para>DTO implementation for &lt;VisualBrush.Visual /&gt;</para>
    /// </remarks>
    /// <seealso cref="Canvas" />
    /// <seealso cref="Glyphs" />
    /// <seealso cref="Path" />
    [Serializable]
    [System.Diagnostics.DebuggerStepThrough]
    [XmlType]
    [XmlRoot("VisualBrush.Visual", IsNullable = false)]
    [ComVisible(false)]
    public class Visual
    {
        /// <summary>
        /// The three element mappings make the serializer set Item from whichever child appears;
        /// when writing, the runtime type of Item picks the element name.
        /// </summary>
        [XmlElement("Canvas", typeof(Canvas))]
        [XmlElement("Glyphs", typeof(Glyphs))]
        [XmlElement("Path", typeof(Path))]
        public object Item { get; set; }
    }
}
