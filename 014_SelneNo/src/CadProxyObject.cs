/*
 * Holds the fields of a CAD proxy object. Counters, flags, a revision and two handles are created
 * as columns registered with this instance under group codes. Two binary attributes, a string
 * entry list and a child descriptor list are plain fields instead. The numeric accessors read and
 * write through each column's Value. The handle and list setters replace the stored reference.
 * Accept hands the object to the visitor's proxy-object handler.
 */
using System.Collections.Generic;

[Tag]
internal sealed partial class CadProxyObject : EntityWithChildren
{
    private bool modified;

    private List<ValueDescriptorBase> children;

    public CadProxyObject()
    {
        SetStyleRef(ObjectType.ACAD_PROXY_OBJECT);

        // The cast assumes the factory returns an IntProperty for this group code; any other type
        // makes the constructor throw InvalidCastException. Every column kept in a field is
        // registered with the same decoded label.
        primaryCounter = (IntProperty)ColumnFactory.CreateAndRegisterColumn(
            CadGroupCode.Cad090,
            this,
            StringDecoder.DecodeString(312962556));

        secondaryCounter = (IntProperty)ColumnFactory.CreateAndRegisterColumn(
            CadGroupCode.Cad091,
            this,
            StringDecoder.DecodeString(312962556));

        quaternaryCounter = (IntProperty)ColumnFactory.CreateAndRegisterColumn(
            CadGroupCode.Cad093,
            this,
            StringDecoder.DecodeString(312962556));

        objectHandle = (HandleReference)ColumnFactory.CreateAndRegisterColumn(
            CadGroupCode.Cad161,
            this,
            StringDecoder.DecodeString(312962556));

        revision = (IntProperty)ColumnFactory.CreateAndRegisterColumn(
            CadGroupCode.Cad094,
            this,
            StringDecoder.DecodeString(312962556));

        tertiaryCounter = (IntProperty)ColumnFactory.CreateAndRegisterColumn(
            CadGroupCode.Cad095,
            this,
            StringDecoder.DecodeString(312962556));

        flags = (ShortProperty)ColumnFactory.CreateAndRegisterColumn(
            CadGroupCode.Cad070,
            this,
            StringDecoder.DecodeString(312962556));

        // The entry list and the two binary attributes are plain fields and are not created
        // through the column factory.
        entries = new List<StringProperty>();
        // Starting with an empty array means GetPrimaryData returns a zero-length array, not null,
        // until a value is set.
        primaryData = new BinaryAttribute(
            CadGroupCode.Cad310,
            AttributeFlag.Optional)
        {
            Data = new byte[0],
        };

        dataHandle = (HandleReference)ColumnFactory.CreateAndRegisterColumn(
            CadGroupCode.Cad162,
            this,
            StringDecoder.DecodeString(312962556));

        extraData = new BinaryAttribute(
            CadGroupCode.Cad311,
            AttributeFlag.Optional)
        {
            Data = new byte[0],
        };

        // These three columns are registered with a second label but not stored in fields, so no
        // accessor in this class reaches them.
        ColumnFactory.CreateAndRegisterColumn(
            CadGroupCode.Cad281,
            this,
            StringDecoder.DecodeString(312962438));

        ColumnFactory.CreateAndRegisterColumn(
            CadGroupCode.Cad003,
            this,
            StringDecoder.DecodeString(312962438));

        ColumnFactory.CreateAndRegisterColumn(
            CadGroupCode.Cad350,
            this,
            StringDecoder.DecodeString(312962438));

        children = new List<ValueDescriptorBase>();
    }

    public HandleReference GetDataHandle() => dataHandle;

    public void SetDataHandle(HandleReference value)
    {
        dataHandle = value;
    }

    public BinaryAttribute GetExtraData() => extraData;

    public void SetExtraData(BinaryAttribute value)
    {
        extraData = value;
    }

    /// <summary>
    /// Returns the live list, so changes a caller makes to it show up in this object.
    /// </summary>
    public System.Collections.Generic.List<ValueDescriptorBase> GetChildren() => children;

    public void SetChildren(System.Collections.Generic.List<ValueDescriptorBase> value)
    {
        children = value;
    }

    public bool IsModified() => modified;

    public void SetModified(bool value)
    {
        modified = value;
    }

    /// <summary>
    /// Counter, revision and flag accessors go through the column's Value, so they read and write
    /// the registered column itself.
    /// </summary>
    public int GetRevision() => revision.Value;

    public void SetRevision(int value)
    {
        revision.Value = value;
    }

    public System.Collections.Generic.List<StringProperty> GetEntries() => entries;

    public void SetEntries(System.Collections.Generic.List<StringProperty> value)
    {
        entries = value;
    }

    public byte[] GetPrimaryData() => primaryData.Data;

    public void SetPrimaryData(byte[] value)
    {
        primaryData.Data = value;
    }

    public HandleReference GetObjectHandle() => objectHandle;

    public void SetObjectHandle(HandleReference value)
    {
        objectHandle = value;
    }

    public int GetQuaternaryCounter() => quaternaryCounter.Value;

    public void SetQuaternaryCounter(int value)
    {
        quaternaryCounter.Value = value;
    }

    public int GetPrimaryCounter() => primaryCounter.Value;

    public void SetPrimaryCounter(int value)
    {
        primaryCounter.Value = value;
    }

    public int GetSecondaryCounter() => secondaryCounter.Value;

    public void SetSecondaryCounter(int value)
    {
        secondaryCounter.Value = value;
    }

    public int GetTertiaryCounter() => tertiaryCounter.Value;

    public void SetTertiaryCounter(int value)
    {
        tertiaryCounter.Value = value;
    }

    public short GetFlags() => flags.Value;

    public void SetFlags(short value)
    {
        flags.Value = value;
    }

    /// <summary>
    /// Double dispatch into the visitor's proxy-object handler.
    /// </summary>
    internal override void Accept(RecordVisitor visitor)
    {
        visitor.VisitProxyObject(this);
    }
}
