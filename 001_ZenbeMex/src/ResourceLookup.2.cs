/*
 * Builds a string-to-line table from an embedded text resource, loaded once and shared by all
 * callers. Load skips two header lines, then keys each line by the text between two delimiters
 * until the end of the stream or a terminator line. GetTable guards the load with double-checked
 * locking on a volatile field.
 */
using System;
using System.Collections.Generic;
using System.IO;

internal sealed class ResourceLookup : prm
{
    private static readonly object lockObject = new object();
    private static volatile Dictionary<string, string> cache;
    private static Dictionary<string, string> Load()
    {
        using (StreamReader sr = new StreamReader(aql.aetz(StringTable.cgza(1247252268))))
        {
            Dictionary<string, string> lookup = new Dictionary<string, string>(190);
            SkipHeader(sr);
            while (true)
            {
                string line = sr.ReadLine();
                if (line == null || line.StartsWith(StringTable.cgza(1247252201), StringComparison.Ordinal))
                    break;
                string key = GetKey(line);
                // Dictionary.Add throws on a repeated key, so two lines with the same key stop the
                // load.
                lookup.Add(key, line);
            }
            return lookup;
        }
    }

    private static string GetKey(string readLine)
    {
        int index = readLine.IndexOf(StringTable.cgza(1247145165), StringComparison.Ordinal);
        int endIndex = readLine.IndexOf(StringTable.cgza(1247037665), StringComparison.Ordinal);
        // The key lies strictly between the two delimiters. With the first at index 3 and the
        // second at 8, the key is the four characters at 4 through 7.
        return readLine.Substring(index + 1, endIndex - index - 1);
    }

    private static void SkipHeader(StreamReader sr)
    {
        sr.ReadLine();
        sr.ReadLine();
    }

    private static Dictionary<string, string> GetTable()
    {
        if (cache == null)
        {
            lock (lockObject)
            {
                // The second check inside the lock stops two threads from both loading. The field
                // is volatile, so the result is published fully built.
                if (cache == null)
                    cache = Load();
            }
        }
        return cache;
    }
}
