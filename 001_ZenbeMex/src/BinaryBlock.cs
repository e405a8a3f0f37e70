/// <summary>
/// Wraps a raw byte block: Read discards two bumk() values, takes the third as the size, calls
/// bumn(), moves bump().Position back by four, then reads size bytes for Write and GetLength.
/// </summary>
internal sealed class BinaryBlock
{
    private byte[] data;

    private BinaryBlock() {}

    public static BinaryBlock Read(BinaryReader2 reader)
    {
        BinaryBlock item = new BinaryBlock();
        reader.bumk();
        reader.bumk();
        int size = reader.bumk();
        reader.bumn();
        reader.bump().Position -= 4;
        item.data = reader.bumk(size);
        return item;
    }

    public void Write(BinaryWriter3 writer)
    {
        writer.cnty(data);
    }

    public int GetLength()
    {
        return data.Length;
    }
}
