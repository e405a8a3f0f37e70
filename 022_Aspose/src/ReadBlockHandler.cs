/// <summary>
/// Block-read callback given decoder state, a buffer, an offset and a count; it returns a bool.
/// </summary>
internal delegate bool ReadBlockHandler(TiffDecoderState state, byte[] buffer, uint offset, uint count);
