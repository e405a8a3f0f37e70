/// <summary>
/// Holds a procedure's name, title, input and output label pairs, FontSet members and EventItem
/// entries. Each is read and written through a same-named method pair that stores or returns the
/// reference as given, with no checks. FindMember searches the members by name.
/// </summary>
internal sealed class ProcedureInfo : PropertyHolderBase
{
    private LabelPair[] inputs;
    private LabelPair[] outputs;
    private string name;
    private string title;
    private FontSet[] members;
    private EventItem[] entries;

    public ProcedureInfo()
    {
    }

    internal string Name()
    {
        return name;
    }

    internal void Name(string value)
    {
        name = value;
    }

    internal string Title()
    {
        return title;
    }

    internal void Title(string value)
    {
        title = value;
    }

    internal FontSet[] Members()
    {
        return members;
    }

    internal void Members(FontSet[] value)
    {
        members = value;
    }

    internal EventItem[] Entries()
    {
        return entries;
    }

    internal void Entries(EventItem[] value)
    {
        entries = value;
    }

    internal LabelPair[] Inputs()
    {
        return inputs;
    }

    internal void Inputs(LabelPair[] value)
    {
        inputs = value;
    }

    internal LabelPair[] Outputs()
    {
        return outputs;
    }

    internal void Outputs(LabelPair[] value)
    {
        outputs = value;
    }

    /// <summary>
    /// Returns null for a name that StringHelper.IsValid rejects. Otherwise it returns the first
    /// member whose Name() equals memberName exactly, or null if none does. Members must be set
    /// first, because a null array makes the foreach throw.
    /// </summary>
    public FontSet FindMember(string memberName)
    {
        if (!StringHelper.IsValid(memberName))
        {
            return null;
        }
        foreach (FontSet member in members)
        {
            if (member.Name() == memberName)
            {
                return member;
            }
        }
        return null;
    }
}
