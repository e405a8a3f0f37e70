/// <summary>
/// Overrides one member to always return zero.
/// </summary>
internal sealed class DefaultValueSource : TypeMatcher
{
    internal override double __n0eedc3885a238fdf3f77b451()
    {
        return 0;
    }
}
