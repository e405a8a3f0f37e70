internal static partial class CharCodec
{
  private static readonly StringPairMap pairMap;
  private static readonly string[] encodedStrings;

  internal static string CharFromCode(int code)
  {
    // Zero, invalid code points and surrogates all yield a single U+FFFD replacement character.
    if (code == 0 || !UnicodeHelper2.IsValidCodePoint(code) || UnicodeHelper2.IsSurrogateRange(code))
      return new string('�', 1);
    // Highest code the table covers: with N entries, codes 128 through 127+N index encodedStrings,
    // so code 130 reads entry 2.
    int length = 128 /*0x80*/ + CharCodec.encodedStrings.Length - 1;
    return code >= 128 /*0x80*/ && code <= length ? CharCodec.encodedStrings[code - 128 /*0x80*/] : UnicodeHelper2.CodePointToString(code);
  }

  internal static string DecodeString(string value) => CharCodec.pairMap.GetValue(value);

  internal static bool IsEncodedString(string value) => CharCodec.pairMap.ContainsKey(value);
}
