/*
 * Options read while loading: JPEG decoding quality and noise-reduction strength, each defaulting
 * to its 0 member.
 */
namespace SelneNo.ImageLoadOptions
{
    public enum JpegDecoderQuality
    {
        Standard = 0,
        Fine = 1
    }

    public enum NoiseReductionType
    {
        None = 0,
        Light = 1,
        Full = 2
    }
}
