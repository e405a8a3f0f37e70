/// <summary>
/// Starts at level 1. ToString picks one of three string-table formats: the type name alone when
/// the name is empty, the name and integer value at level 0, and otherwise the name, level and
/// value separated by newlines.
/// </summary>
internal sealed class CultureDescriptor : DescriptorBase2
{
    public CultureDescriptor()
    {
        SetLevel(1);
    }

    public override string ToString()
    {
        if (string.IsNullOrEmpty(GetName()))
            return string.Format(StringTable.GetString(1246198288), TypeName);

        if (GetLevel() == 0)
            return string.Format(StringTable.GetString(1246198143), TypeName, GetName(), System.Environment.NewLine,
                System.Convert.ToInt32(GetValue()));

        return string.Format(StringTable.GetString(1246197971), TypeName, GetName(), System.Environment.NewLine,
            System.Convert.ToInt32(GetLevel()), System.Environment.NewLine,
            System.Convert.ToInt32(GetValue()));
    }

    public override string TypeName => StringTable.GetString(1246197853);
}
