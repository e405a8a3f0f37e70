/// <summary>
/// Fills a HeaderWords with six consecutive UInt16 values from the state's reader. Encode always
/// reads, EncodeWithQuality reads only for mode 1, and EncodeWithTag stores the words in the cache
/// under the tag without reading.
/// </summary>
internal sealed class HeaderReader3 : CmxRecordReader, IEncoder<HeaderWords>
{
    public void Encode(StreamFilterState state, HeaderWords words)
    {
        ReadWords(state, words);
    }

    public void EncodeWithQuality(StreamFilterState state, HeaderWords words, byte mode, int length)
    {
        // Any mode other than 1 leaves the words untouched and consumes nothing from the reader.
        if (mode == 1)
        {
            ReadWords(state, words);
        }
    }

    public void EncodeWithTag(StreamFilterState state, HeaderWords words, ushort tag)
    {
        state.GetCache().brxw()[tag] = words;
    }

    private void ReadWords(StreamFilterState state, HeaderWords words)
    {
        // The six words are read in a fixed order, first to sixth, so changing this order changes
        // which field each value lands in.
        words.SetFirstWord(state.GetReader().ReadUInt16());
        words.SetSecondWord(state.GetReader().ReadUInt16());
        words.SetThirdWord(state.GetReader().ReadUInt16());
        words.SetFourthWord(state.GetReader().ReadUInt16());
        words.SetFifthWord(state.GetReader().ReadUInt16());
        words.SetSixthWord(state.GetReader().ReadUInt16());
    }
}
