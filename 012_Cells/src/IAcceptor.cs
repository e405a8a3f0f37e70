/// <summary>
/// Contract with one method that returns a bool for a given cmg argument.
/// </summary>
internal interface IAcceptor
{
    bool Accept(cmg cfs);
}
