using System;
using System.Security.Cryptography;

internal sealed class HashHelper {
    
    /// <summary>
    /// SHA-1 goes through Sha1Hasher and SHA-256 through the framework, disposed after use. Any
    /// other kind throws NotImplementedException with its name appended.
    /// </summary>
    public static byte[] ComputeHash(HashKind kind, byte[] data) {
        unchecked {
            byte[] c = null;
            switch (kind) {
                case HashKind.Sha1:
                    Sha1Hasher d = new Sha1Hasher();
                    c = d.ComputeHash(data);
                    break;
                case HashKind.Sha256:
                    using (var sha256 = SHA256.Create()) {
                        c = sha256.ComputeHash(data);
                    }
                    break;
                default:
                    throw new NotImplementedException((StringDecoder.DecodeString(312927607)
                                    + kind.ToString()));
            }
            return c;
        }
    }
}
