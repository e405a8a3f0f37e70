/*
 * Maps input strings to registered originals by removing two table-supplied substrings from each
 * side and matching by containment. Register must fill the map before TryResolve can succeed. On a
 * miss, Resolve looks the normalized input up in the injected ValueStore, falls back to a
 * mode-based message, and reports the miss to an optional opener.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.Collections.Concurrent;

internal sealed class NormalizedKeyCache : CacheBase
{
    /// <summary>
    /// Maps each normalized key to the original string registered for it; a later duplicate key
    /// overwrites the earlier one.
    /// </summary>
    private readonly ConcurrentDictionary<string, string> emsk;
    
    private readonly ValueStore emsl;

    public NormalizedKeyCache(ValueStore d)
    {
        emsk = new ConcurrentDictionary<string, string>();
        emsl = d;
    }

    public AlignmentKind Mode => AlignmentKind.Justify;

    public void Register(IReadOnlyCollection<string> d)
    {
        foreach (string x in d)
        {
            string y = emsm(x);
            // Null and empty entries normalize to null and are skipped.
            if (y != null)
            {
                emsk[y] = x;
            }
        }
    }

    public string Resolve(string d, IDocumentOpener e = null)
    {
        if (TryResolve(d, out string x))
        {
            return x;
        }

        string y = emsn(d);
        if (e != null)
        {
            // Called only on a miss, with the raw input and the fallback result.
            e.OpenWithPaths(d, y, StringTable.GetString(1246957193));
        }

        return y;
    }

    public bool TryResolve(string d, out string e)
    {
        e = null;
        if (string.IsNullOrEmpty(d))
        {
            return false;
        }

        string x = emsm(d);
        // Matching uses containment, not equality, so an input that normalizes to empty matches
        // every key.
        List<string> y = emsk.Keys
            .Where(z => z.Contains(x))
            .ToList();

        if (CollectionUtils.HasItems(y))
        {
            // The shortest matching key wins, and on ties the strict less-than keeps the first one
            // seen; with keys "ab" and "abc" and input "b", the original of "ab" is returned.
            string w = y.Aggregate((i, j) => j.Length < i.Length ? j : i);
            e = emsk[w];
            return true;
        }

        return false;
    }

    private static string emsm(string d)
    {
        if (string.IsNullOrEmpty(d))
        {
            return null;
        }

        return d
            .Replace(StringTable.GetString(1247032340), string.Empty)
            .Replace(StringTable.GetString(1247037317), string.Empty);
    }

    private string emsn(string d)
    {
        string e = emsm(d) ?? string.Empty;

        if (emsl.TryGetValue(e, out string x))
        {
            return x;
        }

        return ResourceLookup.GetFallbackMessage(Mode);
    }
}
