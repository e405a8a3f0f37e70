/*
 * Mipmap filter values. NONE is zero and the default, and the member names serve as the XML text.
 */
using System.Xml.Serialization;

namespace ZenviNor.FileFormats.Collada.FileParser.Elements
{
    /// <summary>
    /// Describes the mipfilter field.
    /// </summary>
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute("fx_sampler_mip_filter_enum")]
    public enum EnumFxSamplerMipFilter {

        NONE,

        NEAREST,

        LINEAR,
    }
}
