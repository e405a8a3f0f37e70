/*
 * Parses a fixed 14-byte header at the record's DataOffset into two offsets, an entry count, two
 * version bytes and two flags, and formats them as bracketed text. The constructor reads the
 * header at once, so all seven fields are set when construction returns.
 */
using System;
using System.Text;

internal sealed class RecordHeader : Record
{
    internal long firstOffset;

    internal long secondOffset;

    internal int entryCount;

    internal short majorVersion;

    internal short minorVersion;

    internal bool isEmpty;

    internal bool isLast;

    public RecordHeader(IStreamAccessor stream, int offset)
        : base(stream, offset)
    {
        ReadHeader();
    }

    static RecordHeader()
    {
        // Runs once, when the type is first used. It assigns a static on Record, so the new value
        // is seen wherever Record.DefaultValue is read.
        Record.DefaultValue = 69686472;
    }

    public override string ToString()
    {
        StringBuilder stringBuilder = new StringBuilder(StringTable.cgza(1247438385)).Append(Record.NewLineText).Append(StringTable.cgza(1247106617));
        stringBuilder.Append(StringTable.cgza(1247438362)).Append(Convert.ToString(firstOffset)).Append(StringTable.cgza(1247083913));
        stringBuilder.Append(StringTable.cgza(1247438347)).Append(Convert.ToString(secondOffset)).Append(Record.NewLineText)
            .Append(StringTable.cgza(1247106617));
        stringBuilder.Append(StringTable.cgza(1247438341)).Append(Convert.ToString(entryCount)).Append(StringTable.cgza(1247083913));
        stringBuilder.Append(StringTable.cgza(1247438322)).Append(Convert.ToString(majorVersion)).Append(StringTable.cgza(1247083913));
        stringBuilder.Append(StringTable.cgza(1247438318)).Append(Convert.ToString(minorVersion)).Append(Record.NewLineText)
            .Append(StringTable.cgza(1247106617));
        stringBuilder.Append(StringTable.cgza(1247438308)).Append(new StringBuilder(isEmpty ? StringTable.cgza(1247438259) : StringTable.cgza(1247438273))
            .ToString());
        stringBuilder.Append(StringTable.cgza(1247438255)).Append(new StringBuilder(isLast ? StringTable.cgza(1247438212) : StringTable.cgza(1247438236))
            .ToString()).Append(StringTable.cgza(1247438196)).Append(']');
        return stringBuilder.ToString();
    }

    internal void ReadHeader()
    {
        byte[] data = new byte[14];
        // The stream is positioned at DataOffset before the transfer, and the 14-byte call is what
        // fills data for the parsing below.
        Stream.SetValue(DataOffset);
        Stream.WriteBytes(data, 0, 14);
        // In the layout, bytes 0 and 4 start the two offsets, byte 8 the entry count, bytes 10 and
        // 11 hold the versions and bytes 12 and 13 the flags.
        firstOffset = BitConverter2.evfu(data, 0);
        secondOffset = BitConverter2.evfu(data, 4);
        entryCount = BitConverter2.evft(data, 8);
        majorVersion = (short)((int)data[10] & 0xFF);
        minorVersion = (short)((int)data[11] & 0xFF);
        // isEmpty is true only for a zero byte and isLast only for exactly 1, so a flag byte of 2
        // reads as not last.
        isEmpty = data[12] == 0;
        isLast = data[13] == 1;
    }
}
