/// <summary>
/// Collects middleware and filters into an ordered ActionPipeline through chained calls that return
/// the same builder and skip null middleware, filters and predicates. Handlers, converted sources
/// and AddFilterHandler filters go to the end, while AddFilter filters and predicates, wrapped in
/// FilterAdapter, go to the front, so the latest of those ends up first. Build passes the entries
/// as an array to a PipelineRunner inside a new Pipeline.
/// </summary>
internal sealed class RequestBuilder
{
    #region Constructors

    public RequestBuilder()
    {
    }

    #endregion

    #region interface...

    public RequestBuilder AddSource(RequestSource source)
    {
        return AddHandler(RequestSourceConverter.Convert(source));
    }

    public RequestBuilder Add(Middleware middleware)
    {
        return AddHandler(middleware);
    }

    public RequestBuilder AddHandler(Middleware middleware)
    {
        if (middleware != null)
        {
            pipeline.AddLast(middleware);
        }

        return this;
    }

    public RequestBuilder AddFilterHandler(Filter filter)
    {
        if (filter != null)
        {
            pipeline.AddLast(filter);
        }

        return this;
    }

    public RequestBuilder AddFilter(Filter filter)
    {
        if (filter != null)
        {
            pipeline.AddFirst(filter);
        }

        return this;
    }

    public RequestBuilder AddPredicate(Predicate predicate)
    {
        if (predicate != null)
        {
            pipeline.AddFirst(new FilterAdapter(predicate));
        }

        return this;
    }

    public Pipeline Build()
    {
        return new Pipeline(new PipelineRunner(pipeline.ToArray()));
    }


    #endregion

    private readonly ActionPipeline pipeline = new ActionPipeline();
}
