/// <summary>
/// Implements the FontSettings writer interface, but WriteWithHeader reads from the context's
/// active reader according to record code c. Code 1 reads the font family string. Code 2 skips 2
/// bytes, reads a weight byte times 100 (4 gives 400), skips 4 bytes, and sets bold when the next
/// byte is 9. Any other code reads nothing. Write throws NotSupportedException, and WriteWithTag
/// stores the settings in the font table under key c.
/// </summary>
internal sealed class RecordReader3 : IRecordWriter<FontSettings>
{
    public void Write(
        NestedStreamContext a,
        FontSettings b)
    {
        throw new System.NotSupportedException();
    }
    public void WriteWithHeader(
        NestedStreamContext a,
        FontSettings b,
        byte c,
        int g)
    {
        switch (c)
        {
        default:
            return;
        case 1:
            b.SetFontFamily(a.GetActiveWriter().ReadString());
            return;
        case 2:
            a.GetActiveStream().Seek(2L, System.IO.SeekOrigin.Current);
            b.SetWeight(a.GetActiveWriter().ReadByte() * 100);
            a.GetActiveStream().Seek(4L, System.IO.SeekOrigin.Current);
            b.SetBold(a.GetActiveWriter().ReadByte() == 9);
            return;
        }
    }
    public void WriteWithTag(
        NestedStreamContext a,
        FontSettings b,
        ushort c)
    {
        a
            .GetBuffer()
            .GetFontTable()[c] = b;
    }
}
