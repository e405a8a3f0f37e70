/// <summary>
/// Base of the small records a scan keeps (counts, depths, numbers).
/// </summary>
internal abstract class NodeBase3
{
}
