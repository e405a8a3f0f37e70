/// <summary>
/// Builds an IByteTransform from a context holder, a codec kind and a box kind.
/// </summary>
internal interface CodecFactoryBase
{
	IByteTransform CreateTransform(IContextHolder format, CodecKind option, BoxKind flag);
}
