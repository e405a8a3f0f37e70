/// <summary>
/// Whether a writer draws directly or records what it draws.
/// </summary>
internal enum WriterMode
{
    Direct,
    Recording,
}
