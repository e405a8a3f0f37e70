/// <summary>
/// Mutable value that pairs a name with a list element reference.
/// </summary>
internal struct NamedReference3
{
    public string Name;
    public ListElement Reference;

    public NamedReference3(string text, ListElement box)
    {
        Name = text;
        Reference = box;
    }
}
