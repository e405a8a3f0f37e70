/*
 * Parses text made of named groups and name/value pairs into a tree, then answers dotted-path
 * queries against it. Tokenize splits the text on four delimiter strings that lie outside double
 * quotes. BuildNodes walks the token list recursively, and its nested calls share tokenIndex, so
 * each call resumes where its child stopped. Parsing runs on the first query that finds the tree
 * empty. Paths start below the first top-level node, so a path never names that node itself.
 */
using System;
using System.Collections.Generic;

internal sealed class NestedTextParser {
    private readonly string text;
    private int tokenIndex;
    private readonly List<string> tokens = new List<string>();
    private readonly ParseNode root = new ParseNode();
    public NestedTextParser(string text) {
        this.text = text;
    }
    /// <summary>
    /// Walks one child for each dot-separated part: "a.b" needs a child a of the first top-level
    /// node and a child b under that. Any missing step gives false.
    /// </summary>
    public bool HasPath(string path) {
        if (root.GetChildren().Count == 0) {
            Parse();
        }
        if (root.GetChildren().Count == 0) {
            return false;
        }
        ParseNode node = root.GetChildren()[0];
        string[] parts = path.Split(new char[]{'.'});
        foreach (string part in parts) {
            node = node.FindChild(part);
            if (node == null) {
                return false;
            }
        }
        return true;
    }
    /// <summary>
    /// Uses the same walk as HasPath but returns the value of the node it finds, or an empty string
    /// when the tree is empty or any step is missing.
    /// </summary>
    public string GetPathValue(string path) {
        if (root.GetChildren().Count == 0) {
            Parse();
        }
        if (root.GetChildren().Count == 0) {
            return string.Empty;
        }
        ParseNode node = root.GetChildren()[0];
        string[] parts = path.Split(new char[]{'.'});
        foreach (string part in parts) {
            node = node.FindChild(part);
            if (node == null) {
                return string.Empty;
            }
        }
        return node.GetValue();
    }
    /// <summary>
    /// Counts the double quotes before position; an odd count means the position lies inside a
    /// quoted run. For example, after the text x, one quote and a, the count is 1.
    /// </summary>
    private static bool IsInsideQuotes(string source, int position) {
        int quoteCount = 0;
        if (position < 0) {
            return false;
        }
        string prefix = source.Substring(0, position);
        for (int i = 0; i < prefix.Length; i++) {
            if (prefix[i] == '"') {
                quoteCount++;
            }
        }
        return quoteCount % 2 != 0;
    }
    private static ParseNode AddNode(List<ParseNode> nodes, string name, string value) {
        ParseNode created = new ParseNode();
        created.SetName(name);
        created.SetValue(value);
        ParseNode node = created;
        nodes.Add(node);
        return node;
    }
    /// <summary>
    /// Tries every delimiter at each position from start onward, so the earliest match wins, and at
    /// a single position the delimiter listed first wins. Returns -1, with delimiterIndex -1, when
    /// nothing matches.
    /// </summary>
    private static int FindDelimiter(string source, string[] delimiters, int start, out int delimiterIndex) {
        for (int position = start; position < source.Length; position++) {
            for (int i = 0; i < delimiters.Length; i++) {
                string delimiter = delimiters[i];
                int length = delimiter.Length;
                if (source.Substring(position, length) == delimiter) {
                    delimiterIndex = i;
                    return position;
                }
            }
        }
        delimiterIndex = -1;
        return -1;
    }
    private void Parse() {
        Tokenize();
        root.GetChildren().AddRange(BuildNodes());
    }
    /// <summary>
    /// The first delimiter switches to reading a value and the second switches back to reading a
    /// name; a value token then adds a leaf node under the pending name. The third delimiter adds a
    /// node for the pending name and value and recurses to collect its children. The fourth
    /// delimiter ends the current level.
    /// </summary>
    private List<ParseNode> BuildNodes() {
        string token;
        string name;
        string value;
        List<ParseNode> nodes;
        bool readingName = true;
        bool readingValue = false;
        name = string.Empty;
        value = string.Empty;
        nodes = new List<ParseNode>();
        for (; tokenIndex < tokens.Count; tokenIndex++) {
            token = tokens[tokenIndex];
            if (token == StringTable.GetString(1522931419)) {
                readingName = false;
                readingValue = true;
            } else if (token == StringTable.GetString(1522869773)) {
                ParseNode node = AddNode(nodes, name, value);
                name = string.Empty;
                value = string.Empty;
                // Steps past the opening token. The child call returns with tokenIndex on the
                // closing token, and the increment of this loop then skips that token.
                tokenIndex++;
                node.GetChildren().AddRange(BuildNodes());
            } else if (token == StringTable.GetString(1522944722)) {
                return nodes;
            } else if (token == StringTable.GetString(1522929999)) {
                readingName = true;
                readingValue = false;
            } else if (readingName) {
                name = token;
            } else if (readingValue) {
                value = token;
                AddNode(nodes, name, value);
                name = string.Empty;
                value = string.Empty;
            }
        }
        return nodes;
    }
    private void Tokenize() {
        int position;
        int searchStart;
        string source;
        string token;
        int tokenStart;
        string delimiter;
        // Order matters: FindDelimiter tries these in this order at each position, and BuildNodes
        // gives them the roles value, name, open and close in the same order.
        string[] delimiters = new string[]{StringTable.GetString(1522931419), StringTable.GetString(1522929999), StringTable.GetString(1522869773), StringTable.GetString(1522944722)};
        searchStart = 0;
        tokenStart = 0;
        source = text;
        while (searchStart < source.Length) {
            int delimiterIndex;
            position = FindDelimiter(source, delimiters, searchStart, out delimiterIndex);
            if (delimiterIndex < 0) {
                break;
            }
            delimiter = delimiters[delimiterIndex];
            if (position < 0) {
                break;
            }
            // A delimiter inside quotes is not a token, and tokenStart is left where it was, so
            // the delimiter stays part of the surrounding text token.
            if (!IsInsideQuotes(source, position)) {
                if (position - searchStart > 0) {
                    // The text since the last unquoted delimiter is trimmed and cleared of one
                    // string-table sequence; an empty result is dropped.
                    token = source.Substring(tokenStart, position - tokenStart).Trim();
                    token = token.Replace(StringTable.GetString(1522944746), string.Empty);
                    if (!string.IsNullOrEmpty(token)) {
                        tokens.Add(token);
                    }
                }
                tokens.Add(delimiter);
                tokenStart = position + delimiter.Length;
            }
            // Searching resumes after the delimiter even when it was quoted, so the same match is
            // not found again.
            searchStart = position + delimiter.Length;
        }
    }
    private sealed class ParseNode {
        private string name;
        private string value;
        private readonly List<ParseNode> children = new List<ParseNode>();
        public ParseNode() {
        }
        internal string GetName() {
            return name;
        }
        internal void SetName(string name) {
            this.name = name;
        }
        internal string GetValue() {
            return value;
        }
        internal void SetValue(string value) {
            this.value = value;
        }
        internal List<ParseNode> GetChildren() {
            return children;
        }
        /// <summary>
        /// Returns the first child with exactly that name, or null when no child matches.
        /// </summary>
        public ParseNode FindChild(string childName) {
            NodeNameMatcher matcher = new NodeNameMatcher();
            matcher.childName = childName;
            if (children.Count == 0) {
                return null;
            }
            return children.Find(new Predicate<ParseNode>(matcher.MatchesName));
        }
        internal sealed class NodeNameMatcher {
            public string childName;
            public NodeNameMatcher() {
            }
            internal bool MatchesName(ParseNode node) {
                return node.GetName() == childName;
            }
        }
    }
}
