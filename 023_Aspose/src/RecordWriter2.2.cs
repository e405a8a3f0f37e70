/// <summary>
/// Writes a record cast to FontHandle: d(), then v(), then each integer from kta() in order, with
/// no count written first.
/// </summary>
internal sealed class RecordWriter2 : RecordWriter4
{
    public RecordWriter2()
    {
    }

    internal override void Write(System.IO.BinaryWriter writer, Record2 record)
    {
        FontHandle font = (FontHandle)record;
        writer.Write(font.d());
        writer.Write(font.v());
        foreach (int value in font.kta())
        {
            writer.Write(value);
        }
    }
}
