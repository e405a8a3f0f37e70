/// <summary>
/// Describes an element by kind, name and a start and an end long offset.
/// </summary>
internal interface INodeInfo
{
    ElementDataType Kind();

    string Name();

    long StartOffset();

    long EndOffset();
}
