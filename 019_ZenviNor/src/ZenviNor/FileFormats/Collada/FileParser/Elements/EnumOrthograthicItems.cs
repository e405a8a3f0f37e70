/*
 * Names which orthographic camera value an element holds. The type is kept out of generated
 * schemas.
 */
using System.Xml.Serialization;

namespace ZenviNor.FileFormats.Collada.FileParser.Elements
{
    /// <summary>
    /// Describes the orthographic field.
    /// </summary>
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(IncludeInSchema = false)]
    public enum EnumOrthograthicItems {

        /// <summary>
        /// XmlSerializer maps the text aspect_ratio to AspectRatio, and xmag and ymag map to Xmag
        /// and Ymag in the same way.
        /// </summary>
        [System.Xml.Serialization.XmlEnumAttribute("aspect_ratio")]
        AspectRatio,

        [System.Xml.Serialization.XmlEnumAttribute("xmag")]
        Xmag,

        [System.Xml.Serialization.XmlEnumAttribute("ymag")]
        Ymag,
    }
}
