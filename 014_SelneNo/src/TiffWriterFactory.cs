/*
 * Chooses a TIFF tag provider from the options' file standard. Baseline and Extended providers
 * receive IsTiled, and any other standard gets a DefaultHandler5 built without options.
 */
using System;
using SelneNo;
using SelneNo.ImageOptions;
using SelneNo.FileFormats.Tiff.Enums;

internal static class TiffWriterFactory
{
    public static ITagProvider CreateTiffWriter(TiffOptions options)
    {
        // Null options throw ArgumentNullException before the file standard is read.
        if (options == null)
            throw new ArgumentNullException(StringTable.GetString(1522759183));
        TiffFileStandards fileStandard = options.FileStandard;
        ITagProvider writer;
        switch (fileStandard)
        {
            case TiffFileStandards.Baseline:
                writer = (ITagProvider)new TiffTagList(options.IsTiled);
                break;
            case TiffFileStandards.Extended:
                writer = (ITagProvider)new FlagOptions2(options.IsTiled);
                break;
            default:
                writer = (ITagProvider)new DefaultHandler5();
                break;
        }
        return writer;
    }
}
