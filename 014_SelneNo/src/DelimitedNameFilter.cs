using System;
using System.Collections.Generic;
using System.Text;

internal sealed class DelimitedNameFilter : LabeledValue
{
    private IList<string> prefixes;

    public DelimitedNameFilter(IList<string> prefixes) : base(StringDecoder.DecodeString(312676989))
    {
        this.prefixes = prefixes;
    }

    public override short GetVersion()
    {
        return 6;
    }

    /// <summary>
    /// The label is the key followed by the prefixes joined with a fixed separator, wrapped in
    /// fixed text. An empty list adds nothing between them.
    /// </summary>
    public override string GetLabel()
    {
        StringBuilder stringBuilder = new StringBuilder();
        if (prefixes.Count != 0)
        {
            stringBuilder.Append(prefixes[0]);
            for (int i = 1; i < prefixes.Count; i++)
            {
                stringBuilder.Append(StringDecoder.DecodeString(312690111)).Append(prefixes[i]);
            }
        }
        return StringDecoder.DecodeString(312691267) + GetKey()
                   + stringBuilder + StringDecoder.DecodeString(312689988);
    }

    /// <summary>
    /// Uses the language set directly on the document if there is one, otherwise the language from
    /// its metadata. A null or empty language never matches, and neither does an empty prefix list.
    /// </summary>
    public override bool __n0f2baddbce88d6ea26cd440a(IDocumentStore a, string b)
    {
        string language;
        if (a.__n443b35f64b765689c18fb543(StringDecoder.DecodeString(312676977)))
        {
            language = a.__n40c31deb3ebe8211a99a6e8a(StringDecoder.DecodeString(312676977));
        }
        else
        {
            language = ((IPropertyContainer) a.__na67759d47034f26af408083a()).GetMetadata().__n802d8667374998ce95b3b13f().__nab738f29aee0ee563f19e1ff();
        }
        if (String.IsNullOrEmpty(language))
        {
            return false;
        }
        foreach (string prefix in prefixes)
        {
            if (IsPrefixMatch(language, prefix))
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Case-insensitive match of a whole tag or its leading subtags. For example, "en" matches
    /// "en", "EN" and "en-US", but not "eng".
    /// </summary>
    internal bool IsPrefixMatch(string a, string b)
    {
        if (a.Length < b.Length)
            return false;
        if (a.Length == b.Length)
            return a.Equals(b, StringComparison.OrdinalIgnoreCase);
        if (!a.StartsWith(b, StringComparison.OrdinalIgnoreCase))
            return false;

        return a[b.Length] == '-';
    }
}
