/// <summary>
/// Begin, Commit and Rollback operations for a transaction.
/// </summary>
internal interface ITransaction
{
    void Begin();

    void Commit();

    void Rollback();
}
