/*
 * Base for layout objects built over a Collection2 context, an optional parent and metrics. It
 * holds scale factors, an optional transform and bounds for subclasses to read. The constructor
 * calls cxdz() before LoadBounds, which reads hasTransform and transform.
 */
using System;
using System.Drawing;

internal abstract partial class LayoutBase5
{
	private float[] scales;
	private AffineMatrix transform;
	private bool hasTransform;
	private RectangleF bounds;
	private readonly Collection2 context;
	private readonly DocumentContext5 parent;
	private readonly LayoutMetrics options;

	internal LayoutBase5(Collection2 context, DocumentContext5 parent, LayoutMetrics options)
	{
		this.context = context ?? throw new ArgumentNullException(StringTable.cgza(1246956888));
		this.parent = parent;
		this.options = options;
		cxdz();
		LoadBounds();
	}

	protected Collection2 GetContext()
	{
		return context;
	}

	protected DocumentContext5 GetParent()
	{
		return parent;
	}

	protected LayoutMetrics GetOptions()
	{
		return options;
	}

	protected bool HasParent()
	{
		return GetParent() != null;
	}

	protected float[] GetScales()
	{
		return scales;
	}

	protected AffineMatrix GetTransform()
	{
		return transform;
	}

	protected RectangleF GetBounds()
	{
		return bounds;
	}

	protected float ScaleWidth(float value)
	{
		// Width uses scales[3] and height scales[0]. Without a transform both use 0.001, so
		// ScaleWidth(2000) gives 2.
		float scale = GetScale(3);
		return value * scale;
	}

	protected float ScaleHeight(float value)
	{
		float scale = GetScale(0);
		return value * scale;
	}

	private void LoadBounds()
	{
		NodeGroup group;
		if (HasParent() && GetContext().aaie<NodeGroup>(StringTable.cgza(1246957416), out group))
		{
			// Bounds are set only with a parent, a NodeGroup found under the key and eray() equal
			// to 4; otherwise they stay empty.
			if (group.GetChildrenView().eray() == 4)
			{
				ShapeContext shape = new ShapeContext(group, GetParent());
				bounds = hasTransform ? transform.TransformRectangle(shape.cemi()) : shape.cemi();
			}
		}
	}

	private float GetScale(int index)
	{
		if (!hasTransform)
		{
			return 0.001f;
		}
		return scales[index];
	}
}
