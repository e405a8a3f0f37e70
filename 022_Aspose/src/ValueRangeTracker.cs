internal sealed partial class ValueRangeTracker
{
    private int minimum;
    private int maximum;
    private System.Collections.Generic.Dictionary<int, int> counts;
    private int level;
    public ValueRangeTracker(int level)
    {
        // Both the counts dictionary and level are set through Assign overloads rather than direct
        // field writes.
        this.Assign(new System.Collections.Generic.Dictionary<int, int>());
        this.Assign(level);
        // The bounds start at opposite extremes, so at the outset every int is at most minimum and
        // at least maximum.
        this.minimum = int.MaxValue;
        this.maximum = int.MinValue;
    }
}
