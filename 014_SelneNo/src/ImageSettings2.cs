/*
 * Holds an image definition's values as CAD properties, each bound to a group code when the object
 * is built. The public constructor checks the path and size, then stores them in the label, scale
 * and min-value properties. The other methods keep a named list of hard-pointer attributes in
 * ApplicationCodesContainer.Codes under the empty-string key, not in this object. RegisterObject
 * adds the first handle, EnsureObjectCode adds further handles without duplicates, and
 * RemoveObjectCode takes one out.
 */
using System;

[Tag]
internal sealed partial class ImageSettings2 : EntityWithChildren
{
    /// <summary>
    /// Sets the IMAGEDEF style and creates all eight properties: three are made by ColumnFactory
    /// with this object passed in, and five are built directly and added with AddEntry.
    /// </summary>
    internal ImageSettings2()
        : base()
    {
        this.SetStyleRef(ObjectType.IMAGEDEF);
        this._count = (IntProperty)ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad090, this, StringDecoder.DecodeString(312962809));
        this._label = (StringProperty)ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad001, this, StringDecoder.DecodeString(312962809));
        this._scale = new DoubleProperty(CadGroupCode.Cad010);
        this.AddEntry(StringDecoder.DecodeString(312962809), this._scale);
        this._minValue = new DoubleProperty(CadGroupCode.Cad020);
        this.AddEntry(StringDecoder.DecodeString(312962809), this._minValue);
        this._maxValue = new DoubleProperty(CadGroupCode.Cad011);
        this.AddEntry(StringDecoder.DecodeString(312962809), this._maxValue);
        this._threshold = new DoubleProperty(CadGroupCode.Cad021);
        this.AddEntry(StringDecoder.DecodeString(312962809), this._threshold);
        this._offset = new ShortProperty(CadGroupCode.Cad280, 0, 1);
        this.AddEntry(StringDecoder.DecodeString(312962809), this._offset);
        this._flags = (ShortProperty)ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad281, this, StringDecoder.DecodeString(312962809));
    }

    /// <summary>
    /// Chains to the internal constructor so the property fields exist before the setters below use
    /// them; without that chain the fields would be null.
    /// </summary>
    public ImageSettings2(string imagePath, int imageWidth, int imageHeight)
        : this()
    {
        if (string.IsNullOrEmpty(imagePath))
        {
            throw new ArgumentException(StringDecoder.DecodeString(312963767), StringDecoder.DecodeString(312963673));
        }

        // Zero counts as invalid, so both width and height must be at least 1.
        if (imageWidth <= 0)
        {
            throw new ArgumentOutOfRangeException(StringDecoder.DecodeString(312963692), StringDecoder.DecodeString(312963683));
        }

        if (imageHeight <= 0)
        {
            throw new ArgumentOutOfRangeException(StringDecoder.DecodeString(312963588), StringDecoder.DecodeString(312963683));
        }

        this.SetLabel(imagePath);
        // Width and height are stored as doubles in the scale and min-value properties; 640 by 480
        // stores 640.0 and 480.0.
        this.SetScale(imageWidth);
        this.SetMinValue(imageHeight);
    }

    public short GetOffset()
    {
        return this._offset.Value;
    }

    public void SetOffset(short value)
    {
        this._offset.Value = value;
    }

    public string GetLabel()
    {
        return this._label.Value;
    }

    public void SetLabel(string value)
    {
        this._label.Value = value;
    }

    public int GetCount()
    {
        return this._count.Value;
    }

    public void SetCount(int value)
    {
        this._count.Value = value;
    }

    public short GetFlags()
    {
        return this._flags.Value;
    }

    public void SetFlags(short value)
    {
        this._flags.Value = value;
    }

    public double GetScale()
    {
        return this._scale.Value;
    }

    public void SetScale(double value)
    {
        this._scale.Value = value;
    }

    public double GetMinValue()
    {
        return this._minValue.Value;
    }

    public void SetMinValue(double value)
    {
        this._minValue.Value = value;
    }

    public double GetMaxValue()
    {
        return this._maxValue.Value;
    }

    public void SetMaxValue(double value)
    {
        this._maxValue.Value = value;
    }

    public double GetThreshold()
    {
        return this._threshold.Value;
    }

    public void SetThreshold(double value)
    {
        this._threshold.Value = value;
    }

    internal void RegisterObject(DictionaryObject value)
    {
        System.Collections.Generic.List<NamedCodeList> cadLists;
        // The empty-string key is created on first use. The other two methods index it directly
        // and expect it to exist.
        if (!ApplicationCodesContainer.Codes.TryGetValue(string.Empty, out cadLists))
        {
            cadLists = new System.Collections.Generic.List<NamedCodeList>();
            ApplicationCodesContainer.Codes.Add(string.Empty, cadLists);
        }

        var cadList = cadLists.Find(x => x.Name == StringDecoder.DecodeString(312963755));
        if (cadList == null)
        {
            cadList = new NamedCodeList(StringDecoder.DecodeString(312963755));
            cadLists.Add(cadList);
        }
        else if (cadList.CodesList.Count > 0)
        {
            // A list that already holds any handle makes a second registration throw, so
            // RegisterObject succeeds only while the list is empty.
            throw new InvalidOperationException(StringDecoder.DecodeString(312963611));
        }

        // Appends a hard pointer with group code 330 to the given object's handle.
        cadList.CodesList.Add(new CadAttribute(AttributeKind.HardPointerID, 330, value.ObjectHandle));
    }

    internal void EnsureObjectCode(DocumentSettings2 reactor)
    {
        var cadList = ApplicationCodesContainer.Codes[string.Empty].Find(x =>
            x.Name == StringDecoder.DecodeString(312963755));
        if (cadList == null)
        {
            cadList = new NamedCodeList(StringDecoder.DecodeString(312963755));
            ApplicationCodesContainer.Codes[string.Empty].Add(cadList);
        }
        else if (cadList.CodesList.Count < 1)
        {
            // Here the rule is reversed: an existing but empty list throws, so on this path
            // RegisterObject must have run first.
            throw new InvalidOperationException(StringDecoder.DecodeString(312964557));
        }

        // The handle is added only if no attribute already has that value, so repeated calls leave
        // one entry per reactor.
        if (cadList.CodesList.Find(x => x.Value == reactor.ObjectHandle) == null)
        {
            cadList.CodesList.Add(new CadAttribute(AttributeKind.HardPointerID, 330, reactor.ObjectHandle));
        }
    }

    internal void RemoveObjectCode(DocumentSettings2 reactor)
    {
        var cadList = ApplicationCodesContainer.Codes[string.Empty]
            .Find(x => x.Name == StringDecoder.DecodeString(312963755)).CodesList;
        // Only the first attribute whose value matches the reactor handle is removed.
        var result = cadList.Find(x => x.Value == reactor.ObjectHandle);
        cadList.Remove(result);
    }
}
