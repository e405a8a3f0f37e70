/// <summary>
/// Maps an Expression3 to another Expression3.
/// </summary>
internal interface IResolver2
{
    Expression3 Resolve(Expression3 expression);
}
