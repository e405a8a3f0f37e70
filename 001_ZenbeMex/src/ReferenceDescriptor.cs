internal class ReferenceDescriptor : SummaryBase
{
    public ReferenceDescriptor()
    {
    }

    /// <summary>
    /// Return the available values.
    /// </summary>
    public override System.Collections.ObjectModel.Collection<string> FindMatches(string param)
    {
        return FilterValues(param, true, GetDefault(), FilterValues());
    }

    /// <summary>
    /// Gets the string equivalent of the value.
    /// </summary>
    public override string ToString()
    {
        // Without a value text only the name is shown; otherwise the default is shown as an
        // integer.
        if (string.IsNullOrEmpty(GetValueText()))
            return string.Format(StringTable2.Lookup(-2077843301), GetName());
        else
            return string.Format(StringTable2.Lookup(-2077842686), GetName(), GetValueText(), System.Environment.NewLine, System.Convert.ToInt32(GetDefault()));
    }

    /// <summary>
    /// Gets the name of the parameter.
    /// </summary>
    public override string GetName()
    {
        return StringTable2.Lookup(-2077842556);
    }
}
