/*
 * Chooses a TIFF tag source by the options' file standard: Baseline gives TiffTagList, Extended
 * gives ExtendedTagSource, and any other value gives DefaultTagSource. Null options throw
 * ArgumentNullException.
 */
using System;
using ZenviNor.FileFormats.Tiff.Enums;

internal static class TiffHandlerFactory
{
    public static ITiffTagSource CreateHandler(TiffImageOptions parent)
    {
        if (parent == null)
        {
            throw new ArgumentNullException(ResourceStrings2.GetString(-923769661));
        }

        TiffFileStandards fileStandard = parent.GetFileStandard();

        switch (fileStandard)
        {
            case TiffFileStandards.Baseline:
                return new TiffTagList();
            case TiffFileStandards.Extended:
                return new ExtendedTagSource();
            default:
                return new DefaultTagSource();
        }
    }
}
