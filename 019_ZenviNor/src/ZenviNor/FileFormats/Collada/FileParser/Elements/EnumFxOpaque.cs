using System.Xml.Serialization;

namespace ZenviNor.FileFormats.Collada.FileParser.Elements
{
    /// <summary>
    /// Defines the enum values for field opaque.
    /// </summary>
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute("fx_opaque_enum")]
    public enum EnumFxOpaque {

        /// <summary>
        /// There is no XmlEnum attribute, so members serialize under their own names, e.g. A_ONE.
        /// </summary>
        A_ONE,

        A_ZERO,

        RGB_ONE,

        RGB_ZERO,
    }
}
