using System.IO;
using System.Reflection;

/// <summary>
/// Spell checker dictionary loader
/// </summary>
internal static class DictionaryLoader
{
    /// <summary>
    /// Loads spell checker dictionary
    /// </summary>
    /// <returns>CompactTrie</returns>
    public static CompactTrie LoadDictionary()
    {
        CompactTrie spellCheckerTrie = null;
        // The trie is built while the stream is open, and the stream is disposed as soon as it
        // returns.
        using (Stream resourceStream = GetResourcesStream8())
        {
            CompactTrie fuzzySearchTrie = BlobFactory.cdxx(resourceStream);
            spellCheckerTrie = fuzzySearchTrie;
        }

        return spellCheckerTrie;
    }

    /// <summary>
    /// Gets resources stream
    /// </summary>
    /// <returns>Resources stream</returns>
    static Stream GetResourcesStream8()
    {
        // GetManifestResourceStream returns null when no resource has this exact, case-sensitive
        // name. A null is allowed inside the using block.
        return Assembly.GetExecutingAssembly().GetManifestResourceStream("GalnoRas.Search.Dictionaries.SpellChecker.Data.HuffmanEncodedDictionary646042510-freq-8.dat");
    }
}
