/// <summary>
/// Fluent builder that passes non-null criteria to an inner builder and returns itself for
/// chaining; null arguments are ignored, and Build wraps the inner result.
/// </summary>
internal sealed class QueryBuilder
{
    private readonly QueryBuilder3 builder = new QueryBuilder3();

    public QueryBuilder()
    {
    }

    /// <summary>
    /// The key is converted to an expression item and stored as a tag filter, like
    /// Add(ExpressionItem).
    /// </summary>
    public QueryBuilder Add(AsymmetricKey key)
    {
        return AddItem(ExpressionConverter.Convert(key));
    }

    public QueryBuilder Add(ExpressionItem item)
    {
        return AddItem(item);
    }

    public QueryBuilder AddItem(ExpressionItem item)
    {
        if (item != null)
        {
            builder.StoreTagFilter(item);
        }

        return this;
    }

    public QueryBuilder Add(ExpressionNode node)
    {
        if (node != null)
        {
            builder.SetUserFilter(node);
        }

        return this;
    }

    public QueryBuilder Add(BigNumber2 number)
    {
        if (number != null)
        {
            builder.SetIdFilter(new IntegerValue(number));
        }

        return this;
    }

    /// <summary>
    /// Same parameter type as Add(ExpressionNode), but it sets the updated-by filter instead of the
    /// user filter.
    /// </summary>
    public QueryBuilder AddNode(ExpressionNode node)
    {
        if (node != null)
        {
            builder.SetUpdatedByFilter(node);
        }

        return this;
    }

    public ThemeColorAccessor Build()
    {
        return new ThemeColorAccessor(new QueryBase(builder.Build()));
    }
}
