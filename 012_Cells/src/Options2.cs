/// <summary>
/// Static option codes 0, 1 and 2, a null label, and None as the default.
/// </summary>
internal sealed class Options2
{
    public static readonly int None = 0;
    public static readonly int Alternate = 1;
    public static readonly int Extended = 2;
    public static readonly string Label = null;
    public static readonly int DefaultOption = None;
}
