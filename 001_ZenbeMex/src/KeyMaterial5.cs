/// <summary>
/// Splits one flat byte array into a seed, numTrees RoundKeyPart entries and numSTrees BlockPart
/// entries. Each piece is read in order at a running offset, and the array must be used up exactly.
/// </summary>
internal sealed class KeyMaterial5
{
    private byte[] skSeed;
    private RoundKeyPart[] hts;
    private BlockPart[] sts;

    public KeyMaterial5(int hashSize, int numTrees, int streeHashSize, uint numSTrees, uint numBits, int blockLength, byte[] prfAndKeyGenCommonBits)
    {
        this.skSeed = new byte[hashSize];
        global::System.Array.Copy(prfAndKeyGenCommonBits, 0, this.skSeed, 0, hashSize);
        // Layout: the seed; then, for each tree, a seed plus streeHashSize hashes; then, for each
        // layer, blockLength*hashSize bytes plus numBits hashes. Every hash is hashSize bytes.
        int offset = hashSize;
        this.hts = new RoundKeyPart[numTrees];
        for (int i = 0; i < numTrees; ++i)
        {
            // This local shadows the field; the field keeps the first hashSize bytes.
            byte[] skSeed = new byte[hashSize];
            global::System.Array.Copy(prfAndKeyGenCommonBits, offset, skSeed, 0, hashSize);
            offset += hashSize;
            byte[][] autn = new byte[streeHashSize][];
            for (int j = 0; j < streeHashSize; ++j)
            {
                autn[j] = new byte[hashSize];
                global::System.Array.Copy(prfAndKeyGenCommonBits, offset, autn[j], 0, hashSize);
                offset += hashSize;
            }
            this.hts[i] = new RoundKeyPart(skSeed, autn);
        }
        this.sts = new BlockPart[(int)numSTrees];
        for (int i = 0; i < numSTrees; ++i)
        {
            byte[] autAtNode0 = new byte[blockLength * hashSize];
            global::System.Array.Copy(prfAndKeyGenCommonBits, offset, autAtNode0, 0, autAtNode0.Length);
            offset += autAtNode0.Length;
            byte[][] aut = new byte[(int)numBits][];
            for (int j = 0; j < numBits; ++j)
            {
                aut[j] = new byte[hashSize];
                global::System.Array.Copy(prfAndKeyGenCommonBits, offset, aut[j], 0, hashSize);
                offset += hashSize;
            }
            this.sts[i] = new BlockPart(autAtNode0, aut);
        }

        // Example: hashSize 32, one tree with 2 hashes, and one layer with blockLength 2 and 3
        // bits needs 32 + 96 + 160 = 288 bytes. Extra bytes fail here, while a short array makes
        // Array.Copy throw earlier.
        if (offset != prfAndKeyGenCommonBits.Length)
            throw new global::System.ArgumentException(StringTable.cgza(1246111612));
    }

    public byte[] GetSeed() => this.skSeed;

    public RoundKeyPart[] GetChains() => this.hts;

    public BlockPart[] GetLayers() => this.sts;
}
