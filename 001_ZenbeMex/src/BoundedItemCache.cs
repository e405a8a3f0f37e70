/*
 * Cache variant that reports itself bounded and, when the count from dtzw().czgw() has reached the
 * constructor's capacity, calls dtzx before adding.
 */
using System.Drawing;

#nullable disable
internal sealed class BoundedItemCache : ItemCacheBase
{
  private readonly int maxItems;

  public BoundedItemCache(SizeF size, FlagSet26 flags, FlagSet25 options, float scale, int capacity)
    : base(size, flags, options, scale)
  {
    this.maxItems = capacity;
  }

  public override bool IsBounded() => true;

  public override void AddItem(CacheItem item)
  {
    if (this.bnlb().dtzw().czgw().Count >= this.maxItems)
      this.bnlb().dtzx();
    // A true result from dtzu(item) ends the add early.
    if (this.bnlb().dtzu(item))
      return;
    float num = this.bnlb().dtzv(item);
    this.bnlb(this.bnlb().dtzu(num));
    this.bnlb().dtzu(item);
  }
}
