/// <summary>
/// Finds at most one box bounded by vertical segments. It needs two or more verticals and searches
/// from the first one's position plus twice the tolerance (x 10 and tolerance 1 start at 12), using
/// windows of ±tolerance around its start and end. It goes on only if the last match is the final
/// vertical. The box must have a width within [minWidth, maxWidth], find no horizontal segment in
/// its widened window, and hold at least one inner vertical near its top and bottom.
/// </summary>
internal sealed class RunFinder : GridCalculatorBase {
	internal RunFinder(EdgeItemList horizontalEdges, EdgeItemList verticalEdges, PageLayout2 page) : base(horizontalEdges, verticalEdges, page) {
	}

	internal CellBoxList FindRunCandidates(float minWidth, float maxWidth, float tolerance) {
		CellBoxList result = new CellBoxList();
		if (GetVerticalSegments().Count < 2) {
			return result;
		}
		Segment3 first = GetVerticalSegments()[0];
		EdgeItemList matches = GetVerticalSegments().FindInRange(first.GetPosition() + tolerance * 2f, float.MaxValue, first.GetStart() - tolerance, first.GetStart() + tolerance, first.GetEnd() - tolerance, first.GetEnd() + tolerance, 0f);
		if (matches.Count > 1) {
			Segment3 last = matches[matches.Count - 1];
			if ((object)last == (object)GetVerticalSegments()[GetVerticalSegments().Count - 1]) {
				System.Drawing.RectangleF bounds = System.Drawing.RectangleF.FromLTRB(first.GetPosition(), first.GetStart(), last.GetPosition(), first.GetEnd());
				if (bounds.Width < minWidth || bounds.Width > maxWidth) {
					return result;
				}
				EdgeItemList crossing = GetHorizontalSegments().FindInRange(bounds.Top - tolerance * 2f, bounds.Bottom + tolerance * 2f, bounds.Left - tolerance, bounds.Right + tolerance, bounds.Left - tolerance, bounds.Right + tolerance, 0f);
				matches = GetVerticalSegments().FindInRange(bounds.Left + tolerance * 2f, bounds.Right - tolerance * 2f, bounds.Top - tolerance, bounds.Top + tolerance, bounds.Bottom - tolerance, bounds.Bottom + tolerance, 0f);
				if (crossing.Count == 0 && matches.Count > 0) {
					result.Add(new ShapeBorderLayout(first, null, last, null, bounds, crossing, matches, GetHorizontalSegments(bounds, tolerance, true), float.NaN));
				}
			}
		}
		return result;
	}
}
