/*
 * Parses a text into a tree of named nodes with values, then answers dotted-path queries against
 * it. Nothing is parsed until HasPath or GetValue finds the root empty. Parse then runs Tokenize,
 * which splits the source on four separator strings from ResourceStrings and ignores separators
 * inside double quotes, and ParseNodes, which builds nodes from the tokens. The tokens list and
 * the position cursor are shared by every recursive ParseNodes call, so a nested call resumes
 * where its caller stopped. Lookups start at the first top-level node and descend one path segment
 * per level.
 */
using System;
using System.Collections.Generic;
using System.Text;

internal sealed class ConfigParser
{
    /// <summary>
    /// Tree node with a name, a value and a child list. GetChildren returns the live list, so
    /// parsing adds children to it directly.
    /// </summary>
    private sealed class ConfigNode
    {
        private string name;
	    
        private string value;
	    
        private readonly System.Collections.Generic.List<ConfigParser.ConfigNode> children = new System.Collections.Generic.List<ConfigParser.ConfigNode>();

        internal string GetName()
        {
            return name;
        }
	    
        internal void SetName(string newName)
        {
            name = newName;
        }
	    
        internal string GetNodeValue()
        {
            return value;
        }
	    
        internal void SetNodeValue(string newValue)
        {
            value = newValue;
        }
	    
        internal System.Collections.Generic.List<ConfigParser.ConfigNode> GetChildren()
        {
            return children;
        }
	    
        /// <summary>
        /// Returns the first child whose name equals childName by ordinal string comparison.
        /// Returns null when there are no children or none matches. NameMatcher carries the target
        /// name into the List.Find predicate.
        /// </summary>
        public ConfigParser.ConfigNode FindChild(string childName)
        {
            NameMatcher matcher = new NameMatcher();
            matcher.targetName = childName;
            if (children.Count == 0)
            {
                return null;
            }
            return children.Find(matcher.MatchesName);
        }

        private sealed class NameMatcher
        {
            public string targetName;
	   
            internal bool MatchesName(ConfigParser.ConfigNode node)
            {
                return node.GetName() == targetName;
            }
        }
    }

    private readonly string source;
    /// <summary>
    /// Index into tokens, shared by all recursive ParseNodes calls, so the tokens a nested level
    /// consumes are skipped by its caller.
    /// </summary>
    private int position;
    private readonly System.Collections.Generic.List<string> tokens = new System.Collections.Generic.List<string>();
    
    /// <summary>
    /// Holds the parsed top-level nodes. Lookups begin at its first child, so the first path
    /// segment names a child of that node, not the node itself.
    /// </summary>
    private readonly ConfigNode root = new ConfigNode();
    
    public ConfigParser(string text)
    {
        source = text;
    }

    /// <summary>
    /// The path "a.b" splits into "a" and "b". The result is true only when the first top-level
    /// node has a child "a" and that child has a child "b".
    /// </summary>
    public bool HasPath(string path)
    {
        if (root.GetChildren().Count == 0)
        {
            Parse();
        }
        if (root.GetChildren().Count == 0)
        {
            return false;
        }
        ConfigNode node = root.GetChildren()[0];
        string[] array = path.Split('.');
        foreach (string part in array)
        {
            node = node.FindChild(part);
            if (node == null)
            {
                return false;
            }
        }
        return true;
    }
    
    /// <summary>
    /// Walks the path as HasPath does and returns the value of the last node. A missing segment or
    /// an empty tree gives an empty string, which looks the same as a node whose value is empty.
    /// </summary>
    public string GetValue(string path)
    {
        if (root.GetChildren().Count == 0)
        {
            Parse();
        }
        if (root.GetChildren().Count == 0)
        {
            return string.Empty;
        }
        ConfigNode node = root.GetChildren()[0];
        string[] array = path.Split('.');
        foreach (string part in array)
        {
            node = node.FindChild(part);
            if (node == null)
            {
                return string.Empty;
            }
        }
        return node.GetNodeValue();
    }
    
    /// <summary>
    /// Counts the double quotes before index, and an odd count means index lies inside a quoted
    /// run. For k="x;y" and index 4, the prefix k="x holds one quote, so the result is true. A
    /// negative index gives false.
    /// </summary>
    private static bool IsInsideQuotes(string text, int index)
    {
        int count = 0;
        if (index < 0)
        {
            return false;
        }
        string prefix = text.Substring(0, index);
        for (int i = 0; i < prefix.Length; i++)
        {
            if (prefix[i] == '"')
            {
                count++;
            }
        }
        return count % 2 != 0;
    }
    
    private static ConfigNode AddNode(System.Collections.Generic.List<ConfigNode> list, string name, string value)
    {
        ConfigNode node = new ConfigNode();
        node.SetName(name);
        node.SetNodeValue(value);
        var added = node;
        list.Add(added);
        return added;
    }
    
    /// <summary>
    /// At each position from start, tries the separators in array order, so the earlier entry wins
    /// when two match at the same place. Returns that position and the separator's slot, or -1 for
    /// both when nothing matches.
    /// </summary>
    private static int FindNextToken(string text, string[] separators, int start, out int separatorIndex)
    {
        for (int i = start; i < text.Length; i++)
        {
            for (int j = 0; j < separators.Length; j++)
            {
                string separator = separators[j];
                int length = separator.Length;
                if (text.Substring(i, length) == separator)
                {
                    separatorIndex = j;
                    return i;
                }
            }
        }
        separatorIndex = -1;
        return -1;
    }
    
    private void Parse()
    {
        Tokenize();
        root.GetChildren().AddRange(ParseNodes());
    }

    /// <summary>
    /// Reads one nesting level. The first separator switches to value mode and the fourth switches
    /// back to name mode. The second opens a node from the pending name and value and parses its
    /// children recursively. The third ends the level. Any other token becomes the name in name
    /// mode, or in value mode the value of a new leaf. Value mode stays on after a leaf until the
    /// fourth separator appears.
    /// </summary>
    private System.Collections.Generic.List<ConfigNode> ParseNodes()
    {
        bool readingName = true;
        bool readingValue = false;
        string name = string.Empty;
        string value = string.Empty;
        System.Collections.Generic.List<ConfigNode> list = new System.Collections.Generic.List<ConfigNode>();
        for (; position < tokens.Count; position++)
        {
            string token = tokens[position];

            if (token == ResourceStrings.GetString(-1405837271))
            {
                readingName = false;
                readingValue = true;
            }
            else if (token == ResourceStrings.GetString(-1405648710))
            {
                ConfigNode node = AddNode(list, name, value);
                name = string.Empty;
                value = string.Empty;

                // Step past the opening token so the child level starts at its first token. When
                // the child returns at its closing token, this loop's increment steps past that
                // token too.
                position++;
                node.GetChildren().AddRange(ParseNodes());
            }
            else if (token == ResourceStrings.GetString(-1405648702))
            {
                // Returns without advancing, so the caller's loop increment consumes this closing
                // token.
                return list;
            }
            else if (token == ResourceStrings.GetString(-1405621346))
            {
                readingName = true;
                readingValue = false;
            }
            else
            {
                if (readingName)
                {
                    name = token;
                }
                else if (readingValue)
                {
                    value = token;
                    AddNode(list, name, value);
                    name = string.Empty;
                    value = string.Empty;
                }
            }
        }
        return list;
    }

    /// <summary>
    /// Separators are listed in the same order as the checks in ParseNodes. Each unquoted separator
    /// becomes its own token. Before it goes the trimmed text since tokenStart, with every
    /// occurrence of another resource string removed; that text is dropped if it ends up empty.
    /// </summary>
    private void Tokenize()
    {
        string[] array = new string[]
        {
            ResourceStrings.GetString(-1405837271),
            ResourceStrings.GetString(-1405621346),
            ResourceStrings.GetString(-1405648710),
            ResourceStrings.GetString(-1405648702)
        };
        int i = 0;
        int tokenStart = 0;
        string text = source;

        while (i < text.Length)
        {
            int found = FindNextToken(text, array, i, out int separatorIndex);
            if (separatorIndex < 0)
            {
                break;
            }
            string str = array[separatorIndex];
            if (found < 0)
            {
                break;
            }
            if (!IsInsideQuotes(text, found))
            {
                if (found - i > 0)
                {
                    string text2 = text.Substring(tokenStart, found - tokenStart).Trim();
                    text2 = text2.Replace(ResourceStrings.GetString(-1405837263), string.Empty);
                    if (!string.IsNullOrEmpty(text2))
                    {
                        tokens.Add(text2);
                    }
                }
                tokens.Add(str);
                // tokenStart moves only past unquoted separators, so a quoted separator stays
                // inside the surrounding text token.
                tokenStart = found + str.Length;
            }
            i = found + str.Length;
        }
    }
}
