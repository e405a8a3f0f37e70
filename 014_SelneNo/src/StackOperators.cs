/// <summary>
/// Stack operators.
/// </summary>
internal sealed class StackOperators : OperationBase
{
    #region Public Methods

    /// <summary>
    /// Pops two operands and pushes a new object.
    /// </summary>
    public void PushNewObject()
    {
        // Two operands are replaced by one empty PropertyDictionary, so the stack shrinks by one.
        this.GetOperands().PopItems(2);
        this.GetOperands().Push(new PropertyDictionary());
    }

    /// <summary>
    /// Pops the top value.
    /// </summary>
    public void PopValue()
    {
        this.GetOperands().Pop();
    }
    #endregion
}
