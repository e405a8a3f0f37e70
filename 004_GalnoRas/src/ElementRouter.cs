/*
 * Keeps a base element list and also sorts each routed element into one of four per-kind lists
 * (ordinary, special, marker, fixed) by its ElementKind3. Route is the entry point that updates
 * both, and AddAll feeds an array through it. Reorder regroups only the base list, so the per-kind
 * lists keep their insertion order. Visitors get BeginVisit and EndVisit around the base
 * traversal.
 */
using System.Collections.Generic;
using System.Runtime.InteropServices;
[System.Runtime.InteropServices.ComVisible(false)]
internal sealed class ElementRouter : ElementListBase<Element2> {
	private int pageIndex;
	private int lineCount;
	private readonly List<Element2> ordinaryItems;
	private readonly List<Element2> specialItems;
	private readonly List<Element2> markerItems;
	private readonly List<Element2> fixedItems;
	public ElementRouter() {
		ordinaryItems = new List<Element2>();
		specialItems = new List<Element2>();
		markerItems = new List<Element2>();
		fixedItems = new List<Element2>();
	}
	public ElementRouter(int ordinaryCapacity, int specialCapacity, int pageIndex, int lineCount) {
		ordinaryItems = new List<Element2>(ordinaryCapacity);
		specialItems = new List<Element2>(specialCapacity);
		markerItems = new List<Element2>(pageIndex);
		fixedItems = new List<Element2>(lineCount);
		SetPageIndex(pageIndex);
		SetLineCount(lineCount);
	}
	public override void Accept(IVisitor2 visitor) {
		visitor.BeginVisit(this);
		base.Accept(visitor);
		visitor.EndVisit(this);
	}
	public override int Route(Element2 element) {
		switch (element.GetKind()) {
			case ElementKind3.Ordinary:
				ordinaryItems.Add(element);
				break;
			case ElementKind3.Special:
				specialItems.Add(element);
				break;
			case ElementKind3.Marker:
				markerItems.Add(element);
				break;
			case ElementKind3.Fixed:
				fixedItems.Add(element);
				break;
		}
		// Every element reaches the base list; an element whose kind is none of the four cases is
		// stored only there.
		return base.Route(element);
	}
	public int AddAll(Element2[] elements) {
		// Returns the result of routing the last element, or -1 when the array is empty.
		var result = -1;
		if (elements.Length > 0) {
			for (var i = 0; i < elements.Length; i++) {
				result = Route(elements[i]);
			}
		}
		return result;
	}
	public void Reorder(ElementRef reference) {
		// An empty list is left as it is, without sorting or building a tree.
		if (GetItems().Count == 0) {
			return;
		}
		Sort(new SortCriteria(reference));
		var tree = new TreeNode9();
		var splitter = new FaceSplitter();
		splitter.DivideFaces(tree, GetItems());
		// The items are cleared only after DivideFaces has read them into the tree, and then
		// CollectFaces refills the same list from that tree.
		GetItems().Clear();
		splitter.CollectFaces(GetItems(), tree);
	}
	public Element2[] GetOrdinaryItems() {
		// ToArray returns a copy, so callers cannot change the per-kind lists through the result.
		return ordinaryItems.ToArray();
	}
	public Element2[] GetSpecialItems() {
		return specialItems.ToArray();
	}
	public Element2[] GetMarkerItems() {
		return markerItems.ToArray();
	}
	public int GetPageIndex() {
		return pageIndex;
	}
	private void SetPageIndex(int value) {
		pageIndex = value;
	}
	public Element2[] GetFixedItems() {
		return fixedItems.ToArray();
	}
	public int GetLineCount() {
		return lineCount;
	}
	private void SetLineCount(int value) {
		lineCount = value;
	}
	public bool HasOrdinaryItems() {
		return ordinaryItems.Count > 0;
	}
	public bool HasSpecialItems() {
		return specialItems.Count > 0;
	}
	public bool HasFixedItems() {
		return fixedItems.Count > 0;
	}
	public ElementBounds GetFirstOrdinary() {
		if (!HasOrdinaryItems()) {
			return null;
		}
		var first = ordinaryItems[0];
		return first.GetBounds();
	}
	public ElementBounds GetFirstSpecial() {
		if (!HasSpecialItems()) {
			return null;
		}
		var first = specialItems[0];
		return first.GetBounds();
	}
}
