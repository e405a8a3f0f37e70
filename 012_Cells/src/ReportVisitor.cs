/*
 * Base visitor for drawing elements. Every Visit method is an empty virtual hook, so subclasses
 * override only the element types they handle. It keeps the render context it was built with, plus
 * active, visible and read-only switches. Its Sections table maps the Body, RowTitle and
 * ColumnTitle flags to lists, which ClearSections empties in place.
 */
using System.Collections;

internal class ReportVisitor
{
	private bool active;

	private bool visible;

	private bool readOnly;

	/// <summary>
	/// The constructor adds the three keys. ClearSections casts each entry to ArrayList, so
	/// removing a key or storing another type there makes that call throw.
	/// </summary>
	public Hashtable Sections;

	public Hashtable Pending = new Hashtable();

	private RenderContext4 source;

	public ReportVisitor(RenderContext4 context)
	{
		this.source = context;
		this.Sections = new Hashtable();
		this.Sections.Add(CellFlags2.Body, new ArrayList());
		this.Sections.Add(CellFlags2.RowTitle, new ArrayList());
		this.Sections.Add(CellFlags2.ColumnTitle, new ArrayList());
	}

	/// <summary>
	/// The main constructor runs first, so Sections exists before readOnly is set. Active and
	/// visible start false with either constructor.
	/// </summary>
	public ReportVisitor(RenderContext4 context, bool isReadOnly) : this(context)
	{
		this.readOnly = isReadOnly;
	}

	[ToggleAttribute(true)]
	public virtual void VisitBegin(IDrawable rhs)
	{
	}

	[ToggleAttribute(true)]
	public virtual void VisitBegin(SizedBlock rhs)
	{
	}

	[ToggleAttribute(true)]
	public virtual void VisitEnd(SizedBlock rhs)
	{
	}

	[ToggleAttribute(true)]
	public virtual void VisitBegin(DrawingGroup rhs)
	{
	}

	[ToggleAttribute(true)]
	public virtual void VisitEnd(DrawingGroup rhs)
	{
	}

	[ToggleAttribute(true)]
	public virtual void VisitBegin(TextElement rhs)
	{
	}

	[ToggleAttribute(true)]
	public virtual void VisitBegin(ShapeElement4 rhs)
	{
	}

	[ToggleAttribute(true)]
	public virtual void VisitEnd(ShapeElement4 rhs)
	{
	}

	[ToggleAttribute(true)]
	public virtual void VisitBegin(PathCollection rhs)
	{
	}

	[ToggleAttribute(true)]
	public virtual void VisitEnd(PathCollection rhs)
	{
	}

	[ToggleAttribute(true)]
	public virtual void VisitBegin(BezierCurve rhs)
	{
	}

	[ToggleAttribute(true)]
	public virtual void VisitBegin(BezierSegment rhs)
	{
	}

	[ToggleAttribute(true)]
	public virtual void VisitBegin(ArcShape3 rhs)
	{
	}

	[ToggleAttribute(true)]
	public virtual void VisitBegin(ImageElement rhs)
	{
	}

	[ToggleAttribute(true)]
	public virtual void VisitBegin(GroupNode3 rhs)
	{
	}

	[ToggleAttribute(true)]
	public virtual void VisitBegin(FormNode rhs)
	{
	}

	[ToggleAttribute(true)]
	public virtual void VisitBegin(NoteShape rhs)
	{
	}

	[ToggleAttribute(true)]
	public virtual void VisitBegin(PointPair rhs)
	{
	}

	[ToggleAttribute(true)]
	public virtual void VisitBegin(NoteNode rhs)
	{
	}

	[ToggleAttribute(true)]
	public virtual void VisitBegin()
	{
	}

	/// <summary>
	/// Returns this instance; because it is virtual, a subclass can return another visitor.
	/// </summary>
	public virtual ReportVisitor Self()
	{
		ReportVisitor visitor = this;
		return visitor;
	}

	public RenderContext4 GetSource()
	{
		ReportVisitor visitor = this;
		return visitor.source;
	}

	public bool IsActive()
	{
		ReportVisitor visitor = this;
		return visitor.active;
	}

	public void SetActive(bool value)
	{
		this.active = value;
	}

	public bool IsVisible()
	{
		ReportVisitor visitor = this;
		return visitor.visible;
	}

	public void SetVisible(bool value)
	{
		this.visible = value;
	}

	/// <summary>
	/// Keeps the same ArrayList instances, so a caller holding one of the lists sees it emptied,
	/// not replaced.
	/// </summary>
	public void ClearSections()
	{
		ReportVisitor visitor = this;
		((ArrayList)visitor.Sections[CellFlags2.Body]).Clear();
		ReportVisitor visitor2 = this;
		((ArrayList)visitor2.Sections[CellFlags2.RowTitle]).Clear();
		ReportVisitor visitor3 = this;
		((ArrayList)visitor3.Sections[CellFlags2.ColumnTitle]).Clear();
	}

	public bool IsReadOnly()
	{
		ReportVisitor visitor = this;
		return visitor.readOnly;
	}
}
