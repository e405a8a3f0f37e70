/*
 * Adds layout elements under a cap: once the container's root holds maxCount children,
 * RemoveOldest is called before the add, and RequiresPrune always returns true.
 */
using System.Drawing;

internal sealed class CappedStore : LayoutBase6
{
    public CappedStore(SizeF d, FlagKind2 e, LayoutOptions5 x, float y, int @as) : base(d, e, x, y)
    {
        this.maxCount = @as;
    }

    public override bool RequiresPrune()
    {
        return true;
    }

    public override void AddWithEviction(LayoutElement3 d)
    {
        if (this.GetContainer().GetRoot().GetChildren().Count >= this.maxCount)
        {
            this.GetContainer().RemoveOldest();
        }
        if (this.GetContainer().TryAdd(d))
        {
            return;
        }
        // If TryAdd refuses the element, its measured size is passed to Grow, and the returned
        // container replaces the current one before the add is retried.
        float num = this.GetContainer().Measure(d);
        this.SetContainer(this.GetContainer().Grow(num));
        this.GetContainer().TryAdd(d);
    }

    private readonly int maxCount;
}
