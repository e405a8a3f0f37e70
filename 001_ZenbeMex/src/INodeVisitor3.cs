/// <summary>
/// Single visit method that receives a ColorValue2 value.
/// </summary>
internal interface INodeVisitor3
{
    void Visit(ColorValue2 color);
}
