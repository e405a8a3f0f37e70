/// <summary>
/// Decoder reporting version value 1013 that keeps the raw bytes in a RawDataChunk2. Input shorter
/// than 72 bytes is rejected with a PsdErrorWrapper that carries the still-empty chunk.
/// </summary>
[StringValue]
internal sealed class HeaderBlobSerializer : IBlobDecoder
{
    #region Public Properties

    public int GetVersion()
    {
        return 1013
        ;
    }
    #endregion Public Properties
    #region Methods

    public BinaryRecord Decode(byte[] data)
    {
        RawDataChunk2 chunk = new RawDataChunk2();
        if (data.Length < 72)
        {
            throw new PsdErrorWrapper(ResourceStrings2.GetString(-923774924), chunk);
        }
        chunk.SetData(data);
        return chunk;
    }
    #endregion Methods
}
