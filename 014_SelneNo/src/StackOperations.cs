/// <summary>
/// Pushes an empty PropertyDictionary onto the operand stack or pops the top entry; the other hooks
/// do nothing.
/// </summary>
internal sealed class StackOperations
    : OperationBase
{
    public void OnEnter()
    {
    }

    public void OnExit()
    {
    }

    public void PopState()
    {
        var state = GetOperands().Pop();
    }

    public void PushNewState()
    {
        GetOperands().Push(new PropertyDictionary());
    }

    public void OnReset()
    {
    }
}
