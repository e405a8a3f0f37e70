using System.Xml.Serialization;

namespace ZenviNor.FileFormats.Collada.FileParser
{
    /// <summary>
    /// Describes orientation <see cref="Elements.ColladaPrimitive"/>.
    /// </summary>
    public enum OrientationTypes
    {
        /// <summary>
        /// The forward
        /// </summary>
        FORWARD,

        /// <summary>
        /// The reversed
        /// </summary>
        REVERSED
    }
}
