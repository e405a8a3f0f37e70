/// <summary>
/// Font table holding count big-endian pairs, each an unsigned 16-bit value followed by a signed
/// one, read interleaved.
/// </summary>
internal sealed class WordTable : FontTable
{
    public int ElementCount;

    private ushort[] words;

    private short[] signedWords;

    public WordTable(int count, byte[] data)
        : base(FourCcCodes.ValidTag05, data)
    {
        // Rejecting a zero or negative count also makes sure ElementCount - 1 is a valid index for
        // the getters.
        if (count <= 0)
        {
            throw new System.ArgumentException(StringDecoder.DecodeString(312651964));
        }
        BigEndianReader reader = new BigEndianReader(data);
        ElementCount = count;
        words = new ushort[count];
        signedWords = new short[count];
        for (int i = 0; i < count; i++)
        {
            words[i] = reader.ReadUInt16();
            signedWords[i] = reader.ReadInt16();
        }
    }

    public ushort GetWord(int index)
    {
        // Indices at or past the end return the last entry; for example, with 3 entries GetWord(7)
        // returns words[2].
        if (index >= ElementCount)
        {
            return words[ElementCount - 1];
        }
        return words[index];
    }

    public short GetSignedWord(int index)
    {
        if (index >= ElementCount)
        {
            return signedWords[ElementCount - 1];
        }
        return signedWords[index];
    }
}
