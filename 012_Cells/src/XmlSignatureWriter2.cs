/// <summary>
/// Writes XML text by hand for signature material and appends it to strings passed by reference.
/// AppendNodeXml serializes an element tree recursively: attributes come out in sorted order, and
/// each namespace-style key is written once per SeenKeys lifetime. BuildSignatureHeader turns a
/// signed-info element into header text and picks the digest. AppendResource parses wrapped content
/// and serializes its root element. AppendResourceFrom and AppendSchemaNodes gather reference ids,
/// read the matching entries from a package part, and write them out as new elements. Callers
/// should clear SeenKeys between separate outputs, or declarations already written stay suppressed.
/// </summary>
internal sealed class XmlSignatureWriter2 {
    /// <summary>
    /// Static and shared by every caller. Keys stay until ClearSeenKeys runs, so a second document
    /// built without clearing omits declarations already written for the first.
    /// </summary>
    internal static readonly System.Collections.Hashtable SeenKeys = new System.Collections.Hashtable();

    internal static string GetAttributeValue(Node2 node, string name)
    {
        ArchiveEntry2 attribute = default;

        // A null or empty attribute list gives string.Empty, the same result as a missing
        // attribute, so callers can't tell the two apart.
        if (node.bibl() != null && node.bibl().Count > 0)
        {
            foreach (ArchiveEntry2 entry in node.bibl())
            {
                attribute = entry;

                // The first attribute whose name matches with == (ordinal) wins.
                if (attribute.apvu() == name)
                {
                    string value = attribute.kjf();
                    return value;
                }
            }
        }

        return string.Empty;
    }

    public static void ClearSeenKeys()
    {
        SeenKeys.Clear();
    }

    public static void AppendNodeXml(ElementNode5 node, ref string xml, string defaultNamespace)
    {
        System.IDisposable disposable = default;
        string key = default;
        ArchiveEntry2 attribute = default;

        xml += StringPool.Lookup(-187698629) + node.apvu();
        System.Collections.IEnumerator enumerator;
        ArchiveEntry2 sortedAttribute;
        string namespaceUri = node.bibm(StringPool.Lookup(-187696177));
        // The element's own value is used first; defaultNamespace is used only when the element
        // has none. Either one is written only if SeenKeys lacks it, and it is then recorded
        // there.
        if (namespaceUri != null && !SeenKeys.ContainsKey((object)namespaceUri))
        {
            xml += StringPool.Lookup(-187698459) + namespaceUri + StringPool.Lookup(-187751795);
            SeenKeys.Add((object)namespaceUri, (object)0);
        }
        else if (namespaceUri == null && defaultNamespace != null && !SeenKeys.ContainsKey((object)defaultNamespace))
        {
            xml += StringPool.Lookup(-187698459) + defaultNamespace + StringPool.Lookup(-187751795);
            SeenKeys.Add((object)defaultNamespace, (object)0);
        }

        System.Collections.ArrayList sortKeys;
        string value;
        Node2 child;
        // Attributes are written only when bibn() is true; otherwise the start tag gets no
        // attributes.
        if (node.bibn())
        {
            sortKeys = new System.Collections.ArrayList();
            System.Collections.Hashtable namesByKey = new System.Collections.Hashtable();
            enumerator = node.bibl().GetEnumerator();
            try
            {
                while (enumerator.MoveNext())
                {
                    ArchiveEntry2 current = (ArchiveEntry2)enumerator.Current;
                    attribute = current;
                    char first = attribute.apvu()[0];
                    string name = attribute.apvu();
                    key = name;
                    // A name whose first character sorts below 'a' (uppercase, a digit or
                    // punctuation) gets a pool prefix on its sort key only. namesByKey maps that
                    // key back to the real name. A name must be non-empty, because of the [0]
                    // index.
                    if (first < 'a')
                    {
                        string prefixed = StringPool.Lookup(-187698454) + key;
                        key = prefixed;
                    }

                    namesByKey[(object)key] = (object)attribute.apvu();
                    sortKeys.Add((object)key);
                }
            }
            finally
            {
                System.IDisposable asDisposable = (object)enumerator as System.IDisposable;
                disposable = asDisposable;
                if (disposable != null)
                {
                    disposable.Dispose();
                }
            }

            // ArrayList.Sort uses the default comparer, which orders strings by the current
            // culture.
            sortKeys.Sort();

            enumerator = sortKeys.GetEnumerator();
            try
            {
                while (enumerator.MoveNext())
                {
                    string sortKey = (string)enumerator.Current;
                    string attributeName = (string)namesByKey[(object)sortKey];
                    sortedAttribute = node.bibl().azdo(attributeName);

                    // These attributes are checked against SeenKeys and skipped when null or
                    // already present. This branch does not add them to SeenKeys.
                    if (sortedAttribute.apvu().StartsWith(StringPool.Lookup(-187696177)))
                    {
                        if (sortedAttribute.bwun != null && !SeenKeys.ContainsKey((object)sortedAttribute.bwun))
                        {
                            xml = xml + StringPool.Lookup(-187746057) + sortedAttribute.apvu() + StringPool.Lookup(-187698685) + sortedAttribute.bwun + StringPool.Lookup(-187751795);
                        }
                    }
                    else
                    {
                        value = sortedAttribute.bwun;
                        // Only the attribute with this one pool name has its value passed through
                        // Encoding2.akat. Every other value is written exactly as stored.
                        if (sortedAttribute.apvu().Equals(StringPool.Lookup(-187696759)))
                        {
                            value = Encoding2.akat(value);
                        }

                        xml = xml + StringPool.Lookup(-187746057) + sortedAttribute.apvu() + StringPool.Lookup(-187698685) + value + StringPool.Lookup(-187751795);
                    }
                }
            }
            finally
            {
                disposable = (object)enumerator as System.IDisposable;
                if (disposable != null)
                {
                    disposable.Dispose();
                }
            }
        }

        // Closes the start tag once all attributes are written.
        xml += StringPool.Lookup(-187698678);
        enumerator = node.bwuu().GetEnumerator();
        try
        {
            while (enumerator.MoveNext())
            {
                child = (Node2)enumerator.Current;
                // Text children are appended as their raw bwun value. Every other child is cast to
                // ElementNode5 and recursed with the same defaultNamespace, so children must be
                // text or elements.
                if (child.bwuk == NodeKind2.Text)
                {
                    xml += ((LabelledRecord)child).bwun;
                    continue;
                }

                AppendNodeXml((ElementNode5)child, ref xml, defaultNamespace);
            }
        }
        finally
        {
            disposable = (object)enumerator as System.IDisposable;
            if (disposable != null)
            {
                disposable.Dispose();
            }
        }

        xml = xml + StringPool.Lookup(-187698670) + node.apvu() + StringPool.Lookup(-187698678);
    }

    public static string BuildSignatureHeader(ElementNode5 signedInfo, out Digest digest)
    {
        string header = string.Empty;
        header += StringPool.Lookup(-187698446);
        header += StringPool.Lookup(-187698512);
        // The algorithm is read from an attribute of a named child. For "abc-def" the part after
        // the last '-' is "def". A value without '-' is used whole, because LastIndexOf returns -1
        // and Substring(0) keeps the full string.
        string algorithm = GetAttributeValue(signedInfo[StringPool.Lookup(-187697876)], StringPool.Lookup(-187695238));
        string algorithmName = algorithm.Substring(algorithm.LastIndexOf('-') + 1);
        // ToLower uses the current culture. Any name that matches neither string falls back to
        // SHA1, the same as the first match.
        if (algorithmName.ToLower().Equals(StringPool.Lookup(-187697862)))
        {
            digest = Digest.SHA1;
        }
        else if (algorithmName.ToLower().Equals(StringPool.Lookup(-187697905)))
        {
            digest = Digest.SHA256;
        }
        else
        {
            digest = Digest.SHA1;
        }

        header = header + StringPool.Lookup(-187697902) + algorithm + StringPool.Lookup(-187697665);
        foreach (ElementNode5 reference in signedInfo.bwuu())
        {
            // Only children whose name starts with this pool string add a reference block; the
            // rest are skipped.
            if (reference.apvu().StartsWith(StringPool.Lookup(-187696061)))
            {
                header = header + StringPool.Lookup(-187697712) + GetAttributeValue((Node2)reference, StringPool.Lookup(-187698699)) + StringPool.Lookup(-187697752) + GetAttributeValue((Node2)reference, StringPool.Lookup(-187696759)) + StringPool.Lookup(-187697730);
                Node2 transforms = reference[StringPool.Lookup(-187695973)];
                // The transforms block, including its wrapper strings, is written only when the
                // child exists.
                if (transforms != null)
                {
                    header += StringPool.Lookup(-187697791);
                    foreach (Node2 transform in transforms.bwuu())
                    {
                        header = header + StringPool.Lookup(-187697774) + GetAttributeValue(transform, StringPool.Lookup(-187695238)) + StringPool.Lookup(-187698063);
                    }

                    header += StringPool.Lookup(-187698100);
                }

                // Appends the digest-method attribute and the text of a second named child, then
                // closes the reference.
                header = header + StringPool.Lookup(-187698088) + GetAttributeValue(reference[StringPool.Lookup(-187698120)], StringPool.Lookup(-187695238)) + StringPool.Lookup(-187698155) + reference[StringPool.Lookup(-187696749)].kjf() + StringPool.Lookup(-187697936);
                header += StringPool.Lookup(-187697969);
            }
        }

        header += StringPool.Lookup(-187697960);
        return header;
    }

    internal static void AppendResource(string content, ref string xml)
    {
        ArchiveBuilder builder = new ArchiveBuilder();
        // The content is wrapped in fixed text so it parses as one document. The first child's
        // bwuv element is serialized with a pool string as defaultNamespace.
        builder.AddFileWithFlags(StringPool.Lookup(-187697996) + content + StringPool.Lookup(-187697335), false, false);
        AppendNodeXml((ElementNode5)builder.bwuu()[0].bwuv(), ref xml, StringPool.Lookup(-187696173));
    }

    internal static void AppendResourceFrom(string content, ref string xml, Package package)
    {
        ArchiveBuilder builder = new ArchiveBuilder();

        builder.AddFileWithFlags(StringPool.Lookup(-187697326) + content + StringPool.Lookup(-187697187), false, false);
        AppendSchemaNodes(builder.GetSource(), ref xml, package);
    }

    internal static void AppendSchemaNodes(ElementNode5 node, ref string xml, Package package)
    {
        System.IDisposable disposable = default;
        ElementNode5 reference = default;
        System.Collections.IEnumerator enumerator;
        Element2 relationship;
        string uri;
        System.Collections.ArrayList ids = new System.Collections.ArrayList();

        // Collects one attribute value from each child named by this pool string. An absent
        // attribute adds string.Empty.
        enumerator = node.bwus(StringPool.Lookup(-187695224)).GetEnumerator();
        try
        {
            while (enumerator.MoveNext())
            {
                ElementNode5 current = (ElementNode5)enumerator.Current;
                reference = current;
                ids.Add((object)GetAttributeValue((Node2)reference, StringPool.Lookup(-187695510)));
            }
        }
        finally
        {
            System.IDisposable asDisposable = (object)enumerator as System.IDisposable;
            disposable = asDisposable;
            if (disposable != null)
            {
                disposable.Dispose();
            }
        }

        // Sorted with the culture-sensitive default comparer, so output follows id order, not
        // document order.
        ids.Sort();
        Element2 root = new Element2(StringPool.Lookup(-187698823), string.Empty);
        root.kdn.Add(new Attribute3(StringPool.Lookup(-187696177), StringPool.Lookup(-187698859)));
        uri = ((ElementNode5)node.bwuv()).bibl().azdo(StringPool.Lookup(-187696759)).kjf();
        // The uri must contain '?', because IndexOf returns -1 otherwise and Substring(0, -1)
        // throws ArgumentOutOfRangeException.
        uri = uri.Substring(0, uri.IndexOf('?'));
        System.Collections.IEnumerator itemEnumerator;
        ElementNode5 item;
        // Leading slashes are trimmed, so "/a/b.rels?x" looks up "a/b.rels". A missing entry
        // returns with nothing appended to xml.
        PackageEntry entry = package.bypw(uri.TrimStart('/'));
        if (entry == null)
        {
            return;
        }

        ArchiveBuilder builder = new ArchiveBuilder();
        System.IO.Stream stream = package.bypn(entry);

        enumerator = ids.GetEnumerator();
        try
        {
            // Parsing happens inside the try, so the stream is closed even when AddStream throws.
            builder.AddStream(stream);
            while (enumerator.MoveNext())
            {
                string id = (string)enumerator.Current;
                // Every id rescans the whole item list. A duplicate id in ids therefore yields
                // duplicate elements.
                itemEnumerator = builder.GetSource().bwuu().GetEnumerator();
                try
                {
                    while (itemEnumerator.MoveNext())
                    {
                        item = (ElementNode5)itemEnumerator.Current;
                        if (item.bibm(StringPool.Lookup(-187696273)) == id)
                        {
                            // Each match becomes a new element with four attributes: the id, two
                            // values copied from the item, and one fixed pool value.
                            relationship = new Element2(StringPool.Lookup(-187698920), string.Empty);
                            relationship.kdn.Add(new Attribute3(StringPool.Lookup(-187696273), id));
                            relationship.kdn.Add(new Attribute3(StringPool.Lookup(-187695179), item.bibm(StringPool.Lookup(-187695179))));
                            relationship.kdn.Add(new Attribute3(StringPool.Lookup(-187695147), StringPool.Lookup(-187697248)));
                            relationship.kdn.Add(new Attribute3(StringPool.Lookup(-187698699), item.bibm(StringPool.Lookup(-187698699))));
                            root.ardu(relationship);
                        }
                    }
                }
                finally
                {
                    disposable = (object)itemEnumerator as System.IDisposable;
                    if (disposable != null)
                    {
                        disposable.Dispose();
                    }
                }
            }
        }
        finally
        {
            disposable = (object)enumerator as System.IDisposable;
            if (disposable != null)
            {
                disposable.Dispose();
            }
            // Closed only after every id is processed, or when an exception leaves the loop.
            stream.Close();
        }

        // Serialized only after the loop, so the root and all its matches are written at the end
        // in one step.
        root.kdo(ref xml);
    }
}
