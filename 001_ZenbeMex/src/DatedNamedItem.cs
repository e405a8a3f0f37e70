/// <summary>
/// Extends DocumentNode2 with a tag fixed at construction; as IFlagged it reports not fixed-size
/// and clones by shallow memberwise copy.
/// </summary>
internal sealed class DatedNamedItem : DocumentNode2, IFlagged
{
    private readonly string tag;

    internal DatedNamedItem(string name, System.DateTime date, string tag) : base(name, date)
    {
        this.tag = tag;
    }

    public string Tag()
    {
        return tag;
    }

    bool IFlagged.IsFixedSize()
    {
        return false;
    }

    IFlagged IFlagged.Clone()
    {
        return (IFlagged)MemberwiseClone();
    }
}
