using System.Xml.Serialization;

namespace ZenviNor.FileFormats.Collada.FileParser.Elements
{
    /// <summary>
    /// Defines the type for <see cref="ColladaNode.Type"/>
    /// </summary>
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute("node_enum")]
    public enum EnumNode {

        /// <summary>
        /// JOINT is 0 and thus the default; names serialize unchanged.
        /// </summary>
        JOINT,

        NODE,
    }
}
