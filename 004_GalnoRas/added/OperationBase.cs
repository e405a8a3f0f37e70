/// <summary>
/// One step of a sequence that can be run and undone; the cursor that holds it records its
/// position.
/// </summary>
internal abstract class OperationBase
{
    private int operationIndex;

    public int GetOperationIndex()
    {
        return operationIndex;
    }

    public void SetOperationIndex(int index)
    {
        operationIndex = index;
    }

    protected abstract void DoExecute();

    protected abstract void DoRollback();
}
