/*
 * Derives key, header and IV bytes by repeated hashing with one shared BlockCipher from the
 * inherited arrays baoe and baod and the round count baof. GenerateDerivedBytes takes a purpose
 * byte (1 for keys, 2 for headers, 3 for IVs) that fills the first hash input. The public methods
 * take sizes in bits, divide them by 8, and wrap the bytes in parameter objects.
 */
using System;

internal sealed class Pbkdf2Generator : ByteCodec2
{
    private readonly BlockCipher cipher;
    /// <summary>
    /// digestSize is the hash output length; blockSize is the length that inputs are padded to and
    /// added in.
    /// </summary>
    private readonly int digestSize;
    private readonly int blockSize;

    public Pbkdf2Generator(BlockCipher cipher)
    {
        this.cipher = cipher;
        this.digestSize = cipher.Length();
        this.blockSize = cipher.Position();
    }

    /// <summary>
    /// Adds c2 plus one, in place, to the big-endian number of c2's length at c1[c1Off], dropping
    /// the final carry. Example: last bytes 0xFF and 0x00 give 0x00 and carry 1 into the byte
    /// before.
    /// </summary>
    private void AddWithCarry(byte[] c1, int c1Off, byte[] c2)
    {
        int last = c2.Length - 1;
        int carry = (c2[last] & 0xff) + (c1[c1Off + last] & 0xff) + 1;
        c1[c1Off + last] = (byte)carry;
        carry >>= 8;
        for (int c2i = c2.Length - 2; c2i >= 0; c2i--)
        {
            carry += (c2[c2i] & 0xff) + (c1[c1Off + c2i] & 0xff);
            c1[c1Off + c2i] = (byte)carry;
            carry >>= 8;
        }
    }

    private byte[] GenerateDerivedBytes(int count, int length)
    {
        byte[] c0Bytes = new byte[this.blockSize];
        byte[] result = new byte[length];
        for (int u = 0; u != c0Bytes.Length; u++)
        {
            c0Bytes[u] = (byte)count;
        }

        byte[] passwdBytes;
        if (!(this.baoe == null) && this.baoe.Length != 0)
        {
            // The array is repeated to fill whole blocks, so 10 bytes become 64 with a 64-byte
            // block and 70 become 128; a null or empty array adds nothing.
            passwdBytes = new byte[this.blockSize * ((this.baoe.Length + this.blockSize - 1) / this.blockSize)];
            for (var u = 0; u != passwdBytes.Length; u++)
            {
                passwdBytes[u] = this.baoe[u % this.baoe.Length];
            }
        }
        else
        {
            passwdBytes = new byte[0];
        }
        byte[] binSalt;
        if (!(baod == null) && baod.Length != 0)
        {
            binSalt = new byte[this.blockSize * ((this.baod.Length + this.blockSize - 1) / this.blockSize)];
            for (int u = 0; u != binSalt.Length; u++)
            {
                binSalt[u] = this.baod[u % this.baod.Length];
            }
        }
        else
        {
            binSalt = new byte[0];
        }
        byte[] hash = new byte[passwdBytes.Length + binSalt.Length];
        Array.Copy(passwdBytes, 0, hash, 0, passwdBytes.Length);
        Array.Copy(binSalt, 0, hash, passwdBytes.Length, binSalt.Length);
        byte[] tempKey = new byte[this.blockSize];
        int tempIndex;
        // Digest-sized pieces needed, rounded up: 40 bytes from a 20-byte digest need 2.
        int numHashes = (length + this.digestSize - 1) / this.digestSize;
        var finalHash = new byte[this.digestSize];
        for (int hashNum = 1; hashNum <= numHashes; hashNum++)
        {
            this.cipher.WriteBytes(c0Bytes, 0, c0Bytes.Length);
            this.cipher.WriteBytes(hash, 0, hash.Length);
            this.cipher.CopyTo(finalHash, 0);
            // baof counts all hash rounds, so a value of 1 keeps the first hash only.
            for (int u = 1; u != this.baof; u++)
            {
                this.cipher.WriteBytes(finalHash, 0, finalHash.Length);
                this.cipher.CopyTo(finalHash, 0);
            }
            for (tempIndex = 0; tempIndex != tempKey.Length; tempIndex++)
            {
                tempKey[tempIndex] = finalHash[tempIndex % finalHash.Length];
            }
            // Each block of the input is increased by the last hash (repeated to block length)
            // plus one, so the next piece hashes a changed input.
            for (tempIndex = 0; tempIndex != hash.Length / this.blockSize; tempIndex++)
            {
                this.AddWithCarry(hash, tempIndex * this.blockSize, tempKey);
            }

            if (hashNum == numHashes)
            {
                // The last piece copies only the bytes that remain of length.
                Array.Copy(finalHash, 0, result, ((hashNum - 1) * this.digestSize), result.Length - ((hashNum - 1) * this.digestSize));
            }
            else
            {
                Array.Copy(finalHash, 0, result, ((hashNum - 1) * this.digestSize), finalHash.Length);
            }
        }
        return result;
    }

    public override CipherParameters CreateKey(int keySize)
    {
        keySize /= 8;
        return new KeyBytes(this.GenerateDerivedBytes(1, keySize), 0, keySize);
    }

    public override CipherParameters CreateKeyFromString(string password, int keySize)
    {
        keySize /= 8;
        byte[] key = GenerateDerivedBytes(1, keySize);
        return BlockSplitter.balt(password, key, 0, keySize);
    }

    public override CipherParameters CreateKeyPair(int keySize, int headerSize)
    {
        keySize /= 8;
        headerSize /= 8;
        // Key and header use purposes 1 and 2, so their hash inputs differ even at the same size.
        byte[] key = this.GenerateDerivedBytes(1, keySize);
        byte[] header = this.GenerateDerivedBytes(2, headerSize);
        return new CascadeStream(
            new KeyBytes(key, 0, keySize),
            header,
            0,
            headerSize);
    }

    public override CipherParameters CreateKeyPairFromString(string password, int keySize, int headerSize)
    {
        keySize /= 8;
        headerSize /= 8;
        byte[] key = this.GenerateDerivedBytes(1, keySize);
        KeyBytes skey = BlockSplitter.balt(password, key, 0, keySize);
        byte[] header = this.GenerateDerivedBytes(2, headerSize);
        return new CascadeStream(skey, header, 0, headerSize);
    }

    public override CipherParameters CreateIv(int size)
    {
        size /= 8;
        return new KeyBytes(this.GenerateDerivedBytes(3, size), 0, size);
    }
}
