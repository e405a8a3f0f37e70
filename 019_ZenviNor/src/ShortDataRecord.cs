/*
 * Keeps a segment's payload as raw bytes and also as decoded 16-bit values. OnLoad reads
 * GetPadding() bytes at position GetLength() and decodes them in pairs, and each accessor calls
 * Load() before touching the array. When IsDone() holds, GetBytes writes RawData through
 * PadAndFinish.
 */
using System.IO;

internal sealed class ShortDataRecord : StreamSegment
{
    internal byte[] RawData;

    private short[] values;

    private short[] GetValues()
    {
        Load();
        return values;
    }

    internal int GetLength2()
    {
        return GetValues().Length;
    }

    internal override void OnSave(BinaryStreamReader3 reader)
    {
        base.OnSave(reader);
    }

    internal override void OnLoad(BinaryStreamReader3 reader)
    {
        base.OnLoad(reader);
        reader.SetPosition(GetLength());
        RawData = reader.ReadBytes((int)GetPadding());
        using (BinaryStreamReader3 dataReader = new BinaryStreamReader3(new ByteArrayStreamSource(RawData)))
        {
            // Integer division drops a trailing odd byte, so 5 raw bytes give 2 values.
            values = new short[RawData.Length / 2];
            int index = 0;
            while (index < values.Length)
            {
                values[index++] = dataReader.ReadShort();
            }
        }
    }

    internal short GetValue(int index)
    {
        // Indices at or past the end read as 0 instead of throwing, and SetValue ignores them in
        // the same way.
        if (index >= GetValues().Length)
        {
            return 0;
        }

        return GetValues()[index];
    }

    internal void SetValue(int index, short value)
    {
        if (index < GetValues().Length)
        {
            GetValues()[index] = value;
        }
    }

    internal override void GetBytes(out byte[] data, out uint length, out uint padding)
    {
        if (IsDone())
        {
            using (MemoryStream stream = new MemoryStream())
            using (BinaryStreamWriter writer = new BinaryStreamWriter(stream, true))
            {
                if (RawData != null)
                {
                    writer.WriteBytes(RawData);
                }

                PadAndFinish(writer, stream, out data, out length, out padding);
                return;
            }
        }

        // When IsDone() is false, the base class supplies the bytes.
        base.GetBytes(out data, out length, out padding);
    }
}
