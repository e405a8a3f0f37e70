// ReSharper disable once CheckNamespace
internal sealed class AuxiliaryState
{
}
