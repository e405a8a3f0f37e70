/// <summary>
/// Normalizes the binding through the resolver, throws ProcessingException7 when that gives null,
/// then converts the result with the document handle.
/// </summary>
internal static class BinaryLoader
{
    internal static byte[] ReadBytes(DocumentHandleBase d, Binding e, IPathResolver x)
    {
        return LookupHelpers.ToDescriptorFromHyy(x.NormalizePath(e) ?? throw new ProcessingException7(StringTable.Get(1246070608)), d);
    }
}
