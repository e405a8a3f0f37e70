/*
 * Holds a CAD entity of type COORDINATIONMODEL with an owner string, a list of double values and
 * one trailing double. WriteEntityData writes the shared entity data, then a cmfj record, then the
 * owner, each list item and the footer, in that order.
 */
using System.Collections.Generic;

using SelneNo;
using SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad;
using SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadConsts;

[Label]
internal sealed partial class CadSectionEntity : CadEntity5
{
    public CadSectionEntity()
    {
        SetEntityType(CadEntityTypeName.COORDINATIONMODEL);
        // The owner entry is created with attribute Cad340; the list starts empty and the footer
        // uses attribute Cad040.
        ajef = (CadStringEntry)CadAttributeFactory.aseg(CadEntityAttribute.Cad340, this, "[324B8B47-B069-482B-9ADF-24643D29229F]");
        ajeg = new List<CadDoubleProperty>();
        ajeh = new CadDoubleProperty(CadEntityAttribute.Cad040);
    }

    public CadStringEntry GetOwner()
    {
        return ajef;
    }

    public void SetOwner(CadStringEntry a)
    {
        ajef = a;
    }

    public List<CadDoubleProperty> GetChildren3()
    {
        return ajeg;
    }

    public void SetChildren3(List<CadDoubleProperty> a)
    {
        ajeg = a;
    }

    public CadDoubleProperty GetFooter()
    {
        return ajeh;
    }

    public void SetFooter(CadDoubleProperty a)
    {
        ajeh = a;
    }

    internal override void AcceptPrimary(CadEntityVisitor a)
    {
        a.VisitEntity13(this);
    }

    internal override void WriteEntityData(CadDxfWriter a, StreamContainer b)
    {
        WriteEntity(a, b, "[9E14D042-B586-46A4-860B-2F38DE058B03]", false);
        // This record sits between the shared entity data and the owner value, so moving it
        // changes the layout of the written entity.
        a.cmfj(b, "[9E14D042-B586-46A4-860B-2F38DE058B03]", "[324B8B47-B069-482B-9ADF-24643D29229F]", CadAcadVersion.NONE, 3, 1);
        a.WriteValue(b, GetOwner());
        foreach (CadDoubleProperty item in GetChildren3())
        {
            a.WriteValue(b, item);
        }
        a.WriteValue(b, GetFooter());
    }
}
