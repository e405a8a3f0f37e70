/// <summary>
/// Adapts a write and read delegate pair to IBinarySerializer; both calls forward with no extra
/// handling.
/// </summary>
internal sealed class DelegateSerializer : IBinarySerializer
{
    private readonly ConverterRegistry.WriteDelegate writer;

    private readonly ConverterRegistry.ReadDelegate reader;

    public DelegateSerializer(ConverterRegistry.WriteDelegate writer, ConverterRegistry.ReadDelegate reader)
    {
        this.writer = writer;
        this.reader = reader;
    }

    public void WriteObject(object obj, System.IO.BinaryWriter bw)
    {
        writer(obj, bw);
    }

    public object ReadObject(System.IO.BinaryReader br)
    {
        return reader(br);
    }
}
