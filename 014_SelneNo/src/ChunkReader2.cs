/// <summary>
/// Delegate handed image metadata and a byte buffer with an unsigned offset and count. It returns a
/// bool, so each chunk read can report an outcome to whoever invokes it.
/// </summary>
internal delegate bool ChunkReader2(ImageMetadata2 metadata, byte[] buffer, uint offset, uint count);
