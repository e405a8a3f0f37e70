/*
 * Walks a drawing element tree as a visitor and passes what it visits to a LayoutStateManager
 * backed by a new OpenXmlPackage. Shape and table visits open state that their Finish counterparts
 * close. The metadata pushed in the constructor is popped by Flush, so Flush belongs after the
 * last RenderTo.
 */
using System.Drawing;



/// <summary>
/// Renders page elements into a package.
/// </summary>
internal sealed class ElementRenderer : ContentWriterBase, IHandleProvider
{
	private readonly ImageLayoutBuilder imageBuilder;
	private readonly OpenXmlPackage package;
	private readonly LayoutStateManager layout;
	private string label;
	private readonly ElementStack elementStack = new ElementStack();

	public ElementRenderer(FileMetadata metadata, QualityOptions options)
	{
		package = new OpenXmlPackage();
		layout = new LayoutStateManager(package, options);
		layout.PushMetadata(metadata);
		imageBuilder = new ImageLayoutBuilder(options.GetChannel(), this);
		SetVisitor(elementStack);
	}

	/// <summary>
	/// Renders the element
	/// </summary>
	/// <param name="element">Element</param>
	public void RenderTo(DrawingElement2 element)
	{
		element.Accept(GetVisitor());
	}

	/// <summary>
	/// Notify about end of rendering
	/// </summary>
	public void Flush()
	{
		layout.PopMetadata();
	}

	public override void VisitShape(SizeDescriptor shape)
	{
		// Each VisitShape pushes a size that FinishShape pops, so the two must stay paired to keep
		// the size stack balanced.
		layout.PushSize(shape.Width(), shape.Height());
		layout.ApplySize(shape.Size());
	}

	public override void FinishShape(SizeDescriptor shape)
	{
		layout.PopSize();
	}

	public override void VisitTable(CloneableNode node)
	{
		layout.CurrentContext().Add(node);
	}

	public override void FinishTable(CloneableNode node)
	{
		layout.CurrentContext().Close();
	}

	public override void VisitFrame(StyledText text)
	{
		layout.CurrentContext().Add(text);
	}

	public override void VisitImage(AnnotationShape shape)
	{
		layout.CurrentContext().Add(shape);
	}

	public override void VisitField(DrawingShape shape)
	{
		// Fields are resolved against the element on top of elementStack; a null result means
		// nothing is added to the context.
		shape = shape.Resolve(GetVisitor(), imageBuilder, elementStack.PeekCurrent());
		if (shape != null)
		{
			layout.CurrentContext().Add(shape);
		}
	}

	public override void VisitLine(BookmarkAnchor anchor)
	{
		layout.AddBookmark(anchor);
	}

	public override void VisitGroup(FieldNode field)
	{
		layout.AddField(field);
	}

	public IProcessor Handle()
	{
		// Falls back to NullEventSink.Instance when there is no current provider or its handle is
		// null, so callers get a sink instead of null in those cases.
		if (layout.CurrentProvider() == null || layout.CurrentProvider().Handle() == null)
		{
			return NullEventSink.Instance;
		}

		return layout.CurrentProvider().Handle();
	}

	public OpenXmlPackage GetStateStore()
	{
		return package;
	}

	public string GetLabel()
	{
		return label;
	}

	public void SetLabel(string value)
	{
		label = value;
	}
}
