/// <summary>
/// Exposes the equals-sign character as a shared constant.
/// </summary>
internal static class SymbolConstants
{
    internal static readonly char EqualsSign = '=';
}
