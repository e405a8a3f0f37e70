/*
 * Applies locale-specific text substitutions. The locale picks a resource path from a map that is
 * loaded lazily. The resolvers for that path are loaded once and cached, and each resolver
 * rewrites the output of the one before it.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;

/// <summary>
/// Replaces text using substitution data chosen by locale.
/// </summary>
internal sealed class TextReplacer2 : IGlyphProvider
{
    private readonly Lazy<Dictionary<string, string>> mSubstitutorsPaths;
    private readonly ConcurrentDictionary<string, ISymbolResolver[]> mSubstitutors;

    /// <summary>
    /// Initializes a new instance of <see cref="TextReplacer2"/>.
    /// </summary>
    public TextReplacer2()
    {
        // The path map is loaded on the first use of Value, not here.
        mSubstitutorsPaths = new Lazy<Dictionary<string, string>>(ResourceLoader.LoadPathMap);
        mSubstitutors = new ConcurrentDictionary<string, ISymbolResolver[]>();
    }

    /// <summary>
    /// Replaces the text using the substitution data of the specified locale.
    /// </summary>
    /// <param name="locale">The locale id.</param>
    /// <param name="text">The text to replace.</param>
    /// <returns>Substituted text.</returns>
    public ItemList<char> LoadGlyphs(string locale, ItemList<char> text)
    {
        // A blank locale, empty text, no matching path or no resolvers all return the same list
        // unchanged.
        if (string.IsNullOrWhiteSpace(locale) || FontResolver.IsEmpty(text))
            return text;

        string path = GetSubstitutorPath(locale);
        if (string.IsNullOrWhiteSpace(path))
            return text;

        return GetSubstitutedText(path, text);
    }

    private static ISymbolResolver[] LoadSubstitutors(string substitutorPath)
    {
        // A null load becomes an empty array, which GetSubstitutedText treats as nothing to do.
        return ResourceLoader.LoadRecords(substitutorPath) ?? new ISymbolResolver[0];
    }

    private string GetSubstitutorPath(string locale)
    {
        foreach(KeyValuePair<string, string> substitutorPath in mSubstitutorsPaths.Value)
        {
            // This is a substring match, so a key "de" matches locale "de-CH". The first fitting
            // key in the map's enumeration order wins.
            if (locale.Contains(substitutorPath.Key))
                return substitutorPath.Value;
        }

        return string.Empty;
    }

    private ItemList<char> GetSubstitutedText(string substitutorPath, ItemList<char> text)
    {
        // GetOrAdd caches the resolvers per path. Under concurrent first calls the loader may run
        // more than once, but only one result is kept.
        ISymbolResolver[] substitutors = mSubstitutors.GetOrAdd(substitutorPath, LoadSubstitutors);
        if (substitutors.Length == 0)
            return text;

        string substitutedText = text.ToString();
        foreach (ISymbolResolver substitutor in substitutors)
        {
            string currentText = substitutor.ResolveSymbol(substitutedText);
            if (!currentText.Equals(substitutedText))
                substitutedText = currentText;
        }

        // A new list is built here even when no resolver changed the text.
        return FontResolver.CreateList(substitutedText);
    }
}
