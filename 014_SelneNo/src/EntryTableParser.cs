/*
 * Builds colour entries from text. The text is character-mirrored, two markers are removed, and it
 * is split on a separator with empty pieces dropped. Each piece goes to
 * OperatorParser.CreateOperator, and non-null results are kept by position.
 */
using System;
using System.Collections.Generic;

[TagAttribute]
internal sealed class EntryTableParser : OperatorParser
{
    internal static Dictionary<int, ColorEntry> ParseEntries(string text)
    {
        string[] parts = MirrorCharacters(text)
            .Replace(StringDecoder.DecodeString(312691327), string.Empty)
            .Replace(StringDecoder.DecodeString(312691213), string.Empty)
            .Split(new string[] { StringDecoder.DecodeString(312677356) }, StringSplitOptions.RemoveEmptyEntries);

        Dictionary<int, ColorEntry> entries = new Dictionary<int, ColorEntry>();
        for (int i = 0; i < parts.Length; i++)
        {
            ColorEntry entry = OperatorParser.CreateOperator(parts[i]);
            if (entry != null)
            {
                // Keys are positions after splitting, so a gap appears wherever a piece yields
                // null.
                entries.Add(i, entry);
            }
        }

        return entries;
    }

    internal static string MirrorCharacters(string text)
    {
        string result = string.Empty;
        for (int i = 0; i < text.Length; i++)
        {
            char symbol = text[i];
            if (symbol > ' ')
            {
                // A character above space maps to 159 minus its code, so 'a' (97) becomes '>'
                // (62).
                result += ((char)(159 - symbol)).ToString();
            }
            else
            {
                result += symbol.ToString();
            }
        }

        return result;
    }
}
