/*
 * Holds one node of a configuration tree: tables for attributes, default bindings, options and
 * children, plus the node's parent, level, location and suffix. Each constructor seeds one default
 * binding. MergeAttributes later fills the attributes from the bindings, but only where neither an
 * explicit attribute nor the parsed style attribute already gives the key. Clone deep-copies the
 * child tree, while values in the other tables are shared by reference.
 */
using System;
using System.Collections;
using System.Collections.Generic;

internal class ConfigNode2
{
    private ConfigNode2 parent;
    private int level;
    private string location;
    private RegistryContext context;
    private PathBuilder5 resolver;
    private Hashtable attributes = new Hashtable();
    private Hashtable bindings = new Hashtable();
    private Hashtable options = new Hashtable();
    internal Dictionary<string, string> Metadata = new Dictionary<string, string>();
    /// <summary>
    /// Clone casts every value here to ConfigNode2, so a value of any other type makes it throw.
    /// </summary>
    private Hashtable children = new Hashtable();
    private string name = string.Empty;
    private string suffix = string.Empty;

    internal List<string> Inputs = new List<string>();
    internal List<string> Outputs = new List<string>();
    internal List<string> Includes = new List<string>();
    internal List<string> Excludes = new List<string>();
    internal List<string> Requires = new List<string>();
    internal List<string> Warnings = new List<string>();
    private int index = -1;
    internal List<string> Errors = new List<string>();
    internal List<string> Notes = new List<string>();
    internal List<string> Tags = new List<string>();
    internal List<string> Labels = new List<string>();
    internal List<string> Sources = new List<string>();
    internal List<string> Targets = new List<string>();
    internal Dictionary<object, AffineMatrix8> Handlers = new Dictionary<object, AffineMatrix8>();

    public ConfigNode2(string name, Hashtable attributes, ConfigNode2 parent)
    {
        this.SetName(name);
        this.SetLocation(string.Empty);
        this.SetParent(parent);
        this.SetAttributes(attributes);
        this.Initialize();
    }

    public ConfigNode2(string name, string location, Hashtable attributes, ConfigNode2 parent, int level)
    {
        this.SetLocation(location);
        this.SetName(name);
        this.SetParent(parent);
        this.SetAttributes(attributes);
        this.SetLevel(level);
        this.Initialize();
    }

    public ConfigNode2(string name, Hashtable attributes, ConfigNode2 parent, int level)
    {
        this.SetName(name);
        this.SetLocation(string.Empty);
        this.SetParent(parent);
        this.SetAttributes(attributes);
        this.SetLevel(level);
        this.Initialize();
    }

    /// <summary>
    /// Location stays null and level stays zero, and every table is a fresh empty instance apart
    /// from the single default binding.
    /// </summary>
    public ConfigNode2()
    {
        this.Initialize();
    }

    public virtual ConfigNode2 GetOwner()
    {
        return this.GetParent();
    }

    public virtual RegistryContext GetContext()
    {
        return this.context;
    }

    public virtual PathBuilder5 GetResolver()
    {
        return this.resolver;
    }

    public ConfigNode2 GetParent()
    {
        return this.parent;
    }

    public void SetParent(ConfigNode2 value)
    {
        this.parent = value;
    }

    public int GetLevel()
    {
        return this.level;
    }

    public void SetLevel(int value)
    {
        this.level = value;
    }

    public Hashtable GetAttributes()
    {
        return this.attributes;
    }

    public void SetAttributes(Hashtable value)
    {
        this.attributes = value;
    }

    public Hashtable GetBindings()
    {
        return this.bindings;
    }

    public void SetBindings(Hashtable value)
    {
        this.bindings = value;
    }

    public Hashtable GetOptions()
    {
        return this.options;
    }

    public void SetOptions(Hashtable value)
    {
        this.options = value;
    }

    public Hashtable GetChildren()
    {
        return this.children;
    }

    public void SetChildren(Hashtable value)
    {
        this.children = value;
    }

    public string GetName()
    {
        return this.name;
    }

    public void SetName(string value)
    {
        this.name = value;
    }

    public string GetLocation()
    {
        return this.location;
    }

    public void SetLocation(string value)
    {
        this.location = value;
    }

    public string GetSuffix()
    {
        return this.suffix;
    }

    public void SetSuffix(string value)
    {
        this.suffix = value;
    }

    public int GetIndex()
    {
        return this.index;
    }

    public void SetIndex(int value)
    {
        this.index = value;
    }

    public void MergeAttributes()
    {
        // The style text is parsed once and used in both steps below, so a key given only inside
        // the style text counts as already set.
        Dictionary<string, string> styleValues = ParseStyle(this);
        // This branch runs before the binding loop because Initialize seeds a binding under the
        // same second key. If the loop ran first, that default would take the key and the fixed
        // value here could never be added.
        if (this.GetAttributes().ContainsKey(ResourceStrings2.GetString(-923431705)) || styleValues.ContainsKey(ResourceStrings2.GetString(-923431705)))
        {
            if (!this.GetAttributes().ContainsKey(ResourceStrings2.GetString(-922769241)) && !styleValues.ContainsKey(ResourceStrings2.GetString(-922769241)))
            {
                this.GetAttributes().Add(ResourceStrings2.GetString(-922769241), ResourceStrings2.GetString(-923326934));
            }
        }

        foreach (DictionaryEntry entry in this.GetBindings())
        {
            bool exists = false;
            // A binding is skipped when the attributes hold its key, or when a style attribute
            // exists and its parsed text defines that key. The cast to string is reached only in
            // that second case, so a non-string key throws only then.
            if (this.GetAttributes().ContainsKey(entry.Key))
            {
                exists = true;
            }
            else if (this.GetAttributes().ContainsKey(ResourceStrings2.GetString(-922773691)) && styleValues.ContainsKey((string)entry.Key))
            {
                exists = true;
            }

            if (!exists)
            {
                // Add cannot hit a duplicate here, since the key was just found absent. The loop
                // enumerates bindings, so adding to attributes does not disturb it.
                this.GetAttributes().Add(entry.Key, entry.Value);
            }
        }
    }

    public virtual bool HasChildren()
    {
        return this.GetChildren().Count > 0;
    }

    /// <summary>
    /// Always builds a plain ConfigNode2, even when called on a subclass, while each child is
    /// copied through its own virtual Clone.
    /// </summary>
    public virtual object Clone()
    {
        // The new node's constructor has already added the default binding, so each copy loop
        // overwrites through the indexer when a key exists instead of calling Add, which would
        // throw.
        ConfigNode2 clone = new ConfigNode2();

        foreach (DictionaryEntry entry in this.GetAttributes())
        {
            if (!clone.GetAttributes().ContainsKey(entry.Key))
            {
                clone.GetAttributes().Add(entry.Key, entry.Value);
            }
            else
            {
                clone.attributes[entry.Key] = entry.Value;
            }
        }

        foreach (DictionaryEntry entry in this.GetBindings())
        {
            if (!clone.GetBindings().ContainsKey(entry.Key))
            {
                clone.GetBindings().Add(entry.Key, entry.Value);
            }
            else
            {
                clone.GetBindings()[entry.Key] = entry.Value;
            }
        }

        foreach (DictionaryEntry entry in this.GetOptions())
        {
            if (!clone.GetOptions().ContainsKey(entry.Key))
            {
                clone.GetOptions().Add(entry.Key, entry.Value);
            }
            else
            {
                clone.GetOptions()[entry.Key] = entry.Value;
            }
        }

        foreach (KeyValuePair<string, string> pair in this.Metadata)
        {
            if (!clone.Metadata.ContainsKey(pair.Key))
            {
                clone.Metadata.Add(pair.Key, pair.Value);
            }
            else
            {
                clone.Metadata[pair.Key] = pair.Value;
            }
        }

        clone.SetName(this.GetName());
        clone.location = this.location;
        clone.SetSuffix(this.GetSuffix());
        // A freshly built node's parent is null, so the clone takes this node's parent but is not
        // added to that parent's children.
        clone.SetParent(clone.parent == null ? this.GetParent() : clone.parent);
        clone.SetLevel(this.GetLevel());
        clone.SetSuffix(this.suffix);

        // Each copied child is re-parented to the clone, so the copied subtree never points back
        // into the original. Keys go into an empty table, so no duplicate can arise.
        foreach (DictionaryEntry entry in this.children)
        {
            ConfigNode2 child = (ConfigNode2)((ConfigNode2)entry.Value).Clone();
            child.parent = clone;
            clone.children.Add(entry.Key, child);
        }

        return clone;
    }

    /// <summary>
    /// Add would throw on a second call for the same node; each constructor calls this once on a
    /// fresh table.
    /// </summary>
    private void Initialize()
    {
        this.GetBindings().Add(ResourceStrings2.GetString(-922769241), ResourceStrings2.GetString(-923326256));
    }

    /// <summary>
    /// With no style attribute the result is empty. Otherwise the text is split into parts, and
    /// each part is split again, with empty pieces dropped at both stages. A part left with one
    /// piece, such as a key followed only by the separator, is skipped; with three or more pieces,
    /// only the first two count.
    /// </summary>
    private static Dictionary<string, string> ParseStyle(ConfigNode2 node)
    {
        Dictionary<string, string> result = new Dictionary<string, string>();
        if (!node.GetAttributes().ContainsKey(ResourceStrings2.GetString(-922773691)))
        {
            return result;
        }

        foreach (string part in node.GetAttributes()[ResourceStrings2.GetString(-922773691)].ToString().Split(new string[] { ResourceStrings2.GetString(-923309886) }, StringSplitOptions.RemoveEmptyEntries))
        {
            string[] pair = part.Split(new string[] { ResourceStrings2.GetString(-923330392) }, StringSplitOptions.RemoveEmptyEntries);
            if (pair.Length >= 2)
            {
                // A key that repeats in the style text keeps its last value.
                result[pair[0].Trim()] = pair[1].Trim();
            }
        }

        return result;
    }
}
