/// <summary>
/// Builds a padded block-cipher transform from an AES codec kind and a digest kind. CreateTransform
/// turns the kind into a key size in bytes (16, 24 or 32). A helper then pairs two new CBC ciphers
/// with two new digests inside a PaddedBlockCipher. Aes128 and Aes256 use the AesEngine2 cipher,
/// and Aes192 uses the WidePixelSource one. An unknown codec kind or digest kind throws
/// ErrorWrapper with UnsupportedAlgorithm.
/// </summary>
internal sealed class AesCodecFactory : CodecFactoryBase {
    public IByteTransform CreateTransform(IContextHolder context, CodecKind kind, BoxKind digestKind) {
        switch (kind) {
        default:
            break;
        case CodecKind.Aes192:
            return CreateSecondaryTransform(context, 24, digestKind);
        case CodecKind.Aes128:
            return CreatePrimaryTransform(context, 16, digestKind);
        case CodecKind.Aes256:
            return CreatePrimaryTransform(context, 32, digestKind);
        }
        throw new ErrorWrapper(ErrorCode.UnsupportedAlgorithm);
    }
    /// <summary>
    /// Each call creates its own cipher and digest objects, so no two transforms share one of them.
    /// </summary>
    protected IByteTransform CreatePrimaryTransform(IContextHolder context, int keySize, BoxKind digestKind) {
        return new PaddedBlockCipher(context, CreatePrimaryCipher(), CreatePrimaryCipher(), CreateDigest(digestKind), CreateDigest(digestKind), keySize);
    }
    protected IByteTransform CreateSecondaryTransform(IContextHolder context, int keySize, BoxKind digestKind) {
        return new PaddedBlockCipher(context, CreateSecondaryCipher(), CreateSecondaryCipher(), CreateDigest(digestKind), CreateDigest(digestKind), keySize);
    }
    protected ICipher CreatePrimaryCipher() {
        return new CbcBlockMode(new AesEngine2());
    }
    protected ICipher CreateSecondaryCipher() {
        return new CbcBlockMode(new WidePixelSource());
    }
    /// <summary>
    /// Only Md5, Sha1, Sha256 and Sha384 are mapped; any other value falls through to the throw.
    /// </summary>
    protected IByteStream CreateDigest(BoxKind digestKind) {
        switch (digestKind) {
        default:
            break;
        case BoxKind.Md5:
            return new Md5Digest();
        case BoxKind.Sha1:
            return new Sha1Hasher();
        case BoxKind.Sha256:
            return new Sha256Digest();
        case BoxKind.Sha384:
            return new Sha384Digest();
        }
        throw new ErrorWrapper(ErrorCode.UnsupportedAlgorithm);
    }
}
