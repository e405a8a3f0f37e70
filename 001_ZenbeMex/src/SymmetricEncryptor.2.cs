/// <summary>
/// Holds two byte pairs taken from one key descriptor. FromBytes splits the descriptor into four
/// equal consecutive chunks, and ToBytes concatenates the same four fields back in the same order,
/// so the two round-trip. ProcessData takes its parameters from the descriptor's TreeParameters. It
/// builds a node table and a root value with MinervaTree2 helpers and then fills one output buffer:
/// first the verifier hash, then every node, then what MerkleTree.Emit adds.
/// </summary>
internal sealed class SymmetricEncryptor : KeyPairBase
{
    private readonly BytePair2 ivOrCounter;
    private readonly BytePair tweak;

    internal SymmetricEncryptor(CipherSource protectionDescriptor, BytePair2 ivOrCounter, BytePair tweak) : base(true, protectionDescriptor) {
        this.ivOrCounter = ivOrCounter;
        this.tweak = tweak;
    }
    
    public static SymmetricEncryptor FromBytes(CipherSource protectionDescriptor, byte[] keyDescriptor) {
        if ((protectionDescriptor == null))
            throw new System.ArgumentNullException(StringTable2.Lookup(-2077780959));

        if ((keyDescriptor == null))
            throw new System.ArgumentNullException(StringTable2.Lookup(-2077780898));

        // The descriptor length must equal the value from egfz(). The chunk size used below comes
        // from eggb() instead.
        if ((keyDescriptor.Length != protectionDescriptor.eyuf().egfz()))
            throw new System.ArgumentException(StringTable2.Lookup(-2077779549), StringTable2.Lookup(-2077780917));

        var keySize = protectionDescriptor.eyuf().eggb();
        // The chunks start at 0, k, 2k and 3k. With k = 32, the slices are 0-32 and 32-64 for this
        // pair, and 64-96 and 96-128 for the tweak.
        var ivCounter = new BytePair2(ByteArrayHelper.achz(keyDescriptor, 0, keySize), ByteArrayHelper.achz(keyDescriptor, keySize, 2 * keySize));
        var tweak = new BytePair(ByteArrayHelper.achz(keyDescriptor, 2 * keySize, 3 * keySize), ByteArrayHelper.achz(keyDescriptor, 3 * keySize, 4 * keySize));
        var result = new SymmetricEncryptor(protectionDescriptor, ivCounter, tweak);

        return result;
    }

    public byte[] ToBytes() {
        // The field order matches the slicing order in FromBytes.
        return ByteArrayHelper.achx(new byte[][] { ivOrCounter.primary, ivOrCounter.enhr, tweak.bonj, tweak.bonk });
    }
    public SymmetricDecryptor CreateCipher() {
        return new SymmetricDecryptor(bhfe(), tweak);
    }

    public byte[] GetPublicKeyBytes() {
        return ByteArrayHelper.acic(tweak.bonj, tweak.bonk);
    }

    internal BytePair GetPrivatePart() {
        return tweak;
    }
    internal BytePair2 GetPublicPart() {
        return ivOrCounter;
    }

    internal byte[] ProcessData(byte[] encryptedVerifierHash, byte[] fileId, int offset, int length) {
        TreeParameters algorithm = bhfe().eyuf().eggc();
        if ((encryptedVerifierHash == null))
            encryptedVerifierHash = ByteArrayHelper.achz(GetPrivatePart().bonj, 0, algorithm.cbya);
        else if ((encryptedVerifierHash.Length != algorithm.cbya))
            throw new System.ArgumentOutOfRangeException(StringTable2.Lookup(-2077780928));

        // This call on the tweak's first half comes before the other cbyn calls that use the same
        // algorithm object.
        algorithm.cbyn(GetPrivatePart().bonj);
        var hashAlgorithm = new MerkleTree2(algorithm);
        var verifierHash = algorithm.cbyn(GetPublicPart().enhr, encryptedVerifierHash, fileId, offset, length);
        var encryptor = algorithm.cbyn(verifierHash, GetPrivatePart().bonj, GetPrivatePart().bonk, fileId, offset, length);
        var encryptedHash = encryptor.abtg;
        var octets = encryptor.abte;
        var unitNum = encryptor.abtf;

        // Two AddressBuilder objects with the same settings are created, one for each of the two
        // tree calls below.
        var ivContext = new AddressBuilder();
        ivContext.dzti(3);
        ivContext.dzth(octets);
        ivContext.dztm(unitNum);
        var xVect = hashAlgorithm.BuildNodeTable(encryptedHash, GetPublicPart().primary, GetPrivatePart().bonj, ivContext, false);

        var xValue = new AddressBuilder();
        xValue.dzti(3);
        xValue.dzth(octets);
        xValue.dztm(unitNum);
        var yValue = hashAlgorithm.ComputeRootFromNodes(xVect, encryptedHash, GetPrivatePart().bonj, xValue, false);

        var crypt = new MerkleTree(algorithm, GetPublicPart().primary, GetPrivatePart().bonj);
        // The output size is fixed by cbym. position carries the write offset through every writer
        // by ref.
        var decryptData = new byte[algorithm.cbym];

        int position = 0;
        System.Array.Copy(verifierHash, 0, decryptData, 0, verifierHash.Length);
        position = position + verifierHash.Length;

        foreach (var y1 in xVect)
            y1.WriteTo(decryptData, ref position);

        crypt.Emit(yValue, octets, unitNum, decryptData, ref position);

        return decryptData;
    }
}
