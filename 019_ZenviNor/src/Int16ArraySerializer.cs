/// <summary>
/// Decodes the bytes as big-endian 16-bit values into a ColorTableResource reported under version
/// value 1026. The count is data.Length / 2, so a trailing odd byte is ignored.
/// </summary>
[StringValue]
internal sealed class Int16ArraySerializer : IBlobDecoder
{
    #region Public Properties

    public int GetVersion()
    {
        return 1026
        ;
    }
    #endregion Public Properties
    #region Methods

    public BinaryRecord Decode(byte[] data)
    {
        ColorTableResource resource = new ColorTableResource();
        resource.SetColorTable(new short[data.Length / 2]);
        for (int i = 0; i < resource.GetColorTable().Length; i++)
        {
            resource.GetColorTable()[i] = BigEndianConverter.ReadInt16BigEndian(data, i * 2);
        }
        return resource;
    }
    #endregion Methods
}
