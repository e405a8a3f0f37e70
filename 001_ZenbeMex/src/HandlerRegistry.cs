/// <summary>
/// Builds seven IAirSink handlers once, handing each the same section bounds and this registry so
/// they can reach one another through the getters, which always return those same instances.
/// Handlers are created in field order, so a handler constructor that asked the registry for a
/// handler created after it would still get null.
/// </summary>
internal sealed class HandlerRegistry
{
    private readonly IAirSink fieldHandler;
    private readonly IAirSink chartHandler;
    private readonly IAirSink tableHandler;
    private readonly IAirSink imageHandler;
    private readonly IAirSink shapeHandler;
    private readonly IAirSink headerHandler;
    private readonly IAirSink footerHandler;

    internal HandlerRegistry(ISectionBounds bounds)
    {
        fieldHandler = new FieldRenderer(bounds, this);
        chartHandler = new ElementWriter(bounds, this);
        tableHandler = new BoundaryRenderer(bounds, this);
        imageHandler = new BindingHandler(bounds, this);
        shapeHandler = new ReferenceBinder(bounds, this);
        headerHandler = new StateHandler(bounds, this);
        footerHandler = new FooterRenderer(bounds, this);
    }

    internal IAirSink GetFieldHandler()
    {
        return fieldHandler;
    }

    internal IAirSink GetChartHandler()
    {
        return chartHandler;
    }

    internal IAirSink GetTableHandler()
    {
        return tableHandler;
    }

    internal IAirSink GetImageHandler()
    {
        return imageHandler;
    }

    internal IAirSink GetShapeHandler()
    {
        return shapeHandler;
    }

    internal IAirSink GetHeaderHandler()
    {
        return headerHandler;
    }

    internal IAirSink GetFooterHandler()
    {
        return footerHandler;
    }
}
