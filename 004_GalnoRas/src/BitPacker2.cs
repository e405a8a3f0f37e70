/// <summary>
/// Walks code positions from 0 up to the key at the last index of CodeMapSource's codes. It calls
/// AccumulateBit on a BitStringWriter for each position that is a key and ShiftBit for every
/// position. It then flushes a partial byte and writes the buffer, sized by DivideRoundUp(last + 1,
/// 8), through the inherited Write.
/// </summary>
internal sealed class BitPacker2 : ContentStreamWriter3
{
    private readonly CodeMapSource codeMapSource;

    public BitPacker2(FormFieldContext context, CodeMapSource source)
        : base(context)
    {
        codeMapSource = source;
    }

    public void PackBits()
    {
        var codes = codeMapSource.GetCodes();
        var lastCode = codes.KeyAt(codes.Count() - 1);
        var bytes = new byte[FloatComparer.DivideRoundUp((long)(lastCode + 1), 8)];
        var writer = new BitStringWriter(bytes);
        for (var i = 0; i <= lastCode; i++)
        {
            if (codes.HasKey(i))
            {
                writer.AccumulateBit();
            }
            writer.ShiftBit();
        }

        writer.FlushIfPartial();
        Write(bytes);
    }
}
