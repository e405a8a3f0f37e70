/// <summary>
/// Runs Winternitz-style hash chains of length WinternitzValue for a one-time key addressed by
/// Address. BuildLeaves derives each chain's start from the secret seed, runs it to the end and
/// compresses the ends into output. ComputeRoot turns a message digest plus checksum into per-chain
/// step counts and returns the concatenated partial chains. RecoverLeaves continues those partial
/// chains from a signature to their ends and compresses them the same way, so a matching signature
/// reproduces the output of BuildLeaves. All three share Chain and UnpackIndices.
/// </summary>
internal sealed class LeafChainCodec
{
    private TreeParameters parameters;
    private uint chainLength;

    internal LeafChainCodec(TreeParameters treeParameters)
    {
        parameters = treeParameters;
        chainLength = parameters.WinternitzValue;
    }

    internal void BuildLeaves(byte[] secretSeed, byte[] publicSeed, Address address, byte[] output)
    {
        Address chainAddress;
        uint chain;
        Address compressAddress = new Address(address);
        byte[][] ends = new byte[parameters.ChainCount][];
        byte[] start = new byte[parameters.HashLength];
        for (chain = 0u; chain < parameters.ChainCount; chain++)
        {
            chainAddress = new Address(address);
            // The address is set to type 5 to derive this chain's start value from the seeds, then
            // switched to type 0 for the chain hashing itself.
            chainAddress.SetType(5);
            chainAddress.SetKeyPairAddress(address.GetKeyPairAddress());
            chainAddress.SetChainAddress(chain);
            chainAddress.SetHashAddress(0u);
            parameters.Hash(publicSeed, secretSeed, chainAddress, start, 0);
            chainAddress.SetType(0);
            chainAddress.SetKeyPairAddress(address.GetKeyPairAddress());
            chainAddress.SetChainAddress(chain);
            chainAddress.SetHashAddress(0u);
            // Taking w - 1 steps moves the chain from position 0 to its last position.
            ends[chain] = this.Chain(start, 0u, chainLength - 1u, publicSeed, chainAddress);
        }
        compressAddress.SetType(1);
        compressAddress.SetKeyPairAddress(address.GetKeyPairAddress());
        parameters.Hash(publicSeed, compressAddress, ArrayComparer.Concatenate(ends), output);
    }

    private byte[] Chain(byte[] input, uint start, uint steps, byte[] publicSeed, Address address)
    {
        // Zero steps returns a copy of the input, and a run past position w - 1 returns null
        // instead of hashing.
        if (steps == 0u)
        {
            return ArrayComparer.CopyOf(input);
        }
        if (start + steps > chainLength - 1u)
        {
            return null;
        }
        byte[] result = input;
        for (uint step = 0u; step < steps; step++)
        {
            // The hash address tracks the position, so continuing a chain from start gives the
            // same values as one run from zero.
            address.SetHashAddress(start + step);
            result = parameters.Hash(publicSeed, address, result);
        }
        return result;
    }

    internal byte[] ComputeRoot(byte[] message, byte[] secretSeed, byte[] publicSeed, Address address)
    {
        Address chainAddress = new Address(address);
        int chain;
        uint checksum;
        uint[] lengths = new uint[parameters.ChainCount];
        UnpackIndices(message, 0, chainLength, lengths, 0, parameters.MessageChainCount);
        checksum = 0u;
        int index;
        for (index = 0; index < parameters.MessageChainCount; index++)
        {
            // Each message digit adds w - 1 - digit to the checksum, so lowering any digit raises
            // the checksum.
            checksum += chainLength - 1u - lengths[index];
        }
        if (parameters.LogW % 8 != 0)
        {
            // Left-aligns the checksum bits in the bytes that are read. With w = 16, LogW = 4 and
            // 3 checksum chains, the checksum uses 12 bits, shifts by 4 and is read from its last
            // 2 bytes, so 480 becomes 0x1E00 and unpacks to the digits 1, 14 and 0.
            checksum <<= 8 - parameters.ChecksumChainCount * parameters.LogW % 8;
        }
        int checksumBytes = (parameters.ChecksumChainCount * parameters.LogW + 7) / 8;
        byte[] checksumData = ByteConverter.ToBytes(checksum);
        UnpackIndices(checksumData, 4 - checksumBytes, chainLength, lengths, parameters.MessageChainCount, parameters.ChecksumChainCount);
        byte[][] parts = new byte[parameters.ChainCount][];
        byte[] start = new byte[parameters.HashLength];
        for (chain = 0; chain < parameters.ChainCount; chain++)
        {
            chainAddress.SetType(5);
            chainAddress.SetKeyPairAddress(address.GetKeyPairAddress());
            chainAddress.SetChainAddress((uint)chain);
            chainAddress.SetHashAddress(0u);
            parameters.Hash(publicSeed, secretSeed, chainAddress, start, 0);
            chainAddress.SetType(0);
            chainAddress.SetKeyPairAddress(address.GetKeyPairAddress());
            chainAddress.SetChainAddress((uint)chain);
            chainAddress.SetHashAddress(0u);
            parts[chain] = this.Chain(start, 0u, lengths[chain], publicSeed, chainAddress);
        }
        return ArrayComparer.Concatenate(parts);
    }

    /// <summary>
    /// Reads LogW bits at a time from the high end of each byte and loads a new byte only when the
    /// current one is used up, so LogW must divide 8; with LogW = 4, byte 0xA7 gives the digits 10
    /// and 7.
    /// </summary>
    internal void UnpackIndices(byte[] data, int offset, uint w, uint[] output, int outputOffset, int count)
    {
        int current = 0;
        int bits = 0;
        for (int i = 0; i < count; i++)
        {
            if (bits == 0)
            {
                current = data[offset++];
                bits += 8;
            }
            bits -= parameters.LogW;
            output[outputOffset++] = (uint)(current >> bits & (w - 1u));
        }
    }

    internal void RecoverLeaves(byte[] signature, byte[] message, byte[] publicSeed, Address address, byte[] output)
    {
        Address compressAddress = new Address(address);
        uint[] lengths = new uint[parameters.ChainCount];
        UnpackIndices(message, 0, chainLength, lengths, 0, parameters.MessageChainCount);
        uint checksum = 0u;
        int index;
        for (index = 0; index < parameters.MessageChainCount; index++)
        {
            checksum += chainLength - 1u - lengths[index];
        }
        checksum <<= 8 - parameters.ChecksumChainCount * parameters.LogW % 8;
        int checksumBytes = (parameters.ChecksumChainCount * parameters.LogW + 7) / 8;
        byte[] checksumData = ByteConverter.ToBytes(checksum);
        UnpackIndices(checksumData, 4 - checksumBytes, chainLength, lengths, parameters.MessageChainCount, parameters.ChecksumChainCount);
        byte[] buffer = new byte[parameters.HashLength];
        byte[][] ends = new byte[parameters.ChainCount][];
        for (int chain = 0; chain < parameters.ChainCount; chain++)
        {
            // The caller's address is used directly here, so its chain and hash fields stay
            // changed after the call.
            address.SetChainAddress((uint)chain);
            int offset = parameters.HashLength * chain;
            System.Array.Copy(signature, offset, buffer, 0, parameters.HashLength);
            // The signature holds chain i at offset HashLength * i at position lengths[i], so w -
            // 1 - lengths[i] more steps reach the chain's end.
            ends[chain] = this.Chain(buffer, lengths[chain], chainLength - 1u - lengths[chain], publicSeed, address);
        }
        compressAddress.SetType(1);
        compressAddress.SetKeyPairAddress(address.GetKeyPairAddress());
        parameters.Hash(publicSeed, compressAddress, ArrayComparer.Concatenate(ends), output);
    }
}
