/// <summary>
/// Registered entity whose oddly named numeric override returns 61 and whose label comes from the
/// string resources.
/// </summary>
internal sealed class ScaleTypeB : RegisteredEntity
{
    [System.Runtime.CompilerServices.SpecialName]
    internal override double __n0eedc3885a238fdf3f77b451() { return 61d; }

    internal override string GetLabel() { return ResourceStrings2.GetString(-923453032); }
}
