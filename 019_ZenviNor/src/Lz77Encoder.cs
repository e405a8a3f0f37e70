/*
 * Compresses a byte array into a token stream collected in a List<byte>. CompressBlocks walks the
 * input, keeps bytes that have no earlier copy as literals, encodes each repeat as a match token
 * holding a length and a backward offset, and ends with the bytes 17, 0, 0. FindLongestMatch grows
 * a length for as long as FindMatch, using the position index, still finds an earlier copy. Each
 * literal count is inserted after its literals are written: at outputIndex before them, or, for 1
 * to 3, into the last match token at literalOpcodeIndex.
 */
using System.Collections.Generic;

/// <summary>
/// Algorithm is based on LZ77 algorithm.
/// </summary>
internal sealed class Lz77Encoder
{
    private static readonly int endMarker = 17;
    /// <summary>
    /// Matches shorter than this stay literals, and the search starts at this position, so the
    /// first bytes of the input are always literals.
    /// </summary>
    private static readonly int minMatchLength = 4;
    private System.Collections.Generic.List<byte> output;
    private byte[] input;
    /// <summary>
    /// Where the next literal count is inserted; starts at 0 and is moved just past each match
    /// token.
    /// </summary>
    private int outputIndex;
    /// <summary>
    /// Byte of the last match token whose two low bits are still zero and can take a literal count
    /// of 1 to 3; set back to -1 once used.
    /// </summary>
    private int literalOpcodeIndex = -1;
    private System.Collections.Generic.Dictionary<int, System.Collections.Generic.List<int>> positionIndex;

    public Lz77Encoder(byte[] data) {
        SetInput(data);
        SetOutput(new List<byte>());
    }

    protected List<byte> GetOutput() {
        return output;
    }

    protected void SetOutput(System.Collections.Generic.List<byte> value) {
        output = value;
    }

    protected byte[] GetInput() {
        return input;
    }

    protected void SetInput(byte[] value) {
        input = value;
    }

    protected int GetOutputIndex() {
        return outputIndex;
    }

    protected void SetOutputIndex(int value) {
        outputIndex = value;
    }

    /// <summary>
    /// Maps each start below Length - 4 to the lengths from 4 up to the bytes left, e.g. 6 bytes
    /// give 0 → 4, 5, 6 and 1 → 4, 5. The entry count grows with the square of the length, and an
    /// input of 4 bytes or fewer leaves the map empty, so it is rebuilt on every call.
    /// </summary>
    protected System.Collections.Generic.Dictionary<int, System.Collections.Generic.List<int>> GetPositionIndex() {
        if (positionIndex == null || positionIndex.Count == 0) {
            positionIndex = new System.Collections.Generic.Dictionary<int, System.Collections.Generic.List<int>>();
            for (var i = 0; i < GetInput().Length - minMatchLength; i++) {
                var list = new System.Collections.Generic.List<int>();
                for (var j = minMatchLength + i; j <= GetInput().Length; j += 1) {
                    list.Add(j - i);
                }

                positionIndex.Add(i, list);
            }
        }

        return positionIndex;
    }

    public byte[] Compress() {
        CompressBlocks();
        return GetOutput().ToArray();
    }

    /// <summary>
    /// Only positions below Length - 19 are searched, so no match starts in the last 19 bytes.
    /// </summary>
    protected void CompressBlocks() {
        var literalCount = System.Math.Min(minMatchLength, GetInput().Length);
        var i = literalCount;
        while (i < GetInput().Length - 19) {
            var match = new ByteBuffer5();
            literalCount += FindLongestMatch(match, i);
            if (match.HasPendingBytes()) {
                // Cuts lengths 34 to 255 down to 33, e.g. 40 bytes to 33, and the advance below
                // uses the cut count.
                AdjustMatchLength(match, i);
                var padding = 0;

                var literalIndex = i - literalCount;
                while (literalIndex < i) {
                    GetOutput().Add(GetInput()[literalIndex]);
                    literalIndex++;
                }

                // Runs before WriteMatch because a count of 1 to 3 goes into the previous token
                // through literalOpcodeIndex, and WriteMatch then moves that index to the new
                // token.
                WriteLiteralCount(literalCount);
                WriteMatch(match.GetBytes().Count, match.GetOffset());

                SetOutputIndex(GetOutput().Count);
                literalCount = 0;
                i += match.GetBytes().Count - 1;

                if (padding + i + 1 >= GetInput().Length) {
                    i = padding / 255 * 255 - 1;
                    break;
                }
            }

            i++;
        }

        // Pending unmatched bytes are flushed first, then every byte from i onward is appended,
        // and a single count inserted at outputIndex covers both groups.
        var pendingIndex = i - literalCount;
        while (pendingIndex < i) {
            GetOutput().Add(GetInput()[pendingIndex]);
            pendingIndex++;
        }

        var tailCount = literalCount;
        var tailIndex = i;
        while (tailIndex < GetInput().Length && tailIndex > 0) {
            GetOutput().Add(GetInput()[tailIndex]);
            tailCount++;
            tailIndex++;
        }

        WriteLiteralCount(tailCount);
        GetOutput().Add((byte)endMarker);
        GetOutput().Add(0);
        GetOutput().Add(0);
    }

    /// <summary>
    /// Tries lengths 4, 5, 6 and so on, copying each hit into match until one misses; hits at 4 to
    /// 6 and a miss at 7 leave 6 bytes. Returns 1 only when length 4 already misses.
    /// </summary>
    private int FindLongestMatch(ByteBuffer5 match, int position) {
        var result = 0;
        var length = minMatchLength;
        var flag = false;
        while (true) {
            var candidate = FindMatch(position, length);
            if (!candidate.HasPendingBytes() && !flag) {
                result++;
                break;
            }

            if (!candidate.HasPendingBytes() && flag) {
                break;
            }

            length++;
            flag = true;
            match.GetBytes().Clear();
            match.GetBytes().AddRange(candidate.GetBytes());
            match.SetOffset(candidate.GetOffset());
            match.SetPending(candidate.HasPendingBytes());
        }

        return result;
    }

    /// <summary>
    /// Scans back from position - 1 - count, so a candidate ends at least one byte before position,
    /// down to 16413 starts lower or 0. The nearest equal run wins. E.g. position 100 and length 4
    /// scan from 95 down to 0, and a copy at 60 gives offset 40.
    /// </summary>
    private ByteBuffer5 FindMatch(int position, int length) {
        var match = new ByteBuffer5();
        var list = TakeBytes(position, length);
        var key = position - 1 - list.Count;
        if (!GetPositionIndex().ContainsKey(key)) {
            return match;
        }

        var lowerBound = key - 16413;
        lowerBound = ((lowerBound >= 0) ? lowerBound : 0);
        var flag = false;
        var count = 0;
        for (var i = key; i >= lowerBound; i--) {
            var lengths = GetPositionIndex()[i];
            var t = lengths.Find(value => value == length);
            var candidate = TakeRange(i, t);

            if (!SequenceEquals(list, candidate)) {
                continue;
            }
            
            flag = true;
            count = position - i;
            break;
        }

        if (!flag) {
            return match;
        }

        match.SetBytes(list);
        match.SetOffset(count);
        match.SetPending(true);
        return match;
    }

    private System.Collections.Generic.List<byte> TakeBytes(int start, int count) {
        var list = new List<byte>();
        for (var i = start; i < start + count && i < GetInput().Length; i++) {
            list.Add(GetInput()[i]);
        }

        return list;
    }

    /// <summary>
    /// Uses the first of five token forms whose length and offset ranges fit, and throws when none
    /// does.
    /// </summary>
    protected void WriteMatch(int length, int offset) {
        // Two-byte form: length + 1 in the high nibble, two bits of offset - 1 in bits 2 and 3,
        // and the rest in the next byte; length 5 and offset 10 give 100 then 2.
        if (offset < 15 && length < 15) {
            literalOpcodeIndex = GetOutput().Count;
            var item = (byte)((length + 1 << 4) + (offset - 1 << 2 & 12));
            offset = ((offset == 1) ? offset : (offset - 1 >> 2));
            GetOutput().Add(item);
            GetOutput().Add((byte)offset);
            return;
        }

        // Lengths 3 to 33 are stored as length + 30, one byte from 33 to 63, followed by the two
        // offset bytes.
        if (offset < 16668 && length + 30 >= 33 && length + 30 <= 63) {
            GetOutput().Add((byte)(length + 30));
            literalOpcodeIndex = GetOutput().Count;
            var adjustedOffset = offset - 1;
            WriteOffset(adjustedOffset);
            return;
        }

        if (offset > 0 && offset <= 16668 && length > 255) {
            GetOutput().Add((byte)32);
            WriteLongLength(length - 33);
            literalOpcodeIndex = GetOutput().Count;
            WriteOffset(offset -= 1);
            return;
        }

        if (offset - 16668 > 0 && offset - 16668 <= 255 && length - 2 <= 20) {
            GetOutput().Add((byte)(length - 2));
            literalOpcodeIndex = GetOutput().Count;
            WriteOffset((offset -= 1) - 16668);
            return;
        }

        if (offset - 16668 > 0 && offset - 16668 <= 255 && length - 9 > 255) {
            GetOutput().Add(16);
            WriteLongLength(length - 9);
            literalOpcodeIndex = GetOutput().Count;
            WriteOffset((offset -= 1) - 16668);
            return;
        }

        throw new System.Exception(ResourceStrings2.GetString(-923297849));
    }

    private int AdjustMatchLength(ByteBuffer5 match, int position) {
        int adjustment = GetLengthAdjustment(match.GetBytes().Count);
        if (adjustment == 0) {
            return position;
        }

        int index;
        var list = new List<byte>();
        if (adjustment < 0) {
            var keptCount = match.GetBytes().Count + adjustment;
            for (index = 0; index < keptCount; index++) {
                list.Add(match.GetBytes()[index]);
            }

            match.GetBytes().Clear();
            match.GetBytes().AddRange(list);
            return position += adjustment;
        }

        for (index = 0; index < adjustment; index++) {
            match.GetBytes().Add(GetInput()[position++]);
        }

        return position;
    }

    /// <summary>
    /// Returns 0 below 15 or above 255; otherwise returns the negative step that keeps length + 30
    /// at or below 63, e.g. 40 gives -7.
    /// </summary>
    protected int GetLengthAdjustment(int length) {
        var result = 0;
        if (length > 255 || length < 15) {
            return result;
        }

        length += 30;
        if (length > 63) {
            result = 63 - length;
        }
        else if (length < 33) {
            result = length - 33;
        }

        return result;
    }

    /// <summary>
    /// Counts of 1 to 3 go into the previous token's low bits. Counts of 4 to 18 become one byte of
    /// count - 3 (10 gives 7), and larger counts become a zero byte plus extended bytes (50 gives 0
    /// then 32). Inserting at outputIndex leaves literalOpcodeIndex in place, because that index
    /// lies earlier in the output.
    /// </summary>
    private void WriteLiteralCount(int count) {
        if (count == 0) {
            return;
        }

        if (count >= 0 && count <= 3) {
            GetOutput()[literalOpcodeIndex] = (byte)(GetOutput()[literalOpcodeIndex] + count);
            literalOpcodeIndex = -1;
            return;
        }

        count -= 3;
        if (count <= 15) {
            GetOutput().Insert(GetOutputIndex(), (byte)count);
            return;
        }

        if (count < 255) {
            var value = GetOutputIndex();
            SetOutputIndex(value + 1);
            GetOutput().Insert(value, 0);
            GetOutput().Insert(GetOutputIndex(), (byte)(count - 15));
            return;
        }

        if (count >= 255) {
            count -= 15;
            {
                var value = GetOutputIndex();
                SetOutputIndex(value + 1);
                GetOutput().Insert(value, 0);
            }
            
            // Long counts are written as zero bytes for each full 255 plus a remainder of 1 to 255,
            // as a last byte of 0 would read as one more block; e.g. 600 after the minus-15 step
            // gives two zeros and 90.
            var blocks = (count - 1) / 255;
            for (var i = 0; i < blocks; i++) {
                var value = GetOutputIndex();
                SetOutputIndex(value + 1);
                GetOutput().Insert(value, 0);
            }

            {
                var value = GetOutputIndex();
                SetOutputIndex(value + 1);
                GetOutput().Insert(value, (byte)(count - blocks * 255));
            }
            
            return;
        }

        throw new System.ArgumentException(ResourceStrings2.GetString(-923297865));
    }

    /// <summary>
    /// Writes one zero for each full 255 and then the remainder, e.g. 300 gives 0 then 45.
    /// </summary>
    private void WriteLongLength(int length) {
        var blocks = length / 255;
        for (var i = 0; i < blocks; i++) {
            GetOutput().Add(0);
        }

        GetOutput().Add((byte)(length - blocks * 255));
    }

    /// <summary>
    /// The low six bits fill the top of the first byte, keeping its two low bits free for a literal
    /// count, and bits 6 to 13 fill the second byte; 300 gives 176 then 4.
    /// </summary>
    private void WriteOffset(int offset) {
        GetOutput().Add((byte)(offset << 2));
        GetOutput().Add((byte)(offset >> 6));
    }

    private bool SequenceEquals(System.Collections.Generic.List<byte> first, System.Collections.Generic.List<byte> second) {
        if (first.Count != second.Count) {
            return false;
        }

        for (var i = 0; i < first.Count; i++) {
            if (first[i] != second[i]) {
                return false;
            }
        }

        return true;
    }

    private System.Collections.Generic.List<byte> TakeRange(int start, int count) {
        var list = new System.Collections.Generic.List<byte>();
        for (var i = start; i < start + count; i++) {
            list.Add(GetInput()[i]);
        }

        return list;
    }
}
