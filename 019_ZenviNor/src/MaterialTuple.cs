/*
 * Mutable value type bundling three generic values with a Material; the constructor's location,
 * semantic and properties go to First, Second and Third.
 */
using ZenviNor.FileFormats.GLB;

internal struct MaterialTuple<T0, T1, T2>
{
    internal T0 First;
    internal T1 Second;
    internal T2 Third;
    internal Material Material;

    internal MaterialTuple(T0 location, T1 semantic, T2 properties, Material material)
    {
        this.First = location;
        this.Second = semantic;
        this.Third = properties;
        this.Material = material;
    }
}
