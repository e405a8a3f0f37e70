/// <summary>
/// Empty abstract base class whose only member is a protected parameterless constructor.
/// </summary>
internal abstract class LayoutBase4
{
    protected LayoutBase4()
    {
    }
}
