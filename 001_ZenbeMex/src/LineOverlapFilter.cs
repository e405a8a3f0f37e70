internal sealed partial class LineOverlapFilter : bdf<vcn> {
	/// <summary>
	/// There is one tracker per ejqz() key, created in ShouldRemove the first time the key is seen
	/// and reused for later items with that key.
	/// </summary>
	private System.Collections.Concurrent.ConcurrentDictionary<int, fvc> trackers;
	private System.Collections.Generic.ICollection<LayoutContext2> contexts;

	public LineOverlapFilter() {
	}

	/// <summary>
	/// Resets the trackers and captures the contexts that every later Single lookup searches.
	/// </summary>
	public void Initialize(vcn source) {
		trackers = new System.Collections.Concurrent.ConcurrentDictionary<int, fvc>();
		contexts = source.emla().cwty();

		foreach (qji group in source.emlb()) {
			RemoveOverlapping(group);
		}
	}

	private void RemoveOverlapping(qji group) {
		System.Collections.Generic.List<ubh> items = group.dpro();
		// Walks backward so that RemoveAt does not shift items still to be checked.
		for (int i = items.Count - 1; i >= 0; i--) {
			if (ShouldRemove(items[i])) {
				items.RemoveAt(i);
			}
		}
	}

	private bool ShouldRemove(ubh item) {
		var closure = new ItemClosure();
		closure.item = item;
		// Single throws unless exactly one context matches, which aborts the whole pass.
		LayoutContext2 context = System.Linq.Enumerable.Single(contexts, closure.dnse);
		System.Single? gap = FindGap(closure.item, context.GetParent());
		if (!gap.HasValue) {
			return false;
		}

		fvc tracker = trackers.GetOrAdd(closure.item.ejqz(), CreateTracker);
		// The item is removed when bmgf returns 5 or more for its ejqy() value, the gap and the
		// parent.
		return tracker.bmgf(closure.item.ejqy(), gap.Value, context.GetParent()) >= 5;
	}

	private System.Nullable<float> FindGap(ubh item, fcr parent) {
		// Items in the upper half search downward and the rest search upward. With a bebt() of 801
		// the split is at 400.5, because the cast to float happens before the division.
		if (item.ejqy().adxq().Top < ((float) parent.bebt() / 2)) {
			return FindGapBelow(item);
		}

		return FindGapAbove(item);
	}

	private System.Nullable<float> FindGapBelow(ubh item) {
		var closure = new BelowClosure();
		closure.belowItem = item;
		var bounds = closure.belowItem.ejqy().adxx();
		float bottom = bounds.Bottom;
		foreach (ItemView view in System.Linq.Enumerable.Single(contexts, closure.dnsk).GetChildren()) {
			foreach (IWriteItem child in System.Linq.Enumerable.OfType<IWriteItem>(view.bsgt())) {
				bounds = child.adxx();
				// Returns the first positive gap in child order, not the smallest one. For
				// example, a bottom of 120 and a child top of 150 give 30.
				float gap = bounds.Top - bottom; // Local gap.
				if (gap > 0) {
					return gap;
				}
			}
		}

		return null;
	}

	private System.Nullable<float> FindGapAbove(ubh item) {
		int index;
		var closure = new AboveClosure();
		closure.aboveItem = item;
		System.Drawing.RectangleF bounds = closure.aboveItem.ejqy().adxx();
		float top = bounds.Top;
		LayoutContext2 context = System.Linq.Enumerable.Single(contexts, closure.dnsg);

		// Scans children and their items from last to first.
		for (index = context.GetChildren().Count - 1; index >= 0; index--) {
			foreach (IWriteItem child in System.Linq.Enumerable.Reverse(System.Linq.Enumerable.OfType<IWriteItem>(context.GetChildren()[index].bsgt()))) {
				bounds = child.adxx();
				float gap = top - bounds.Bottom; // Local gap.
				if (gap > 0) {
					return gap;
				}
			}
		}

		return null;
	}

	private fvc CreateTracker(int key) {
		var closure = new KeyClosure();
		closure.key = key;
		return new fvc(System.Linq.Enumerable.Single(contexts, closure.dnsi));
	}

	private sealed partial class ItemClosure {
		public ubh item;
	}

	private sealed partial class AboveClosure {
		public ubh aboveItem;
	}

	private sealed partial class KeyClosure {
		public int key;
	}

	private sealed partial class BelowClosure {
		public ubh belowItem;
	}
}
