/*
 * Models a DXF IMAGEDEF object: the constructor creates its group-code properties (90, 1, 10/20,
 * 11/21, 280, 281) and the accessors read and write them. Three internal methods keep a named set
 * of soft-pointer entries in the viewport's empty-key group. AppendRecord puts in the single first
 * entry, EnsureRecord refuses an existing empty set and then adds each reactor pointer at most
 * once, and RemoveRecord drops a reactor pointer found by its layer name.
 */
using System;
using System.Collections.Generic;
using SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad;

[Label]
internal sealed partial class EldeTixDefEntity : CadEntity8
{
    internal EldeTixDefEntity()
    {
        this.SetObjectType(CadConsts.CadObjectTypeName.IMAGEDEF);
        // Every property is registered under the same string-table key; the 10/20 and 11/21
        // doubles are built directly and added with AddEntity, while the others come from
        // CadAttributeFactory.
        this.version = (CadInt32EntityProperty)CadAttributeFactory.Create(CadEntityAttribute.Cad090, this, StringTable.GetString(1522675525));
        this.imageFileName = (CadStringEntry)CadAttributeFactory.Create(CadEntityAttribute.Cad001, this, StringTable.GetString(1522675525));
        this.primaryX = new CadDoubleProperty(CadEntityAttribute.Cad010);
        this.AddEntity(StringTable.GetString(1522675525), this.primaryX);
        this.primaryY = new CadDoubleProperty(CadEntityAttribute.Cad020);
        this.AddEntity(StringTable.GetString(1522675525), this.primaryY);
        this.secondaryX = new CadDoubleProperty(CadEntityAttribute.Cad011);
        this.AddEntity(StringTable.GetString(1522675525), this.secondaryX);
        this.secondaryY = new CadDoubleProperty(CadEntityAttribute.Cad021);
        this.AddEntity(StringTable.GetString(1522675525), this.secondaryY);
        // Group 280 starts at 1 rather than at the type's default.
        this.clipState = new CadShortEntry(CadEntityAttribute.Cad280, default(AttributeDataKind), (short)1);
        this.AddEntity(StringTable.GetString(1522675525), this.clipState);
        this.brightness = (CadShortEntry)CadAttributeFactory.Create(CadEntityAttribute.Cad281, this, StringTable.GetString(1522675525));
    }

    /// <summary>
    /// Name must be non-empty and both sizes positive; width goes into group 10 and height into
    /// group 20, while 11/21 stay as newly created.
    /// </summary>
    public EldeTixDefEntity(string name, int width, int height) : this()
    {
        if (string.IsNullOrEmpty(name))
        {
            throw new ArgumentException(StringTable.GetString(1522674439), StringTable.GetString(1522674661));
        }
        if (width <= 0)
        {
            throw new ArgumentOutOfRangeException(StringTable.GetString(1522674670), StringTable.GetString(1522674643));
        }
        if (height <= 0)
        {
            throw new ArgumentOutOfRangeException(StringTable.GetString(1522674614), StringTable.GetString(1522674643));
        }
        this.SetImageFileName(name);
        this.SetPrimaryX(width);
        this.SetPrimaryY(height);
    }

    public short GetClipState()
    {
        return this.clipState.GetValue52();
    }

    public void SetClipState(short value)
    {
        this.clipState.SetValue(value);
    }

    public string GetImageFileName()
    {
        return this.imageFileName.GetValue52();
    }

    public void SetImageFileName(string value)
    {
        this.imageFileName.SetValue(value);
    }

    public int GetVersion()
    {
        return this.version.GetValue52();
    }

    public void SetVersion(int value)
    {
        this.version.SetValue(value);
    }

    public short GetBrightness()
    {
        return this.brightness.GetValue52();
    }

    public void SetBrightness(short value)
    {
        this.brightness.SetValue(value);
    }

    public double GetPrimaryX()
    {
        return this.primaryX.GetValue52();
    }

    public void SetPrimaryX(double value)
    {
        this.primaryX.SetValue(value);
    }

    public double GetPrimaryY()
    {
        return this.primaryY.GetValue52();
    }

    public void SetPrimaryY(double value)
    {
        this.primaryY.SetValue(value);
    }

    public double GetSecondaryX()
    {
        return this.secondaryX.GetValue52();
    }

    public void SetSecondaryX(double value)
    {
        this.secondaryX.SetValue(value);
    }

    public double GetSecondaryY()
    {
        return this.secondaryY.GetValue52();
    }

    public void SetSecondaryY(double value)
    {
        this.secondaryY.SetValue(value);
    }

    internal void AppendRecord(DictionaryObject record)
    {
        List<NamedLayerSet> list;
        // The empty-key group list is created on first use, so AppendRecord also works on a
        // viewport that has no groups yet.
        if (!this.GetViewport().GetGroups().TryGetValue(string.Empty, out list))
        {
            list = new List<NamedLayerSet>();
            this.GetViewport().GetGroups().Add(string.Empty, list);
        }
        // The set is found by a fixed name from the string table, the same one EnsureRecord and
        // RemoveRecord look up.
        NamedLayerSet set = list.Find(new Predicate<NamedLayerSet>(value => value.GetLayerName() == StringTable.GetString(1522674475)));
        if (set == null)
        {
            set = new NamedLayerSet(StringTable.GetString(1522674475));
            list.Add(set);
        }
        else if (set.GetLayers().Count > 0)
        {
            // A set that already holds entries is refused, so a second AppendRecord call on the
            // same entity throws.
            throw new InvalidOperationException(StringTable.GetString(1522674619));
        }
        // The entry is a soft pointer (group 330) whose value is the record's layer name.
        set.GetLayers().Add(new CadEntityValue(CadDxfCode.SoftPointerId, 330, record.GetLayerName()));
    }

    internal void EnsureRecord(ImageDefReactor reactor)
    {
        // Unlike AppendRecord, this indexes the empty-key group directly, so that group has to
        // exist already.
        NamedLayerSet set = this.GetViewport().GetGroups()[string.Empty].Find(new Predicate<NamedLayerSet>(value => value.GetLayerName() == StringTable.GetString(1522674475)));
        // A missing set is created and receives the reactor, but an existing empty set is refused,
        // so AppendRecord's entry is the precondition for adding reactors to it.
        if (set == null)
        {
            set = new NamedLayerSet(StringTable.GetString(1522674475));
            this.GetViewport().GetGroups()[string.Empty].Add(set);
        }
        else if (set.GetLayers().Count < 1)
        {
            throw new InvalidOperationException(StringTable.GetString(1522674569));
        }
        // Matching on raw value keeps each reactor name in the set only once.
        if (set.GetLayers().Find(new Predicate<CadEntityValue>(match => match.GetRawValue() == reactor.GetLayerName())) == null)
        {
            set.GetLayers().Add(new CadEntityValue(CadDxfCode.SoftPointerId, 330, reactor.GetLayerName()));
        }
    }

    internal void RemoveRecord(ImageDefReactor reactor)
    {
        // Both the group and the named set are expected to exist; the reactor's entry is found by
        // comparing raw value with its layer name.
        List<CadEntityValue> list = this.GetViewport().GetGroups()[string.Empty].Find(new Predicate<NamedLayerSet>(value => value.GetLayerName() == StringTable.GetString(1522674475))).GetLayers();
        CadEntityValue entry = list.Find(new Predicate<CadEntityValue>(match => match.GetRawValue() == reactor.GetLayerName()));
        // List.Remove drops only the first match and changes nothing when no entry was found.
        list.Remove(entry);
    }
}
