/*
 * Combines ICollectionEditor and IDisposable with paint, measure, layout, toggle, containment and
 * fill methods; because it is IDisposable, an implementation can be used in a using block.
 */
using System;
using System.Drawing;

internal interface IPainter2 : ICollectionEditor, IDisposable
{
	void Paint(ISuspendListener listener, IGeometry geometry);

	LayoutNode2 Measure(ImageRegion region, RectangleF bounds, int index);

	LayoutNode2 Layout(DrawingShape shape, ItemKind3 kind, int index);

	bool Toggle(BlendMode mode, bool enabled);

	bool Contains(ItemKind3 kind);

	void Fill(IndexedList<VisitorItem> items);
}
