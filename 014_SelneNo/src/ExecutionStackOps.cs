/// <summary>
/// Stack operations on the stack returned by GetTextStyles. They push the current layer's context,
/// push a fresh empty PropertyDictionary, or pop and discard the top value.
/// </summary>
internal sealed class ExecutionStackOps : ElementBase2
{
    public ExecutionStackOps()
    {
    }

    public void PushCurrentContext()
    {
        this.GetTextStyles().Push(this.GetLayers().GetCurrent().GetContext());
    }

    public void PopValue()
    {
        this.GetTextStyles().Pop();
    }

    public void PushNewObject()
    {
        this.GetTextStyles().Push(new PropertyDictionary());
    }
}
