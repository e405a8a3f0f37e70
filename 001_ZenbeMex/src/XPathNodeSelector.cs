/*
 * Selects XML nodes by XPath from a byte buffer, optionally caching both the parsed document under
 * a key and each result list under the key and xpath pair. Prefix mappings arrive as an XML
 * fragment string and are turned into a prefix-to-URI dictionary used by every query. An empty
 * result triggers one retry with a reformatted xpath, and a result whose first node has a fixed
 * namespace URI triggers another query using the prefix mapped to that URI. BuildNodesFromXPath
 * passes the xpath's local names to pp methods, first in forward and then in reverse order, reads
 * the written stream back as a document and queries it with the same xpath.
 */
using System.Xml;

internal static class XPathNodeSelector
{
    /// <summary>
    /// Selects xml nodes from XML data.
    /// </summary>
    internal static System.Collections.Generic.IList<XmlNode> SelectNodes(
        byte[] dataBytes, string xpath, string prefixMappingsXml, string key, LUS cache)
    {
        // The catch path also returns this variable, so an exception yields whatever was assigned
        // before it, or an empty list.
        System.Collections.Generic.IList<XmlNode> nodes = new System.Collections.Generic.List<XmlNode>();
        try
        {
            System.Collections.Generic.IDictionary<string, string> prefixMappingDictionary;
            // The document is loaded before the result-cache check, so a new key is parsed and
            // stored even when only a result lookup was needed.
            XmlDocument rootDocument = LoadDocument(dataBytes, key, cache);
            if (cache != null && cache.u(key, xpath))
            {
                return cache.b(key, xpath);
            }

            prefixMappingDictionary = XPathNodeSelector.ParsePrefixMappings(prefixMappingsXml);
            nodes = HCB.p(rootDocument.DocumentElement, xpath, prefixMappingDictionary);

            // The retry runs only when nothing matched and the xpath lacks a fixed leading string.
            // The xpath is format argument 0 of the fallback pattern.
            if (nodes.Count == 0 && !xpath.StartsWith(YFP.O(-745917871), System.StringComparison.Ordinal))
            {
                nodes = HCB.p(rootDocument.DocumentElement, string.Format(YFP.O(-745957074), (object)xpath), prefixMappingDictionary);
            }

            // Only the first node's namespace is tested, so a mixed result list is judged by its
            // first entry.
            if (XPathNodeSelector.HasTargetNamespace(nodes))
            {
                string defaultPrefix = string.Empty;

                // With no mappings the dictionary is null and the prefix stays empty. Because of
                // the break, the first entry mapped to the URI wins.
                foreach (System.Collections.Generic.KeyValuePair<string, string> kvp in prefixMappingDictionary ?? new System.Collections.Generic.Dictionary<string, string>())
                {
                    if (YFP.O(-745681980) == kvp.Value)
                    {
                        defaultPrefix = kvp.Key;
                        break;
                    }
                }

                // The pattern receives the xpath as argument 0 and the found prefix as argument 1.
                string modifiedXPath = string.Format(YFP.O(-745682036), (object)xpath, (object)defaultPrefix);
                nodes = HCB.p(rootDocument.DocumentElement, modifiedXPath, prefixMappingDictionary);
            }

            if (cache != null)
            {
                // Stored after all retries, empty lists included, so a later cache hit skips every
                // retry.
                cache.g(key, xpath, nodes);
            }

            return nodes;
        }
        catch
        {
        }

        return nodes;
    }

    /// <summary>
    /// Extracts InnerText from node list. For nodes in the target namespace returns concatenated innerText separated
    /// with a separator, otherwise the innerText of the first node.
    /// </summary>
    internal static string GetInnerText(System.Collections.Generic.IList<XmlNode> nodes)
    {
        if (nodes.Count == 0) return string.Empty;
        if (!HasTargetNamespace(nodes)) return nodes[0].InnerText;

        System.Text.StringBuilder resultBuilder = new System.Text.StringBuilder();

        // The separator goes only between items, so three nodes give text1, separator, text2,
        // separator, text3.
        for (int i = nodes.Count, j = 0; j < i; j++)
        {
            resultBuilder.Append(nodes[j].InnerText);

            if (j != i - 1)
            {
                resultBuilder.Append(YFP.O(-745953505));
            }
        }

        return resultBuilder.ToString();
    }

    internal static bool HasTargetNamespace(System.Collections.Generic.IList<XmlNode> nodes)
    {
        return nodes.Count > 0 && nodes[0].NamespaceURI == YFP.O(-745681980);
    }
    
    internal static System.Collections.Generic.IList<XmlNode> BuildNodesFromXPath(string xpath, string prefixMappingsXml)
    {
        pp pp;
        System.IO.MemoryStream memoryStream = new System.IO.MemoryStream();
        pp = new pp(memoryStream, true);

        string[] xpathParts;
        System.Collections.Generic.IDictionary<string, string> dictionary = ParsePrefixMappings(prefixMappingsXml);

        // A leading slash or "//" produces empty parts, which both loops skip. For example "/a/b"
        // splits into "", "a" and "b".
        xpathParts = xpath.Split('/');

        pp.M();

        foreach (string part in xpathParts)
        {
            if (string.IsNullOrEmpty(part))
            {
                continue;
            }

            pp.jpiFv(GetLocalName(part));
            string prefix = GetNamespaceUri(part, dictionary);
            if (!string.IsNullOrEmpty(prefix))
            {
                pp.jpiFY(YFP.O(-745896892), prefix);
            }
        }

        System.Array.Reverse(xpathParts);
        foreach (string part in xpathParts)
        {
            if (!string.IsNullOrEmpty(part))
                pp.jpiFc(GetLocalName(part));
        }

        pp.jpiFm();

        // The stream is rewound so it is read from the start of what pp wrote.
        memoryStream.Position = 0;
        return HCB.p(HCB.m(memoryStream, true).DocumentElement, xpath, dictionary);
    }

    private static System.Collections.Generic.IDictionary<string, string> ParsePrefixMappings(string prefixMappingsXml)
    {
        // When MN.t fails the method returns null, and the callers handle null as no mappings.
        if (!MN.t(prefixMappingsXml))
        {
            return null;
        }
        // A prefix that occurs twice makes Dictionary.Add throw ArgumentException.
        TUb node = new TUb(YFP.O(-745682072) + prefixMappingsXml + YFP.O(-745682133), null);
        System.Collections.Generic.Dictionary<string, string> prefs = new System.Collections.Generic.Dictionary<string, string>();
        node.K();
        while (node.F(false))
        {
            prefs.Add(node.s(), node.r());
        }

        return prefs;
    }

    private static System.Xml.XmlDocument LoadDocument(byte[] dataBytes, string key, LUS cache)
    {
        // The document cache is keyed only by key, so a reused key returns the first document even
        // if dataBytes differ.
        if (cache != null && cache.O(key))
        {
            return cache.B(key);
        }

        System.Xml.XmlDocument rootDocument = HCB.m(new System.IO.MemoryStream(dataBytes), true);
        if (cache != null)
        {
            cache.e(key, rootDocument);
        }

        return rootDocument;
    }

    private static string GetLocalName(string nodePath)
    {
        string nodeName = nodePath;
        if (nodePath.Contains(YFP.O(-745844016)))
        {
            // Only the segment after the first colon is kept, so "p:a:b" gives "a".
            nodeName = nodePath.Split(':')[1];
        }

        if (nodeName.Contains(YFP.O(-745958281)))
        {
            // A predicate is dropped, so "item[2]" gives "item".
            nodeName = nodeName.Split('[')[0];
        }

        return nodeName;
    }

    private static string GetNamespaceUri(string nodePath, System.Collections.Generic.IDictionary<string, string> dictionary)
    {
        string prefix = string.Empty;
        if (nodePath.Contains(YFP.O(-745844016)))
        {
            prefix = nodePath.Split(':')[0];
        }

        // A part without a colon is looked up under the empty-string prefix.
        if (dictionary != null && dictionary.TryGetValue(prefix, out string uri))
        {
            return uri;
        }

        return string.Empty;
    }
}
