using SelneNo;

/// <summary>
/// Represents the psd file handler.
/// </summary>
internal sealed class ImageFormatHandler2 : PsdFormatHandler3
{
    /// <summary>
    /// Determines whether the specified data stream contains data of the appropriate format.
    /// </summary>
    /// <param name="sourceContainer">The source container.</param>
    /// <returns>
    /// Whether data stream contains the image data of the appropriate format.
    /// </returns>
    public override bool IsValidStream(StreamContainer sourceContainer)
    {
        return PsdFormatHandler3.IsSignatureValid(sourceContainer, 1634494835);
    }

    /// <summary>
    /// Loads the image from the specified data stream.
    /// </summary>
    /// <param name="sourceContainer">The source container.</param>
    /// <returns>Created <see cref="KeyedStreamBlock" /> instance.</returns>
    public override KeyedStreamBlock LoadImage(StreamContainer sourceContainer)
    {
        var psdImage = new FilePathRecord(ReadSection(sourceContainer, typeof(FilePathRecord), 1634494835));
        int imageResourcesSectionLength = ByteOrderConverter.ReadInt32BigEndian(PsdIoHelpers.ReadBytes(sourceContainer, 4), 0);
        var imageResources = PsdIoHelpers.ReadBytes(sourceContainer, imageResourcesSectionLength);
        psdImage.SetFullPath(EncodingHelper.GetEncodingByName("\"https://exampleurl/Lib/clr/tmp/?target=string\"").GetString(imageResources, 0, imageResources.Length));
        return psdImage;
    }
}
