using System;

internal sealed class DigestHelper
{
    public DigestHelper()
    {
    }

    /// <summary>
    /// Gets hashed data from the source buffer. Method can use different approach and allocate 
    /// destination array.
    /// </summary>
    /// <returns>Returns <see cref="T:System.Byte[]"/>.</returns>
    internal static byte[] ComputeDigest(DigestKind hashMethod, byte[] sourceBuffer)
    {
        switch (hashMethod)
        {
            case DigestKind.MD5:
            {
                Sha1Hasher hasher = new Sha1Hasher();

                return hasher.ComputeHash(sourceBuffer);
            }
            case DigestKind.SHA256:
            {
                using (System.Security.Cryptography.SHA256 sHA = System.Security.Cryptography.SHA256.Create())
                {
                    return sHA.ComputeHash(sourceBuffer);
                }
            }
            default:
            {
                throw new ArgumentException(StringTable.DecodeString(2109601586));
            }
        }
    }
}
