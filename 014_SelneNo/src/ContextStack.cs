/// <summary>
/// Pushes a new PropertyDictionary onto the inherited text-style stack or pops one; OnEnter, OnExit
/// and Reset do nothing.
/// </summary>
internal sealed class ContextStack : ElementBase2
{
    public ContextStack() : base()
    {

    }
    public void OnEnter()
    {
    }
    public void OnExit()
    {
    }
    public void PopContext()
    {
        GetTextStyles().Pop();
    }
    public void PushContext()
    {
        GetTextStyles().Push(new PropertyDictionary());
    }
    public void Reset()
    {
    }
}
