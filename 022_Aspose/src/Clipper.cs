// ReSharper disable once CheckNamespace
internal sealed class Clipper : ClipperBase
{
}
