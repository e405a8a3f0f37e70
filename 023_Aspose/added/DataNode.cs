/// <summary>
/// The values of DataNode that its callers name; the members are those its uses name, listed by name.
/// </summary>
internal enum DataNode
{
    UnknownVariable,
}
