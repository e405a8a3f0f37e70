/// <summary>
/// Where a seek counts from; its callers cast SeekOrigin to it, so the values follow SeekOrigin's.
/// </summary>
internal enum SeekMode
{
    Begin = 0,
    Current = 1,
    End = 2,
}
