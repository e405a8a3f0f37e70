/// <summary>
/// Abstract base with only a protected constructor. Its static readonly Empty field has no
/// initializer, so it holds null.
/// </summary>
internal abstract class Sentinel
{
    public static readonly Sentinel Empty;

    protected Sentinel()
    {
    }
}
