/// <summary>
/// Routes named commands. The full form sends one name to the renderer's nested-field handling. The
/// short form sends two other names to static line or connector segment builders. Each form returns
/// true when it handled the name and false otherwise.
/// </summary>
internal sealed class CommandDispatcher : TargetStream
{
    /// <summary>
    /// Set only through SetRenderer, and TryDispatchFull dereferences it, so it must be set before
    /// a matching name reaches the full form.
    /// </summary>
    private ShapeCommandWriter renderer;

    internal CommandDispatcher(ServiceContext context, ILoadObserver observer) : 
        base(context, observer)
    {
    }

    protected override bool TryDispatchFull(string name, DocumentBuilder3 builder, ParagraphFormat3 format, PropertyBag4 properties)
    {
        string expected = StringTable.Get(1247570952);
        if ((name == expected))
        {
            this.renderer.ProcessNestedFields(builder, format, properties);
            return true;
        }

        return false;
    }

    protected override bool TryDispatch(string name, TokenReader3 reader, ParagraphFormat3 format)
    {
        string lineCommand = StringTable.Get(1247568856);
        if ((name == lineCommand))
        {
            ShapeCommandWriter.AddLineSegment(reader, format);
            return true;
        }

        string connectorCommand = StringTable.Get(1247653196);
        if ((name == connectorCommand))
        {
            ShapeCommandWriter.AddConnectorSegment(reader, format);
            return true;
        }

        return false;
    }

    internal void SetRenderer(ShapeCommandWriter renderer)
    {
        this.renderer = renderer;
    }
}
