// ReSharper disable once CheckNamespace
internal sealed class IdTable : IdTableBase
{
}
