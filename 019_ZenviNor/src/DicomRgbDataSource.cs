/*
 * Gets the preview pixel format from the settings only when their colour type is 24-bit RGB; any
 * other colour type raises NotSupportedException.
 */
using System;
using ZenviNor.FileFormats.Dicom;

internal sealed class DicomRgbDataSource : RegionPreviewWriter
{
    protected override ImageBase GetPixelFormat()
    {
        if (GetSettings().ayqh() != ColorType.Rgb24Bit)
        {
            throw new NotSupportedException(ResourceStrings2.GetString(-923661367));
        }

        return GetSettings().ayqf().fulr();
    }
}
