/// <summary>
/// Reads font settings from a stream state, and Encode always throws NotSupportedException.
/// EncodeWithQuality reads a name for kind 1. For kind 2 it skips 2 bytes, reads a weight byte
/// times 100 (4 gives 400), skips 4 bytes and sets italic when the next byte is 9. Other kinds, and
/// length, are ignored. EncodeWithTag stores the font in the cache under tag.
/// </summary>
internal sealed class MetafileRecordReader : IEncoder<FontSettings>
{
    public MetafileRecordReader()
    {
    }
    public void Encode(StreamFilterState state, FontSettings font)
    {
        throw new System.NotSupportedException();
    }
    public void EncodeWithQuality(StreamFilterState state, FontSettings font, byte kind, int length)
    {
        switch (kind)
        {
        case 1:
            font.SetFontName(state.GetReader().awug());
            return;
        case 2:
            state.GetStream().Seek(2L, System.IO.SeekOrigin.Current);
            font.SetWeight(state.GetReader().ReadByte() * 100);
            state.GetStream().Seek(4L, System.IO.SeekOrigin.Current);
            font.SetItalic(state.GetReader().ReadByte() == 9);
            return;
        default:
            return;
        }
    }
    public void EncodeWithTag(StreamFilterState state, FontSettings font, ushort tag)
    {
        state.GetCache().brxm()[(int)tag] = font;
    }
}
