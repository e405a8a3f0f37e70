// ReSharper disable once CheckNamespace
internal sealed class EmptyLayerBase : HuffmanTableBase
{
}
