// The digests DigestComputer computes.
internal enum HashAlgorithmKind
{
    Sha1,
    Sha256,
}
