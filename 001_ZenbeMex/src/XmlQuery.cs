/// <summary>
/// Runs path queries over XML bytes, with optional namespace declarations. When a TimeZoneContext
/// is given, it caches parsed documents and query results under a key. SelectNodes loads or reuses
/// the document, retries with a rewritten expression when nothing matches, and reselects when the
/// first match carries a particular namespace. SelectNodesByPath builds a nested skeleton document
/// from a slash-separated path and queries it. Helpers split prefixed path segments into prefix and
/// local name.
/// </summary>
internal static class XmlQuery
{
    /// <summary>
    /// d holds the bytes, e the expression, x the namespace declarations and y the cache key. Any
    /// exception is swallowed, and the method returns whatever list was assigned before the
    /// failure, which starts empty.
    /// </summary>
    internal static global::System.Collections.Generic.IList<global::System.Xml.XmlNode> SelectNodes(byte[] d, string e, string x, string y, TimeZoneContext cache)
    {
        global::System.Collections.Generic.IList<global::System.Xml.XmlNode> nodes = new global::System.Collections.Generic.List<global::System.Xml.XmlNode>();
        try
        {
            global::System.Collections.Generic.IDictionary<string, string> namespaces;
            // The document is loaded, and cached under y, before the result cache is checked, so
            // this runs even when cached nodes are then returned.
            global::System.Xml.XmlDocument xml = XmlQuery.LoadDocument(d, y, cache);

            if (cache != null && cache.ContainsNodes(y, e))
            {
                return cache.GetNodes(y, e);
            }

            namespaces = XmlQuery.ParseNamespaces(x);
            nodes = StringUnescaper.SelectNodes(xml.DocumentElement, e, namespaces);
            // If nothing matched and the expression does not start with the fixed prefix, the
            // expression is rewritten through a format string and queried again.
            if (nodes.Count == 0 && !e.StartsWith(StringTable2.Lookup(-2076934812), global::System.StringComparison.Ordinal))
            {
                nodes = StringUnescaper.SelectNodes(xml.DocumentElement, string.Format(StringTable2.Lookup(-2076715407), e), namespaces);
            }

            // When the first node is in the fixed namespace, the prefix declared for that
            // namespace URI is found (empty if none), and the query runs again with it. The new
            // result replaces the earlier one entirely.
            if (XmlQuery.HasNamespace(nodes))
            {
                string prefix;
                string path;
                prefix = string.Empty;
                foreach (global::System.Collections.Generic.KeyValuePair<string, string> value in namespaces)
                {
                    if (StringTable2.Lookup(-2076974452) == value.Value)
                    {
                        prefix = value.Key;
                        break;
                    }
                }
                {
                    path = string.Format(StringTable2.Lookup(-2076974396), e, prefix);
                    nodes = StringUnescaper.SelectNodes(xml.DocumentElement, path, namespaces);
                }
            }

            if (cache != null)
            {
                // Results are cached even when empty, so a later call with the same key and
                // expression returns the empty list directly.
                cache.SetNodes(y, e, nodes);
            }

            return nodes;
        }
        catch
        {
        }

        return nodes;
    }

    internal static string JoinText(global::System.Collections.Generic.IList<global::System.Xml.XmlNode> d)
    {
        // An empty list gives an empty string. Without the fixed namespace, only the first node's
        // text is returned. Otherwise all texts are joined with a separator between them and none
        // after the last, so nodes a, b, c give a, separator, b, separator, c.
        if (d.Count == 0)
        {
            return string.Empty;
        }

        if (!XmlQuery.HasNamespace(d))
        {
            return d[0].InnerText;
        }

        global::System.Text.StringBuilder e;
        int x;
        e = new global::System.Text.StringBuilder();
        x = d.Count;
        for (int i = 0; i < x; i++)
        {
            e.Append(d[i].InnerText);
            if (i != x - 1)
            {
                e.Append(StringTable2.Lookup(-2076720995));
            }
        }

        return e.ToString();
    }

    internal static bool HasNamespace(global::System.Collections.Generic.IList<global::System.Xml.XmlNode> d)
    {
        return d.Count > 0 && d[0].NamespaceURI == StringTable2.Lookup(-2076974452);
    }

    internal static global::System.Collections.Generic.IList<global::System.Xml.XmlNode> SelectNodesByPath(string d, string e)
    {
        IndentedXmlWriter writer;
        global::System.IO.MemoryStream stream;
        // Opens one element per non-empty segment in order, then closes them in reverse, so each
        // segment nests inside the one before it. Empty segments, such as the one from a leading
        // slash, are skipped in both passes.
        stream = new global::System.IO.MemoryStream();
        writer = new IndentedXmlWriter(stream, true);
        string[] parts;
        global::System.Collections.Generic.IDictionary<string, string> namespaces;
        namespaces = XmlQuery.ParseNamespaces(e);
        parts = d.Split('/');
        writer.WriteStandaloneDocument();
        foreach (string part in parts)
        {
            if (!string.IsNullOrEmpty(part))
            {
                writer.WriteStartElement(XmlQuery.GetLocalName(part));
                string uri;
                uri = XmlQuery.GetNamespaceUri(part, namespaces);
                // A namespace attribute is written only when the segment's prefix resolves to a
                // non-empty URI.
                if (!string.IsNullOrEmpty(uri))
                {
                    writer.WriteAttribute(StringTable2.Lookup(-2076910360), uri);
                }
            }
        }

        global::System.Array.Reverse(parts);
        foreach (string part in parts)
        {
            if (!string.IsNullOrEmpty(part))
            {
                writer.WriteFullEndElementNamed(XmlQuery.GetLocalName(part));
            }
        }

        writer.EndDocument();
        // The stream is rewound so the skeleton document is read from its start.
        stream.Position = 0L;
        return StringUnescaper.SelectNodes(StringUnescaper.LoadDocument(stream, true).DocumentElement, d, namespaces);
    }

    private static global::System.Collections.Generic.IDictionary<string, string> ParseNamespaces(string d)
    {
        // Returns null when the declarations are not valid. Otherwise they are wrapped in fixed
        // text and read as attributes, mapping each local name to its value. A repeated name makes
        // Dictionary.Add throw ArgumentException.
        if (!StringHelper.IsValid(d))
        {
            return null;
        }

        XmlReaderWrapper reader;
        global::System.Collections.Generic.Dictionary<string, string> dictionary;
        reader = new XmlReaderWrapper(StringTable2.Lookup(-2076973800) + d + StringTable2.Lookup(-2076973731), (global::System.Collections.Generic.IDictionary<string, string>)null);
        dictionary = new global::System.Collections.Generic.Dictionary<string, string>();
        reader.MoveToElement();
        while (reader.HasMoreAttributes(false))
        {
            dictionary.Add(reader.GetLocalName(), reader.GetValue());
        }

        return dictionary;
    }

    private static global::System.Xml.XmlDocument LoadDocument(byte[] d, string e, TimeZoneContext x)
    {
        // Documents are cached per key e. Without a context, the bytes are parsed on every call.
        if (x != null)
        {
            if (x.ContainsDocument(e))
            {
                return x.GetDocument(e);
            }
        }

        global::System.Xml.XmlDocument document;
        document = StringUnescaper.LoadDocument(new global::System.IO.MemoryStream(d), true);
        if (x != null)
        {
            x.SetDocument(e, document);
        }

        return document;
    }

    private static string GetLocalName(string d)
    {
        string localName;
        localName = string.Empty;
        // When the segment contains the marker text, the local name is the second piece of a split
        // on colons. A segment without the marker yields an empty local name.
        if (d.Contains(StringTable2.Lookup(-2076895508)))
        {
            localName = d.Split(':')[1];
        }

        // Any bracketed part is cut off, keeping only the text before the first '['.
        if (localName.Contains(StringTable2.Lookup(-2076716280)))
        {
            localName = localName.Split('[')[0];
        }

        return localName;
    }

    private static string GetNamespaceUri(string d, global::System.Collections.Generic.IDictionary<string, string> e)
    {
        string prefix;
        prefix = string.Empty;
        // The prefix is the text before the first colon, or empty when there is no marker. An
        // unknown prefix gives an empty URI.
        if (d.Contains(StringTable2.Lookup(-2076895508)))
        {
            prefix = d.Split(':')[0];
        }

        string uri;
        if (e.TryGetValue(prefix, out uri))
        {
            return uri;
        }

        return string.Empty;
    }
}
