/*
 * Writes a tree of drawing elements onto a DrawingContext bound to the given stream. Each
 * Visit/Leave pair maps to a matching open and close on the context: pointers begin and end a
 * sized section, and layout nodes append and then close a nested layout. Text, image and resolved
 * page shapes are appended to the current layout context, and bookmark anchors are registered on
 * the drawing context. Call Flush after writing so the drawing context pushes its output to the
 * stream.
 */
using System.IO;

/// <summary>
/// Writes the layout nodes of a document into a drawing context.
/// </summary>
internal sealed class PageLayoutVisitor : ContentWriterBase, IHandleProvider
{
    private IProcessor _settings;
    private readonly DrawingContext _drawingContext;
    private string _title;
    private readonly ImageLayoutBuilder _imageLayoutBuilder;
    private readonly ElementStack _elementStack = new ElementStack();

    #region Constructors

    public PageLayoutVisitor(Stream stream, DocumentOptions options)
    {
        SetSettings(options.Handle());
        _drawingContext = new DrawingContext(stream, options);
        _imageLayoutBuilder = new ImageLayoutBuilder(options.GetFormat(), this);
        // The element stack is registered through SetVisitor. WriteTo and VisitPageElement pass
        // GetVisitor() along, and VisitPageElement also reads the stack's current top.
        SetVisitor(_elementStack);
    }
    #endregion

    public void WriteTo(DrawingElement2 element)
    {
        element.Accept(GetVisitor());
    }

    public void Flush()
    {
        _drawingContext.Flush();
    }

    public override void VisitPointer(SizeDescriptor size)
    {
        _drawingContext.BeginSection(size.Width(), size.Height());
    }

    public override void LeavePointer(SizeDescriptor size)
    {
        _drawingContext.EndSection();
    }

    public override void VisitLayoutNode(CloneableNode node)
    {
        _drawingContext.GetLayoutContext().Append(node);
    }

    public override void LeaveLayoutNode(CloneableNode node)
    {
        _drawingContext.GetLayoutContext().Close();
    }

    public override void VisitTextNode(StyledText text)
    {
        _drawingContext.GetLayoutContext().Append(text);
    }

    public override void VisitImageNode(AnnotationShape shape)
    {
        _drawingContext.GetLayoutContext().Append(shape);
    }

    public override void VisitPageElement(DrawingShape shape)
    {
        // Resolve gets the visitor, the image layout builder and the current top of the element
        // stack, and may return null. A null result appends nothing, so that shape is left out of
        // the layout.
        shape = shape.Resolve(GetVisitor(), _imageLayoutBuilder, _elementStack.PeekCurrent());
        if (shape != null)
        {
            _drawingContext.GetLayoutContext().Append(shape);
        }
    }

    public override void VisitBorderNode(BookmarkAnchor anchor)
    {
        _drawingContext.AddAnchor(anchor);
    }

    #region Properties

    public string GetTitle()
    {
        return _title;
    }

    public void SetTitle(string value)
    {
        _title = value;
    }

    public IProcessor Handle()
    {
        // Falls back lazily to NullEventSink.Instance and stores it, so callers never get null,
        // even when options.Handle() supplied none or SetSettings(null) was called.
        if (_settings == null)
        {
            _settings = NullEventSink.Instance;
        }
        return _settings;
    }

    public void SetSettings(IProcessor value)
    {
        _settings = value;
    }
    #endregion
}
