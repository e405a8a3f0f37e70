/*
 * Derives key pairs and encrypts and decrypts fixed-size messages using vectors of polynomials.
 * DeriveKeyPair hashes a seed into a public seed and a noise seed, expands the public seed into a
 * rank-by-rank polynomial matrix, samples secret and error vectors, and packs both keys as bytes.
 * EncryptMessage rebuilds the same matrix, transposed, from the seed inside the public key and
 * writes a compressed ciphertext. DecryptMessage recovers the message from that ciphertext with
 * the secret key. The codec created from the parameters supplies hashing and output squeezing, and
 * matrix coefficients come from uniform rejection sampling.
 */
using System;
internal sealed class KeyMatrixCodec
{
    private readonly KeyParameters parameters;
    private readonly PolynomialCodec codec;

    internal KeyMatrixCodec(KeyParameters keyParameters)
    {
        parameters = keyParameters;
        codec = keyParameters.CreateCodec();
    }

    private int GetMatrixBlockCount()
    {
        // Number of codec blocks squeezed at first: 472 plus one block, divided by the block size
        // and rounded down; with a block size of 100 that is 572 / 100 = 5 blocks, or 500 bytes.
        return (472 + codec.BlockSize) / codec.BlockSize;
    }

    private void GenerateMatrix(PolyVector[] matrix, byte[] seed, bool transposed)
    {
        int rank = parameters.GetRank();
        byte[] buffer = new byte[GetMatrixBlockCount() * codec.BlockSize + 2];
        for (int row = 0; row < rank; row++)
        {
            for (int column = 0; column < rank; column++)
            {
                // transposed swaps the two index bytes absorbed with the seed, so one seed yields
                // a matrix and its transpose; encryption uses the transposed form and key
                // derivation does not.
                if (transposed)
                {
                    codec.AbsorbSeed(seed, (byte)row, (byte)column);
                }
                else
                {
                    codec.AbsorbSeed(seed, (byte)column, (byte)row);
                }

                codec.Squeeze(buffer, 0, GetMatrixBlockCount() * codec.BlockSize);
                int length = GetMatrixBlockCount() * codec.BlockSize;
                int count = SampleUniform(matrix[row].Polynomials[column].Coefficients, 0, 256, buffer, length);
                // If rejection leaves fewer than 256 coefficients, the unused tail bytes (length
                // mod 3, less than one 3-byte group) are moved to the front, and more output is
                // squeezed in after them.
                while (count < 256)
                {
                    int remainder = length % 3;
                    for (int k = 0; k < remainder; k++)
                    {
                        buffer[k] = buffer[length - remainder + k];
                    }

                    codec.Squeeze(buffer, remainder, codec.BlockSize * 2);
                    length = remainder + codec.BlockSize;
                    // Sampling resumes at the count already filled and asks only for the 256 -
                    // count still missing.
                    count += SampleUniform(matrix[row].Polynomials[column].Coefficients, count, 256 - count, buffer, length);
                }
            }
        }
    }

    private int SampleUniform(short[] coefficients, int start, int needed, byte[] buffer, int length)
    {
        int count = 0;
        int position = 0;
        // Each 3 bytes give two 12-bit candidates, and only values below 3329 are kept. Sampling
        // stops when needed values are filled or fewer than 3 bytes remain. For bytes 0x01, 0x23,
        // 0x45 the candidates are 0x301 = 769 and 0x452 = 1106, and both are kept.
        while (count < needed && position + 3 <= length)
        {
            ushort first = (ushort)(((ushort)(buffer[position] & 255) | (ushort)(buffer[position + 1] & 255) << 8) & 4095);
            ushort second = (ushort)(((ushort)(buffer[position + 1] & 255) >> 4 | (ushort)(buffer[position + 2] & 255) << 4) & 4095);
            position += 3;
            if (first < 3329)
            {
                coefficients[start + count++] = (short)first;
            }

            // The second candidate is also checked against needed, so a 3-byte group never writes
            // past the requested count.
            if (count < needed && second < 3329)
            {
                coefficients[start + count++] = (short)second;
            }
        }

        return count;
    }

    internal void DeriveKeyPair(byte[] seed, out byte[] publicKey, out byte[] secretKey)
    {
        int rank = parameters.GetRank();
        byte[] hash = new byte[64];
        byte nonce = 0;
        PolyVector[] matrix = new PolyVector[rank];
        PolyVector errorVector = new PolyVector(parameters);
        PolyVector publicVector = new PolyVector(parameters);
        PolyVector secretVector = new PolyVector(parameters);
        // The rank byte is appended to the seed before it is hashed into 64 bytes. The first 32
        // bytes become the public seed stored in the public key, and the slice from offset 32
        // becomes the noise seed.
        codec.HashG(ByteArrayHelper.Append(seed, (byte)rank), hash);
        byte[] publicSeed = ByteArrayHelper.Slice(hash, 0, 32);
        byte[] noiseSeed = ByteArrayHelper.Slice(hash, 32, 64);
        for (int i = 0; i < rank; i++)
        {
            matrix[i] = new PolyVector(parameters);
        }

        GenerateMatrix(matrix, publicSeed, false);
        for (int i = 0; i < rank; i++)
        {
            // nonce keeps counting across both loops, so every polynomial gets its own nonce: 0 to
            // rank-1 for the secret vector and rank to 2·rank-1 for the error vector.
            secretVector.Polynomials[i].SampleNoiseEta1(noiseSeed, nonce++);
        }

        for (int i = 0; i < rank; i++)
        {
            errorVector.Polynomials[i].SampleNoiseEta1(noiseSeed, nonce++);
        }

        secretVector.Ntt();
        errorVector.Ntt();
        for (int i = 0; i < rank; i++)
        {
            // Each public polynomial is matrix row i times the secret vector in the NTT domain,
            // converted with ToMontgomery before the NTT-domain error vector is added.
            PolyVector.MultiplyAccumulate(publicVector.Polynomials[i], matrix[i], secretVector, parameters);
            publicVector.Polynomials[i].ToMontgomery();
        }

        publicVector.Add(errorVector);
        publicVector.Reduce();
        // The secret key holds only the packed secret vector, which is still in NTT form. The
        // public key holds the packed public vector followed by the 32-byte public seed at offset
        // GetPolyVectorBytes.
        PackSecretKey(out secretKey, secretVector);
        PackPublicKey(out publicKey, publicVector, publicSeed);
    }

    private void PackSecretKey(out byte[] output, PolyVector vector)
    {
        output = new byte[parameters.GetPolyVectorBytes()];
        vector.ToBytes(output);
    }

    private void PackPublicKey(out byte[] output, PolyVector vector, byte[] seed)
    {
        output = new byte[parameters.GetPublicKeyBytes()];
        vector.ToBytes(output);
        Array.Copy(seed, 0, output, parameters.GetPolyVectorBytes(), 32);
    }

    private void UnpackSecretKey(PolyVector vector, byte[] secretKey)
    {
        vector.FromBytes(secretKey);
    }

    private void UnpackPublicKey(PolyVector vector, byte[] seed, byte[] publicKey)
    {
        vector.FromBytes(publicKey);
        Array.Copy(publicKey, parameters.GetPolyVectorBytes(), seed, 0, 32);
    }

    public void EncryptMessage(byte[] output, int offset, byte[] message, byte[] publicKey, byte[] coins)
    {
        int rank = parameters.GetRank();
        byte[] seed = new byte[32];
        byte nonce = 0;
        PolyVector noiseVector = new PolyVector(parameters);
        PolyVector publicVector = new PolyVector(parameters);
        PolyVector errorVector = new PolyVector(parameters);
        PolyVector resultVector = new PolyVector(parameters);
        PolyVector[] matrix = new PolyVector[rank];
        PolyAccumulator resultPoly = new PolyAccumulator(parameters);
        PolyAccumulator messagePoly = new PolyAccumulator(parameters);
        PolyAccumulator errorPoly = new PolyAccumulator(parameters);
        // The seed read back from the public key regenerates the key-derivation matrix, here in
        // transposed form.
        UnpackPublicKey(publicVector, seed, publicKey);
        messagePoly.FromMessage(message);
        for (int i = 0; i < rank; i++)
        {
            matrix[i] = new PolyVector(parameters);
        }

        GenerateMatrix(matrix, seed, true);
        for (int i = 0; i < rank; i++)
        {
            // Nonces drawn from coins run 0 to rank-1 for the noise vector, rank to 2·rank-1 for
            // the error vector, and 2·rank for the single error polynomial.
            noiseVector.Polynomials[i].SampleNoiseEta1(coins, nonce++);
        }

        for (int i = 0; i < rank; i++)
        {
            errorVector.Polynomials[i].SampleNoiseEta2(coins, nonce++);
        }

        errorPoly.SampleNoiseEta2(coins, nonce++);
        noiseVector.Ntt();
        for (int i = 0; i < rank; i++)
        {
            PolyVector.MultiplyAccumulate(resultVector.Polynomials[i], matrix[i], noiseVector, parameters);
        }

        PolyVector.MultiplyAccumulate(resultPoly, publicVector, noiseVector, parameters);
        // Products are taken out of the NTT domain before the errors and the encoded message are
        // added, and reduction comes last.
        resultVector.InverseNtt();
        resultPoly.InverseNtt();
        resultVector.Add(errorVector);
        resultPoly.Add(errorPoly);
        resultPoly.Add(messagePoly);
        resultVector.Reduce();
        resultPoly.Reduce();
        PackCiphertext(output, offset, resultVector, resultPoly);
    }

    private void PackCiphertext(byte[] output, int offset, PolyVector vector, PolyAccumulator poly)
    {
        // Ciphertext layout, relative to offset: the compressed vector first, then the compressed
        // polynomial at GetCompressedVectorBytes.
        vector.CompressTo(output, offset);
        poly.CompressTo(output, offset + parameters.GetCompressedVectorBytes());
    }

    private void UnpackCiphertext(PolyVector vector, PolyAccumulator poly, byte[] input, int offset)
    {
        vector.DecompressFrom(input, offset);
        poly.DecompressFrom(input, offset + parameters.GetCompressedVectorBytes());
    }

    internal void DecryptMessage(byte[] message, byte[] ciphertext, int offset, byte[] secretKey)
    {
        PolyVector cipherVector = new PolyVector(parameters);
        PolyVector secretVector = new PolyVector(parameters);
        PolyAccumulator cipherPoly = new PolyAccumulator(parameters);
        PolyAccumulator resultPoly = new PolyAccumulator(parameters);
        UnpackCiphertext(cipherVector, cipherPoly, ciphertext, offset);
        UnpackSecretKey(secretVector, secretKey);
        // Only the ciphertext vector is transformed, because the secret key was packed after Ntt
        // during key derivation.
        cipherVector.Ntt();
        PolyVector.MultiplyAccumulate(resultPoly, secretVector, cipherVector, parameters);
        resultPoly.InverseNtt();
        // The product is combined with the ciphertext polynomial, reduced, and then decoded into
        // message.
        resultPoly.SubtractFrom(cipherPoly);
        resultPoly.Reduce();
        resultPoly.ToMessage(message);
    }

    /// <summary>
    /// Same layout as PackPublicKey but returned directly; ExtractKeyBlob reverses it and returns
    /// the 32-byte seed.
    /// </summary>
    internal byte[] ComposeKeyBlob(PolyVector vector, byte[] seed)
    {
        byte[] blob = new byte[parameters.GetPublicKeyBytes()];
        vector.ToBytes(blob);
        Array.Copy(seed, 0, blob, parameters.GetPolyVectorBytes(), 32);
        return blob;
    }

    internal byte[] ExtractKeyBlob(PolyVector vector, byte[] blob)
    {
        byte[] seed = new byte[32];
        vector.FromBytes(blob);
        Array.Copy(blob, parameters.GetPolyVectorBytes(), seed, 0, 32);
        return seed;
    }
}
