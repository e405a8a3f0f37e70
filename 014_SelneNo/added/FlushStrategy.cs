/// <summary>
/// How much pending data a compression step flushes.
/// </summary>
internal enum FlushStrategy
{
    None,
    Finish
}
