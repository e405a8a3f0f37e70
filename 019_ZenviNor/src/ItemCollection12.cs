/*
 * Holds CAD object records in insertion order, with an index by start position so each position
 * maps to at most one record. It also keeps two name-keyed tables, created on first use, for
 * LayerObject definitions and LineTypeTableWriter2 resources. Upsert replaces the record at an
 * existing position and moves the replacement to the end of the list. Find and the two lookups
 * return null when nothing matches. Registration keeps the first entry for each name and ignores
 * later duplicates and nameless inputs.
 */
using System.Collections;
using System.Collections.Generic;
using System.Text;
using ZenviNor.FileFormats.Cad.CadObjects;

internal sealed class ItemCollection12 : System.Collections.Generic.IEnumerable<CadObjectRecord3>, IEnumerable
{
    /// <summary>
    /// Enumeration and GetAllOfType follow this list's order.
    /// </summary>
    private List<CadObjectRecord3> items;
    private Dictionary<long, CadObjectRecord3> itemsByPosition;
    /// <summary>
    /// Stays null until the first registration; its two entries are keyed by definitionsKey and
    /// resourcesKey and each holds its own name table.
    /// </summary>
    private Hashtable namedTables;
    private readonly string definitionsKey = ResourceStrings2.GetString(-923297610);
    private readonly string resourcesKey = ResourceStrings2.GetString(-923297607);
    public ItemCollection12()
    {
        items = new List<CadObjectRecord3>();
        itemsByPosition = new Dictionary<long, CadObjectRecord3>();
    }
    public void Upsert(CadObjectRecord3 a)
    {
        long b = a.GetStartPosition();
        if (itemsByPosition.ContainsKey(b))
        {
            // The old record is removed and the new one appended, so a replacement moves to the
            // end of enumeration order.
            items.Remove(itemsByPosition[b]);
            items.Add(a);
            itemsByPosition[b] = a;
            return;
        }
        items.Add(a);
        itemsByPosition.Add(a.GetStartPosition(), a);
    }
    public CadObjectRecord3 Find(long a)
    {
        CadObjectRecord3 b = (CadObjectRecord3)null;
        if (itemsByPosition.ContainsKey(a))
            b = itemsByPosition[a];
        return b;
    }
    public List<T> GetAllOfType<T>() where T : CadObjectRecord3
    {
        T obj = default (T);
        List<T> objList = new List<T>();
        foreach (var cadObject in items)
        {
            // The as-cast keeps records whose runtime type is T or derives from it.
            obj = cadObject as T;
            if (obj != null)
                objList.Add(obj);
        }
        return objList;
    }
    /// <summary>
    /// Shallow copy: the same object instances are shared and the position index is rebuilt, but the
    /// named tables are not copied.
    /// </summary>
    public ItemCollection12 Clone()
    {
        CadObjectRecord3 cadObject = (CadObjectRecord3) null;
        ItemCollection12 collection = new ItemCollection12();
        foreach (var baseObject in items)
        {
            cadObject = baseObject;
            collection.items.Add(cadObject);
            // The indexer keeps the last record if two share a start position.
            collection.itemsByPosition[cadObject.GetStartPosition()] = cadObject;
        }
        return collection;
    }
    public IEnumerator<CadObjectRecord3> GetEnumerator() => items.GetEnumerator();
    IEnumerator IEnumerable.GetEnumerator() => items.GetEnumerator();
    public void RegisterDefinition(LayerObject a)
    {
        Hashtable hashtable;
        // Nothing is registered when the object, its layer or the layer name is missing.
        if (a == null || a.GetLayer() == null || string.IsNullOrEmpty(a.GetLayer().Name))
            return;
        if (namedTables == null)
            namedTables = new Hashtable();
        if (!namedTables.ContainsKey((object) this.definitionsKey))
            namedTables.Add((object)this.definitionsKey, (object)new Hashtable());
        // An existing name is left untouched, so the first definition registered under it wins.
        if ((hashtable = namedTables[(object) this.definitionsKey] as Hashtable) != null && !hashtable.ContainsKey((object)a.GetLayer().Name))
            hashtable.Add((object)a.GetLayer().Name, (object)a);
    }
    public LayerObject LookupDefinition(string a)
    {
        Hashtable hashtable;
        // Any missing table or name falls through to null, including before anything was
        // registered.
        if (string.IsNullOrEmpty(a) || namedTables == null || !namedTables.ContainsKey((object) this.definitionsKey) || (hashtable = namedTables[(object) this.definitionsKey] as Hashtable) == null || !hashtable.ContainsKey((object)a))
            return (LayerObject)null;
        return hashtable[(object) a] as LayerObject;
    }
    public void RegisterResource(LineTypeTableWriter2 a)
    {
        Hashtable hashtable;
        // Objects without a line-type table or its name are ignored.
        if (a == null || a.GetLineTypeTable() == null || string.IsNullOrEmpty(a.GetLineTypeTable().Name))
            return;
        if (namedTables == null)
            namedTables = new Hashtable();
        if (!namedTables.ContainsKey((object) this.resourcesKey))
            namedTables.Add((object)this.resourcesKey, (object)new Hashtable());
        // As with definitions, the first resource registered under a name is kept.
        if ((hashtable = namedTables[(object) this.resourcesKey] as Hashtable) != null && !hashtable.ContainsKey((object)a.GetLineTypeTable().Name))
            hashtable.Add((object)a.GetLineTypeTable().Name, (object)a);
    }
    public LineTypeTableWriter2 LookupResource(string a)
    {
        Hashtable hashtable;
        if (string.IsNullOrEmpty(a) || namedTables == null || !namedTables.ContainsKey((object) this.resourcesKey) || (hashtable = namedTables[(object) this.resourcesKey] as Hashtable) == null || !hashtable.ContainsKey((object)a))
            return (LineTypeTableWriter2)null;
        return hashtable[(object) a] as LineTypeTableWriter2;
    }
}
