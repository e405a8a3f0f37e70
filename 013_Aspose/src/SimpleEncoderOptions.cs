/// <summary>
/// An EncoderBase that adds no members; both constructors defer to the base.
/// </summary>
internal sealed class SimpleEncoderOptions : EncoderBase
{
    public SimpleEncoderOptions(ReadContext source) : base(source)
    {
    }

    public SimpleEncoderOptions()
    {
    }
}
