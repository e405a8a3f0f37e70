/// <summary>
/// Plain holder pairing a target Cell with a label and an integer index.
/// </summary>
internal sealed class PlacementEntry
{
    internal Cell Target;
    internal string Label;
    internal int Index;

    internal PlacementEntry(Cell target, string label, int index)
    {
        this.Target = target;
        this.Label = label;
        this.Index = index;
    }
}
