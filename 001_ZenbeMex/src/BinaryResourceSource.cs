/// <summary>
/// Bundles a KeyParameter, an integer mode, a required byte array and an optional second byte array
/// into one ICipherParameters value. The three-argument constructor passes null for the second
/// array. Only the main array is checked: a null one throws ArgumentNullException. GetData returns
/// a clone, so changing the result never touches the stored bytes, while GetSecondaryData returns
/// the stored array itself.
/// </summary>
internal sealed class BinaryResourceSource : ICipherParameters
{
    private readonly byte[] secondaryData;
    private readonly byte[] data;
    private readonly KeyParameter source;
    private readonly int mode;

    public BinaryResourceSource(KeyParameter wordPictureType, int enhancedMetafileType, byte[] rawMetafile) : this(wordPictureType, enhancedMetafileType, rawMetafile, null)
    {
    }
    public BinaryResourceSource(KeyParameter wordPictureType, int enhancedMetafileType, byte[] rawMetafile, byte[] submittedMetafile)
    {
        if (rawMetafile == null)
            throw new System.ArgumentNullException(StringTable2.Lookup(-2077758214));

        source = wordPictureType;
        data = rawMetafile;
        mode = enhancedMetafileType;
        secondaryData = submittedMetafile;
    }

    public KeyParameter GetSource()
    {
        return source;
    }

    public int GetMode()
    {
        return mode;
    }

    public byte[] GetSecondaryData()
    {
        return secondaryData;
    }

    public byte[] GetData()
    {
        return (byte[])data.Clone();
    }
}
