/// <summary>
/// Reads and writes a compact dictionary in which numeric operands come before an operator code.
/// Parse hands each token to ReadToken until the source's bkos() returns true. The Read helpers
/// pass each decoded number or operator back to the ByteSource2, and bkor() then yields the entries
/// for a new OperatorDictionary. WriteDictionary works the other way. It sorts the operator keys by
/// the rank table built in the static constructor. For each key it writes the operands in the
/// shortest number form, then the operator bytes. Two-byte operators are held as 1200 plus their
/// second byte.
/// </summary>
internal static class DictCodec {
    /// <summary>
    /// Maps an operator code to its rank, and WriteDictionary emits lower ranks first. Codes with
    /// no rank are detected by ChangeCounter.evhg and sorted after all ranked ones.
    /// </summary>
    private static readonly ChangeCounter operatorOrder;
    /// <summary>
    /// Operands of these operators always go through WriteLongInt with marker 29 rather than the
    /// shortest form, so their encoded size does not depend on the value. A non-int operand for
    /// them throws.
    /// </summary>
    private static readonly int[] integerOnlyOperators = { 15, 16, 17, 18, 19, 1236, 1237 };

    /// <summary>
    /// Ranks are assigned from 0 upward in call order: 1220 gets 0, 1230 gets 1, 0 gets 2 and so
    /// on. The final call uses index without incrementing because nothing follows it.
    /// </summary>
    static DictCodec() {
        operatorOrder = new ChangeCounter();
        int index = 0;
        operatorOrder.evha(1220, index++);
        operatorOrder.evha(1230, index++);
        operatorOrder.evha(0, index++);
        operatorOrder.evha(1, index++);
        operatorOrder.evha(1200, index++);
        operatorOrder.evha(2, index++);
        operatorOrder.evha(3, index++);
        operatorOrder.evha(4, index++);
        operatorOrder.evha(1201, index++);
        operatorOrder.evha(1202, index++);
        operatorOrder.evha(1203, index++);
        operatorOrder.evha(1204, index++);
        operatorOrder.evha(1205, index++);
        operatorOrder.evha(1206, index++);
        operatorOrder.evha(1207, index++);
        operatorOrder.evha(13, index++);
        operatorOrder.evha(5, index++);
        operatorOrder.evha(1208, index++);
        operatorOrder.evha(14, index++);
        operatorOrder.evha(15, index++);
        operatorOrder.evha(16, index++);
        operatorOrder.evha(17, index++);
        operatorOrder.evha(1221, index++);
        operatorOrder.evha(1222, index++);
        operatorOrder.evha(1223, index++);
        operatorOrder.evha(1231, index++);
        operatorOrder.evha(1232, index++);
        operatorOrder.evha(1233, index++);
        operatorOrder.evha(1234, index++);
        operatorOrder.evha(1235, index++);
        operatorOrder.evha(1237, index++);
        operatorOrder.evha(1236, index++);
        operatorOrder.evha(1238, index++);
        operatorOrder.evha(18, index++);
        operatorOrder.evha(6, index++);
        operatorOrder.evha(7, index++);
        operatorOrder.evha(8, index++);
        operatorOrder.evha(9, index++);
        operatorOrder.evha(1209, index++);
        operatorOrder.evha(1210, index++);
        operatorOrder.evha(1211, index++);
        operatorOrder.evha(10, index++);
        operatorOrder.evha(11, index++);
        operatorOrder.evha(1212, index++);
        operatorOrder.evha(1213, index++);
        operatorOrder.evha(1214, index++);
        operatorOrder.evha(1217, index++);
        operatorOrder.evha(1218, index++);
        operatorOrder.evha(1219, index++);
        operatorOrder.evha(20, index++);
        operatorOrder.evha(21, index++);
        operatorOrder.evha(19, index);
    }

    /// <summary>
    /// Consumes the whole array one token at a time, where a token is an operator or one number
    /// with its trailing bytes.
    /// </summary>
    public static OperatorDictionary Parse(byte[] data) {
        ByteSource2 source = new ByteSource2(data);
        while (!source.bkos()) ReadToken(source);
        return new OperatorDictionary(source.bkor());
    }

    public static void WriteDictionary(ByteWriter writer, OperatorDictionary dictionary) {
        // Each entry is written operands first and operator last. A key that fails IsValidOperator
        // throws mid-write, after earlier entries have already been emitted.
        foreach (int op in GetSortedOperators(dictionary)) WriteEntry(writer, op, dictionary.cdxb()[op]);
    }

    private static int[] GetSortedOperators(OperatorDictionary dictionary) {
        System.Collections.Generic.IDictionary<int, object[]> entries = dictionary.cdxb();
        int[] operators = new int[entries.Count];
        int i = 0;
        foreach (System.Collections.Generic.KeyValuePair<int, object[]> entry in entries) {
            operators[i++] = entry.Key;
        }
        // Bubble sort: each pass swaps neighbours that are out of rank order, and passes repeat
        // until one makes no swap. Ties count as ordered, so equal neighbours never swap and the
        // loop terminates. For example, keys [0, 1230] have ranks 2 and 1, so they swap to [1230,
        // 0].
        bool swapped;
        do {
            swapped = false;
            for (i = 0; i < operators.Length - 1; i++) {
                if (!IsOrderedBefore(operators[i], operators[i + 1])) {
                    int temp = operators[i];
                    operators[i] = operators[i + 1];
                    operators[i + 1] = temp;
                    swapped = true;
                }
            }
        } while (swapped);
        return operators;
    }

    private static bool IsOrderedBefore(int first, int second) {
        int firstRank = operatorOrder[first], secondRank = operatorOrder[second];
        // Operators with no rank (evhg true) move after all others and keep their relative order.
        if (ChangeCounter.evhg(firstRank) && ChangeCounter.evhg(secondRank)) return true;
        if (ChangeCounter.evhg(firstRank)) return false;
        if (ChangeCounter.evhg(secondRank)) return true;
        // Ties return true so they never cause a swap. For example, 1230 (rank 1) against 0 (rank
        // 2) gives true.
        return firstRank <= secondRank;
    }

    private static void ReadToken(ByteSource2 source) {
        byte b = source.bkoq();
        // Dispatch on the first byte: 0–21 are operators, 32–246 one-byte integers, 247–254
        // two-byte integers, and 28, 29 and 30 prefixed numbers. Bytes 22–27, 31 and 255 match no
        // branch and are skipped silently. The test b >= 0 always holds for a byte.
        if (b >= 0 && b <= 21) {
            ReadOperator(b, source);
        } else if (b >= 32 && b <= 246) {
            ReadSmallInt(b, source);
        } else if (b >= 247 && b <= 250) {
            ReadPositiveInt(b, source);
        } else if (b >= 251 && b <= 254) {
            ReadNegativeInt(b, source);
        } else if (b == 28) {
            ReadShortInt(source);
        } else if (b == 29) {
            ReadLongInt(source);
        } else if (b == 30) {
            ReadReal(source);
        }
    }

    private static void WriteEntry(ByteWriter writer, int op, object[] operands) {
        // Rejects codes the reader could never produce, before any operand bytes of this entry are
        // written.
        if (!IsValidOperator(op)) throw new System.InvalidOperationException("Invalid Operator token.");
        bool integerOnly = IsIntegerOnlyOperator(op);
        foreach (object operand in operands) {
            // Ordinary operators use the shortest int form or a real. Integer-only operators
            // accept ints only and always use the five-byte form.
            if (!integerOnly) {
                WriteOperand(writer, operand);
            } else if (operand is int) {
                WriteLongInt(writer, (int)operand);
            } else {
                throw new System.InvalidOperationException("Number operand not a correct type.");
            }
        }
        WriteOperator(writer, op);
    }

    private static bool IsValidOperator(int op) {
        // 12 is excluded because that byte introduces a two-byte operator. The range 1200–1455
        // covers the escape followed by any second byte from 0 to 255.
        if (op >= 0 && op <= 21 && op != 12) return true;
        if (op >= 1200 && op <= 1455) return true;
        return false;
    }

    private static bool IsIntegerOnlyOperator(int op) {
        for (int i = 0; i < integerOnlyOperators.Length; i++) {
            int candidate = integerOnlyOperators[i];
            if (op == candidate) return true;
        }
        return false;
    }

    private static void ReadOperator(byte b, ByteSource2 source) {
        // Byte 12 is an escape: the next byte is consumed and stored as 1200 plus its value, so
        // bytes 12 30 become 1230.
        if (b == 12) {
            source.bkor(1200 + source.bkoq());
        } else {
            source.bkor(b);
        }
    }

    private static void WriteOperator(ByteWriter writer, int op) {
        // Inverse of ReadOperator: 1230 is written as the two bytes 12 and 30, and anything below
        // 1200 as a single byte.
        if (op >= 1200) {
            writer.aonn((byte)12);
            writer.aonn((byte)(op - 1200));
        } else {
            writer.aonn((byte)op);
        }
    }

    private static void WriteOperand(ByteWriter writer, object operand) {
        if (operand is int) {
            WriteInteger(writer, (int)operand);
        } else if (operand is double) {
            WriteReal(writer, (double)operand);
        } else {
            throw new System.InvalidOperationException("Number operand not a correct type.");
        }
    }

    private static void WriteInteger(ByteWriter writer, int value) {
        // Picks the shortest form. That is one byte for -107..107 and two bytes for 108..1131 or
        // -1131..-108. Marker 28 with a short covers the rest of the 16-bit range, and marker 29
        // with an int covers everything else.
        if (value >= -107 && value <= 107) {
            WriteSmallInt(writer, value);
        } else if (value >= 108 && value <= 1131) {
            WritePositiveInt(writer, value);
        } else if (value >= -1131 && value <= -108) {
            WriteNegativeInt(writer, value);
        } else if (value >= -32768 && value <= 32767) {
            WriteShortInt(writer, value);
        } else {
            WriteLongInt(writer, value);
        }
    }

    private static void ReadSmallInt(byte b, ByteSource2 source) {
        source.bkoq(DecodeSmallInt(b));
    }

    private static void WriteSmallInt(ByteWriter writer, int value) {
        // Maps -107..107 onto bytes 32..246, so 0 becomes 139 and -107 becomes 32. DecodeSmallInt
        // subtracts 139 to undo it.
        short encoded = (short)(value + 139);
        writer.aonn((byte)encoded);
    }

    private static int DecodeSmallInt(int b) {
        return b - 139;
    }

    private static void ReadPositiveInt(byte b, ByteSource2 source) {
        byte next = source.bkoq();
        source.bkoq(DecodePositiveInt(b, next));
    }

    private static void WritePositiveInt(ByteWriter writer, int value) {
        // Example for 1000: 1000-108 = 892, and 892/256 = 3 gives the first byte 250. 892%256 =
        // 124 is the second byte. DecodePositiveInt returns (250-247)*256 + 124 + 108 = 1000.
        short high = (short)((value - 108) / 256 + 247);
        short low = (short)((value - 108) % 256);
        writer.aonn((byte)high);
        writer.aonn((byte)low);
    }

    private static int DecodePositiveInt(int first, int second) {
        return (first - 247) * 256 + second + 108;
    }

    private static void ReadNegativeInt(byte b, ByteSource2 source) {
        byte next = source.bkoq();
        source.bkoq(DecodeNegativeInt(b, next));
    }

    private static void WriteNegativeInt(ByteWriter writer, int value) {
        // Same scheme applied to the magnitude. For -1000 the bytes are 254 and 124, and
        // DecodeNegativeInt returns -(3*256) - 124 - 108 = -1000.
        short high = (short)((-value - 108) / 256 + 251);
        short low = (short)((-value - 108) % 256);
        writer.aonn((byte)high);
        writer.aonn((byte)low);
    }

    private static int DecodeNegativeInt(int first, int second) {
        return -(first - 251) * 256 - second - 108;
    }

    private static void ReadShortInt(ByteSource2 source) {
        byte b1 = source.bkoq();
        byte b2 = source.bkoq();
        // Big-endian. The cast to short restores the sign, so bytes 255 255 give -1 rather than
        // 65535.
        source.bkoq((int)(short)(b1 << 8 | b2));
    }

    private static void WriteShortInt(ByteWriter writer, int value) {
        writer.aonn((byte)28);
        writer.aono((short)value);
    }

    private static void ReadLongInt(ByteSource2 source) {
        byte b1 = source.bkoq();
        byte b2 = source.bkoq();
        byte b3 = source.bkoq();
        byte b4 = source.bkoq();
        // Big-endian. Shifting b1 into the top bits produces negative results directly when the
        // first byte is 128 or more.
        source.bkoq(b1 << 24 | b2 << 16 | b3 << 8 | b4);
    }

    private static void WriteLongInt(ByteWriter writer, int value) {
        writer.aonn((byte)29);
        // Uses the ByteWriter overload taking an int after the 29 marker, to match the four-byte
        // read in ReadLongInt.
        writer.aonn(value);
    }

    private static void ReadReal(ByteSource2 source) {
        System.Collections.Generic.IEnumerable<int> nibbles = ReadNibbles(source);
        source.bkoq(DecodeReal(nibbles));
    }

    private static System.Collections.Generic.List<int> ReadNibbles(ByteSource2 source) {
        System.Collections.Generic.List<int> nibbles = new System.Collections.Generic.List<int>();
        // Each byte holds two nibbles, high first. A nibble of 15 ends the number, and the byte
        // containing it has already been consumed, so the source sits at the next token.
        while (true) {
            byte b = source.bkoq();
            int high = (b & 240) >> 4, low = b & 15;
            if (high == 15) break;
            nibbles.Add(high);
            if (low == 15) break;
            nibbles.Add(low);
        }
        return nibbles;
    }

    private static double DecodeReal(System.Collections.Generic.IEnumerable<int> nibbles) {
        System.Text.StringBuilder builder = new System.Text.StringBuilder();
        foreach (int nibble in nibbles) {
            switch (nibble) {
                case 0:
                case 1:
                case 2:
                case 3:
                case 4:
                case 5:
                case 6:
                case 7:
                case 8:
                case 9:
                    // Digits 0–9 map to themselves. Nibble 13 reaches the default branch and
                    // throws. Nibble 15 never arrives because ReadNibbles stops on it.
                    builder.Append(FormatHelper.FormatIntCurrent(nibble));
                    break;
                case 10:
                    builder.Append('.');
                    break;
                case 11:
                    builder.Append('E');
                    break;
                case 12:
                    builder.Append("E-");
                    break;
                case 14:
                    builder.Append('-');
                    break;
                default:
                    throw new System.ArgumentException("Unexpected real byte encoding.");
            }
        }
        // For example, nibbles 14 2 10 2 5 build the text "-2.25", which FormatHelper then parses.
        return FormatHelper.ParseDoubleOrZero(builder.ToString());
    }

    private static void WriteReal(ByteWriter writer, double value) {
        // The invariant text is converted character by character into nibbles, the reverse of
        // DecodeReal.
        string text = FormatHelper.FormatDoubleInvariant(value);
        System.Collections.Generic.List<int> nibbles = new System.Collections.Generic.List<int>();
        int pos = 0;
        while (pos < text.Length) {
            char c = text[pos++];
            switch (c) {
                case '0':
                case '1':
                case '2':
                case '3':
                case '4':
                case '5':
                case '6':
                case '7':
                case '8':
                case '9':
                    nibbles.Add(c - '0');
                    break;
                case '.':
                    nibbles.Add(10);
                    break;
                case '-':
                    nibbles.Add(14);
                    break;
                case 'E':
                {
                        // E- becomes nibble 12, while E+ and a bare E both become 11; the plus
                        // sign is dropped because 11 already means a positive exponent.
                        if (text[pos] == '-') {
                            nibbles.Add(12);
                            pos++;
                        } else if (text[pos] == '+') {
                            nibbles.Add(11);
                            pos++;
                        } else {
                            nibbles.Add(11);
                        }
                        break;
                    }
                // Any other character in the formatted text throws, so nothing partial is written.
                default:
                    throw new System.ArgumentException("Unexpected real byte encoding.");
            }
        }
        // A terminating nibble 15 is added, and if the count is then odd a second 15 pads the
        // final byte. For example, "-2.25" gives 14 2 10 2 5 15, written as 30 followed by bytes
        // 0xE2 0xA2 0x5F.
        nibbles.Add(15);
        if (nibbles.Count % 2 == 1) nibbles.Add(15);
        writer.aonn((byte)30);
        for (pos = 0; pos < nibbles.Count / 2; pos++) {
            int high = nibbles[2 * pos], low = nibbles[2 * pos + 1];
            // Both nibbles are at most 15, so the packed value fits in one byte.
            short packed = (short)(high << 4 | low);
            writer.aonn((byte)packed);
        }
    }
}
