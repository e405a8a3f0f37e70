/*
 * Base for CAD objects that keeps its group-coded values in a two-level map, keyed first by
 * namespace string and then by group code. The constructor registers two string properties under
 * the empty namespace; ObjectHandle reads and writes the second of them. CopyFrom merges the
 * source's map into this one, then shares the source's property, xdata, embedded-object and
 * application-code instances rather than duplicating them. The visitor methods hand the object to
 * one of two RecordVisitor callbacks.
 */
using System;
using System.Collections.Generic;

[TagAttribute]
internal abstract partial class DxfObject : DatabaseObject
{
    /// <summary>
    /// Each inner dictionary holds at most one value per group code. A namespace with no values can
    /// remain as an empty inner dictionary.
    /// </summary>
    internal System.Collections.Generic.Dictionary<string, System.Collections.Generic.Dictionary<CadGroupCode, ValueDescriptorBase>> EntriesByHandle;

    private CodeRegistry applicationCodes;
    private List<NamedAttributeList> attributes;
    private EmbeddedObjectContainer embeddedObjects;
    private XDataCollection xdata;
    private int? roundTripTableStyle;
    private List<CadAttribute> attribute102Values;
    private int? dxfDataFormat;

    public DxfObject()
    {
        // The null check keeps any map that already exists before this constructor body runs, and
        // only creates a new one when none is there.
        if (this.EntriesByHandle == null)
        {
            this.EntriesByHandle = new System.Collections.Generic.Dictionary<string, Dictionary<CadGroupCode, ValueDescriptorBase>>();
        }

        // Both properties are created before AddEntry so the map and the fields refer to the same
        // instances. Later changes through ObjectHandle are therefore visible through the map.
        this.bhdi = new StringProperty(CadGroupCode.Cad000, AttributeFlag.None);
        this.bhdn = new StringProperty(CadGroupCode.Cad005, AttributeFlag.None);
        this.AddEntry(System.String.Empty, this.bhdi);
        this.AddEntry(System.String.Empty, this.bhdn);
        this.applicationCodes = new CodeRegistry();
        this.embeddedObjects = new EmbeddedObjectContainer();
        this.xdata = new XDataCollection();
        this.attributes = new List<NamedAttributeList>();
        this.Attribute102Values_setter_(new List<CadAttribute>());
    }

    public EmbeddedObjectContainer EmbeddedObjectsContainer
    {
        get { return this.embeddedObjects; }
        set { this.embeddedObjects = value; }
    }

    private int? RoundTripTableStyle_getter_()
    {
        return this.roundTripTableStyle;
    }

    private void RoundTripTableStyle_setter_(int? a)
    {
        this.roundTripTableStyle = a;
    }

    private List<CadAttribute> Attribute102Values_getter_()
    {
        return this.attribute102Values;
    }

    private void Attribute102Values_setter_(List<CadAttribute> a)
    {
        this.attribute102Values = a;
    }

    private int? DxfDataFormat_getter_()
    {
        return this.dxfDataFormat;
    }

    private void DxfDataFormat_setter_(int? a)
    {
        this.dxfDataFormat = a;
    }

    /// <summary>
    /// Reads and writes the Cad005 property registered in the constructor, so the value is also
    /// reachable through EntriesByHandle.
    /// </summary>
    public string ObjectHandle
    {
        get { return this.bhdn.Value; }
        set { this.bhdn.Value = value; }
    }

    public XDataCollection XdataContainer
    {
        get { return this.xdata; }
        set { this.xdata = value; }
    }

    public List<NamedAttributeList> Attributes
    {
        get { return this.attributes; }
        set { this.attributes = value; }
    }

    public CodeRegistry ApplicationCodesContainer
    {
        get { return this.applicationCodes; }
        set { this.applicationCodes = value; }
    }

    public int? RoundTripTableStyle
    {
        get { return this.RoundTripTableStyle_getter_(); }
        set { this.RoundTripTableStyle_setter_(value); }
    }

    public List<CadAttribute> Attribute102Values
    {
        get { return this.Attribute102Values_getter_(); }
        set { this.Attribute102Values_setter_(value); }
    }

    public int? DxfDataFormat
    {
        get { return this.DxfDataFormat_getter_(); }
        set { this.DxfDataFormat_setter_(value); }
    }

    /// <summary>
    /// Entries are merged first, and the source's entries replace this object's entries under the
    /// same keys. The bhdi and bhdn fields are then reassigned to the same instances the map now
    /// holds. The copy is shallow: both objects share these instances afterwards. The attributes,
    /// attribute102Values, roundTripTableStyle and dxfDataFormat are left as they were.
    /// </summary>
    internal virtual void CopyFrom(DxfObject a)
    {
        this.CopyEntries(a);
        DxfObject clone = a;
        if (clone != null)
        {
            this.bhdi = clone.bhdi;
            this.bhdn = clone.bhdn;
            this.xdata = clone.xdata;
            this.embeddedObjects = clone.embeddedObjects;
            this.applicationCodes = clone.applicationCodes;
        }
    }

    /// <summary>
    /// Dictionary.Add throws ArgumentException if the namespace already has a value with the same
    /// group code, so each code can be added only once per namespace.
    /// </summary>
    internal void AddEntry(string namespaceName, ValueDescriptorBase value)
    {
        if (!this.EntriesByHandle.ContainsKey(namespaceName))
        {
            this.EntriesByHandle.Add(namespaceName, new System.Collections.Generic.Dictionary<CadGroupCode, ValueDescriptorBase>());
        }

        this.EntriesByHandle[namespaceName].Add(value.Type, value);
    }

    /// <summary>
    /// An unknown namespace or an absent code is ignored. The namespace key stays even when its
    /// last value is removed.
    /// </summary>
    internal void RemoveEntry(string namespaceName, ValueDescriptorBase value)
    {
        if (!this.EntriesByHandle.ContainsKey(namespaceName))
        {
            return;
        }

        this.EntriesByHandle[namespaceName].Remove(value.Type);
    }

    internal virtual void AcceptVisitor(RecordVisitor a)
    {
        RecordVisitor v = a;
        v.VisitRecord21(this);
    }

    internal virtual void AcceptReader(RecordVisitor a)
    {
        RecordVisitor v = a;
        v.VisitRecord22(this);
    }

    /// <summary>
    /// Keys present only in this object are kept; on a shared key the source wins. Example: this
    /// {"": {Cad000: A}} merged with source {"": {Cad000: B, Cad005: C}} gives {"": {Cad000: B,
    /// Cad005: C}}.
    /// </summary>
    private void CopyEntries(DxfObject clone)
    {
        foreach (var namespaceName in clone.EntriesByHandle.Keys)
        {
            if (!this.EntriesByHandle.ContainsKey(namespaceName))
            {
                this.EntriesByHandle.Add(namespaceName, new System.Collections.Generic.Dictionary<CadGroupCode, ValueDescriptorBase>());
            }

            foreach (var key in clone.EntriesByHandle[namespaceName].Keys)
            {
                if (!this.EntriesByHandle[namespaceName].ContainsKey(key))
                {
                    this.EntriesByHandle[namespaceName].Add(key, clone.EntriesByHandle[namespaceName][key]);
                }
                else
                {
                    this.EntriesByHandle[namespaceName][key] = clone.EntriesByHandle[namespaceName][key];
                }
            }
        }
    }
}
