/*
 * Holds a catalog and a descriptor for a holder built from a coded value through Create, exposing
 * each by a getter; IsDescriptorMissing reports when the descriptor is null.
 */
using ZenviNor.Sources;
using ZenviNor.FileFormats.Cad.CadObjects;

internal sealed partial class DescriptorHolder : TypedWrapper
{
    private readonly Catalog catalog;
    private readonly WeightedOwner descriptor;

    internal static DescriptorHolder Create(CodedValue value)
    {
        return new DescriptorHolder(value);
    }

    public bool IsDescriptorMissing()
    {
        return descriptor == null;
    }

    public Catalog GetCatalog()
    {
        return catalog;
    }

    public WeightedOwner GetDescriptor()
    {
        return descriptor;
    }
}
