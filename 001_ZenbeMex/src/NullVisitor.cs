/*
 * Provides one shared do-nothing implementation of painting and collection editing. Every member
 * ignores its input, and the ones that return values give null or false. Callers use Instance,
 * since the constructor is private.
 */
using System;
using System.Diagnostics;
using System.Drawing;

internal sealed class NullVisitor : IPainter2, ICollectionEditor, IDisposable
{
	private NullVisitor()
	{
	}

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	public static readonly NullVisitor Instance = new NullVisitor();

	void ICollectionEditor.Reset()
	{
	}

	void ICollectionEditor.Append(LayoutNode2 node)
	{
	}

	void ICollectionEditor.Remove(LayoutNode2 node)
	{
	}

	void ICollectionEditor.Replace(LayoutNode2 node)
	{
	}

	public void Dispose()
	{
	}

	public void Paint(ISuspendListener listener, IGeometry geometry)
	{
	}

	LayoutNode2 IPainter2.Measure(ImageRegion region, RectangleF bounds, int flags)
	{
		return null;
	}

	LayoutNode2 IPainter2.Layout(DrawingShape shape, ItemKind3 kind, int flags)
	{
		return null;
	}

	bool IPainter2.Toggle(BlendMode mode, bool enabled)
	{
		return false;
	}

	public bool Contains(ItemKind3 kind)
	{
		return false;
	}

	void IPainter2.Fill(IndexedList<VisitorItem> items)
	{
	}
}
