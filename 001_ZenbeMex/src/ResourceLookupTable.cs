/*
 * Loads a string-keyed table from an embedded text resource once per process and caches it in a
 * static field. GetEntries uses double-checked locking on the volatile mEntries, so only one
 * thread runs LoadEntries and the others get the finished dictionary.
 */
using System;
using System.Collections.Generic;
using System.IO;

internal sealed class ResourceLookupTable : ITextEscaper
{
    private readonly static object mSyncRoot = new object();

    /// <summary>
    /// Loads the lookup table from the embedded resource.
    /// </summary>
    static System.Collections.Generic.Dictionary<string, string> LoadEntries()
    {
        using (System.IO.Stream s = EmbeddedResourceLoader.OpenEmbeddedStream(StringTable.cgza(1247252347)))
        {
            using (System.IO.StreamReader sr = new System.IO.StreamReader(s))
            {
                System.Collections.Generic.Dictionary<string, string> Info = new System.Collections.Generic.Dictionary<string, string>(190);

                SkipHeader(sr);

                string line = sr.ReadLine();
                while (line != null)
                {
                    // Reading stops at the end of the stream or at the first line starting with
                    // the terminator prefix, and every other line is stored whole under its key. A
                    // repeated key makes Add throw, which leaves mEntries null, so a later call
                    // loads the table again.
                    if (line.StartsWith(StringTable.cgza(1247252291), StringComparison.Ordinal))
                        break;

                    string key = ExtractKey(line);
                    Info.Add(key, line);

                    line = sr.ReadLine();
                }

                return Info;
            }
        }
    }

    /// <summary>
    /// Extracts the key of a line.
    /// </summary>
    static string ExtractKey(string line)
    {
        int posTabBegin = line.IndexOf(StringTable.cgza(1247145165), StringComparison.Ordinal);
        int posTabEnd = line.IndexOf(StringTable.cgza(1247037665), StringComparison.Ordinal);
        // The key is the text between the first two markers. If the closing marker is missing, the
        // length is negative and Substring throws ArgumentOutOfRangeException.
        return line.Substring(posTabBegin + 1, posTabEnd - posTabBegin - 1);
    }

    /// <summary>
    /// Skips the two header lines.
    /// </summary>
    static void SkipHeader(System.IO.StreamReader sr)
    {
        sr.ReadLine();
        sr.ReadLine();
    }

    static IDictionary<string, string> GetEntries()
    {
        if (mEntries == null)
        {
            lock (mSyncRoot) // thread safe
            {
                if (mEntries == null)
                    mEntries = LoadEntries();
            }
        }

        return mEntries;
    }

    static volatile System.Collections.Generic.Dictionary<string, string> mEntries;
}
