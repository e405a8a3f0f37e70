/// <summary>
/// A data point of the Named kind that carries a title, whose rank is the inherited bcnc value plus
/// one.
/// </summary>
internal sealed class NamedEntry : DataPoint
{
    private readonly string title;

    internal NamedEntry(int index, string title) : base(index, EntryKind2.Named)
    {
        this.title = title;
    }

    internal override string Title
    {
        get
        {
            return this.title;
        }
    }

    internal override double Rank
    {
        get
        {
            return this.bcnc + 1;
        }
    }
}
