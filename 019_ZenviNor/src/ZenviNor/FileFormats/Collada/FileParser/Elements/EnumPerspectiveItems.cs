/*
 * Names which perspective camera value an element holds. The type is kept out of generated
 * schemas.
 */
using System.Xml.Serialization;

namespace ZenviNor.FileFormats.Collada.FileParser.Elements
{
    /// <summary>
    /// Describes the perspective type.
    /// </summary>
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(IncludeInSchema = false)]
    public enum EnumPerspectiveItems {

        /// <summary>
        /// XmlSerializer maps the text aspect_ratio to AspectRatio, and xfov and yfov map to Xfov
        /// and Yfov in the same way.
        /// </summary>
        [System.Xml.Serialization.XmlEnumAttribute("aspect_ratio")]
        AspectRatio,

        [System.Xml.Serialization.XmlEnumAttribute("xfov")]
        Xfov,

        [System.Xml.Serialization.XmlEnumAttribute("yfov")]
        Yfov,
    }
}
