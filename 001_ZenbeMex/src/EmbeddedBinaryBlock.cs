/// <summary>
/// Writes a block whose body, in BeforeWrite, is the byte array passed in, copied whole to
/// Output(). Its entries are fixed strings, the two constructor numbers, the integer 8 and, when
/// writeArray is set, an int array. It uses DefaultStreamWrapper as its formatter.
/// </summary>
internal sealed class EmbeddedBinaryBlock : BinaryBlockWriter
{
    private readonly byte[] data;
    private readonly int firstNumber;
    private readonly int secondNumber;
    private readonly bool writeArray;

    internal EmbeddedBinaryBlock(ElementContext context, byte[] data, int firstNumber, int secondNumber, bool writeArray) : base(context)
    {
        this.data = data;
        this.firstNumber = firstNumber;
        this.secondNumber = secondNumber;
        this.writeArray = writeArray;
    }

    protected override void BeforeWrite()
    {
        // The whole array goes out with no length prefix, and a null array throws here on
        // data.Length.
        Output().Write(data, 0, data.Length);
    }

    internal override void WriteContent(IBinaryWriter writer)
    {
        writer.WriteStringEntry(StringTable2.Lookup(-2076965606), StringTable2.Lookup(-2076951946));
        writer.WriteStringEntry(StringTable2.Lookup(-2076965690), StringTable2.Lookup(-2076958224));
        writer.WriteIntEntry(StringTable2.Lookup(-2076958237), firstNumber);
        writer.WriteIntEntry(StringTable2.Lookup(-2076958690), secondNumber);
        writer.WriteStringEntry(StringTable2.Lookup(-2076950712), StringTable2.Lookup(-2076951797));
        writer.WriteIntEntry(StringTable2.Lookup(-2076950649), 8);
        if (writeArray)
        {
            // writeArray controls only this entry, and new int[3] holds three zeros.
            writer.cnqf(StringTable2.Lookup(-2076716909), new int[3]);
        }
    }

    internal override Compressor SelectFormatter()
    {
        return new DefaultStreamWrapper();
    }
}
