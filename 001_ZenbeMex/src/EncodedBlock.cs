/// <summary>
/// Writes one stored binary block. At construction it takes the bytes and tag from a BlockInfo.
/// BeforeWrite copies every byte to the stream, and WriteBody emits table-named elements carrying
/// the tag as an attribute, a data marker, the byte count and the context's page settings value.
/// </summary>
internal sealed class EncodedBlock : StreamBlockWriter
{
    private readonly byte[] mData;
    private readonly string mTag;


    public EncodedBlock(ExportContext6 def, BlockInfo image)
        : base(def)
    {
        mData = image.GetData();
        mTag = image.GetTag();
    }


    protected override void BeforeWrite()
    {
        GetStream().Write(mData, 0, mData.Length);
    }


    internal override void WriteBody(ElementWriter2 x)
    {
        x.WriteElement(StringTable.GetString(1247094334), StringTable.GetString(1247087950));
        x.WriteAttribute(StringTable.GetString(1247093850), mTag);
        x.WriteElement(StringTable.GetString(1247087922));
        x.WriteData();
        x.WriteElement(StringTable.GetString(1247091784), mData.Length);
        x.WriteElement(StringTable.GetString(1247087916), GetContext().GetPageSettings().GetValue());
        x.EndElement();
    }
}
