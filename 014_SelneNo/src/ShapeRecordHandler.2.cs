/// <summary>
/// Handles the <see cref="FontSettings"/> records.
/// </summary>
internal sealed class ShapeRecordHandler : IEncoder<FontSettings>
{
    public ShapeRecordHandler()
    {
    }

    /// <inheritdoc />
    public void Encode(StreamFilterState state, FontSettings font)
    {
        throw new System.NotSupportedException();
    }

    /// <inheritdoc />
    public void EncodeWithQuality(StreamFilterState state, FontSettings font, byte step, int recordLengthMinusHeaderSize)
    {
        switch (step)
        {
            case 2:
                var stock = state.GetReader().ReadUInt16();
                var stockFont = state.GetCache().GetStockObjects()[stock];
                font.SetFontName(stockFont.GetFontName());
                font.SetItalic(stockFont.IsItalic());
                font.SetWeight(stockFont.GetWeight());
                font.SetSize(state.GetReader().ReadCoord());
                break;
        }
    }

    /// <inheritdoc />
    public void EncodeWithTag(StreamFilterState state, FontSettings font, ushort index)
    {
        state.GetCache().AddToCache(font);
    }
}
