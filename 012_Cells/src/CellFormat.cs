/// <summary>
/// Abstract byte-reader base: subclasses load or save byte data, expose it as arrays, read ints and
/// bytes, and seek or skip, while Offset, Length and Capacity are plain fields shared with them. It
/// also reports an ImageFormatCode, a Signature and whether it is empty.
/// </summary>
internal abstract class CellFormat
{
    protected CellFormat()
    {
    }

    internal int Offset;
    internal int Length;
    internal int Capacity;
    internal abstract byte[] ToArray();
    internal abstract byte[] GetBuffer();

    [Toggle(true)]
    internal abstract void Load(byte[] data);

    internal abstract int ReadInt();
    internal abstract void Seek(int position);
    internal abstract int Skip(int count);

    [Toggle(true)]
    internal abstract ImageFormatCode FormatCode { get; }

    internal abstract bool IsEmpty();
    internal abstract byte ReadByte();

    [Toggle(true)]
    internal abstract byte[] Signature { get; }

    [Toggle(true)]
    internal abstract void Save(byte[] data, int offset, int length, string name);
}
