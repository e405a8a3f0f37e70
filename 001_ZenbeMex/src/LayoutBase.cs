/// <summary>
/// Abstract base with no members besides a protected empty constructor.
/// </summary>
internal abstract class LayoutBase
{
    protected LayoutBase()
    {
    }
}
