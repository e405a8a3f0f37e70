// ReSharper disable once CheckNamespace
internal sealed class PrimaryPixelConverter : PixelConverterBase
{
}
