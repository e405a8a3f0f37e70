/// <summary>
/// Adds no members to EmptyBase, so all of its behaviour comes from there.
/// </summary>
internal sealed class EmptyDecoder : EmptyBase
{
}
