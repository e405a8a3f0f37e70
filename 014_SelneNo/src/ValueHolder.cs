internal sealed partial class ValueHolder : ValueNodeBase
{
    private wx m_primaryValue;
    private CssLength m_secondaryValue;
    /// <summary>
    /// SetSecondaryValue sets this to true and SetPrimaryValue sets it to false, so IsDirty tells
    /// whether the secondary value was the last one set.
    /// </summary>
    private bool m_isDirty;

    internal static ValueHolder Create(ValueBase value) => new ValueHolder(value);

    public CssLength GetSecondaryValue() => m_secondaryValue;

    private void SetSecondaryValue(CssLength value)
    {
        m_secondaryValue = value;
        m_isDirty = true;
    }

    public wx GetPrimaryValue() => m_primaryValue;

    private void SetPrimaryValue(wx value)
    {
        m_primaryValue = value;
        m_isDirty = false;
    }

    public bool IsDirty() => m_isDirty;
}
