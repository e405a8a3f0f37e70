/*
 * Names which swept-surface field an element holds. IncludeInSchema set to false keeps this type
 * out of schemas generated from the serializable classes.
 */
using System.Xml.Serialization;

namespace ZenviNor.FileFormats.Collada.FileParser.Elements
{
    /// <summary>
    /// Defines the type of the swept surface.
    /// </summary>
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(IncludeInSchema = false)]
    public enum EnumChoiceSweptType {

        /// <summary>
        /// XmlSerializer writes and reads each member as the lowercase string given.
        /// </summary>
        [System.Xml.Serialization.XmlEnumAttribute("axis")]
        Axis,

        [System.Xml.Serialization.XmlEnumAttribute("direction")]
        Direction,

        [System.Xml.Serialization.XmlEnumAttribute("origin")]
        Origin,
    }
}
