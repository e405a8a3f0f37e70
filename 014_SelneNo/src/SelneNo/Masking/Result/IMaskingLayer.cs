/*
 * One layer of a masking result: its object number, plus its image and its mask as raster images.
 */
namespace SelneNo.Masking.Result
{
    public interface IMaskingLayer
    {
        int ObjectNumber { get; }

        RasterImage GetImage();

        RasterImage GetMask();
    }
}
