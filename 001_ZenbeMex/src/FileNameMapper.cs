/*
 * Maps file names that contain any character above 127 to a generated name made of the prefix, a
 * running counter and the original extension. It caches each mapping so the same input always
 * returns the same output. Pure ASCII names are returned unchanged.
 */
using System.Collections.Generic;
using System.IO;

internal sealed class FileNameMapper
{
    private readonly string _prefix;
    private readonly Dictionary<string, string> _names;
    private int _counter;

    internal FileNameMapper(string prefix)
    {
        _prefix = prefix;
        _names = new Dictionary<string, string>();
    }

    internal string Map(string name)
    {
        string result = name;
        if (HasNonAscii(name) && !_names.TryGetValue(name, out result))
        {
            result = CreateName(Path.GetExtension(name));
            _names.Add(name, result);
        }
        return result;
    }

    private string CreateName(string extension)
    {
        // The counter is incremented before formatting, so with prefix "f" the first non-ASCII
        // name "résumé.pdf" becomes "f" + Format(1) + ".pdf".
        _counter++;
        return _prefix + NumberFormatter3.Format(_counter) + extension;
    }

    private static bool HasNonAscii(string name)
    {
        for (int i = 0; i < name.Length; i++)
        {
            if (name[i] > 127)
                return true;
        }
        return false;
    }
}
