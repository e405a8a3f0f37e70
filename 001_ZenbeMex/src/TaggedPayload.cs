/// <summary>
/// Holds a two-part key for a hash-tree signature check. Load splits the encoded bytes at aohr()
/// into KeyMaterial, and ToBytes joins the two parts back together. Verify hashes the message to
/// get a digest and a tree and leaf index, rebuilds a root hash from the signature's chains, and
/// passes that root with the signature's layers and both key parts to Verifier for the final
/// result.
/// </summary>
internal sealed class TaggedPayload : SecureBlockBase {
    private readonly KeyMaterial keyMaterial;

    internal TaggedPayload(AlgorithmSpec spec, KeyMaterial material) : base(false, spec) {
        keyMaterial = material;
    }

    public static TaggedPayload Load(AlgorithmSpec spec, byte[] data) {
        if (spec == null) throw new System.ArgumentNullException("keyEvidence");
        if (data == null) throw new System.ArgumentNullException("seed");
        // The length must equal the spec's encoded size exactly; the data is then cut at offset
        // half into avmz and avna.
        if (data.Length != spec.dnwb().aohq()) throw new System.ArgumentException("Hash value length is not correct.", "seed");
        int half = spec.dnwb().aohr();
        KeyMaterial material = new KeyMaterial(ByteUtil.bxfw(data, 0, half), ByteUtil.bxfw(data, half, 2 * half));
        return new TaggedPayload(spec, material);
    }

    public byte[] ToBytes() {
        return ByteUtil.bxfz(keyMaterial.avmz, keyMaterial.avna);
    }

    internal KeyMaterial GetKeyMaterial() {
        return keyMaterial;
    }

    internal bool Verify(byte[] message, int offset, int length, byte[] signature) {
        CryptoContext context = emms().dnwb().aohs();
        // A signature of the wrong length returns false before any hashing is done.
        if (context.bjrw != signature.Length) return false;
        // The context is primed with the first key part before the signature is split and the
        // message hashed.
        context.bjrx(GetKeyMaterial().avmz);
        HashAddress address = new HashAddress();
        // The context's size values split the signature into a seed, chains and layers.
        KeyMaterial5 parts = new KeyMaterial5(context.bjrk, context.bjrs, context.bjrr, context.bjrq, context.bjru, context.bjrn, signature);
        byte[] seed = parts.GetSeed();
        RoundKeyPart[] chains = parts.GetChains();
        BlockPart[] layers = parts.GetLayers();
        // Hashing the message with the seed and both key parts yields the digest and the tree and
        // leaf indices that select the hash path.
        DecryptResult result = context.bjrx(seed, GetKeyMaterial().avmz, GetKeyMaterial().avna, message, offset, length);
        byte[] digest = result.brja;
        ulong treeIndex = result.briy;
        uint leafIndex = result.briz;
        // Address type 3 with the tree and leaf index is set before the root is computed from the
        // chains and digest.
        address.aehm(3u);
        address.aehl(0u);
        address.aehl(treeIndex);
        address.aehq(leafIndex);
        byte[] root = new HashTreeBuilder(context).ComputeRootHash(chains, digest, GetKeyMaterial().avmz, address, false);
        address.aehm(2u);
        address.aehl(0u);
        address.aehl(treeIndex);
        address.aehq(leafIndex);
        Verifier verifier = new Verifier(context, null, GetKeyMaterial().avmz);
        // The verifier's answer for the rebuilt root, the layers, the indices and both key parts
        // is the method's result.
        return verifier.bsrh(root, layers, GetKeyMaterial().avmz, treeIndex, leafIndex, GetKeyMaterial().avna);
    }
}
