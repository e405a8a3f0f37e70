/*
 * Up-axis values whose XML strings equal the member names, with the XmlEnum attributes stating
 * that mapping explicitly. X_UP is zero and the default.
 */
using System.Xml.Serialization;

namespace ZenviNor.FileFormats.Collada.FileParser.Elements
{
    /// <summary>
    /// Describes the upAxis types of <see cref="ColladaAssetSettings.UpAxis"/>
    /// </summary>
    [System.SerializableAttribute()]
    public enum EnumUpAxis {

        [System.Xml.Serialization.XmlEnumAttribute("X_UP")]
        X_UP,

        [System.Xml.Serialization.XmlEnumAttribute("Y_UP")]
        Y_UP,

        [System.Xml.Serialization.XmlEnumAttribute("Z_UP")]
        Z_UP,
    }
}
