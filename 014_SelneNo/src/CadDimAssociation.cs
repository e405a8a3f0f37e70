/*
 * Models a DIMASSOC CAD object holding four factory-built attributes (a string and three integers)
 * and a list of reader objects. Label, version, flags and mode accessors read and write those
 * attributes, and the reader list is exposed as reactors. The constructor creates every attribute
 * before setting the object type. A visitor reaches the object through Accept.
 */
using System;
using System.Collections.Generic;
using System.Text;

[Label]
internal sealed partial class CadDimAssociation : CadEntity8
{
    /// <summary>
    /// Starts as an empty list, so GetReactors returns a usable list until SetReactors replaces it;
    /// SetReactors stores the given reference as is, null included.
    /// </summary>
    private List<CadEntityReader4> _associativityData;

    public CadDimAssociation()
    {
        // The factory builds each attribute with this entity as owner and the same table string,
        // and the cast to the concrete entry type throws if it returns another type.
        this.ClassOperation = (CadStringEntry)CadAttributeFactory.CreateEntity(SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadEntityAttribute.Cad330, this, StringTable.GetString(1522673050));
        this.Dimstyle = (CadInt32EntityProperty)CadAttributeFactory.CreateEntity(SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadEntityAttribute.Cad090, this, StringTable.GetString(1522673050));
        this.Dimtype = (CadShortEntry)CadAttributeFactory.CreateEntity(SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadEntityAttribute.Cad070, this, StringTable.GetString(1522673050));
        this.Attachmentpoint = (CadShortEntry)CadAttributeFactory.CreateEntity(SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadEntityAttribute.Cad071, this, StringTable.GetString(1522673050));

        this._associativityData = new List<CadEntityReader4>();
        // Set after the attributes exist, so the object type is assigned to a fully built entity.
        this.SetObjectType(SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadConsts.CadObjectTypeName.DIMASSOC);
    }

    public List<CadEntityReader4> GetReactors()
    {
        return this._associativityData;
    }

    public void SetReactors(List<CadEntityReader4> value)
    {
        this._associativityData = value;
    }

    public string GetLabel()
    {
        return this.ClassOperation.GetValue();
    }

    public void SetLabel(String value)
    {
        this.ClassOperation.SetValue(value);
    }

    /// <summary>
    /// Version is stored in the Dimstyle attribute and flags, mode and label in Dimtype,
    /// Attachmentpoint and ClassOperation, so both names refer to the same value.
    /// </summary>
    public int GetVersion()
    {
        return this.Dimstyle.GetValue();
    }

    public void SetVersion(int value)
    {
        this.Dimstyle.SetValue(value);
    }

    public short GetFlags()
    {
        return this.Dimtype.GetValue();
    }

    public void SetFlags(short value)
    {
        this.Dimtype.SetValue(value);
    }

    public short GetMode()
    {
        return this.Attachmentpoint.GetValue();
    }

    public void SetMode(short value)
    {
        this.Attachmentpoint.SetValue(value);
    }

    /// <summary>
    /// Double dispatch: the visitor's VisitEntity79 overload handles this type.
    /// </summary>
    internal override void Accept(CadEntityVisitor visitor)
    {
        visitor.VisitEntity79(this);
    }
}
