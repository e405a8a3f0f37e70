/*
 * Holds the flags, names and nesting depth of one entry identified by a key, and resolves data
 * about that key through the collection returned by the context's bcya(). The namespace, and the
 * prefix built from it, are computed on first request and then cached, so they reflect the key and
 * context as they were at that moment. GetTable builds a fresh lookup table from the node found
 * under the key, and FindMembers walks that table by path to collect the values whose kind matches
 * the one asked for.
 */
using System.Collections;

internal sealed class ContentRun
{
    private bool isPublic;
    private bool isGeneric;
    private int depth;
    private string argumentName;
    private bool isHidden;
    private bool isDeprecated;
    private string displayName;
    private string key;
    private bool isOptional;
    private NestedContent definition;
    /// <summary>
    /// Every lookup below goes through this context, so it must be set before GetNamespace,
    /// GetPrefix, GetTable or SetDepth is called.
    /// </summary>
    [TrackedAttribute]
    private Workbook3 context;
    private string prefix;
    private string namespaceName;

    internal ContentRun(Workbook3 context)
    {
        this.context = context;
    }

    internal Workbook3 GetContext()
    {
        return context;
    }

    internal void SetContext(Workbook3 context)
    {
        this.context = context;
    }

    internal bool GetIsPublic()
    {
        return isPublic;
    }

    internal void SetIsPublic(bool value)
    {
        isPublic = value;
    }

    internal bool GetIsGeneric()
    {
        return isGeneric;
    }

    internal void SetIsGeneric(bool value)
    {
        isGeneric = value;
    }

    internal int GetDepth()
    {
        return depth;
    }

    /// <summary>
    /// Besides storing the depth, this calls nvc with the new depth when nvg() reports a lower
    /// value, so afterwards that value is at least this depth; a smaller depth leaves it unchanged.
    /// </summary>
    internal void SetDepth(int value)
    {
        depth = value;
        if (context.bcya().nvg() < depth)
        {
            context.bcya().nvc(depth);
        }
    }

    public string GetArgumentName()
    {
        return argumentName;
    }

    public void SetArgumentName(string value)
    {
        argumentName = value;
    }

    internal bool GetIsHidden()
    {
        return isHidden;
    }

    internal void SetIsHidden(bool value)
    {
        isHidden = value;
    }

    internal bool GetIsDeprecated()
    {
        return isDeprecated;
    }

    internal void SetIsDeprecated(bool value)
    {
        isDeprecated = value;
    }

    public string GetDisplayName()
    {
        return displayName;
    }

    internal string GetDisplayNameRaw()
    {
        return displayName;
    }

    internal void SetDisplayName(string value)
    {
        displayName = value;
    }

    internal string GetFullName()
    {
        return GetPrefix() + displayName;
    }

    /// <summary>
    /// Cached after the first call. An empty namespace gives an empty prefix. Otherwise the
    /// namespace is looked up in the table from nve(), and the mapped name is followed by a pooled
    /// separator string; when nothing is mapped, the namespace itself is used instead of the mapped
    /// name.
    /// </summary>
    internal string GetPrefix()
    {
        if (prefix == null)
        {
            if (!string.IsNullOrEmpty(GetNamespace()))
            {
                string mapped = (string)GetContext().bcya().nve()[GetNamespace()];
                prefix = mapped == null
                    ? GetNamespace() + StringPool.Lookup(-187745934)
                    : mapped + StringPool.Lookup(-187745934);
            }
            else
            {
                prefix = string.Empty;
            }
        }
        return prefix;
    }

    /// <summary>
    /// Reads the namespace for the current key once. A null or empty result is stored as
    /// string.Empty, which keeps the field non-null, so the lookup is not repeated even when
    /// nothing was found.
    /// </summary>
    internal string GetNamespace()
    {
        if (namespaceName == null)
        {
            string value = GetContext().bcya().nvh(key).upv().bibm(StringPool.Lookup(-188245396));
            if (!string.IsNullOrEmpty(value))
            {
                namespaceName = value;
            }
            else
            {
                namespaceName = string.Empty;
            }
        }
        return namespaceName;
    }

    internal string GetKey()
    {
        return key;
    }

    internal void SetKey(string value)
    {
        key = value;
    }

    internal bool GetIsOptional()
    {
        return isOptional;
    }

    internal void SetIsOptional(bool value)
    {
        isOptional = value;
    }

    public NestedContent GetDefinition()
    {
        return definition;
    }

    internal void SetDefinition(NestedContent value)
    {
        definition = value;
    }

    /// <summary>
    /// Throws FormulaException with InvalidData and the key appended when no node exists for the
    /// key; otherwise a new DependencyGraphBuilder builds a new table on every call.
    /// </summary>
    internal Hashtable GetTable()
    {
        SeriesCollection4 collection = context.bcya();
        ElementNode5 node = collection.nvh(key).upv();
        if (node == null)
        {
            throw new FormulaException(ErrorKind.InvalidData, StringPool.Lookup(-188245380) + key);
        }

        DependencyGraphBuilder builder = new DependencyGraphBuilder(node, this);
        return builder.BuildTable();
    }

    internal ArrayList FindMembers(string path, int kind)
    {
        ArrayList result = new ArrayList();
        CollectMembers(path, kind, result);
        return result;
    }

    /// <summary>
    /// A path without the separator names a node. A leaf adds its value when the kinds match, while
    /// a node with attributes or children adds nothing itself and recurses once per attribute and
    /// once per child, with extended paths. A path containing the separator is split at its last
    /// occurrence into a node path and an attribute name, and only that attribute's value can be
    /// added. Each recursive call builds the table again through GetTable.
    /// </summary>
    private void CollectMembers(string path, int kind, ArrayList result)
    {
        Hashtable table = GetTable();
        int separatorIndex = path.LastIndexOf(StringPool.Lookup(-187856270));
        if (separatorIndex < 0)
        {
            TreeNode4 node = (TreeNode4)table[path];
            if (node != null)
            {
                if (node.attributes.Count == 0 && node.subNodes.Count == 0)
                {
                    if (node.HasValue())
                    {
                        NodeValue value = node.bkze;
                        if (value.bcha().orp() == kind)
                        {
                            result.Add(value.bchb());
                            return;
                        }
                    }
                }
                else
                {
                    foreach (CategoryEntry attribute in node.attributes)
                    {
                        CollectMembers(path + StringPool.Lookup(-187856270) + attribute.xxs, kind, result);
                    }
                    foreach (TreeNode4 child in node.subNodes)
                    {
                        CollectMembers(path + StringPool.Lookup(-187744852) + child.name, kind, result);
                    }
                }
            }
        }
        else
        {
            string nodePath = path.Substring(0, separatorIndex);
            // The attribute name begins two characters past the separator's start: for a separator
            // found at index 5, the name starts at index 7.
            string attributeName = path.Substring(separatorIndex + 2);
            TreeNode4 node = (TreeNode4)table[nodePath];
            if (node != null)
            {
                CategoryEntry attribute = node.FindAttribute(attributeName);
                if (attribute != null && attribute.xxz())
                {
                    NodeValue value = attribute.xxx;
                    if (value.bcha().orp() == kind)
                    {
                        result.Add(value.bchb());
                    }
                }
            }
        }
    }
}
