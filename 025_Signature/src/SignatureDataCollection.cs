using System.Collections.ObjectModel;

/// <summary>
/// Collection of signature records
/// </summary>
internal sealed class SignatureDataCollection : Collection<SignatureRecord>
{
    /// <summary>
    /// Adds no members beyond Collection&lt;SignatureRecord&gt;.
    /// </summary>
    public SignatureDataCollection()
    {
    }
}
