/// <summary>
/// Holds one InnerElement set at construction; the readonly reference cannot be replaced.
/// </summary>
internal sealed class WrapperHolder
{
    private readonly InnerElement inner;

    public WrapperHolder(InnerElement inner)
    {
        this.inner = inner;
    }

    public InnerElement Inner()
    {
        return inner;
    }
}
