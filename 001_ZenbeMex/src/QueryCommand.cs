/// <summary>
/// Adds nothing to QueryCommandBase: each constructor passes its sink, connection and transaction,
/// or connection and predicate straight to the base.
/// </summary>
internal sealed class QueryCommand : QueryCommandBase
{
    #region Constructors

    protected internal QueryCommand(ByteSink sink)
        : base(sink)
    {
    }

    public QueryCommand(Connection connection, Transaction transaction)
        : base(connection, transaction)
    {
    }

    public QueryCommand(Connection connection, Predicate predicate)
        : base(connection, predicate)
    {
    }

    #endregion
}
