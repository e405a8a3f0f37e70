using System.Xml.Serialization;

namespace ZenviNor.FileFormats.Collada.FileParser.Elements
{
    /// <summary>
    /// Describes the altitude mode of surface.
    /// </summary>
    [System.SerializableAttribute()]
    public enum EnumAltitudeMode {

        /// <summary>
        /// XmlSerializer writes these attribute strings, not the member names, in both directions.
        /// </summary>
        [System.Xml.Serialization.XmlEnumAttribute("absolute")]
        Absolute,

        [System.Xml.Serialization.XmlEnumAttribute("relativeToGround")]
        RelativeToGround,
    }
}
