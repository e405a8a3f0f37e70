/*
 * Implements a Reed-Solomon code over GF(256) with 255-symbol blocks. Each block holds dataLength
 * data symbols followed by 255 - dataLength parity symbols, and up to errorCount symbols per block
 * can be corrected. The subclass's InitializeParameters sets dataLength, errorCount and
 * generatorCoefficients. Encode and Decode each call it, then AllocateTables, then build the field
 * tables and the generator polynomial, in that order because each step sizes or reads what the
 * previous one made. Encode splits input into blocks, computes parity and lays the blocks out with
 * Combine. Decode undoes the layout in LoadBlock, corrects each block in DecodeBlock and returns
 * the data symbols. Calls on one instance share all these fields.
 */
using System.IO;
using System.Collections.Generic;

internal abstract class ReedSolomonCodec
{
    protected abstract void InitializeParameters();
    /// <summary>
    /// When true, symbols are stored column by column across blocks (see Combine and LoadBlock).
    /// When false, all data blocks come first, then all parity blocks.
    /// </summary>
    protected bool interleaved = true;
    protected int errorCount;
    protected int dataLength;
    /// <summary>
    /// Bits of the field's primitive polynomial for x^0 through x^7, with x^8 implied; only
    /// GenerateGaloisField reads them.
    /// </summary>
    protected int[] generatorCoefficients;
    /// <summary>
    /// expTable[i] is alpha^i and logTable is its inverse, with -1 standing for zero. received and
    /// the polynomials switch between plain values and logs at the points noted in each method.
    /// </summary>
    private int[] expTable, logTable, generator, received, data, parity;
    private int blockCount;
    private byte[] buffer;
    /// <summary>
    /// LoadBlock uses this as the data size in the non-interleaved layout when the buffer is
    /// shorter than the padded full size.
    /// </summary>
    protected int totalDataLength;

    public ReedSolomonCodec()
    {
    }

    protected void AllocateTables()
    {
        expTable = new int[256];
        logTable = new int[256];
        // generator has one slot per coefficient of a degree 255 - dataLength polynomial, and
        // parity has one slot per parity symbol; dataLength 223 gives 33 and 32.
        generator = new int[255 - dataLength + 1];
        received = new int[255];
        data = new int[dataLength];
        parity = new int[GetFieldSize() - dataLength];
    }

    public static int GetFieldSize()
    {
        return 255;
    }

    public int GetErrorCount()
    {
        return errorCount;
    }

    public int GetDataLength()
    {
        return dataLength;
    }

    public int GetBlockCount()
    {
        return blockCount;
    }

    public byte[] Decode(byte[] source, int count)
    {
        // The buffer and block count are kept in fields because LoadBlock reads them.
        buffer = source;
        blockCount = count;
        InitializeParameters();
        AllocateTables();
        MemoryStream output = new MemoryStream();
        GenerateGaloisField();
        GenerateGeneratorPolynomial();
        for (int block = 0; block < count; block++) {
            Clear(received);
            Clear(data);
            Clear(parity);
            LoadBlock(block);
            // Symbols are turned into logs before decoding, and a zero byte becomes -1;
            // DecodeBlock turns them back into plain values.
            for (int i = 0; i < GetFieldSize(); i++) {
                received[i] = logTable[received[i]];
            }

            DecodeBlock();
            // Only the first dataLength corrected symbols are written, so the output is count *
            // dataLength bytes, including any zero filler of a short last block.
            for (int j = 0; j < dataLength; j++) {
                output.WriteByte((byte) received[j]);
            }
        }

        return output.ToArray();
    }

    public byte[] Encode(byte[] input)
    {
        InitializeParameters();
        AllocateTables();
        GenerateGaloisField();
        GenerateGeneratorPolynomial();
        int offset, fill, dataIndex, parityIndex;
        var dataBlocks = new List<byte[]>();
        var parityBlocks = new List<byte[]>();
        offset = 0;
        blockCount = 0;
        // Empty input makes no blocks, and Combine then returns an empty array.
        while (offset < input.Length) {
            Clear(received);
            Clear(data);
            Clear(parity);
            blockCount++;
            fill = 0;
            // A short last block keeps zeros in its unused slots because data was cleared. For
            // example, 300 bytes with dataLength 223 give two blocks, the second holding 77 bytes
            // and 146 zeros.
            for (fill = 0; fill < dataLength && offset < input.Length; fill++, offset++) {
                data[fill] = input[offset];
            }

            ComputeParity();
            var dataBlock = new byte[dataLength];
            for (dataIndex = 0; dataIndex < dataLength; dataIndex++) {
                dataBlock[dataIndex] = (byte) data[dataIndex];
            }

            byte[] parityBlock = new byte[GetFieldSize() - dataLength];
            for (parityIndex = 0; parityIndex < GetFieldSize() - dataLength; parityIndex++) {
                parityBlock[parityIndex] = (byte) parity[parityIndex];
            }

            dataBlocks.Add(dataBlock);
            parityBlocks.Add(parityBlock);
        }

        return Combine(dataBlocks, parityBlocks);
    }

    private void GenerateGaloisField()
    {
        int mask = 1;
        // expTable[8] collects the low terms of the primitive polynomial, which is alpha^8 written
        // in lower powers. Coefficients 1,0,1,1,1,0,0,0 give 1^4^8^16 = 29.
        expTable[8] = 0;
        for (int i = 0; i < 8; i++) {
            expTable[i] = mask;
            logTable[expTable[i]] = i;
            if (generatorCoefficients[i] != 0) {
                expTable[8] ^= mask;
            }

            mask <<= 1;
        }

        logTable[expTable[8]] = 8;
        // mask is 256 after the loop; shifting it back gives 128, the top bit of a byte.
        mask >>= 1;
        for (int i = 9; i < 255; i++) {
            // If the previous power has bit 7 set, a plain shift would reach x^8. That bit is
            // dropped and alpha^8 is XORed in. Otherwise the value just doubles, so 58 becomes
            // 116.
            if (expTable[i - 1] >= mask) {
                expTable[i] = expTable[8] ^ ((expTable[i - 1] ^ mask) << 1);
            } else {
                expTable[i] = expTable[i - 1] << 1;
            }

            logTable[expTable[i]] = i;
        }

        // Zero has no logarithm, so -1 marks it in every log-form array below.
        logTable[0] = -1;
    }

    private void GenerateGeneratorPolynomial()
    {
        // Starts from x + alpha and multiplies by (x + alpha^i) for each i up to 255 - dataLength,
        // so the roots are alpha^1 through alpha^(255 - dataLength).
        generator[0] = 2;
        generator[1] = 1;
        for (int i = 2; i <= 255 - dataLength; i++) {
            generator[i] = 1;
            for (int j = i - 1; j > 0; j--) {
                if (generator[j] != 0) {
                    // New coefficient j is old coefficient j-1 plus old coefficient j times
                    // alpha^i. Multiplication adds exponents mod 255, and a zero coefficient is
                    // skipped because it has no log.
                    generator[j] = generator[j - 1] ^ expTable[(logTable[generator[j]] + i) % 255];
                } else {
                    generator[j] = generator[j - 1];
                }
            }

            generator[0] = expTable[(logTable[generator[0]] + i) % 255];
        }

        // The coefficients are stored as logs so ComputeParity can multiply by adding exponents;
        // -1 marks a zero coefficient.
        for (int i = 0; i <= 255 - dataLength; i++) {
            generator[i] = logTable[generator[i]];
        }
    }

    private void ComputeParity()
    {
        // parity is zeroed, then data is fed through a shift register from data[dataLength-1] down
        // to data[0]. parity ends up holding plain byte values.
        for (int i = 0; i < 255 - dataLength; parity[i] = 0, i++)
            ;
        for (int i = dataLength - 1; i >= 0; i--) {
            // Feedback is the incoming symbol plus the top register, as a log. A result of -1
            // means it is zero, and the registers only shift.
            int feedback = logTable[data[i] ^ parity[255 - dataLength - 1]];
            if (feedback != -1) {
                for (int j = 255 - dataLength - 1; j > 0; j--) {
                    if (generator[j] != -1) {
                        parity[j] = parity[j - 1] ^ expTable[(generator[j] + feedback) % 255];
                    } else {
                        parity[j] = parity[j - 1];
                    }
                }

                parity[0] = expTable[(generator[0] + feedback) % 255];
            } else {
                for (int j = 255 - dataLength - 1; j > 0; j--) {
                    parity[j] = parity[j - 1];
                }

                parity[0] = 0;
            }
        }
    }

    private void DecodeBlock()
    {
        int i, step, j;
        // elp rows hold successive error locator polynomials. discrepancy (in logs), degrees and
        // stepDegree are indexed by step.
        int[,] elp = new int[255 - dataLength + 2, 255 - dataLength];
        int temp;
        int[] degrees, syndromes, evaluator;
        degrees = new int[255 - dataLength + 2];
        var discrepancy = new int[255 - dataLength + 2];
        var stepDegree = new int[255 - dataLength + 2];
        syndromes = new int[255 - dataLength + 1];
        int rootCount = 0;
        int[] locations, roots;
        int hasError = 0;
        roots = new int[errorCount];
        locations = new int[errorCount];
        evaluator = new int[errorCount + 1];
        var errors = new int[255];
        var registers = new int[errorCount + 1];
        // Syndrome i is the received polynomial evaluated at alpha^i, summing alpha^(log r_j +
        // i*j) over non-zero symbols. If all syndromes are zero the block is already a codeword.
        for (i = 1; i <= 255 - dataLength; i++) {
            syndromes[i] = 0;
            for (j = 0; j < 255; j++) {
                if (received[j] != -1) {
                    syndromes[i] ^= expTable[(received[j] + i * j) % 255];
                }
            }

            if (syndromes[i] != 0) {
                hasError = 1;
            }

            syndromes[i] = logTable[syndromes[i]];
        }

        if (hasError != 0) {
            discrepancy[0] = 0;
            discrepancy[1] = syndromes[1];
            elp[0, 0] = 0;
            elp[1, 0] = 1;
            for (i = 1; i < 255 - dataLength; i++) {
                elp[0, i] = -1;
                elp[1, i] = 0;
            }

            degrees[0] = 0;
            degrees[1] = 0;
            stepDegree[0] = -1;
            stepDegree[1] = 0;
            step = 0;
            // Each step updates the locator from the previous row. When the discrepancy is
            // non-zero, it also uses the earlier row temp with the largest step minus degree. The
            // step then computes the next discrepancy. The loop stops after 255 - dataLength steps
            // or once the degree exceeds errorCount.
            do {
                step++;
                if (discrepancy[step] == -1) {
                    degrees[step + 1] = degrees[step];
                    for (i = 0; i <= degrees[step]; i++) {
                        elp[step + 1, i] = elp[step, i];
                        elp[step, i] = logTable[elp[step, i]];
                    }
                } else {
                    temp = step - 1;
                    while (discrepancy[temp] == -1 && temp > 0) {
                        temp--;
                    }

                    if (temp > 0) {
                        j = temp;
                        do {
                            j--;
                            if ((discrepancy[j] != -1) && (stepDegree[temp] < stepDegree[j])) {
                                temp = j;
                            }
                        } while (j > 0);
                    }

                    // The new degree is the larger of the current degree and degrees[temp] + step
                    // - temp.
                    degrees[step + 1] = degrees[temp] + step - temp > degrees[step] ? degrees[temp] + step - temp : degrees[step];
                    for (i = 0; i < 255 - dataLength; i++) {
                        elp[step + 1, i] = 0;
                    }

                    for (i = 0; i <= degrees[temp]; i++) {
                        if (elp[temp, i] != -1) {
                            elp[step + 1, i + step - temp] = expTable[(discrepancy[step] + 255 - discrepancy[temp] + elp[temp, i]) % 255];
                        }
                    }

                    for (i = 0; i <= degrees[step]; i++) {
                        elp[step + 1, i] ^= elp[step, i];
                        elp[step, i] = logTable[elp[step, i]];
                    }
                }

                stepDegree[step + 1] = step - degrees[step + 1];
                if (step < 255 - dataLength) {
                    if (syndromes[step + 1] != -1) {
                        discrepancy[step + 1] = expTable[syndromes[step + 1]];
                    } else {
                        discrepancy[step + 1] = 0;
                    }

                    for (i = 1; i <= degrees[step + 1]; i++) {
                        if ((syndromes[step + 1 - i] != -1) && (elp[step + 1, i] != 0)) {
                            discrepancy[step + 1] ^= expTable[(syndromes[step + 1 - i] + logTable[elp[step + 1, i]]) % 255];
                        }
                    }

                    discrepancy[step + 1] = logTable[discrepancy[step + 1]];
                }
            } while ((step < 255 - dataLength) && (degrees[step + 1] <= errorCount));

            step++;
            // A degree above errorCount means more errors than can be corrected, and the block is
            // only converted back, unchanged.
            if (degrees[step] <= errorCount) {
                for (i = 0; i <= degrees[step]; i++) {
                    elp[step, i] = logTable[elp[step, i]];
                }

                for (i = 1; i <= degrees[step]; i++) {
                    registers[i] = elp[step, i];
                }

                rootCount = 0;
                // registers[j] starts as the log of coefficient j and gains j each round, so round
                // i evaluates the locator at alpha^i. A zero sum marks a root, and its error
                // location is 255 - i. Because the degree is at most errorCount, roots and
                // locations cannot overflow.
                for (i = 1; i <= 255; i++) {
                    temp = 1;
                    for (j = 1; j <= degrees[step]; j++) {
                        if (registers[j] != -1) {
                            registers[j] = (registers[j] + j) % 255;
                            temp ^= expTable[registers[j]];
                        }
                    }

                    if (temp == 0) {
                        roots[rootCount] = i;
                        locations[rootCount] = 255 - i;
                        rootCount++;
                    }
                }

                // Correction happens only when the root count equals the degree. Otherwise the
                // block is returned uncorrected, with no signal to the caller.
                if (rootCount == degrees[step]) {
                    // evaluator gets the error evaluator coefficients, as logs, built from the
                    // syndromes and the locator.
                    for (i = 1; i <= degrees[step]; i++) {
                        if ((syndromes[i] != -1) && (elp[step, i] != -1)) {
                            evaluator[i] = expTable[syndromes[i]] ^ expTable[elp[step, i]];
                        } else if ((syndromes[i] != -1) && (elp[step, i] == -1)) {
                            evaluator[i] = expTable[syndromes[i]];
                        } else if ((syndromes[i] == -1) && (elp[step, i] != -1)) {
                            evaluator[i] = expTable[elp[step, i]];
                        } else {
                            evaluator[i] = 0;
                        }

                        for (j = 1; j < i; j++) {
                            if ((syndromes[j] != -1) && (elp[step, i - j] != -1)) {
                                evaluator[i] ^= expTable[(elp[step, i - j] + syndromes[j]) % 255];
                            }
                        }

                        evaluator[i] = logTable[evaluator[i]];
                    }

                    // received goes back to plain values before the corrections are XORed in.
                    for (i = 0; i < 255; i++) {
                        errors[i] = 0;
                        if (received[i] != -1) {
                            received[i] = expTable[received[i]];
                        } else {
                            received[i] = 0;
                        }
                    }

                    // Each error value is the evaluator sum at its root divided by the product of
                    // (1 + alpha^(location_j + root_i)) over the other locations. Division
                    // subtracts logs mod 255, and the result is XORed into that symbol.
                    for (i = 0; i < degrees[step]; i++) {
                        errors[locations[i]] = 1;
                        for (j = 1; j <= degrees[step]; j++) {
                            if (evaluator[j] != -1) {
                                errors[locations[i]] ^= expTable[(evaluator[j] + j * roots[i]) % 255];
                            }
                        }

                        if (errors[locations[i]] != 0) {
                            errors[locations[i]] = logTable[errors[locations[i]]];
                            temp = 0;
                            for (j = 0; j < degrees[step]; j++) {
                                if (j != i) {
                                    temp += logTable[1 ^ expTable[(locations[j] + roots[i]) % 255]];
                                }
                            }

                            temp = temp % 255;
                            errors[locations[i]] = expTable[(errors[locations[i]] - temp + 255) % 255];
                            received[locations[i]] ^= errors[locations[i]];
                        }
                    }
                } else {
                    for (i = 0; i < 255; i++) {
                        if (received[i] != -1) {
                            received[i] = expTable[received[i]];
                        } else {
                            received[i] = 0;
                        }
                    }
                }
            } else {
                for (i = 0; i < 255; i++) {
                    if (received[i] != -1) {
                        received[i] = expTable[received[i]];
                    } else {
                        received[i] = 0;
                    }
                }
            }
        } else {
            for (i = 0; i < 255; i++) {
                if (received[i] != -1) {
                    received[i] = expTable[received[i]];
                } else {
                    received[i] = 0;
                }
            }
        }
    }

    private void Clear(int[] values)
    {
        for (int i = 0; i < values.Length; i++) {
            values[i] = 0;
        }
    }

    private int LoadBlock(int block)
    {
        int i, j, k;
        if (interleaved) {
            for (k = 0, i = 0; i < 255 && k < buffer.Length; i++, k++) {
                // Symbol i of block b is at blockCount * i + b; with 3 blocks, symbol 2 of block 1
                // is byte 7. This matches the column order that Combine writes.
                k = blockCount * i + block;
                received[i] = buffer[k];
            }

            for (j = 0; j < dataLength; j++) {
                data[j] = received[j];
            }

            for (j = 0; j < 255 - dataLength; j++) {
                parity[j] = received[j + dataLength];
            }

            return 255;
        }

        // This is 255 * blockCount rounded up to a multiple of 8, so 3 blocks give 768. A shorter
        // buffer takes its data size from totalDataLength instead of blockCount * dataLength.
        int paddedLength = (255 * blockCount + 7) & -8;
        int dataSize;
        if (buffer.Length < paddedLength) {
            dataSize = totalDataLength;
        } else {
            dataSize = blockCount * dataLength;
        }

        // remaining is the number of data bytes in this block, and bytes past it stay zero. Parity
        // for block b starts at dataSize + b * (255 - dataLength).
        int remaining = dataSize - block * dataLength;
        for (i = 0; i < dataLength && i < remaining; i++) {
            data[i] = buffer[block * dataLength + i];
            received[i] = data[i];
        }

        for (j = 0; j < 255 - dataLength; j++) {
            parity[j] = buffer[dataSize + block * (255 - dataLength) + j];
            received[dataLength + j] = parity[j];
        }

        return remaining;
    }

    private byte[] Combine(List<byte[]> dataBlocks, List<byte[]> parityBlocks)
    {
        var output = new MemoryStream();
        // Interleaved output is column-major: byte 0 of every data block, then byte 1, and so on,
        // then the parity blocks in the same way. Blocks A and B give A0 B0 A1 B1 ...
        if (interleaved && dataBlocks.Count > 0) {
            int length = dataBlocks[0].Length;
            for (int column = 0; column < length; column++) {
                foreach (byte[] block in dataBlocks) {
                    output.WriteByte(block[column]);
                }
            }

            length = parityBlocks[0].Length;
            for (int column = 0; column < length; column++) {
                foreach (byte[] block in parityBlocks) {
                    output.WriteByte(block[column]);
                }
            }
        } else {
            foreach (byte[] block in dataBlocks) {
                output.Write(block, 0, block.Length);
            }

            foreach (byte[] block in parityBlocks) {
                output.Write(block, 0, block.Length);
            }
        }

        return output.ToArray();
    }
}
