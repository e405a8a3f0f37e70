/*
 * Gets a cI value and sets resources from a ColorMap2 array together with source and target cI
 * values.
 */
#nullable enable
#pragma warning disable AVD104, CS0618, CS0628, CS1058, CS1591, CS1701, CS1702, CS8021, CS8980, CS8625

internal interface IResourceMap
{
    cI GetResources();
    void SetResources(ColorMap2[] colors, cI source, cI target);
}
