/// <summary>
/// Empty sealed subclass of CodecFactoryBase that adds no behaviour of its own.
/// </summary>
internal sealed class DefaultFilterOptions : CodecFactoryBase
{
}
