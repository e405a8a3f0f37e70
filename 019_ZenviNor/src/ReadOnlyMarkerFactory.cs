/// <summary>
/// Decodes a blob of at least three bytes into a flag record: a big-endian 16-bit mode code from
/// bytes 0–1, and enabled only when byte 2 equals 1.
/// </summary>
[StringValue]
internal sealed class ReadOnlyMarkerFactory : IBlobDecoder
{
    public int GetVersion()
    {
        return 1022;
    }

    public BinaryRecord Decode(byte[] entry)
    {
        FlagRecord3 colorEntry = new FlagRecord3();

        if (entry.Length < 3) throw new PsdErrorWrapper(ResourceStrings2.GetString(-923774049), colorEntry);

        colorEntry.SetModeCode(BigEndianConverter.ReadInt16BigEndian(entry, 0));
        colorEntry.SetIsEnabled(entry[2] == 1);

        return colorEntry;
    }
}
