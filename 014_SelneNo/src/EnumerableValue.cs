/// <summary>
/// Wraps a value node and, at construction, either flags it as the catalog's special value or, for
/// a value whose code is 2, collects each option item's string into a name list.
/// </summary>
internal sealed class EnumerableValue : ValueNodeBase
{
    private readonly bool isSpecial;

    private readonly System.Collections.Generic.IList<string> names;

    private EnumerableValue(ValueBase value) : base(value)
    {
        // Only a list node equal to the special value sets the flag, and its names then stay null.
        if (IsListNode() && ValueCatalog.StandardProperties.SpecialValue == value)
        {
            isSpecial = true;
            return;
        }

        // Any other code leaves names null, so GetNames can return null.
        if (value.GetCode() == 2)
        {
            names = new System.Collections.Generic.List<string>();
            foreach (ValueBase item in (OptionList)value)
            {
                names.Add(((LineStyleBase)item).GetStringValue());
            }
        }
    }

    internal static EnumerableValue FromValue(ValueBase value)
    {
        return new EnumerableValue(value);
    }
    
    /// <summary>
    /// Gets a value indicating whether the value is the special one.
    /// </summary>
    public bool IsSpecial()
    {
        return isSpecial;
    }

    public System.Collections.Generic.IList<string> GetNames() 
    {
        return names;
    }
}
