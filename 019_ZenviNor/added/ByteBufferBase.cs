/// <summary>
/// Base of the small records read from a layered image's byte buffers (layouts, sizes, options).
/// </summary>
internal abstract class ByteBufferBase
{
}
