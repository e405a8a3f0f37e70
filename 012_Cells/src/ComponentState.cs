/// <summary>
/// Holds a tag and a flag value; Handle and SetFlag do nothing, and GetFlag always returns true.
/// </summary>
internal sealed class ComponentState : ComponentBase
{
    internal object tag;
    internal CellFlags3 flags;

    public void Handle(EvalContext context)
    {
    }

    public bool GetFlag()
    {
        return true;
    }

    public void SetFlag(bool value)
    {
    }
}
