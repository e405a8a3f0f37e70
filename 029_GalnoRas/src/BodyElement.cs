/// <summary>
/// An element type that implements IResettable and adds only a parameterless constructor.
/// </summary>
internal sealed class BodyElement : ElementBase, IResettable
{
    public BodyElement()
    {
    }
}
