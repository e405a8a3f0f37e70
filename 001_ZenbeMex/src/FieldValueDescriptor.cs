/// <summary>
/// Describes a value choice. Its options come from GenerateGrams over the input text, bounded by
/// the maximum and minimum lengths. Its text form always shows the default choice; when a name is
/// set, it also shows the name, a newline and the maximum length as an int.
/// </summary>
internal class FieldValueDescriptor : StatusReport
{
    public FieldValueDescriptor()
    {
    }
    public override System.Collections.ObjectModel.Collection<string> GetOptions(string text)
    {
        return GenerateGrams(text, true, GetMaximumLength(), GetMinimumLength());
    }
    public override string ToString()
    {
        if (string.IsNullOrEmpty(GetName()))
        {
            return string.Format(StringTable.GetString(1246198288), GetDefaultChoice());
        }
        return string.Format(StringTable.GetString(1246198143), new object[]
        {
            GetDefaultChoice(),
            GetName(),
            System.Environment.NewLine,
            System.Convert.ToInt32(GetMaximumLength())
        });
    }

    [System.Runtime.CompilerServices.SpecialName]
    public override string GetDefaultChoice()
    {
        return StringTable.GetString(1246198061);
    }
}
