/*
 * Chooses a TIFF tag source from the options' file standard. Baseline and Extended get sources
 * given the tiled flag, and anything else gets a DefaultTagSource. Null options throw
 * ArgumentNullException.
 */
using SelneNo.ImageOptions;
using System;
using SelneNo;
using SelneNo.FileFormats.Tiff;
using SelneNo.FileFormats.Tiff.Enums;

internal static class TiffCodecFactory3
{
    public static ITiffTagSource Create(TiffOptions options)
    {
        if (options == null) throw new ArgumentNullException(StringDecoder.DecodeString(312878329));
        switch (options.FileStandard)
        {
            case TiffFileStandards.Baseline:
                return new TiffTagSortOrder(options.IsTiled);
            case TiffFileStandards.Extended:
                return new TiffExtendedCodec(options.IsTiled);
            default:
                return new DefaultTagSource();
        }
    }
}
