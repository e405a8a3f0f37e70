/// <summary>
/// Parses a delimited text into a tree of named nodes on the first lookup and answers dotted-path
/// queries against it. Tokenize splits the source at four delimiter strings and ignores those
/// inside double quotes. ParseNodes then builds nodes recursively from the token list, sharing the
/// position field across recursion levels. HasPath and GetPathValue descend one path segment per
/// tree level, starting under the first top-level node.
/// </summary>
internal sealed class PathTree {
    private readonly System.Collections.Generic.List<string> tokens = new System.Collections.Generic.List<string>();

    /// <summary>
    /// Synthetic node whose children are the top-level parsed nodes; an empty child list means
    /// nothing has been parsed into it.
    /// </summary>
    private readonly PathTree.Node2 root = new PathTree.Node2();

    private readonly string source;

    /// <summary>
    /// Cursor into tokens shared by every recursive ParseNodes call, so a caller resumes exactly
    /// where its nested call stopped.
    /// </summary>
    private int position;

    public PathTree(string a)
    {
        source = a;
    }

    public bool HasPath(string a)
    {
        // Parses lazily on the first query; later queries reuse the built tree.
        if (root.GetChildren().Count == 0)
            Parse();
        if (root.GetChildren().Count == 0)
            return false;
        // Lookup begins under the first top-level node, so the first segment names one of its
        // children. For example, if top node cfg has child a, then path "a" matches and "cfg.a"
        // does not.
        PathTree.Node2 node = root.GetChildren()[0];
        string[] array = a.Split('.');
        foreach (string key in array)
        {
            node = node.FindChild(key);
            if (node == null)
                return false;
        }
        return true;
    }

    public string GetPathValue(string a)
    {
        if (root.GetChildren().Count == 0)
            Parse();
        if (root.GetChildren().Count == 0)
            return string.Empty;
        PathTree.Node2 node = root.GetChildren()[0];
        string[] array = a.Split('.');
        foreach (string key in array)
        {
            node = node.FindChild(key);
            if (node == null)
                return string.Empty;
        }
        // Returns the last matched node's value; a branch node created at an opening delimiter
        // always carries an empty value.
        return node.GetValue();
    }

    private void Parse()
    {
        Tokenize();
        root.GetChildren().AddRange(ParseNodes());
    }

    /// <summary>
    /// Reads tokens into sibling nodes until the closing delimiter or the end of the tokens. A text
    /// token in name mode is held as the name. After the value delimiter, the next text token
    /// becomes a leaf with that name and value. The opening delimiter turns the held name into a
    /// branch whose children come from a nested call.
    /// </summary>
    private System.Collections.Generic.List<PathTree.Node2> ParseNodes()
    {
        bool readingName = true;
        bool readingValue = false;
        string name = string.Empty;
        string value = string.Empty;
        System.Collections.Generic.List<PathTree.Node2> result = new System.Collections.Generic.List<PathTree.Node2>();
        for (; position < tokens.Count; position++)
        {
            string text = tokens[position];
            if (text == ResourceStrings2.GetString(-923330392))
            {
                readingName = false;
                readingValue = true;
            }
            else if (text == ResourceStrings2.GetString(-923326331))
            {
                PathTree.Node2 item = AddNode(result, name, value);
                name = string.Empty;
                value = string.Empty;
                // Skips the opener so the nested call starts at the first child token. The nested
                // call returns with position on the closer, and this loop's increment then steps
                // past it.
                position++;
                item.GetChildren().AddRange(ParseNodes());
            }
            else if (text == ResourceStrings2.GetString(-923316977))
            {
                // Leaves position on the closer so the caller's loop increment consumes it.
                return result;
            }
            else if (text == ResourceStrings2.GetString(-923330500))
            {
                // The entry separator returns to name mode, so the next text token is taken as a
                // name.
                readingName = true;
                readingValue = false;
            }
            else if (readingName)
            {
                // A later name token before any value replaces this one.
                name = text;
            }
            else if (readingValue)
            {
                value = text;
                AddNode(result, name, value);
                name = string.Empty;
                value = string.Empty;
            }
        }
        return result;
    }

    private static PathTree.Node2 AddNode(System.Collections.Generic.List<PathTree.Node2> a, string b, string c)
    {
        PathTree.Node2 node = new PathTree.Node2();
        node.SetName(b);
        node.SetValue(c);
        a.Add(node);
        return node;
    }

    /// <summary>
    /// At each delimiter outside quotes, emits the trimmed text since the previous emitted
    /// delimiter (if non-empty) and then the delimiter itself. Text after the last delimiter is not
    /// emitted.
    /// </summary>
    private void Tokenize()
    {
        string[] array = new string[]
        {
        ResourceStrings2.GetString(-923330392),
        ResourceStrings2.GetString(-923330500),
        ResourceStrings2.GetString(-923326331),
        ResourceStrings2.GetString(-923316977)
        };
        int i = 0;
        int start = 0;
        while (i < source.Length)
        {
            int index = FindNextToken(source, array, i, out int tokenIndex);
            if (tokenIndex < 0)
                break;
            string token = array[tokenIndex];
            if (index < 0)
                break;
            // A quoted delimiter is passed over without moving start, so it stays inside the next
            // emitted segment.
            if (!IsInsideQuotes(source, index))
            {
                if (index - i > 0)
                {
                    string segment = source.Substring(start, index - start).Trim();
                    // One further string is stripped from every segment before it is stored.
                    segment = segment.Replace(ResourceStrings2.GetString(-923309250), string.Empty);
                    if (!string.IsNullOrEmpty(segment))
                        tokens.Add(segment);
                }
                tokens.Add(token);
                start = index + token.Length;
            }
            // The search resumes after the matched delimiter whether or not it was emitted.
            i = index + token.Length;
        }
    }

    /// <summary>
    /// Counts double-quote characters before index b; an odd count, such as one quote before it,
    /// means b lies inside a quoted span.
    /// </summary>
    private static bool IsInsideQuotes(string a, int b)
    {
        int quoteCount = 0;
        if (b < 0)
            return false;
        string prefix = a.Substring(0, b);
        for (int i = 0; i < prefix.Length; i++)
            if (prefix[i] == '\"')
                quoteCount++;
        return quoteCount % 2 == 1;
    }

    /// <summary>
    /// Returns the first index from c where any delimiter starts, with earlier entries in b winning
    /// at the same index, and sets g to that delimiter's slot; both are -1 when none is found.
    /// </summary>
    private static int FindNextToken(string a, string[] b, int c, out int g)
    {
        for (int i = c; i < a.Length; i++)
            for (int j = 0; j < b.Length; j++)
            {
                string token = b[j];
                int length = token.Length;
                if (a.Substring(i, length) == token)
                {
                    g = j;
                    return i;
                }
            }
        g = -1;
        return -1;
    }

    private sealed class Node2
    {
        private readonly System.Collections.Generic.List<PathTree.Node2> children = new System.Collections.Generic.List<PathTree.Node2>();

        private string name;

        private string value;

        public Node2()
        {
        }

        internal string GetName()
        {
            return name;
        }

        internal void SetName(string a)
        {
            name = a;
        }

        internal string GetValue()
        {
            return value;
        }

        internal void SetValue(string a)
        {
            value = a;
        }

        internal System.Collections.Generic.List<PathTree.Node2> GetChildren()
        {
            return children;
        }

        /// <summary>
        /// Returns the first child whose name is ordinal-equal, so with duplicate names only the
        /// first is reachable.
        /// </summary>
        public PathTree.Node2 FindChild(string a)
        {
            if (children.Count == 0)
                return null;
            return children.Find((PathTree.Node2 b) => b.GetName() == a);
        }
    }
}
