/*
 * Maps a code from 0 to 127 onto a small layout record by range: below 10, below 20, below 84,
 * below 120, below 124, and the rest. Lookup is a pure static function, so a caller can call it at
 * any time and gets a fresh struct on each call. Fields that a branch does not assign keep their
 * zero defaults.
 */
using System;

internal sealed class CodeTable
{
    public CodeTable()
    {
    }

    public static CodeEntry Lookup(int code)
    {
        // Negative codes and codes above 127 throw instead of falling into the last branch.
        if (code > 127 || code < 0)
        {
            throw new IndexOutOfRangeException(ResourceStrings.GetString(-1405645409));
        }
        CodeEntry result;
        // This branch sets Span and Step but leaves Bits and Start at zero. For code 5: Step = 256
        // * 2 = 512, and IsHalfEven is false.
        if (code < 10)
        {
            result = default(CodeEntry);
            result.Kind = 2;
            result.Span = 8;
            result.Step = (ushort)(256 * (code / 2));
            result.IsHalfEven = (code & 1) == 0;
        }
        else if (code < 20)
        {
            result = default(CodeEntry);
            result.Kind = 2;
            result.Bits = 8;
            result.Start = (ushort)((code - 10) / 2 * 256);
            result.IsEven = (code & 1) == 0;
        }
        else if (code < 84)
        {
            // Start goes up by 16 for every 16 codes. For code 37: start = 1 * 16 + 1 = 17, Step =
            // (37 - 20 - 17 + 1) / 4 * 16 + 1 = 1, IsEven is false, and IsHalfEven is true because
            // 8 is even.
            var start = (ushort)((code - 20) / 16 * 16 + 1);
            result = default(CodeEntry);
            result.Kind = 2;
            result.Bits = 4;
            result.Span = 4;
            result.Start = start;
            result.Step = (ushort)((code - 20 - start + 1) / 4 * 16 + 1);
            result.IsEven = (code & 1) == 0;
            result.IsHalfEven = ((code - 20) / 2 & 1) == 0;
        }
        else if (code < 120)
        {
            // Start goes up by 256 for every 12 codes. For code 100: start2 = 257, Step = (16 -
            // 12) / 4 * 256 + 1 = 257, and IsHalfEven is true because (16 / 2) is even.
            var start2 = (ushort)((code - 84) / 12 * 256 + 1);
            result = default(CodeEntry);
            result.Kind = 3;
            result.Bits = 8;
            result.Span = 8;
            result.Start = start2;
            result.Step = (ushort)((code - 84 - (start2 - 1) / 256 * 12) / 4 * 256 + 1);
            result.IsEven = (code & 1) == 0;
            result.IsHalfEven = ((code - 84) / 2 & 1) == 0;
        }
        else if (code < 124)
        {
            result = default(CodeEntry);
            result.Kind = 4;
            result.Bits = 12;
            result.Span = 12;
            result.IsEven = (code & 1) == 0;
            result.IsHalfEven = ((code - 120) / 2 & 1) == 0;
        }
        else
        {
            result = default(CodeEntry);
            result.Kind = 5;
            result.Bits = 16;
            result.Span = 16;
            result.IsEven = (code & 1) == 0;
            result.IsHalfEven = ((code - 124) / 2 & 1) == 0;
        }
        return result;
    }

    public struct CodeEntry
    {
        public byte Kind;

        public byte Bits;

        public byte Span;

        public ushort Start;

        public ushort Step;

        public bool IsEven;

        public bool IsHalfEven;
    }
}
