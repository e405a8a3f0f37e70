/*
 * Serves as the base for text normalizers, whose subclasses decide whether a buffer needs
 * normalizing and produce the normalized buffer. A static table, built once per type, maps
 * eighteen character codes to replacements: five go to table strings and thirteen to empty
 * strings.
 */
using System.Collections.Generic;

internal abstract class LigatureNormalizer
{
    private static readonly IReadOnlyDictionary<int, string> sReplacements;

    internal abstract bool IsNormalizable(ReadOnlyBuffer<char> text);
    internal abstract ReadOnlyBuffer<char> Normalize(ReadOnlyBuffer<char> text);

    static LigatureNormalizer()
    {
        sReplacements = new Dictionary<int, string>()
        {
            { 64256, StringTable.GetString(1247019336) },
            { 64259, StringTable.GetString(1247019335) },
            { 64260, StringTable.GetString(1247019325) },
            { 64257, StringTable.GetString(1247021789) },
            { 64258, StringTable.GetString(1247021780) },
            { 9, string.Empty },
            { 12, string.Empty },
            { 13, string.Empty },
            { 10, string.Empty },
            { 11, string.Empty },
            { 160, string.Empty },
            { 7, string.Empty },
            { 14, string.Empty },
            { 19, string.Empty },
            { 20, string.Empty },
            { 21, string.Empty },
            { 30, string.Empty },
            { 31, string.Empty }
        };
    }

    protected LigatureNormalizer()
    {
    }

    internal string NormalizeText(string text)
    {
        // Copies the string into a char array so it can be wrapped as a read-only buffer; a null
        // string throws at this call.
        char[] chars = text.ToCharArray();
        return Normalize((ReadOnlyBuffer<char>)chars).ToString();
    }
}
