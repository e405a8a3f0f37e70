/*
 * Decides whether a variable-like object is excluded, by checking its name against a set held as
 * dictionary keys. The bool values are never read. LoadDefaults fills the set with five names,
 * LoadSingleEntry with one, and Reset empties it. Block turns on a state in which IsExcluded
 * reports nothing as excluded. IsLoaded records whether a load or Block call has run since the
 * last Reset.
 */
using System.Collections.Generic;

[Configuration(FormatKind.Fields)]
internal sealed class NameFilter
{
    [Serialized]
    private Dictionary<string, bool> visibleVariables;

    [Serialized]
    private bool hideState;

    private bool invisibleByDefault;

    private static readonly IEnumerable<string> defaultVisibleVariables = new List<string>()
    {
        "NotAuthorized",
        "NotVisionImpaired",
        "TextImpaired", 
        "Authorized", 
        "cyb_lbl"
    };

    [DefaultConstructor]
    public NameFilter()
    {
        this.visibleVariables = new Dictionary<string, bool>();
    }

    [Serialized]
    public bool IsLoaded
    {
        get
        {
            return this.invisibleByDefault;
        }

        private set
        {
            this.invisibleByDefault = value;
        }
    }

    public void LoadDefaults()
    {
        this.visibleVariables.Clear();
        // Add would throw on a duplicate key. That cannot happen here, because the dictionary is
        // cleared first and the five defaults are distinct.
        CollectionExtensions2.ForEachItem(defaultVisibleVariables, s => this.visibleVariables.Add(s, false));
        this.IsLoaded = true;
    }

    public void LoadSingleEntry()
    {
        this.visibleVariables.Clear();
        this.visibleVariables.Add("cyb_lbl", false);
        this.IsLoaded = true;
    }

    public bool HasEntry()
    {
        return this.IsLoaded && this.visibleVariables.ContainsKey("cyb_lbl");
    }

    public void Block()
    {
        this.hideState = true;
        this.IsLoaded = true;
    }

    /// <summary>
    /// hideState is not cleared here, so after Block the filter keeps reporting nothing as excluded
    /// even after Reset.
    /// </summary>
    public void Reset()
    {
        this.visibleVariables.Clear();
        this.IsLoaded = false;
    }

    public bool IsExcluded(object simpleVar)
    {
        if (simpleVar == null)
        {
            throw new System.ArgumentNullException(nameof(simpleVar));
        }

        if (this.hideState)
        {
            return false;
        }

        // A KeyHolder matches on its dqhf value. If it doesn't match, it is checked by Name below
        // only if it is also a CommandGroup.
        if (simpleVar is KeyHolder && this.visibleVariables.ContainsKey(((KeyHolder)simpleVar).dqhf))
        {
            return true;
        }

        if (!(simpleVar is CommandGroup))
        {
            return false;
        }

        return this.visibleVariables.ContainsKey(((CommandGroup)simpleVar).Name);
    }
}
