/// <summary>
/// Passes the given RandomSource and the constant 448 to the BitmapData2 base.
/// </summary>
internal sealed class FixedLayoutHost : BitmapData2
{
    public FixedLayoutHost(RandomSource source) : base(source, 448)
    {
    }
}
