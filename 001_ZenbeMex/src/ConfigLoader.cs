/*
 * Collects configuration items from a name tree. A pre-order walk loads inline text from matching
 * nodes and referenced sources resolved against a base path. Each parsed item is routed by its
 * context into one of four lists, or is followed recursively when it is an enabled reference or
 * container. The shared visitedPaths set stops the same resolved path being read twice, and a
 * base-path node changes how later references resolve. After loading, strict mode drops groups
 * with an invalid selector, while the default mode merges groups that share selector text.
 */
using System.Collections.Generic;

internal sealed class ConfigLoader
{
    private IList<CssRuleEntry> groups;
    private IList<ConfigEntry> entries;
    private IList<EmbeddedFontInfo> options;
    private IList<ConfigSection> sections;
    /// <summary>
    /// Resolved paths that were already loaded. It is never cleared, so a path loaded by one
    /// LoadFrom call is skipped by later calls on the same instance.
    /// </summary>
    private readonly UniqueSet<string> visitedPaths;
    private readonly LinkOptions linkOptions;
    private readonly MatchContext matchContext;
    private readonly AliasTable aliases;
    /// <summary>
    /// Starts as the constructor's filename or empty, and is replaced whenever the walk meets a
    /// base-path node.
    /// </summary>
    private string basePath;
    private readonly bool isStrict;

    internal ConfigLoader(string citationStyleLibraryFilename, LinkOptions source, MatchContext generator, bool isStrict)
    {
        linkOptions = source;
        visitedPaths = new UniqueSet<string>();
        basePath = citationStyleLibraryFilename;
        if (basePath == null)
            basePath = string.Empty;

        matchContext = generator;
        aliases = new AliasTable();
        this.isStrict = isStrict;
    }

    /// <summary>
    /// Fresh lists are created on each call, so results of an earlier call are discarded; the
    /// getters return null before the first call.
    /// </summary>
    internal void LoadFrom(INameTree root)
    {
        SetGroups(new List<CssRuleEntry>());
        SetEntries(new List<ConfigEntry>());
        SetOptions(new List<EmbeddedFontInfo>());
        SetSections(new List<ConfigSection>());

        Visit(root);

        if (isStrict)
            RemoveInvalid();

        if (!isStrict)
            MergeDuplicates();
    }

    private void RemoveInvalid()
    {
        // The index only advances when nothing is removed, so the item that slides into position i
        // after RemoveAt is still checked.
        for (int i = 0; i < GetGroups().Count; )
        {
            bool flag = false;
            foreach (ClassSelectorFactory selector in GetGroups()[i].GetSelectors())
            {
                if (!CssSelector.Parse(selector.GetText()).IsValid())
                {
                    flag = true;
                    break;
                }
            }

            if (flag)
                GetGroups().RemoveAt(i);
            else
                i++;
        }
    }

    private void MergeDuplicates()
    {
        StringKeyedDictionary<CssRuleEntry> entryDict = new StringKeyedDictionary<CssRuleEntry>();
        CssRuleEntry item;
        bool isModified = false;

        // Each selector text keys one entry. A group with several selectors is split into one
        // entry per selector, and a later group with the same text has its declarations appended
        // after the earlier ones. Example: "a, b" {x} followed by "a" {y} leaves a → [a]{x, y} and
        // b → [b]{x}.
        foreach (CssRuleEntry entry in GetGroups())
        {
            foreach (ClassSelectorFactory selector in entry.GetSelectors())
            {
                string id = selector.GetText();
                // The code treats a missing key as null here.
                item = entryDict[id];
                CssRuleEntry newItem;

                if (item != null)
                {
                    var ids = new AttributeBuilder(item.GetDeclarations());
                    ids.AddRange(entry.GetDeclarations());
                    newItem = new CssRuleEntry(item.GetSelectors(), ids.ToArray());
                    isModified = true;
                }
                else
                    newItem = new CssRuleEntry(entry.GetSelectors().Length == 1 ? entry.GetSelectors() : new ClassSelectorFactory[] { selector }, entry.GetDeclarations());

                entryDict[id] = newItem;
            }
        }

        // The list is replaced only if some merge happened; splitting alone leaves the original
        // groups in place.
        if (isModified)
        {
            GetGroups().Clear();
            foreach (CssRuleEntry entry in entryDict.Values())
                GetGroups().Add(entry);
        }
    }

    private void Visit(INameTree cslNode)
    {
        // The walk starts at the first child, so the root itself is never visited.
        INameTree tempCslNode = cslNode.First();

        while (tempCslNode != null)
        {
            VisitNode(tempCslNode);

            // First, look in the child items.
            INameTree nodeChild = tempCslNode.First();
            if (nodeChild != null)
            {
                tempCslNode = nodeChild;
                continue;
            }

            // Then, look in the next item.
            INameTree nodeNext = tempCslNode.Root();
            if (nodeNext != null)
            {
                tempCslNode = nodeNext;
                continue;
            }

            // After, go to the parent's item and check the next item of that parent.
            INameTree nodeParent = tempCslNode.Parent();
            tempCslNode = null;
            // Climbing stops at the starting node, so the walk never leaves its subtree. If no
            // ancestor has a next item, tempCslNode stays null and the loop ends.
            while (nodeParent != null && (object)nodeParent != (object)cslNode)
            {
                nodeNext = nodeParent.Root();
                if (nodeNext != null)
                {
                    tempCslNode = nodeNext;
                    break;
                }
                nodeParent = nodeParent.Parent();
            }
        }
    }

    private void LoadSource(string sourceId)
    {
        // The argument is parsed as the text itself, with an empty source id.
        LoadText(sourceId, string.Empty);
    }

    private void LoadReferenced(string sourceId)
    {
        var path = UrlHelper.Combine(basePath, sourceId);
        // The path is recorded before reading, so a path whose read returns null is not tried
        // again, and circular references stop here.
        if (!visitedPaths.Add(path))
            return;

        string citationStyleCslTtext = linkOptions.ReadText(basePath, sourceId);
        if (citationStyleCslTtext != null)
            LoadText(citationStyleCslTtext, sourceId);
    }

    private void VisitNode(INameTree tempCslNode)
    {
        var name = tempCslNode.Value();
        if (name == StringTable.Get(1247103895))
        {
            VisitElement(tempCslNode);
            return;
        }

        if (name == StringTable.Get(1247103720))
        {
            VisitText(tempCslNode);
            return;
        }

        if (name == StringTable.Get(1247257040))
        {
            // Only references met later in the walk, or in items loaded afterwards, resolve
            // against the new base path.
            basePath = CharClass.Normalize(tempCslNode.GetAttribute(StringTable.Get(1247103682), string.Empty));
        }
    }

    private void VisitElement(INameTree tempCslNode)
    {
        string placeholder = tempCslNode.GetAttribute(StringTable.Get(1247136171));
        // A missing or empty attribute counts the same as the matching table value.
        if (StringHelper.IsNullOrEmpty(placeholder) || StringHelper.AreEqual(placeholder, StringTable.Get(1247103875)))
            LoadSource(tempCslNode.Key());
    }

    private void VisitText(INameTree cslNode)
    {
        // The first attribute defaults to the value it is compared with, so a node without it
        // passes that test.
        if (StringHelper.AreEqual(cslNode.GetAttribute(StringTable.Get(1247136171), StringTable.Get(1247103875)), StringTable.Get(1247103875))
            && StringHelper.AreEqual(cslNode.GetAttribute(StringTable.Get(1247103717), string.Empty), StringTable.Get(1247103699)))
        {
            // An attribute equal to the empty string stops the load.
            if (cslNode.GetAttribute(StringTable.Get(1247611996)) == string.Empty)
                return;

            string id = CharClass.Normalize(cslNode.GetAttribute(StringTable.Get(1247103682), string.Empty));
            // Only a non-empty normalized path with a true flag is loaded.
            if (id.Length > 0)
                if (ResourceLoader2.ParseFlag(cslNode.GetAttribute(StringTable.Get(1247103679), string.Empty)).IsTrue())
                    LoadReferenced(id);
        }
    }

    private void LoadText(string citationStyleCslTtext, string sourceId)
    {
        var objects = ResourceLoader2.ReadItems(
            citationStyleCslTtext,
            matchContext,
            sourceId,
            aliases);

        foreach (ExportTargetBase o in objects)
            AddItem(o);
    }

    private void AddItem(ExportTargetBase obj)
    {
        // Unknown contexts are ignored. Item follows a reference by name and Container recurses
        // into its children, both only when enabled; the other kinds are appended to their list in
        // parse order.
        ExportContext4 kind = obj.GetContext();
        switch (kind)
        {
            default:
                return;
            case ExportContext4.Item:
                ValueItem x = (ValueItem)obj;
                if (x.GetEnabled().IsTrue())
                    LoadReferenced(x.GetName());
                return;
            case ExportContext4.Container:
                AddContainer((ContainerItem)obj);
                return;
            case ExportContext4.Entry:
                GetEntries().Add((ConfigEntry)obj);
                return;
            case ExportContext4.Group:
                GetGroups().Add((CssRuleEntry)obj);
                return;
            case ExportContext4.Option:
                GetOptions().Add((EmbeddedFontInfo)obj);
                return;
            case ExportContext4.Section:
                GetSections().Add((ConfigSection)obj);
                return;
        }
    }

    private void AddContainer(ContainerItem container)
    {
        if (!container.GetEnabled().IsTrue())
            return;

        foreach (ExportTargetBase o in container.GetItems())
            AddItem(o);
    }

    internal IList<CssRuleEntry> GetGroups()
    {
        return groups;
    }

    private void SetGroups(IList<CssRuleEntry> value)
    {
        groups = value;
    }

    internal IList<ConfigEntry> GetEntries()
    {
        return entries;
    }

    private void SetEntries(IList<ConfigEntry> value)
    {
        entries = value;
    }

    internal IList<EmbeddedFontInfo> GetOptions()
    {
        return options;
    }

    private void SetOptions(IList<EmbeddedFontInfo> value)
    {
        options = value;
    }

    internal IList<ConfigSection> GetSections()
    {
        return sections;
    }

    private void SetSections(IList<ConfigSection> value)
    {
        sections = value;
    }
}
