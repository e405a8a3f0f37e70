/*
 * Models a CAD GROUP object whose text, flags and size live in three attribute entries created in
 * the constructor, plus a list of extra string entries. The getters and setters read and write
 * those entries, and SetExtraTextAttributes stores the caller's list itself.
 */
using System.Collections.Generic;
using SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad;
using SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadConsts;

[Label]
internal sealed partial class GroupEntity : CadEntity8
{
    public GroupEntity()
    {
        SetObjectType(CadObjectTypeName.GROUP);
        // Each entry comes from CadAttributeFactory.aseg with its group code, this object and the
        // same StringTable value, then is cast to the expected entry type; a different type throws
        // InvalidCastException.
        cxat = (CadStringEntry)CadAttributeFactory.aseg(CadEntityAttribute.Cad300, (CadDocumentBase)this, StringTable.GetString(1522673937));
        cxau = (CadShortEntry)CadAttributeFactory.aseg(CadEntityAttribute.Cad070, (CadDocumentBase)this, StringTable.GetString(1522673937));
        cxav = (CadShortEntry)CadAttributeFactory.aseg(CadEntityAttribute.Cad071, (CadDocumentBase)this, StringTable.GetString(1522673937));
        cxaw = new List<CadStringEntry>();
    }

    public string GetText()
    {
        return cxat.GetValue52();
    }

    public void SetText(string text)
    {
        cxat.SetValue(text);
    }

    public short GetFlags()
    {
        return cxau.GetValue52();
    }

    public void SetFlags(short flags)
    {
        cxau.SetValue(flags);
    }

    public short GetSize()
    {
        return cxav.GetValue52();
    }

    public void SetSize(short size)
    {
        cxav.SetValue(size);
    }

    public List<CadStringEntry> GetExtraTextAttributes()
    {
        return cxaw;
    }

    public void SetExtraTextAttributes(List<CadStringEntry> attributes)
    {
        cxaw = attributes;
    }

    internal override void AcceptPrimary(CadEntityVisitor visitor)
    {
        visitor.VisitEntity69(this);
    }
}
