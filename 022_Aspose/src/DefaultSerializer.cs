// ReSharper disable once CheckNamespace
internal sealed class DefaultSerializer : ISerializer
{
}
