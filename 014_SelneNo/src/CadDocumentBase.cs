/*
 * Base for CAD document objects. It holds a header, extents, viewport, block list, attachments and
 * two optional indices, and keeps string entries in EntityTable, which maps a key to a map from
 * attribute to object. The constructor registers the type and layer-name entries under the empty
 * key, and GetLayerName and SetLayerName read and write that same layer entry. CopyFrom merges
 * another document's table into this one and then takes over that document's references. The
 * Accept methods hand the document to a visitor.
 */
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad;

[Label]
internal abstract class CadDocumentBase : CadNamedObject
{
    /// <summary>
    /// The outer key groups entries and the inner key is each entry's attribute, so one key holds
    /// at most one entry per attribute.
    /// </summary>
    internal Dictionary<string, Dictionary<CadEntityAttribute, CadObjectBase>> EntityTable;
    private CadStringEntry typeEntry;
    private CadBlockParser viewport;
    private List<EntityGroupReader> blocks;
    private CadExtents extents;
    private CadStringEntry layerNameEntry;
    private CadEntityTable header;
    private int? primaryIndex;
    private List<CadEntityValue> attachments;
    private int? secondaryIndex;

    public CadDocumentBase()
    {
        // The table must exist before the AddEntity calls below.
        if (EntityTable == null)
            EntityTable = new Dictionary<string, Dictionary<CadEntityAttribute, CadObjectBase>>();
        typeEntry = new CadStringEntry(CadEntityAttribute.Cad000, (AttributeDataKind)0);
        layerNameEntry = new CadStringEntry(CadEntityAttribute.Cad005, (AttributeDataKind)0);
        // Both entries go under the empty key with attributes Cad000 and Cad005, so a later
        // AddEntity with either attribute under that key throws.
        AddEntity(string.Empty, typeEntry);
        AddEntity(string.Empty, layerNameEntry);
        viewport = new CadBlockParser();
        extents = new CadExtents();
        header = new CadEntityTable();
        blocks = new List<EntityGroupReader>();
        SetAttachmentsCore(new List<CadEntityValue>());
    }

    public CadExtents GetExtents()
    {
        return extents;
    }

    public void SetExtents(CadExtents value)
    {
        extents = value;
    }

    private int? GetPrimaryIndexCore()
    {
        return primaryIndex;
    }

    private void SetPrimaryIndexCore(int? value)
    {
        primaryIndex = value;
    }

    private List<CadEntityValue> GetAttachmentsCore()
    {
        return attachments;
    }

    private void SetAttachmentsCore(List<CadEntityValue> value)
    {
        attachments = value;
    }

    private int? GetSecondaryIndexCore()
    {
        return secondaryIndex;
    }

    private void SetSecondaryIndexCore(int? value)
    {
        secondaryIndex = value;
    }

    [SpecialName]
    public string GetLayerName()
    {
        return layerNameEntry.GetValue52();
    }

    [SpecialName]
    public void SetLayerName(string value)
    {
        layerNameEntry.SetValue(value);
    }

    [SpecialName]
    public CadEntityTable GetHeader()
    {
        return header;
    }

    [SpecialName]
    public void SetHeader(CadEntityTable value)
    {
        header = value;
    }

    public List<EntityGroupReader> GetBlocks()
    {
        return blocks;
    }

    public void SetBlocks(List<EntityGroupReader> value)
    {
        blocks = value;
    }

    public CadBlockParser GetViewport()
    {
        return viewport;
    }

    public void SetViewport(CadBlockParser value)
    {
        viewport = value;
    }

    public int? GetPrimaryIndex()
    {
        return GetPrimaryIndexCore();
    }

    public void SetPrimaryIndex(int? value)
    {
        SetPrimaryIndexCore(value);
    }

    public List<CadEntityValue> GetAttachments()
    {
        return GetAttachmentsCore();
    }

    public void SetAttachments(List<CadEntityValue> value)
    {
        SetAttachmentsCore(value);
    }

    public int? GetSecondaryIndex()
    {
        return GetSecondaryIndexCore();
    }

    public void SetSecondaryIndex(int? value)
    {
        SetSecondaryIndexCore(value);
    }

    internal virtual void CopyFrom(CadDocumentBase source)
    {
        // Source entries replace or join this table first. Then the type entry, layer entry,
        // header, extents and viewport are shared by reference, while blocks, attachments and the
        // two indices keep this document's own values.
        MergeEntityTable(source);
        CadDocumentBase other = source;
        if (other == null)
            return;
        typeEntry = other.typeEntry;
        layerNameEntry = other.layerNameEntry;
        header = other.header;
        extents = other.extents;
        viewport = other.viewport;
    }

    internal void AddEntity(string key, CadObjectBase entity)
    {
        if (!EntityTable.ContainsKey(key))
            EntityTable.Add(key, new Dictionary<CadEntityAttribute, CadObjectBase>());
        // Dictionary.Add throws ArgumentException when this key already holds an entry with the
        // same attribute.
        EntityTable[key].Add(entity.GetAttribute(), entity);
    }

    internal void RemoveEntity(string key, CadObjectBase entity)
    {
        // An unknown key, or an attribute that is not present, leaves the table unchanged.
        if (!EntityTable.ContainsKey(key))
            return;
        EntityTable[key].Remove(entity.GetAttribute());
    }

    internal virtual void AcceptPrimary(CadEntityVisitor visitor)
    {
        // Double dispatch: the visitor reads this document's body, and derived documents can
        // override this to route to another visitor method.
        visitor.ReadEntityBody(this);
    }

    internal virtual void AcceptSecondary(CadEntityVisitor visitor)
    {
        visitor.ReadEntities(this);
    }

    private void MergeEntityTable(CadDocumentBase source)
    {
        // For each key, source entries overwrite entries with the same attribute and new ones are
        // added; entries found only in this table stay.
        foreach (string key in source.EntityTable.Keys)
        {
            if (!EntityTable.ContainsKey(key))
                EntityTable.Add(key, new Dictionary<CadEntityAttribute, CadObjectBase>());
            foreach (CadEntityAttribute attribute in source.EntityTable[key].Keys)
            {
                if (!EntityTable[key].ContainsKey(attribute))
                    EntityTable[key].Add(attribute, source.EntityTable[key][attribute]);
                else
                    EntityTable[key][attribute] = source.EntityTable[key][attribute];
            }
        }
    }
}
