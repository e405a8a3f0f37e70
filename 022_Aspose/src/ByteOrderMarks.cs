/*
 * Static strings built once: U+FEFF, U+3F3F, and U+FEFF followed by a table string.
 */
using System;

internal static class ByteOrderMarks
{
    public static readonly String Utf16ByteOrderMark = Char.ConvertFromUtf32(0xFEFF);
    public static readonly String AlternateMark = Char.ConvertFromUtf32(0x3F3F);
    public static readonly String CombinedMark = String.Concat(Utf16ByteOrderMark, StringTable.szd(1625569489));
}
