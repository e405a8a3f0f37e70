/*
 * Minification filter values. Lacking XmlEnum attributes, the member names themselves, such as
 * ANISOTROPIC, are the XML text.
 */
using System.Xml.Serialization;

namespace ZenviNor.FileFormats.Collada.FileParser.Elements
{
    /// <summary>
    /// Describes the minfilter field.
    /// </summary>
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute("fx_sampler_min_filter_enum")]
    public enum EnumFxSamplerMinFilter {

        NEAREST,

        LINEAR,

        ANISOTROPIC,
    }
}
