/*
 * Builds key material, seals messages with a salted signature and checks such signatures, working
 * on arrays of n = 2^order entries. The constructor fixes the key lengths and the payload limit
 * from order. EncodeHeader derives three secret arrays and a public array from a random 48-byte
 * seed and encodes them. Seal decodes the three arrays, hashes salt plus message through a
 * KeccakSponge into n values and encodes the resulting signature. Verify decodes the public array
 * and signature, rehashes salt plus message the same way and checks them. Tables3 encodes and
 * decodes, while Transformer2 and Cipher both work over the one Workspace the encoder holds.
 */
using System;

internal sealed class ChannelEncoder
{
    private Tables3 tables;
    private Transformer2 transformer;
    private Workspace workspace;
    private RandomSource3 random;
    private uint order;
    private uint saltLength;
    private int payloadLimit;
    private int publicKeyLength;
    private int privateKeyLength;

    internal ChannelEncoder(RandomSource3 random, uint order, uint saltLength)
    {
        this.order = order;
        tables = new Tables3();
        workspace = new Workspace();
        transformer = new Transformer2(workspace);
        this.random = random;
        this.saltLength = saltLength;
        // n sets every array size; e.g. order 9 gives n = 512, a public key length of 1 + 14*512/8
        // = 897 and, from the branch below, a private key length of 1 + 768 + 512 = 1281.
        int n = 1 << (int)order;
        publicKeyLength = 1 + 14*n/8;
        if (order == 10u)
        {
            privateKeyLength = 2305;
            payloadLimit = 1330;
            return;
        }
        if (order == 9u || order == 8u)
        {
            privateKeyLength = 1 + 6*n*2/8 + n;
            payloadLimit = 690;
            return;
        }
        if (order == 7u || order == 6u)
        {
            privateKeyLength = 1 + 7*n*2/8 + n;
            payloadLimit = 690;
            return;
        }
        // Any order not matched above lands here, with n*2 bytes for the first two parts plus n.
        privateKeyLength = 1 + n*2 + n;
        payloadLimit = 690;
    }

    internal uint SaltLength()
    {
        return saltLength;
    }

    internal uint Order()
    {
        return order;
    }

    internal int PayloadLimit()
    {
        return payloadLimit;
    }

    internal int EncodeHeader(out byte[] publicKey, out byte[] firstPart, out byte[] secondPart, out byte[] thirdPart)
    {
        int offset;
        int written;
        // buffer takes a tag byte followed by the three parts back to back; the check at the end
        // requires them to fill privateKeyLength exactly.
        byte[] buffer = new byte[privateKeyLength];
        publicKey = new byte[publicKeyLength];
        int n = 1 << (int)order;
        KeccakSponge sponge = new KeccakSponge();
        byte[] seed;
        sbyte[] first = new sbyte[n];
        sbyte[] second = new sbyte[n];
        sbyte[] third = new sbyte[n];
        ushort[] publicValues = new ushort[n];
        seed = new byte[48];
        BlockCipher2 generator = new BlockCipher2(tables, transformer);
        random.NextBytes(seed);
        // The seed is absorbed and the sponge padded before generation, so all three secret arrays
        // and the public values derive from these 48 random bytes.
        sponge.Reset();
        sponge.Absorb(seed, 0, seed.Length);
        sponge.Pad();
        generator.ccgn(sponge, first, 0, second, 0, third, 0, null, 0, publicValues, 0, order);
        buffer[0] = (byte)(80u + order);
        offset = 1;
        // Each ddlk call returns the bytes written, with 0 meaning failure; the first two parts
        // use the ddlh width for this order and the third uses ddli, and Seal must decode with the
        // same widths in the same order.
        written = tables.ddlk(buffer, offset, privateKeyLength - offset, first, 0, order, (uint)tables.ddlh[(int)order]);
        if (written == 0)
        {
            throw new InvalidOperationException(StringTable2.Lookup(-2077792368));
        }
        firstPart = ByteArrayHelper.achz(buffer, offset, offset + written);
        offset += written;
        written = tables.ddlk(buffer, offset, privateKeyLength - offset, second, 0, order, (uint)tables.ddlh[(int)order]);
        if (written == 0)
        {
            throw new InvalidOperationException(StringTable2.Lookup(-2077792326));
        }
        secondPart = ByteArrayHelper.achz(buffer, offset, offset + written);
        offset += written;
        written = tables.ddlk(buffer, offset, privateKeyLength - offset, third, 0, order, (uint)tables.ddli[(int)order]);
        if (written == 0)
        {
            throw new InvalidOperationException(StringTable2.Lookup(-2077792340));
        }
        thirdPart = ByteArrayHelper.achz(buffer, offset, offset + written);
        offset += written;
        if (offset != privateKeyLength)
        {
            throw new InvalidOperationException(StringTable2.Lookup(-2077792298));
        }
        // The public key gets order in byte 0, must fill every remaining byte, and is returned
        // without that byte, which is why Verify reads publicKeyLength - 1 bytes.
        publicKey[0] = (byte)order;
        written = tables.ddlk(publicKey, 1, publicKeyLength - 1, publicValues, 0, order);
        if (written != publicKeyLength - 1)
        {
            throw new InvalidOperationException(StringTable2.Lookup(-2077792267));
        }
        publicKey = ByteArrayHelper.achz(publicKey, 1, publicKey.Length);
        return 0;
    }

    internal byte[] Seal(bool compact, byte[] output, byte[] message, int messageOffset, uint messageLength, byte[] privateKey, int privateKeyOffset)
    {
        int offset;
        KeccakSponge sponge;
        int n = 1 << (int)order;
        int read;
        int encodedLength;
        byte[] encoded;
        byte[] salt;
        sbyte[] first = new sbyte[n];
        sbyte[] second = new sbyte[n];
        sbyte[] third = new sbyte[n];
        short[] signature;
        byte[] seed;
        sbyte[] derived = new sbyte[n];
        signature = new short[n];
        ushort[] hashed = new ushort[n];
        seed = new byte[48];
        salt = new byte[saltLength];
        // The encoded signature must fit in payloadLimit minus the salt and two bytes: the output
        // tag byte and the optional compact tag.
        encoded = new byte[payloadLimit - 2 - saltLength];
        sponge = new KeccakSponge();
        Cipher cipher = new Cipher(workspace);
        offset = 0;
        // privateKey must hold the three parts without EncodeHeader's leading tag byte, hence the
        // later check against privateKeyLength - 1.
        read = tables.ddlk(first, 0, order, (uint)tables.ddlh[(int)order], privateKey, privateKeyOffset + offset, privateKeyLength - offset);
        if (read == 0)
        {
            throw new InvalidOperationException(StringTable2.Lookup(-2077792748));
        }
        offset += read;
        read = tables.ddlk(second, 0, order, (uint)tables.ddlh[(int)order], privateKey, privateKeyOffset + offset, privateKeyLength - offset);
        if (read == 0)
        {
            throw new InvalidOperationException(StringTable2.Lookup(-2077792706));
        }
        offset += read;
        read = tables.ddlk(third, 0, order, (uint)tables.ddli[(int)order], privateKey, privateKeyOffset + offset, privateKeyLength - offset);
        if (read == 0)
        {
            throw new InvalidOperationException(StringTable2.Lookup(-2077792736));
        }
        offset += read;
        if (offset != privateKeyLength - 1)
        {
            throw new InvalidOperationException(StringTable2.Lookup(-2077792694));
        }
        // derived is computed from the three decoded arrays using 2n entries of scratch; a zero
        // result aborts signing.
        if (transformer.dxvz(derived, 0, first, 0, second, 0, third, 0, order, new ushort[2*n], 0) == 0)
        {
            throw new InvalidOperationException(StringTable2.Lookup(-2077792654));
        }
        // A fresh salt is drawn on each call and absorbed before the message; Verify must absorb
        // the same salt and then the message, in this order, to reproduce hashed.
        random.NextBytes(salt);
        sponge.Reset();
        sponge.Absorb(salt, 0, salt.Length);
        sponge.Absorb(message, messageOffset, (int)messageLength);
        sponge.Pad();
        workspace.bopu(sponge, hashed, 0, order);
        // A second 48-byte seed, separate from the salt, feeds the signing step, which gets 10n
        // KeyBlock entries of scratch.
        random.NextBytes(seed);
        sponge.Reset();
        sponge.Absorb(seed, 0, seed.Length);
        sponge.Pad();
        cipher.dfeq(signature, 0, sponge, first, 0, second, 0, third, 0, derived, 0, hashed, 0, order, new KeyBlock[10*n], 0);
        if (compact)
        {
            // Compact encoding puts its own tag byte 32 + order first, and encodedLength is raised
            // by one to count it.
            encoded[0] = (byte)(32u + order);
            encodedLength = tables.ddlk(encoded, 1, encoded.Length - 1, signature, 0, order);
            if (encodedLength == 0)
            {
                throw new InvalidOperationException(StringTable2.Lookup(-2077792612));
            }
            encodedLength++;
        }
        else
        {
            encodedLength = tables.ddlk(encoded, 0, encoded.Length, signature, 0, order);
            if (encodedLength == 0)
            {
                throw new InvalidOperationException(StringTable2.Lookup(-2077792612));
            }
        }
        // Output is tag byte 48 + order, then the salt, then the encoded signature; output must
        // hold 1 + saltLength + encodedLength bytes, and the result spans just that prefix.
        output[0] = (byte)(48u + order);
        Array.Copy(salt, 0L, output, 1L, saltLength);
        Array.Copy(encoded, 0L, output, 1L + saltLength, encodedLength);
        return ByteArrayHelper.achz(output, 0, 1 + (int)saltLength + encodedLength);
    }

    /// <summary>
    /// Returns 0 when the signature checks out and -1 on any decode or check failure; salt and
    /// signature arrive separately, i.e. the pieces Seal places after its first byte, and salt
    /// needs at least saltLength bytes.
    /// </summary>
    internal int Verify(bool compact, byte[] signature, byte[] salt, byte[] message, byte[] publicKey, int publicKeyOffset)
    {
        int signatureLength;
        KeccakSponge sponge;
        int n = 1 << (int)order;
        ushort[] publicValues = new ushort[n];
        short[] decoded;
        ushort[] hashed = new ushort[n];
        decoded = new short[n];
        sponge = new KeccakSponge();
        // Decoding must consume exactly publicKeyLength - 1 bytes, so a short key fails here.
        if (tables.ddlk(publicValues, 0, order, publicKey, publicKeyOffset, publicKeyLength - 1) != publicKeyLength - 1)
        {
            return -1;
        }
        transformer.dxwc(publicValues, 0, order);
        signatureLength = signature.Length;
        if (compact)
        {
            // In compact mode the first byte must be 32 + order and the rest must decode with no
            // bytes left over; the non-compact branch demands the same of the whole array.
            if (signatureLength < 1 || signature[0] != (byte)(32u + order))
            {
                return -1;
            }
            if (tables.ddlk(decoded, 0, order, signature, 1, signatureLength - 1) != signatureLength - 1)
            {
                return -1;
            }
        }
        else
        {
            if (signatureLength < 1 || tables.ddlk(decoded, 0, order, signature, 0, signatureLength) != signatureLength)
            {
                return -1;
            }
        }
        sponge.Reset();
        sponge.Absorb(salt, 0, (int)saltLength);
        sponge.Absorb(message, 0, message.Length);
        sponge.Pad();
        workspace.bopu(sponge, hashed, 0, order);
        // The final check combines the rehashed message, the decoded signature and the public
        // values, with n entries of scratch.
        if (!transformer.dxvz(hashed, 0, decoded, 0, publicValues, 0, order, new ushort[n], 0))
        {
            return -1;
        }
        return 0;
    }
}
