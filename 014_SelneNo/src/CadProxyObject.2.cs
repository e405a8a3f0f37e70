/*
 * Holds the fields of a CAD proxy object and exposes them as get/set pairs. The constructor sets
 * the object type and casts the properties returned by CadAttributeFactory.aseg to their expected
 * classes. It builds two binary entries directly with empty arrays and starts with empty string
 * and reactor lists. Count and flag accessors read and write through the stored property object.
 * Handle, binary-entry and list setters instead swap in the caller's object. AcceptPrimary routes
 * a visitor to its VisitEntity32 overload.
 */
using System.Collections.Generic;
using SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad;

[LabelAttribute]
sealed partial class CadProxyObject : CadEntity8
{
    /// <summary>
    /// Stays false until SetIsFlagged is called, because the constructor never sets it.
    /// </summary>
    bool isFlagged;
    List<CadObjectBase> reactors;

    public CadProxyObject() //constructor
    {
        SetObjectType(SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadConsts.CadObjectTypeName.ACAD_PROXY_OBJECT);
        // Each cast throws InvalidCastException if aseg returns another class for that code. The
        // codes map to the counts as follows: 090 vertices, 091 edges, 093 faces, 094 loops, 095
        // coedges and 070 flags.
        clyk = (CadInt32EntityProperty) CadAttributeFactory.aseg(CadEntityAttribute.Cad090, this, StringTable.GetString(1522676318));
        clyl = (CadInt32EntityProperty) CadAttributeFactory.aseg(CadEntityAttribute.Cad091, this, StringTable.GetString(1522676318));
        clyo = (CadInt32EntityProperty) CadAttributeFactory.aseg(CadEntityAttribute.Cad093, this, StringTable.GetString(1522676318));
        clyp = (CadInt64EntityProperty) CadAttributeFactory.aseg(CadEntityAttribute.Cad161, this, StringTable.GetString(1522676318));
        clyu = (CadInt32EntityProperty) CadAttributeFactory.aseg(CadEntityAttribute.Cad094, this, StringTable.GetString(1522676318));
        clym = (CadInt32EntityProperty) CadAttributeFactory.aseg(CadEntityAttribute.Cad095, this, StringTable.GetString(1522676318));
        clyn = (CadShortEntry) CadAttributeFactory.aseg(CadEntityAttribute.Cad070, this, StringTable.GetString(1522676318));
        clyt = new List<CadStringEntry>();
        // Starting with an empty array rather than null means GetBinaryData returns a zero-length
        // array until it is set.
        clys = new CadBinaryEntry(CadEntityAttribute.Cad310, AttributeDataKind.Binary);
        clys.SetBinaryValue(new byte[0]);
        clyq = (CadInt64EntityProperty) CadAttributeFactory.aseg(CadEntityAttribute.Cad162, this, StringTable.GetString(1522676318));
        clyr = new CadBinaryEntry(CadEntityAttribute.Cad311, AttributeDataKind.Binary);
        clyr.SetBinaryValue(new byte[0]);
        // These three results are not stored, so no accessor in this class reaches them.
        CadAttributeFactory.aseg(CadEntityAttribute.Cad281, this, StringTable.GetString(1522676276));
        CadAttributeFactory.aseg(CadEntityAttribute.Cad003, this, StringTable.GetString(1522676276));
        CadAttributeFactory.aseg(CadEntityAttribute.Cad350, this, StringTable.GetString(1522676276));
        reactors = new List<CadObjectBase>();
    }

    public CadInt64EntityProperty GetPrimaryHandle()
    {
        return clyq;
    }

    public void SetPrimaryHandle(CadInt64EntityProperty a)
    {
        // Replaces the property object itself, so this proxy then shares the caller's instance.
        clyq = a;
    }

    public CadBinaryEntry GetAuxBinaryData()
    {
        return clyr;
    }

    public void SetAuxBinaryData(CadBinaryEntry a)
    {
        clyr = a;
    }

    public List<CadObjectBase> GetReactors()
    {
        return reactors;
    }

    /// <summary>
    /// Stores the caller's list reference, so the caller's later edits show up through GetReactors,
    /// and passing null makes GetReactors return null.
    /// </summary>
    public void SetReactors(List<CadObjectBase> a)
    {
        reactors = a;
    }

    public bool GetIsFlagged()
    {
        return isFlagged;
    }

    public void SetIsFlagged(bool a)
    {
        isFlagged = a;
    }

    public int GetLoopCount()
    {
        return clyu.GetValue52();
    }

    public void SetLoopCount(int a)
    {
        // Writes into the existing 094 property instead of replacing it, unlike the handle
        // setters.
        clyu.SetValue(a);
    }

    public List<CadStringEntry> GetExtraEntries()
    {
        return clyt;
    }

    public void SetExtraEntries(List<CadStringEntry> a)
    {
        clyt = a;
    }

    public byte[] GetBinaryData()
    {
        return clys.GetBinaryValue();
    }

    public void SetBinaryData(byte[] a)
    {
        clys.SetBinaryValue(a);
    }

    public CadInt64EntityProperty GetSecondaryHandle()
    {
        return clyp;
    }

    public void SetSecondaryHandle(CadInt64EntityProperty a)
    {
        clyp = a;
    }

    public int GetFaceCount()
    {
        return clyo.GetValue52();
    }

    public void SetFaceCount(int a)
    {
        clyo.SetValue(a);
    }

    public int GetVertexCount()
    {
        return clyk.GetValue52();
    }

    public void SetVertexCount(int a)
    {
        clyk.SetValue(a);
    }

    public int GetEdgeCount()
    {
        return clyl.GetValue52();
    }

    public void SetEdgeCount(int a)
    {
        clyl.SetValue(a);
    }

    public int GetCoedgeCount()
    {
        return clym.GetValue52();
    }

    public void SetCoedgeCount(int a)
    {
        clym.SetValue(a);
    }

    public short GetFlags()
    {
        return clyn.GetValue52();
    }

    public void SetFlags(short a)
    {
        clyn.SetValue(a);
    }
    internal override void AcceptPrimary(CadEntityVisitor a)
    {
        // Double dispatch: the visitor's VisitEntity32 overload receives this proxy.
        a.VisitEntity32(this);
    }
}
