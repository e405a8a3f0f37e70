#pragma warning disable 1591

/// <summary>
/// Helper class to get certificate chains of items.
/// </summary>
internal sealed class CollectionAccess
{
    /// <summary>Gets the primary chain of the item.</summary>
    public static CertificateChain2 GetPrimaryCollection(ContentItem2 item)
    {
        return item.GetPrimaryChain();
    }

    /// <summary>Gets the secondary chain of the item.</summary>
    public static CertificateChain2 GetSecondaryCollection(ContentItem2 item)
    {
        return item.GetSecondaryChain();
    }

    /// <summary>Gets the chain of the certificate.</summary>
    public static CertificateChain2 GetDocumentCollection(CertificateInfo info)
    {
        return info.GetSubjectName();
    }
}
