/*
 * Maps a HashAlgorithm value to a digest of the given bytes. Sha256 uses a platform SHA256
 * instance that is created and disposed on each call, and Sha1 goes through ByteSinkBase. Any
 * other value throws NotImplementedException, whose message is a resource string followed by the
 * value.
 */
using System;

internal sealed class HashComputer
{
    public HashComputer()
    {
    }

    public static byte[] Hash(HashAlgorithm algorithm, byte[] data)
    {
        byte[] result = null;
        switch (algorithm)
        {
            case HashAlgorithm.Sha1:
                {
                    ByteSinkBase sha1 = new ByteSinkBase();
                    result = sha1.d(data);
                    break;
                }
            case HashAlgorithm.Sha256:
                {
                    using (System.Security.Cryptography.SHA256 sHA = System.Security.Cryptography.SHA256.Create())
                    {
                       result = sHA.ComputeHash(data);
                    }
                    break;
                }
            default:
                throw new NotImplementedException(ResourceStrings.GetString(-1405858883) + algorithm);
        }
        return result;
    }
}
