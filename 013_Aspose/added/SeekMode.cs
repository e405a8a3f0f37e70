/// <summary>
/// Where a seek in a <see cref="DataSource"/> counts its offset from.
/// </summary>
internal enum SeekMode
{
    Begin,
    Current,
}
