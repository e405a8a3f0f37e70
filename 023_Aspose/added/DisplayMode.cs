/// <summary>
/// The DisplayMode values its holders keep and hand on; no use names a member, so it names none.
/// </summary>
internal enum DisplayMode
{
}
