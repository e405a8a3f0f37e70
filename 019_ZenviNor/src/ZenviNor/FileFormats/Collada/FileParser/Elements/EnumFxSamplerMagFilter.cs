/*
 * Magnification filter values. With no XmlEnum attributes, XmlSerializer uses the member names
 * NEAREST and LINEAR as the XML text.
 */
using System.Xml.Serialization;

namespace ZenviNor.FileFormats.Collada.FileParser.Elements
{
    /// <summary>
    /// Describes the magfilter field.
    /// </summary>
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute("fx_sampler_mag_filter_enum")]
    public enum EnumFxSamplerMagFilter {

        NEAREST,

        LINEAR,
    }
}
