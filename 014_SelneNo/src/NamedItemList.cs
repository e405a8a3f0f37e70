/*
 * A list of LayerEntity items with lookup by name, plus two attached code containers. FindByName
 * caches, per name, every item carrying that name. AddRange replaces the cache and drops the name
 * list, so both are rebuilt on next use. Clone copies item references, clones the table state, and
 * rebuilds each application-code list with new NamedCodeList objects that share the original
 * attribute objects.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using SelneNo;

[TagAttribute]
internal class NamedItemList : NonGenericList, ICloneable
{
    List<string> names;
    protected Dictionary<string, List<LayerEntity>> cache = new Dictionary<string, List<LayerEntity>>();
    readonly List<LayerEntity> items;
    CodeRegistry applicationCodesContainer;
    TableState cadSymbolTableGroupCodesContainer;
    public NamedItemList() : base(new List<LayerEntity>())
    {
        // Keeps a typed reference to the list passed to the base constructor, so both see the same
        // items.
        items = (List<LayerEntity>)list;
        applicationCodesContainer = new CodeRegistry();
        cadSymbolTableGroupCodesContainer = new TableState();
    }

    public object Clone()
    {
        var resultDxfEntityDefinitions = new NamedItemList();
        // The clone gets a new list but shares the same LayerEntity objects.
        resultDxfEntityDefinitions.AddRange(items.ToArray());
        resultDxfEntityDefinitions.cadSymbolTableGroupCodesContainer = (TableState)cadSymbolTableGroupCodesContainer.Clone();
        foreach (string key in applicationCodesContainer.Codes.Keys)
        {
            // Adds an empty list for each key the clone lacks before copying that key's entries
            // into it.
            if (!resultDxfEntityDefinitions.applicationCodesContainer.Codes.ContainsKey(key))
            {
                resultDxfEntityDefinitions.applicationCodesContainer.Codes.Add(key, new System.Collections.Generic.List<NamedCodeList>());
            }
            foreach (NamedCodeList item in applicationCodesContainer.Codes[key])
            {
                var key2 = new NamedCodeList(item.Name);
                foreach (CadAttribute item2 in item.CodesList)
                {
                    key2.CodesList.Add(item2);
                }
                resultDxfEntityDefinitions.ApplicationCodesContainer.Codes[key].Add(key2);
            }
        }
        return resultDxfEntityDefinitions;
    }



    public void AddRange(LayerEntity[] newItems)
    {
        lock (items)
        {
            items.AddRange(newItems);
            // Cached lookups and names are discarded because new items may match names already
            // cached, including names cached as having no match.
            cache = new Dictionary<string, List<LayerEntity>>();
            names = null;
        }
    }


    public virtual LayerEntity FindByName(string name)
    {
        if (name == null)
        {
            return null;
        }

        lock (items)
        {
            // Each name is scanned at most once until the next AddRange. A name with no match is
            // cached as an empty list, so repeated misses are also answered from the cache.
            Dictionary<string, List<LayerEntity>> current = cache;
            if (!current.ContainsKey(name))
            {
                List<LayerEntity> keyCache = new List<LayerEntity>();
                foreach (LayerEntity resultDxfEntityDefinition in items)
                {
                    if (resultDxfEntityDefinition.Name == name)
                    {
                        keyCache.Add(resultDxfEntityDefinition);
                    }
                }

                current.Add(name, keyCache);
            }

            // When several items share a name, the one added earliest is returned.
            if (current[name].Count > 0)
            {
                return current[name][0];
            }
        }

        return null;
    }


    public List<string> GetNames()
    {
        lock (this)
        {
            // The list is built on the first call and then reused, so every caller receives the
            // same list instance until AddRange resets it.
            if (names == null)
            {
                names = new List<string>();
                lock (names)
                {
                    foreach (LayerEntity resultDxfEntityDefinition in items)
                    {
                        names.Add(resultDxfEntityDefinition.Name);
                    }
                }
            }
        }

        return names;
    }

    public CodeRegistry ApplicationCodesContainer
    {
        get => applicationCodesContainer;
        set => applicationCodesContainer = value;
    }

    public TableState CadSymbolTableGroupCodes
    {
        get => cadSymbolTableGroupCodesContainer;
        set => cadSymbolTableGroupCodesContainer = value;
    }
}
