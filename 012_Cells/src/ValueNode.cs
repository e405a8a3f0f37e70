/// <summary>
/// Node exposing an ItemCollection12 through Algorithm.
/// </summary>
internal interface ValueNode
{
    ItemCollection12 Algorithm();
}
