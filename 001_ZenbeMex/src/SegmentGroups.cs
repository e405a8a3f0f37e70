/// <summary>
/// Stores two lists by reference: groups of layout entities, and bands. Both setters are named
/// SetBands, and the parameter type decides which field is set.
/// </summary>
internal sealed class SegmentGroups
{
    private global::System.Collections.Generic.List<global::System.Collections.Generic.List<LayoutEntity>> groups;
    private global::System.Collections.Generic.List<Band> bands;

    public SegmentGroups() { }

    /// <summary>
    /// Both getters return null until the matching setter has run.
    /// </summary>
    internal global::System.Collections.Generic.List<global::System.Collections.Generic.List<LayoutEntity>> GetGroups()
    {
        return this.groups;
    }

    internal void SetBands(global::System.Collections.Generic.List<global::System.Collections.Generic.List<LayoutEntity>> value)
    {
        this.groups = value;
    }

    internal global::System.Collections.Generic.List<Band> GetBands()
    {
        return this.bands;
    }

    internal void SetBands(global::System.Collections.Generic.List<Band> value)
    {
        this.bands = value;
    }
}
