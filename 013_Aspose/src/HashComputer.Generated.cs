/// <summary>
/// Returns the digest of data for the chosen algorithm, using Sha1Hasher for SHA-1 and the platform
/// SHA256 class, disposed after use, for SHA-256.
/// </summary>
internal sealed class HashComputer {
    public HashComputer() {
    }
    public static byte[] ComputeDigest(HashAlgorithm algorithm, byte[] data) {
        byte[] digest = null;
        switch (algorithm) {
        case HashAlgorithm.Sha1:
            Sha1Hasher sha1 = new Sha1Hasher();
            digest = sha1.d(data);
            break;
        case HashAlgorithm.Sha256:
            using (System.Security.Cryptography.SHA256 sha256 = System.Security.Cryptography.SHA256.Create()) {
                digest = sha256.ComputeHash(data);
            }
            break;
        // Any other algorithm throws, with the value named in the message.
        default:
            throw new System.NotImplementedException(StringTable.d(2013415192) + algorithm.ToString());
        }
        return digest;
    }
}
