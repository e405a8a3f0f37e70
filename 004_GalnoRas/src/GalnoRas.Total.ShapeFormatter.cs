/*
 * Builds a tree of CloneableNode groups for a rectangle. The main group may start with a filled
 * background shape and then holds lazily created target groups, which in turn hold formatted
 * groups. Load adds elements to the current formatted group, while Unload adds them straight to
 * the target group and ends the formatted run. Refresh appends to the main group and forces a new
 * target group. Load and Unload do nothing while IsDisabled returns true.
 */
using System.Drawing;

internal sealed class ShapeFormatter : ILifecycle, IResourceLoader
{
	public ShapeFormatter(RectangleF bounds, ISourceCollection sources, ObserverBase observer)
	{
		this.bounds = bounds;
		this.sources = sources;
		// The constructor adds this instance to lists held by the sources and the observer;
		// nothing in this class removes it.
		this.sources.bsos().Add(this);
		this.observer = observer;
		this.observer.GetObservers().Add(this);
		this.mainGroup = new CloneableNode();
	}

	public void Reset()
	{
		this.SetFormat(ArgbColor3.Transparent);
	}

	public void SetFormat(ArgbColor3 color)
	{
		// This replaces the whole tree and drops everything added before. A stale formattedGroup
		// is harmless because the next EnsureGroup clears it when it creates a new current group.
		this.mainGroup = new CloneableNode();
		if (color != ArgbColor3.Transparent)
		{
			AnnotationShape shape = AnnotationShape.CreateFromRectangle(this.bounds);
			shape.SetFill(new TargetHolder(color));
			this.mainGroup.anbv(shape);
		}
		this.currentGroup = null;
	}

	public void Load(DrawingElement2 element)
	{
		if (element != null)
		{
			if (!this.IsDisabled())
			{
				// Consecutive loads share one formatted group, which takes the format the
				// observer's descriptor gives at the moment the group is created.
				this.EnsureFormattedGroup();
				this.formattedGroup.anbv(element);
			}
		}
	}

	private bool IsDisabled()
	{
		return this.sources.bsor();
	}

	private void EnsureGroup()
	{
		if (this.currentGroup == null)
		{
			this.currentGroup = new CloneableNode();
			this.currentGroup.SetTarget(this.sources.bsoq());
			this.mainGroup.anbv(this.currentGroup);
			// Clearing here keeps any formatted group a child of the current target group.
			this.formattedGroup = null;
		}
	}

	private void EnsureFormattedGroup()
	{
		this.EnsureGroup();
		if (this.formattedGroup == null)
		{
			this.formattedGroup = new CloneableNode();
			this.formattedGroup.SetFormat(this.observer.GetDescriptor().aqck());
			this.currentGroup.anbv(this.formattedGroup);
		}
	}

	public void Unload(DrawingElement2 element)
	{
		if (element != null)
		{
			if (!this.IsDisabled())
			{
				// Clearing first makes the next Load start a new formatted group after this
				// element, which keeps the elements in order.
				this.formattedGroup = null;
				this.EnsureGroup();
				this.currentGroup.anbv(element);
			}
		}
	}

	public void Refresh(DrawingElement2 element)
	{
		if (element != null)
		{
			// Unlike Load and Unload, this is not gated by IsDisabled.
			this.currentGroup = null;
			this.mainGroup.anbv(element);
		}
	}

	void ILifecycle.Open()
	{
		this.currentGroup = null;
	}

	void ILifecycle.Close()
	{
		this.formattedGroup = null;
	}

	public CloneableNode GetMainGroup()
	{
		return this.mainGroup;
	}

	private readonly RectangleF bounds;

	private readonly ISourceCollection sources;

	private readonly ObserverBase observer;

	private CloneableNode mainGroup;

	private CloneableNode currentGroup;

	private CloneableNode formattedGroup;
}
