/// <summary>
/// Holds the cap style given at construction and returns it unchanged from GetOwner.
/// </summary>
internal abstract class ElementBase3 : CipherBase4
{
    private readonly CapStyle capStyle;

    internal ElementBase3(bool isFile, CapStyle style) : base(isFile)
    {
        this.capStyle = style;
    }

    public CapStyle GetOwner()
    {
        return this.capStyle;
    }
}
