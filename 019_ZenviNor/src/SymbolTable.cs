/// <summary>
/// Registers resources under generated ids, keeping one map from id to ResourceDescriptor and a
/// second map from target to descriptor. Reserve normalizes the target first, then draws the id
/// from a counter that starts at 1 and rises on each call. Insert fills both maps with
/// caller-chosen ids.
/// </summary>
internal sealed class SymbolTable : System.Collections.IEnumerable
{
    private readonly string basePath;
    private readonly AttributeMap entriesById;
    private readonly AttributeMap entriesByTarget;
    private int nextId = 1;
    public SymbolTable(string basePath)
    {
        this.basePath = basePath;
        entriesById = new AttributeMap(true);
        entriesByTarget = new AttributeMap(false);
    }
    public string Reserve(string name, string target, bool isExternal)
    {
        // Internal targets are made relative to basePath. External targets that are absolute get a
        // resource prefix and escape normalization, and other external targets are kept as given.
        if (isExternal) {
            if (PathUtility.IsAbsolute(target)) {
                target = ResourceStrings2.GetString(-922807553) + target;
                target = PathUtility.NormalizeEscape(target);
            }
        } else {
            target = ProjectItemLoader.MakeRelativePath(basePath, target);
        }

        string id;
        ResourceDescriptor descriptor;
        // A target that is already registered still gets a fresh id. Only the id map learns that
        // id, so the target map keeps pointing at the first descriptor.
        if (entriesByTarget[target] != null) {
            id = string.Format(ResourceStrings2.GetString(-922807627), nextId);
            nextId++;
            descriptor = new ResourceDescriptor(id, name, target, isExternal);
            entriesById[id] = descriptor;
            return id;
        }

        string newId = string.Format(ResourceStrings2.GetString(-922807627), nextId);
        nextId++;
        Insert(newId, name, target, isExternal);
        return newId;
    }
    public void Insert(string id, string name, string target, bool isExternal)
    {
        ResourceDescriptor descriptor = new ResourceDescriptor(id, name, target, isExternal);
        entriesById[id] = descriptor;
        entriesByTarget[target] = descriptor;
    }
    public ResourceDescriptor FindByName(string id)
    {
        return (ResourceDescriptor)entriesById[id];
    }
    public ResourceDescriptor FindByKey(string key)
    {
        // Scans the id map linearly, comparing SecondText() with key. The first match in
        // value-list order wins, and no match returns null.
        foreach (ResourceDescriptor entry in entriesById.GetValueList()) {
            if (entry.SecondText() != key)
                continue;
            return entry;
        }
        return null;
    }
    /// <summary>
    /// Enumeration and GetCount both use the id map, so extra ids reserved for an already known
    /// target are included.
    /// </summary>
    global::System.Collections.IEnumerator global::System.Collections.IEnumerable.GetEnumerator()
    {
        return entriesById.GetValueList().GetEnumerator();
    }
    public int GetCount()
    {
        return entriesById.Count;
    }
    public string GetPrefix()
    {
        return basePath;
    }
}
