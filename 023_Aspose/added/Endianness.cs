/// <summary>
/// The Endianness values its holders keep and hand on; no use names a member, so it names none.
/// </summary>
internal enum Endianness
{
}
