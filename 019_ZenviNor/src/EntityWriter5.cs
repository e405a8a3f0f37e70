/*
 * Supplies CCITT fax image data. It wraps an input stream in a FilterStream configured with the
 * compression type, the vertical DPI and the width from the raster bounds. Apply writes a fixed
 * sequence of resource-keyed entries and operators describing the encoding, width and height into
 * an OffsetTableWriter.
 */
using System;
using System.IO;

internal sealed class EntityWriter5 : ImageDataSourceBase
{
    private readonly CompressionMode5 compressionMode;
    private readonly RasterBounds rasterBounds;

    internal EntityWriter5(CompressionMode5 rasterType, RasterBounds rasterOptions)
    {
        compressionMode = rasterType;
        rasterBounds = rasterOptions;
    }

    internal override Stream __n1c84983e9243ec52dec9b4f7(Stream inputStream)
    {
        // CcittFax3 maps to type 3, and every other mode maps to 4, including modes that
        // GetEncodingValue rejects.
        int compressionValue = compressionMode == CompressionMode5.CcittFax3 ? 3 : 4;
        CompressionType5 compressionType = (CompressionType5)compressionValue;
        return new FilterStream(inputStream, compressionType, (float)rasterBounds.GetDpiY(), rasterBounds.GetWidth());
    }

    internal override void Apply(OffsetTableWriter imageCreationOptions)
    {
        imageCreationOptions.WriteEntry(ResourceStrings2.GetString(-922786991), ResourceStrings2.GetString(-922787037));
        imageCreationOptions.WriteOperator(ResourceStrings2.GetString(-922787011));
        // The encoding value is computed only here, so an unsupported mode throws after the first
        // entry and operator have already been written.
        imageCreationOptions.WriteEntry(ResourceStrings2.GetString(-922787049), GetEncodingValue());
        imageCreationOptions.WriteEntry(ResourceStrings2.GetString(-922787042), rasterBounds.GetWidth());
        imageCreationOptions.WriteEntry(ResourceStrings2.GetString(-922786577), rasterBounds.GetHeight());
        imageCreationOptions.WriteOperator(ResourceStrings2.GetString(-923439801));
    }

    /// <summary>
    /// Maps CcittFax3 to 0 and CcittFax4 to -1. Any other mode throws InvalidOperationException.
    /// </summary>
    private int GetEncodingValue()
    {
        switch (compressionMode)
        {
            case CompressionMode5.CcittFax3:
                return 0;

            case CompressionMode5.CcittFax4:
                return -1;

            default:
                throw new InvalidOperationException(ResourceStrings2.GetString(-922786573));
        }
    }
}
