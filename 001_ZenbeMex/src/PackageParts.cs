/*
 * Captures three values from an IParagraphWalker when it is built and exposes them through
 * getters.
 */
#region Usings

using ZenbeMex.Layout;
using ZenbeMex.Tables;

#endregion Usings

/// <remarks>
/// This class implements some simple DTO-like behavior.
/// </remarks>
/// <threadsafety instance="true" />
internal sealed class PackageParts
{
    private HeaderBlock rootPart;
    private CertificateChain zipEntry;
    private ResourcePair relationships;

    public PackageParts(IParagraphWalker walker)
    {
        // GetPrevious is called three times, once per field, in this order. The three results are
        // taken from successive calls: the first is cast to HeaderBlock, the second's Archive is
        // wrapped, and the third is cast to IParagraphWalker. A failed cast throws
        // InvalidCastException.
        rootPart = (HeaderBlock)walker.GetPrevious();
        zipEntry = CertificateChain.Wrap(walker.GetPrevious().Archive());
        relationships = new ResourcePair((IParagraphWalker)walker.GetPrevious());
    }

    public HeaderBlock GetRootPart()
    {
        return rootPart;
    }

    public CertificateChain GetZipEntry()
    {
        return zipEntry;
    }

    public ResourcePair GetRelationships()
    {
        return relationships;
    }
}
