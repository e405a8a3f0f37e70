/*
 * Turns text into parsed values: TransformCharacters remaps each character, then ParseEntries
 * strips tabs and line feeds, splits on the platform newline and keeps each value
 * ShapeStringParser.Create returns non-null.
 */
using System;
using System.Collections.Generic;
using System.IO;

[Label]
internal sealed class DxfTextCodec : ShapeStringParser
{
    public DxfTextCodec()
    {
    }

    internal static Dictionary<int, CadValueBase> ParseEntries(string text)
    {
        string[] lines = TransformCharacters(text).Replace("\t", string.Empty).Replace("\n", string.Empty).Split(new string[] { Environment.NewLine }, StringSplitOptions.RemoveEmptyEntries);
        var entries = new Dictionary<int, CadValueBase>();
        for (int index = 0; index < lines.Length; index++)
        {
            CadValueBase entry = ShapeStringParser.Create(lines[index]);
            if (entry != null)
            {
                // Keys are split-line indices, so a line Create rejects leaves a gap, such as keys
                // 0 and 2 with no 1.
                entries.Add(index, entry);
            }
        }

        return entries;
    }

    internal static string TransformCharacters(string text)
    {
        string result = string.Empty;
        string source = text;
        for (int index = 0; index < source.Length; index++)
        {
            char character = source[index];
            if (character > ' ')
            {
                // Tab, line feed and space are at or below ' ' and pass unchanged, so stripping
                // them later works; others become 0x9F minus the code, e.g. 'A' (0x41) becomes
                // 0x5E '^'.
                result += ((char)(0x9F - character)).ToString();
            }
            else
            {
                result += character.ToString();
            }
        }

        return result;
    }
}
