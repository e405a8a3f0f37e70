/// <summary>
/// Lays out the line items of a math object, centring a lone item and recording the first two item
/// widths when there are several. LayoutItems prepares each item with bcpx(), positions it through
/// cjof().abkf and bcqe, and then UpdateColumnWidths writes into the LayoutState2 that cjof()
/// returns.
/// </summary>
internal sealed class FlowLayout : LayoutBase
{
	internal FlowLayout(DocumentContext6 root, LayoutSettings layoutEngine, ZenbeMex.Math.OfficeMath officeMath)
		: base(root, layoutEngine, officeMath)
	{
	}

	internal override void LayoutItems()
	{
		for (int num = 0; num < bcqt().Count; num++)
		{
			LineItem item = bcqt()[num];
			item.bcpx();
			// A single item is placed at x 0; when there are more, each item's own bcrp() value is
			// its x.
			float x = (IsSingleItem() ? 0f : item.bcrp());
			cjof().abkf(x, item.bcqq(), num);
			this.bcqe(item);
		}
		UpdateColumnWidths();
	}

	internal override float GetItemOffset(int size, LineItem element)
	{
		if (!IsSingleItem())
		{
			return base.GetItemOffset(size, element);
		}
		// Half the spare width, floored at zero: dbas() 100 with width 60 gives 20, and width 120
		// gives 0.
		return System.Math.Max(0f, (GetState().dbas() - element.bcrp()) / 2f);
	}

	internal override LayoutAlign GetItemAlign(int size)
	{
		// With several items, size 0 maps to align 3 and size 1 to align 2; every other case uses
		// the base rule.
		if (!IsSingleItem() && size < 2)
		{
			if (size != 0)
			{
				return (LayoutAlign)2;
			}
			return (LayoutAlign)3;
		}
		return base.GetItemAlign(size);
	}

	private void UpdateColumnWidths()
	{
		// Nothing is written when dbat() is set.
		if (GetState().dbat())
		{
			return;
		}
		if (IsSingleItem())
		{
			// Keeps the larger of the stored dbaq() and the lone item's width.
			GetState().dbam(System.Math.Max(GetState().dbaq(), bcqt()[0].bcrp()));
			return;
		}
		float val = bcqt()[0].bcrp();
		float val2 = bcqt()[1].bcrp();
		// The two widths are stored only when together they reach dbas(); for example 60 and 50
		// against 100 are stored, but 40 and 50 are not.
		if (!(val + val2 < GetState().dbas()))
		{
			GetState().dbar()[0] = val;
			GetState().dbar()[1] = val2;
		}
	}

	private LayoutState2 GetState()
	{
		// The cast requires cjof() to return a LayoutState2; any other type throws
		// InvalidCastException.
		return (LayoutState2)(object)cjof();
	}

	private bool IsSingleItem()
	{
		return bcqt().Count == 1;
	}
}
