/*
 * Texture wrap modes serialized under fx_sampler_wrap_enum. Member names, including MIRROR_ONCE,
 * are written to XML unchanged.
 */
using System.Xml.Serialization;

namespace ZenviNor.FileFormats.Collada.FileParser.Elements
{
    /// <summary>
    /// Defines the sampler wrapped.
    /// </summary>
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute("fx_sampler_wrap_enum")]
    public enum EnumFxSamplerWrap {

        WRAP,

        CLAMP,

        BORDER,

        MIRROR,

        MIRROR_ONCE,
    }
}
