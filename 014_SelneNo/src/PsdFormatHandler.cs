[LabelAttribute]
internal sealed class PsdFormatHandler : ImageLoaderBase
{
    public PsdFormatHandler()
    {
            
    }

    /// <summary>
    /// Checks if specified data starts with the expected signature.
    /// </summary>
    /// <param name="stream">Stream data to check.</param>
    /// <param name="size">Stream data length.</param>
    public bool IsValidHeader(SelneNo.StreamContainer stream, int size)
    {
        bool isMatch = false;

        byte[] bytes = new byte[8];

        if(stream.Read(bytes) == 8)
        {
            int value1 = BigEndianConverter.ReadBigEndianInt32(bytes, 0);
            int value2 = BigEndianConverter.ReadBigEndianInt32(bytes, 4);
            isMatch = value1 == 943868237 && 1668047468 == value2;
        }
        
        return isMatch;
    }
    
    /// <summary>
    /// Loads the image header.
    /// </summary>
    /// <param name="stream">Stream containing data.</param>
    /// <param name="size">Available stream data length.</param>
    /// <returns>The header read from the stream.</returns>
    public ImageHeaderBase LoadImage(SelneNo.StreamContainer stream, int size)
    {
        stream.Seek(8L, SelneNo.SeekOrigin.Begin);

        BigEndianConverter.ReadBigEndianInt32(PsdStrings.ReadBytes(stream, 4L), 0);
        return new FlaggedRecord(PsdStrings.ReadBytes(stream, 4L));
    }
}
