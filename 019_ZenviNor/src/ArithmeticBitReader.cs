/*
 * Decodes values from an array of 32-bit words whose bits are consumed least-significant first,
 * mixing plain bit reads with a 16-bit arithmetic decoder. Reset loads the words and puts the
 * coder in its initial state. While low is 0, high is 65535 and no underflow bits are pending,
 * bytes are copied straight from the stream; otherwise each byte is decoded as one of 256 equally
 * likely symbols. The DecodeValue overloads send each context to plain reads, to a uniform
 * alphabet or to the FrequencyTable model. Both decoding paths peek 16 code bits, rewind, then
 * advance by exactly the bits that renormalization settles.
 */
using System.IO;
using System.Text;

internal sealed class ArithmeticBitReader : fad
{
    /// <summary>
    /// Used by DecodeAdaptive for each context's total, cumulative start and width, and passed
    /// every adaptively decoded or escaped value through Assign.
    /// </summary>
    private IBitOps model;

    /// <summary>
    /// Upper bound of the coding interval, kept within 16 bits; 65535 together with low 0 and no
    /// pending bits is the state in which ReadRawByte copies bytes directly.
    /// </summary>
    private uint high;

    private uint low;

    /// <summary>
    /// Count of deferred underflow steps: the code read skips this many bits after its first bit,
    /// and they are added to the next nonzero shift.
    /// </summary>
    private uint pendingBits;

    /// <summary>
    /// Last 16-bit code value built by a decode; the stream is rewound after building it, so these
    /// bits are read again later.
    /// </summary>
    private uint code;

    /// <summary>
    /// Copy of the source words; stays null until Reset, so Reset must run before any read.
    /// </summary>
    private uint[] words;

    private uint wordIndex;

    /// <summary>
    /// currentWord and nextWord cache words[wordIndex] and the word after it, so reads that cross a
    /// word boundary can take their upper bits from nextWord.
    /// </summary>
    private uint currentWord;

    private uint nextWord;

    /// <summary>
    /// Bit position inside currentWord; every step that pushes it to 32 or more subtracts 32 and
    /// advances a word.
    /// </summary>
    private int bitOffset;

    private static readonly uint[] lowMasks;

    private static readonly uint[] shiftTable;

    public ArithmeticBitReader()
    {
        model = new FrequencyTable();
        high = 65535u;
    }

    public void ReadByte(out byte value)
    {
        uint raw = 0u;
        ReadRawByte(out raw);
        value = (byte)raw;
    }

    public void ReadUInt16(out ushort value)
    {
        byte lowByte = 0;
        byte highByte = 0;
        ReadByte(out lowByte);
        ReadByte(out highByte);
        // Little-endian assembly: reading 0x34 then 0x12 gives 0x1234.
        value = (ushort)(lowByte | (highByte << 8));
    }

    public void ReadUInt32(out uint value)
    {
        ushort lowWord = 0;
        ushort highWord = 0;
        ReadUInt16(out lowWord);
        ReadUInt16(out highWord);
        // The first 16-bit read becomes the low half, matching the byte order one level down.
        value = lowWord | ((uint)highWord << 16);
    }

    public void ReadUInt64(out ulong value)
    {
        uint lowPart = 0u;
        uint highPart = 0u;
        ReadUInt32(out lowPart);
        ReadUInt32(out highPart);
        value = lowPart | ((ulong)highPart << 32);
    }

    public void ReadInt32(out int value)
    {
        uint raw = 0u;
        ReadUInt32(out raw);
        value = (int)raw;
    }

    public void ReadSingle(out float value)
    {
        uint raw = 0u;
        ReadUInt32(out raw);
        // GetBytes and ToSingle use the same byte order, so the 32 bits are reinterpreted as a
        // float, not converted numerically.
        value = System.BitConverter.ToSingle(System.BitConverter.GetBytes(raw), 0);
    }

    public void ReadDouble(out double value)
    {
        ulong raw = 0uL;
        ReadUInt64(out raw);
        value = System.BitConverter.ToDouble(System.BitConverter.GetBytes(raw), 0);
    }

    public void ReadString(out string text)
    {
        text = string.Empty;
        // The 16-bit length counts encoded bytes, not characters; each byte goes through ReadByte,
        // so it may be a direct or an arithmetic-decoded read, and a length of 0 yields an empty
        // string.
        ReadUInt16(out var length);
        using (MemoryStream memoryStream = new MemoryStream())
        {
            using (BinaryWriter binaryWriter = new BinaryWriter(memoryStream))
            {
                for (int i = 0; i < length; i++)
                {
                    ReadByte(out var character);
                    binaryWriter.Write(character);
                }

                text = Encoding.UTF8.GetString(memoryStream.ToArray());
            }
        }
    }

    public void DrainBits()
    {
        while (bitOffset > 0)
        {
            ReadByte(out byte skipped);
        }
    }

    public uint __n8cfecd2fc65bd50c4cbc5caa()
    {
        // Current position in bytes: four per consumed word plus the whole bytes used in the
        // current word, e.g. wordIndex 3 and bitOffset 13 give 12 + 1 = 13.
        return (uint)(4 * (int)wordIndex + (int)((uint)bitOffset / 8u));
    }

    public void SkipBytes(int count)
    {
        while (count > 0)
        {
            ReadByte(out byte skipped);
            count--;
        }
    }

    public void DecodeValue(uint context, out uint value)
    {
        uint symbol = 0u;
        // Context 0 and contexts from 17407 up bypass the context models and use the plain-value
        // readers.
        if (context == 0 || context >= 17407)
        {
            ReadUInt32(out value);
            return;
        }

        // A decoded symbol s stands for value s - 1; symbol 0 is an escape meaning the value
        // follows as a literal.
        DecodeSymbol(context, out symbol);
        if (symbol != 0)
        {
            value = symbol - 1;
        }
        else
        {
            ReadUInt32(out value);
            // After an escape the literal is read and value + 1, the symbol number it maps to, is
            // passed to the model for this context.
            model.Assign(context, value + 1);
        }
    }

    public void DecodeValue(uint context, out ushort value)
    {
        uint symbol = 0u;
        if (context == 0 || context >= 17407)
        {
            ReadUInt16(out value);
            return;
        }

        DecodeSymbol(context, out symbol);
        if (symbol != 0)
        {
            // Same scheme as the 32-bit overload; the cast keeps only the low 16 bits of s - 1.
            value = (ushort)(symbol - 1);
        }
        else
        {
            ReadUInt16(out value);
            model.Assign(context, value + 1u);
        }
    }

    public void DecodeValue(uint context, out byte value)
    {
        uint symbol = 0u;
        if (context == 0 || context >= 17407)
        {
            ReadByte(out value);
            return;
        }

        DecodeSymbol(context, out symbol);
        if (symbol != 0)
        {
            value = (byte)(symbol - 1);
        }
        else
        {
            ReadByte(out value);
            model.Assign(context, value + 1u);
        }
    }

    /// <summary>
    /// Copies the source values, rewinds to bit 0 and restores the initial coder state; the model
    /// is not touched, so its state carries over, and an empty array makes LoadWords throw
    /// IndexOutOfRangeException on words[0].
    /// </summary>
    public void Reset(IUnsignedValues source)
    {
        uint[] values = source.GetValues();
        words = new uint[values.Length];
        System.Array.Copy(values, words, values.Length);
        wordIndex = 0u;
        bitOffset = 0;
        low = 0u;
        high = 65535u;
        pendingBits = 0u;
        LoadWords();
    }

    /// <summary>
    /// Maps each nibble of the low byte through Crc32Tables.Entries and swaps the two nibble
    /// positions; bits above 7 are ignored.
    /// </summary>
    private void ReverseByte(ref uint value)
    {
        uint[] entries = Crc32Tables.Entries;
        value = (entries[value & 0xF] << 4) | Crc32Tables.Entries[(value & 0xF0) >> 4];
    }

    /// <summary>
    /// Context 0 decodes one of 256 uniform symbols (1280 - 1024), contexts above 1024 one of
    /// context - 1024 uniform symbols, e.g. 1034 gives symbols 1 to 10, and contexts 1 to 1024 use
    /// the adaptive model.
    /// </summary>
    private void DecodeSymbol(uint context, out uint symbol)
    {
        if (context == 0)
        {
            DecodeUniform(1280u, out symbol);
        }
        else if (context > 1024)
        {
            DecodeUniform(context, out symbol);
        }
        else
        {
            DecodeAdaptive(context, out symbol);
        }
    }

    private void ReadRawByte(out uint value)
    {
        uint result = 0u;
        // Only the initial coder state reads bytes straight from the stream; once a decode has
        // narrowed the interval, bytes are decoded as uniform symbols instead.
        if (65535 == high && low == 0 && pendingBits == 0)
        {
            result = currentWord >> bitOffset;
            // A byte starting past bit 24 crosses into the next word: at bitOffset 28, four bits
            // come from currentWord and four from nextWord.
            if (bitOffset > 24)
            {
                result |= nextWord << 32 - bitOffset;
            }

            result &= 0xFF;
            value = result;
            bitOffset += 8;
            if (bitOffset >= 32)
            {
                bitOffset -= 32;
                AdvanceWord();
            }
        }
        else
        {
            // Uniform symbols run from 1 to 256, so subtracting 1 gives 0 to 255 before the nibble
            // mapping.
            DecodeUniform(1280u, out value);
            value--;
            ReverseByte(ref value);
        }
    }

    private void DecodeUniform(uint symbolCount, out uint symbol)
    {
        uint position = 0u;
        // The position is saved so the 16 code bits can be peeked and the stream rewound before
        // the real advance.
        GetBitPosition(out position);
        // The code's top bit is the next stream bit; the pendingBits deferred bits after it are
        // skipped before the other 15 are read.
        ReadBit(out code);
        bitOffset += (int)pendingBits;
        while (bitOffset >= 32)
        {
            bitOffset -= 32;
            AdvanceWord();
        }

        uint tail = 0u;
        Read15Bits(out tail);
        code <<= 15;
        code |= tail;
        // After the rewind only the final shift moves bitOffset, so the bits consumed equal the
        // bits settled by renormalization.
        SeekBits(position);
        uint total = symbolCount - 1024u;
        uint range = high + 1u - low;
        // Scales the code's offset in the interval to a symbol number counted from 1: low 0, high
        // 65535 (range 65536), total 256 and code 4660 give (256 * 4661 - 1) / 65536 + 1 = 18 + 1
        // = 19.
        uint decoded = (total * (1u + code - low) - 1u) / range + 1u;
        uint index = decoded - 1u;
        uint newLow = low;
        // The symbol's subinterval is low + range*index/total to low + range*(index+1)/total - 1;
        // with the numbers above, index 18 gives 4608 to 4863.
        uint newHigh = newLow - 1u + range * (index + 1u) / total;
        newLow += range * index / total;
        // The shift is looked up from the XOR of bits 12–15 of both bounds, then applied by
        // masking with lowMasks, shifting both bounds left and filling high's vacated bits with
        // ones.
        int shift = (int)shiftTable[(int)(((newLow >> 12) ^ (newHigh >> 12)) & 0xF)];
        newLow &= lowMasks[shift];
        newHigh &= lowMasks[shift];
        newHigh <<= shift;
        newLow <<= shift;
        newHigh |= (1u << shift) - 1u;
        uint lowTop = 0x8000u & newLow;
        uint highTop = 0x8000u & newHigh;
        // Further shared top bits, both 0 or both 1, are shifted out one at a time and counted
        // into shift.
        while ((lowTop | highTop) == 0u || (lowTop == 32768u && highTop == 32768u))
        {
            newLow = (0x7FFFu & newLow) << 1;
            newHigh = ((0x7FFFu & newHigh) << 1) | 1u;
            lowTop = 0x8000u & newLow;
            highTop = 0x8000u & newHigh;
            shift++;
        }

        uint lowTopBit = lowTop;
        uint highTopBit = highTop;
        // Once any bit has settled, the deferred underflow bits settle with it, so they join the
        // advance and are cleared.
        if (shift > 0)
        {
            shift += (int)pendingBits;
            pendingBits = 0u;
        }

        lowTop = 0x4000u & newLow;
        highTop = 0x4000u & newHigh;
        uint underflow = 0u;
        // Underflow case, low starting 01 and high starting 10: bit 14 is removed and both bounds
        // doubled, and each step is deferred in pendingBits instead of consuming a bit now.
        while (lowTop == 16384u && highTop == 0u)
        {
            newLow &= 0x3FFFu;
            newHigh &= 0x3FFFu;
            newLow += newLow;
            newHigh += newHigh;
            newHigh |= 1u;
            lowTop = 0x4000u & newLow;
            highTop = 0x4000u & newHigh;
            underflow++;
        }

        pendingBits += underflow;
        // The saved top bits go back because the underflow loop masked them off.
        newLow |= lowTopBit;
        newHigh |= highTopBit;
        low = newLow;
        high = newHigh;
        // Advances only by the settled bits; peeked bits beyond them are read again by the next
        // decode.
        bitOffset += shift;
        while (bitOffset >= 32)
        {
            bitOffset -= 32;
            AdvanceWord();
        }

        symbol = decoded;
    }

    /// <summary>
    /// Follows the same peek, scale and renormalize steps as DecodeUniform, but model.BitNot
    /// supplies the total, the model maps the scaled target to a symbol, and BitOr and BitAnd give
    /// that symbol's cumulative start and width.
    /// </summary>
    private void DecodeAdaptive(uint context, out uint symbol)
    {
        uint position = 0u;
        GetBitPosition(out position);
        ReadBit(out code);
        bitOffset += (int)pendingBits;
        while (bitOffset >= 32)
        {
            bitOffset -= 32;
            AdvanceWord();
        }

        uint tail = 0u;
        Read15Bits(out tail);
        code <<= 15;
        code |= tail;
        SeekBits(position);
        uint total = model.BitNot(context);
        uint range = high + 1u - low;
        // Unlike the uniform path there is no +1, so the target is a cumulative count below total
        // whenever code lies between low and high.
        uint target = (total * (1u + code - low) - 1u) / range;
        uint decoded = model.__n0f8086b5ebac51313eec6abe(context, target);
        uint cumulative = model.BitOr(context, decoded);
        uint frequency = model.BitAnd(context, decoded);
        uint newLow = low;
        uint newHigh = newLow - 1u + range * (cumulative + frequency) / total;
        newLow += range * cumulative / total;
        // Called after both bounds are computed, so any change Assign makes to the model does not
        // affect this symbol's interval.
        model.Assign(context, decoded);
        int shift = (int)shiftTable[(int)(((newLow >> 12) ^ (newHigh >> 12)) & 0xF)];
        newLow &= lowMasks[shift];
        newHigh &= lowMasks[shift];
        newHigh <<= shift;
        newLow <<= shift;
        newHigh |= (1u << shift) - 1u;
        uint lowTop = 0x8000u & newLow;
        uint highTop = 0x8000u & newHigh;
        while ((lowTop | highTop) == 0u || (lowTop == 32768u && highTop == 32768u))
        {
            newLow = (0x7FFFu & newLow) << 1;
            newHigh = ((0x7FFFu & newHigh) << 1) | 1u;
            lowTop = 0x8000u & newLow;
            highTop = 0x8000u & newHigh;
            shift++;
        }

        uint lowTopBit = lowTop;
        uint highTopBit = highTop;
        if (shift > 0)
        {
            shift += (int)pendingBits;
            pendingBits = 0u;
        }

        lowTop = 0x4000u & newLow;
        highTop = 0x4000u & newHigh;
        uint underflow = 0u;
        while (lowTop == 16384u && highTop == 0u)
        {
            newLow &= 0x3FFFu;
            newHigh &= 0x3FFFu;
            newLow += newLow;
            newHigh += newHigh;
            newHigh |= 1u;
            lowTop = 0x4000u & newLow;
            highTop = 0x4000u & newHigh;
            underflow++;
        }

        pendingBits += underflow;
        newLow |= lowTopBit;
        newHigh |= highTopBit;
        low = newLow;
        high = newHigh;
        bitOffset += shift;
        while (bitOffset >= 32)
        {
            bitOffset -= 32;
            AdvanceWord();
        }

        symbol = decoded;
    }

    /// <summary>
    /// Absolute bit position, 32 bits per word plus bitOffset; SeekBits splits it back the same
    /// way.
    /// </summary>
    private void GetBitPosition(out uint position)
    {
        ulong wordBits = wordIndex << 5;
        position = (uint)((long)wordBits + bitOffset);
    }

    private void ReadBit(out uint bit)
    {
        uint result = currentWord >> bitOffset;
        result &= 1;
        bitOffset++;
        if (bitOffset >= 32)
        {
            bitOffset -= 32;
            AdvanceWord();
        }

        bit = result;
    }

    private void Read15Bits(out uint bits)
    {
        uint result = currentWord >> bitOffset;
        // Past bit 17 the 15 bits extend into the next word.
        if (bitOffset > 17)
        {
            result |= nextWord << 32 - bitOffset;
        }

        // Doubling moves the bits up one place, and the four nibble lookups through
        // Crc32Tables.Entries, taken in reversed nibble order, rebuild a 16-bit value from bits
        // 0–15 only, dropping any higher bits.
        result += result;
        result = Crc32Tables.Entries[(result >> 12) & 0xF] | (Crc32Tables.Entries[(result >> 8) & 0xF] << 4) | (Crc32Tables.Entries[(result >> 4) & 0xF] << 8) | (Crc32Tables.Entries[result & 0xF] << 12);
        bits = result;
        bitOffset += 15;
        if (bitOffset >= 32)
        {
            bitOffset -= 32;
            AdvanceWord();
        }
    }

    /// <summary>
    /// Past the end of words both caches become zero, so reads beyond the data give zero bits
    /// instead of throwing.
    /// </summary>
    private void AdvanceWord()
    {
        wordIndex++;
        if (wordIndex < words.LongLength)
        {
            currentWord = words[wordIndex];
        }
        else
        {
            currentWord = 0u;
        }

        if (words.LongLength > wordIndex + 1u)
        {
            nextWord = words[wordIndex + 1u];
        }
        else
        {
            nextWord = 0u;
        }
    }

    private void SeekBits(uint position)
    {
        wordIndex = position >> 5;
        bitOffset = (int)position & 0x1F;
        LoadWords();
    }

    /// <summary>
    /// Indexes words directly, so wordIndex must lie inside the array; nextWord is refreshed only
    /// when a following word exists.
    /// </summary>
    private void LoadWords()
    {
        currentWord = words[wordIndex];
        if (words.LongLength > wordIndex + 1u)
        {
            nextWord = words[wordIndex + 1u];
        }
    }
}
