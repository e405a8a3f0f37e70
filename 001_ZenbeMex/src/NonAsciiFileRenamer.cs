/*
 * Maps each file name that contains a character above 127 to a generated name made of the prefix,
 * a counter and the original extension. A repeated input gets the same generated name back, and
 * names with only ASCII characters are returned unchanged.
 */
using System.Collections.Generic;
using System.IO;

internal sealed class NonAsciiFileRenamer
{
    private readonly string prefix;
    private readonly Dictionary<string, string> renamed;
    private int counter;

    internal NonAsciiFileRenamer(string prefix)
    {
        this.prefix = prefix;
        this.renamed = new Dictionary<string, string>();
    }

    internal string Rename(string fileName)
    {
        string text = fileName;
        if (NonAsciiFileRenamer.HasNonAscii(fileName) && !this.renamed.TryGetValue(fileName, out text))
        {
            text = this.CreateName(Path.GetExtension(fileName));
            this.renamed.Add(fileName, text);
        }

        return text;
    }

    private string CreateName(string extension)
    {
        // The counter is incremented before use, so the first generated name uses 1.
        this.counter = (this.counter + 1);
        return this.prefix + FormatHelper.FormatIntCurrent(this.counter) + extension;
    }

    private static bool HasNonAscii(string value)
    {
        string text = value;
        for (int i = 0; (i < text.Length); i = (i + 1))
        {
            char c = text[i];
            if (((long)c > 127L))
            {
                return true;
            }
        }

        return false;
    }
}
