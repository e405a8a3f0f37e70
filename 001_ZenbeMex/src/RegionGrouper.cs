/*
 * Indexes hyperlinks by rectangle: for each region, the links that a bucket bound to that region
 * accepts are stored in the base index under the rectangle. Null inputs leave the index empty, and
 * regions with no matching links get no entry. A rectangle repeated in the input replaces its
 * earlier list.
 */
using System;
using System.Collections.Generic;
using System.Drawing;

internal sealed partial class RegionGrouper : SpatialIndex<HyperlinkData> {
    internal RegionGrouper(IEnumerable<HyperlinkData> links, IEnumerable<RectangleF> regions) {
        Populate(links, regions);
    }

    protected override void Populate(IEnumerable<HyperlinkData> links, IEnumerable<RectangleF> regions) {
        if (links == null) {
            return;
        }
        if (regions == null) {
            return;
        }
        // The links are materialised once so that every region searches the full list, even if the
        // source can only be enumerated once.
        List<HyperlinkData> allLinks = System.Linq.Enumerable.ToList(links);
        using (IEnumerator<RectangleF> enumerator = regions.GetEnumerator()) {
            while (enumerator.MoveNext()) {
                // A fresh bucket per region gives FindAll a predicate tied to that one rectangle.
                RegionGrouper.RegionBucket bucket = new RegionGrouper.RegionBucket();
                bucket.region = enumerator.Current;
                List<HyperlinkData> matches = allLinks.FindAll(new Predicate<HyperlinkData>(bucket.Contains));
                if (matches.Count != 0) {
                    GetIndex()[bucket.region] = matches;
                }
            }
        }
    }

    private sealed partial class RegionBucket {
        public RectangleF region;
        public RegionBucket() {
        }
    }
}
