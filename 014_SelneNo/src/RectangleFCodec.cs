/// <summary>
/// Reads a RectangleF via the reader's awuc into the OptionalValue, then seeks the stream 10 bytes
/// past it. EncodeWithQuality does this only when kind is 1, otherwise leaving value and stream
/// untouched, and it ignores size. EncodeWithTag hands the value, converted to RectangleF, to the
/// context's bzts.
/// </summary>
internal sealed class RectangleFCodec : IEncoder<OptionalValue<SelneNo.RectangleF>>
{
    public RectangleFCodec()
    {
    }

    /// <summary>
    /// Deserializes record data from the stream.
    /// </summary>
    public void Encode(StreamFilterState state, OptionalValue<SelneNo.RectangleF> value)
    {
        value.SetValue(state.GetReader().awuc());
        state.GetStream().Seek(10, System.IO.SeekOrigin.Current);
    }

    /// <summary>
    /// Deserializes record parameters from the stream.
    /// </summary>
    public void EncodeWithQuality(StreamFilterState state, OptionalValue<SelneNo.RectangleF> value, byte kind, int size)
    {
        if (kind == 1)
        {
            value.SetValue(state.GetReader().awuc());
            state.GetStream().Seek(10, System.IO.SeekOrigin.Current);
        }
    }

    public void EncodeWithTag(StreamFilterState state, OptionalValue<SelneNo.RectangleF> value, ushort tag)
    {
        state.GetContext().bzts((SelneNo.RectangleF)value);
    }
}
