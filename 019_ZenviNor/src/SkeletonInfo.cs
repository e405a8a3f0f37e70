/*
 * A registered entity whose overrides return the fixed value 3.0 and a label from the resource
 * table.
 */
using System.Runtime.CompilerServices;

internal sealed class SkeletonInfo : RegisteredEntity
{
    [SpecialName]
    internal override double __n0eedc3885a238fdf3f77b451()
    {
        return 3.0;
    }

    internal override string GetLabel()
    {
        return ResourceStrings2.GetString(-923310864);
    }
}
