/// <summary>
/// Feeds every written byte to an MD5 digest and a SHA-1 hasher side by side, and writes the MD5
/// result followed directly by the SHA-1 result into one buffer, the paired hash that TLS 1.0 uses.
/// The copy constructor clones both running states, so a hash in progress can be forked.
/// GetPosition gives the combined digest size. GetLength gives the larger of the two lengths. Flush
/// resets both.
/// </summary>
internal sealed class DualCipherSuite : IByteStream {
    private readonly Md5Digest md5;
    private readonly Sha1Hasher sha1;
    internal DualCipherSuite() {
        md5 = new Md5Digest();
        sha1 = new Sha1Hasher();
    }
    internal DualCipherSuite(DualCipherSuite other) {
        md5 = new Md5Digest(other.md5);
        sha1 = new Sha1Hasher(other.sha1);
    }
    public string ReadString() {
        return md5.AlgorithmName() + " and " + sha1.AlgorithmName() + " for TLS 1.0";
    }
    public int GetLength() {
        return System.Math.Max(md5.GetLength(), sha1.GetLength());
    }
    public int GetPosition() {
        return md5.DigestSize() + sha1.GetHashSize();
    }
    public void WriteByte(byte input) {
        md5.WriteByte(input);
        sha1.WriteByte(input);
    }
    public void WriteBytes(byte[] input, int offset, int length) {
        md5.WriteBytes(input, offset, length);
        sha1.WriteBytes(input, offset, length);
    }
    public int ReadBytes(byte[] output, int offset) {
        int md5Length = md5.WriteDigest(output, offset);
        int sha1Length = sha1.WriteHashTo(output, offset + md5Length);
        return md5Length + sha1Length;
    }
    public void Flush() {
        md5.Reset();
        sha1.Reset();
    }
}
