// ReSharper disable once CheckNamespace
internal sealed class DefaultCompressionOptions : CompressionOptions
{
}
