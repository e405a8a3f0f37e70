/*
 * Looks up a FileType by extension. Each extension is stored reversed in a trie and is searched
 * with FindReversed, so "docx" is stored as "xcod". Registration also fills caseMap, which the
 * lookup receives together with the extension.
 */
using System;
using GalnoRas.Search.Results;

internal static class FileTypeResolver2
{
    private static readonly CompactTrie trie;
    private static readonly char[] reversedBuffer;
    private static readonly char[] caseMap;

    static FileTypeResolver2()
    {
        trie = new CompactTrie(5120);
        reversedBuffer = new char[8];
        // Starts as the identity map for every UTF-16 code unit.
        caseMap = new char[65536];
        for (int i = 0; i < caseMap.Length; i++)
        {
            caseMap[i] = (char)i;
        }
        // Registration starts at index 1, so the type at index 0 is never added to the trie.
        for (int i = 1; i < FileType.AllTypes.Length; i++)
        {
            Register(FileType.AllTypes[i]);
        }
    }

    public static FileType FindFileType(string extension)
    {
        int index = trie.FindReversed(extension, caseMap);
        // A negative index means no registered extension matched.
        if (index < 0)
        {
            return FileType.Unknown;
        }
        return FileType.AllTypes[index];
    }

    private static void Register(FileType fileType)
    {
        string extension = fileType.Extension;
        for (int i = 0; i < extension.Length; i++)
        {
            char symbol = extension[i];
            char upper = char.ToUpperInvariant(symbol);
            // The upper-case form of each extension character is mapped to the character as
            // written in the registered extension.
            caseMap[upper] = symbol;
        }
        int last = extension.Length - 1;
        for (int i = last; i >= 0; i--)
        {
            // The reversed copy is built in the shared eight-character buffer, and only its first
            // extension.Length characters are passed to the trie.
            reversedBuffer[last - i] = extension[i];
        }
        trie.TryAddChars(reversedBuffer, extension.Length, fileType.GetIndex());
    }
}
