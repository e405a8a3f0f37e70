/// <summary>
/// Gives an index offset and rewrites one Cell2 expression into another.
/// </summary>
internal interface IVisitor2
{
    int GetIndexOffset();
    Cell2 RewriteExpression(Cell2 expression);
}
