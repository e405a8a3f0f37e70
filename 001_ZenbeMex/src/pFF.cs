/// <summary>
/// Fixes the five FFF base arguments to 701, 13, 32, 32 and 32.
/// </summary>
internal sealed class pFF : FFF
{
    internal pFF()
        : base(701, 13, 32, 32, 32)
    {
    }
}
