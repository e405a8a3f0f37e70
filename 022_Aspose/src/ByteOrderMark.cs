/*
 * Helpers that make a string begin with the character held in bomString. Null or empty input is
 * first replaced by a default.
 */
using System;

internal static class ByteOrderMark {
    public static readonly string bomString = char.ConvertFromUtf32(65279);
    public static readonly string bomTrimChars = char.ConvertFromUtf32(16191);
    public static readonly string bomPrefix = bomString + StringTable.DecodeString(2109502555);
    /// <summary>
    /// Null or empty input becomes bomPrefix, which already starts with bomString. Any other text
    /// missing that first character gets bomString prepended.
    /// </summary>
    public static string EnsureBom(string text) {
        if (string.IsNullOrEmpty(text)) {
            text = bomPrefix;
        }
        if (text[0].ToString() != bomString) {
            text = bomString + text;
        }
        return text;
    }
    public static string NormalizeBom(string text) {
        if (string.IsNullOrEmpty(text)) {
            text = bomString;
        }
        // Text starting with bomTrimChars has that character trimmed from both ends. The length
        // check below covers text that trimming left empty.
        if (text[0].ToString() == bomTrimChars) {
            text = text.Trim(bomTrimChars.ToCharArray());
        }
        if (text.Length == 0 || text[0].ToString() != bomString) {
            text = bomString + text;
        }
        return text;
    }
}
