/*
 * Formats an unsigned code as text of a given length and parses such text back into a code.
 */
using System;

internal interface ITextCodec {
    String FormatCode(UInt32 code, Int32 length);
    UInt32 ParseCode(String text, Int32 length);
}
