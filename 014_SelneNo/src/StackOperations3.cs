/// <summary>
/// Operand stack operations: push the system parameters, push an empty dictionary, or discard the
/// top.
/// </summary>
internal sealed class StackOperations3 : OperationBase
{
    public void PushSystemParameters()
    {
        this.GetOperands().Push(this.GetInterpreter().SystemParameters.GetDictionary());
    }

    public void Pop()
    {
        var obj = this.GetOperands().Pop();
    }

    public void PushDictionary()
    {
        this.GetOperands().Push(new PropertyDictionary());
    }
}
