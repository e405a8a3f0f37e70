/// <summary>
/// Kinds of node in a parsed tree.
/// </summary>
internal enum NodeKind2
{
    Attribute,
    Element,
    Kind1,
    Kind10,
    Kind11,
    Kind12,
    Kind2,
    Kind3,
    Kind4,
    Kind5,
    Kind6,
    Kind7,
    Kind8,
    Kind9,
    Scope,
    bollw
}
