/// <summary>
/// Holds one value of type T, given to the constructor (default(T) when omitted) and changed
/// afterwards only through the protected SetValue.
/// </summary>
internal class ValueHolder8<T> : BaseValue
{
    #region Properties and indexers

    private T value;

    #endregion Properties and indexers

    #region Life cycle

    public ValueHolder8(T value = default)
    {
        SetValue(value);
    }

    #endregion Life cycle

    #region Methods

    public T GetValue()
    {
        return this.value;
    }

    protected void SetValue(T value)
    {
        this.value = value;
    }

    #endregion Methods
}
