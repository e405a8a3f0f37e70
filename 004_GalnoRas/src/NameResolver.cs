/// <summary>
/// Delegate that yields a ChunkEncoder from two strings.
/// </summary>
internal delegate ChunkEncoder NameResolver(string p0, string p1);
