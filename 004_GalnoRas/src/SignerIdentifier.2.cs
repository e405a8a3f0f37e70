/// <summary>
/// Compares signer identities by certificate thumbprint, signature algorithm and subject name. The
/// hash starts from the thumbprint bytes and XORs in the algorithm and name hashes only when they
/// are not null. Equals needs the same type, equal thumbprint bytes, equal algorithms (two nulls
/// count as equal) and names accepted by NamesMatch.
/// </summary>
internal sealed class SignerIdentifier : CertificateFilter
{
    public override int GetHashCode()
    {
        int hash = ArrayUtilities.ComputeHash(this.GetThumbprint());

        BigNumber algorithm = GetSignatureAlgorithm();
        if (null != algorithm)
        {
            hash ^= algorithm.GetHashCode();
        }

        IssuerName name = GetSubjectName();
        if (null != name)
        {
            hash ^= name.GetHashCode();
        }

        return hash;
    }

    public override bool Equals(object obj)
    {
        if (ReferenceEquals(this,obj))
        {
            return true;
        }

        SignerIdentifier other = obj as SignerIdentifier;
        if (other == null)
        {
            return false;
        }

        return ArrayUtilities.ByteArraysEqual(this.GetThumbprint(), other.GetThumbprint())
            && object.Equals(GetSignatureAlgorithm(), other.GetSignatureAlgorithm())
            && NamesMatch(GetSubjectName(), other.GetSubjectName());
    }
}
