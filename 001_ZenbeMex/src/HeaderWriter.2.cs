/// <summary>
/// Writes a fixed header containing a name, three copies of one timestamp, a constant and a table
/// of count placeholder slots, and remembers where each slot sits in the stream. After each entry's
/// data is written, FinishEntry seeks back to the next unfilled slot, stores the current stream
/// position there and returns to the end. WriteHeader must run first, and FinishEntry fills the
/// slots strictly in order, once per entry.
/// </summary>
internal sealed class HeaderWriter
{
    private int index;

    private readonly BinaryWriter2 writer;
    /// <summary>
    /// Stream positions of the placeholder slots, in slot order; FinishEntry reads them by index.
    /// </summary>
    private readonly ByteList offsets = new ByteList();

    internal HeaderWriter(BinaryWriter2 writer)
    {
        this.writer = writer;
    }

    internal void WriteHeader(string name, System.DateTime date, int count)
    {
        WriteName(name);
        writer.WriteInt16(0);
        writer.WriteInt16(0);
        WriteTimestamp(date);
        WriteTimestamp(date);
        WriteTimestamp(date);
        writer.Write((uint) 0);
        writer.Write((uint) 0);
        writer.Write((uint) 0);
        writer.Write(4778124914501567049L);
        writer.Write((uint) 0);
        writer.Write((uint) 0);
        writer.WriteInt16(count);
        // Each slot is two zero uints, and only the first of them is later overwritten by
        // FinishEntry.
        for (int i = 0; i < count; i++)
        {
            offsets.Add((int) writer.GetStream().Position);
            writer.Write((uint) 0);
            writer.Write((uint) 0);
        }

        writer.WriteInt16(0);
    }

    internal void FinishEntry()
    {
        // Saves the end position, patches the next slot, then seeks back so the following write
        // continues where it left off. The stored position is cast to uint.
        long position = writer.GetStream().Position;
        writer.GetStream().Position = offsets[GetIndex()];
        int next = GetIndex() + 1;
        SetIndex(next);
        writer.Write((uint) position);
        writer.GetStream().Position = position;
    }

    internal int GetIndex()
    {
        return index;
    }

    private void SetIndex(int value)
    {
        index = value;
    }

    private void WriteName(string name)
    {
        byte[] bytes = new byte[32];
        if (name != null)
        {
            // Copies at most 31 characters, so the last of the 32 bytes always stays zero.
            // Characters outside printable ASCII, such as a tab, become '?', and a null name
            // writes 32 zero bytes.
            for (int length = System.Math.Min(name.Length, 31), i = 0; i < length; i++)
            {
                char c = name[i];
                if (c < ' ' || c > '~') c = '?';
                bytes[i] = (byte) c;
            }
        }

        writer.Write(bytes);
    }

    private void WriteTimestamp(System.DateTime date)
    {
        // Writes whole seconds since the Unix epoch, cast to int, which drops any fractional
        // second.
        System.DateTime epoch = new System.DateTime(1970, 1, 1);
        System.TimeSpan elapsed = date - epoch;
        int seconds = (int) elapsed.TotalSeconds;
        writer.Write(seconds);
    }
}
