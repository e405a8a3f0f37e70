/*
 * A Compressor filter for EMF and WMF metafile data. WrapStream puts the stream behind a
 * MetafileRenderStream set up from the image's scale and width. WriteParameters records the format
 * code, width and height as one dictionary. Both use the format and image info fixed at
 * construction.
 */
using System;
using System.IO;

internal sealed class CompressionFilter : Compressor
{
    private readonly MetafileFormat metafileFormat;
    private readonly ImageInfo2 imageInfo;
    internal CompressionFilter(MetafileFormat format, ImageInfo2 info)
    {
        metafileFormat = format;
        imageInfo = info;
    }
    protected override Stream WrapStream(Stream stream)
    {
        // Any format other than Emf is loaded as Wmf here, while GetFormatCode throws for any
        // value other than Emf and Wmf.
        var loadFormat = metafileFormat == MetafileFormat.Emf ? MetafileLoadFormat.Emf : MetafileLoadFormat.Wmf;
        return new MetafileRenderStream(stream, loadFormat, (float)imageInfo.GetScale(), imageInfo.GetWidth());
    }
    internal override bool SupportsFilter
    {
        get { return true; }
    }
    internal override void WriteParameters(IBinaryWriter writer)
    {
        writer.BeginDictionary();
        writer.WriteIntEntry(StringTable2.Lookup(-2076953619), GetFormatCode());
        writer.WriteIntEntry(StringTable2.Lookup(-2076954957), imageInfo.GetWidth());
        writer.WriteIntEntry(StringTable2.Lookup(-2076954964), imageInfo.GetHeight());
        writer.EndDictionary();
    }
    /// <summary>
    /// Emf is written as 0 and Wmf as -1.
    /// </summary>
    private int GetFormatCode()
    {
        switch (metafileFormat)
        {
            case MetafileFormat.Emf:
                return 0;
            case MetafileFormat.Wmf:
                return -1;
            default:
                throw new InvalidOperationException(StringTable2.Lookup(-2076954920));
        }
    }
    internal override string FilterName
    {
        get { return StringTable2.Lookup(-2076954886); }
    }
}
