/// <summary>
/// Adjusts TIFF settings on an ImageSource in place, and each method returns whether its case
/// applied. ApplyYcbcrDefaults acts only for Ojpeg or Jpeg compression, filling in YcbcrSubSampling
/// when the tag is absent. EnablePredictorDefault sets the first Predictor sample to 1 for
/// Separated photometric sources that have that tag. NormalizeCompression maps Ojpeg to Jpeg and
/// Deflate to AdobeDeflate.
/// </summary>
internal static class CodecDefaults
{
    public static bool ApplyYcbcrDefaults(ImageSource source, RasterImage2 image)
    {
        TiffCompression compression = source.mkf();
        if ((compression == TiffCompression.Ojpeg) || (compression == TiffCompression.Jpeg))
        {
            if (FalsePredicates.IsNever(image))
            {
                if (source.c())
                {
                    source.v(source.mmn());
                    source.c(source.mmk());
                }
                else
                {
                    source.d(source.mmk());
                }
            }
            if (!source.d(TagId2.YcbcrSubSampling))
            {
                // With no subsampling tag, Ycbcr photometric gets 2,2 and every other photometric
                // gets 1,1.
                source.d(source.mkj() == Photometric.Ycbcr ? new ushort[] { 2, 2 } : new ushort[] { 1, 1 });
            }
        }
        else
        {
            return false;
        }
        return true;
    }
    public static bool EnablePredictorDefault(ImageSource source)
    {
        if ((source.mkj() == Photometric.Separated) && (source.d(TagId2.Predictor)))
        {
            (source.mlt(TagId2.Predictor) as ShortSamples).Samples[0] = 1;
            return true;
        }
        return false;
    }
    public static bool NormalizeCompression(ImageSource source)
    {
        switch (source.mkf())
        {
            case TiffCompression.Ojpeg:
                source.d(TiffCompression.Jpeg);
                break;
            case TiffCompression.Deflate:
                source.d(TiffCompression.AdobeDeflate);
                break;
            // Other compressions leave the source unchanged and report false.
            default:
                return false;
        }
        return true;
    }
}
