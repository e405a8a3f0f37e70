/*
 * Keeps a list of named entries and an object type name for CAD objects, and lets subclasses swap
 * point fields that are tied to this object under a string key. Setting the type name also writes
 * its text into the inherited bcgb value. Each BindEndpoints overload follows one order: call
 * LoadFrom or UnbindEntity on the old point with key c, store the new point in the caller's field,
 * then call SaveTo or BindEntity on the new one.
 */
using System.Collections.Generic;
using SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadConsts;

[LabelAttribute]
internal abstract class CadNamedObjectBase : CadEntityWithHandles
{
    private System.Collections.Generic.List<CadNamedObject> entries;
    private SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadConsts.CadAcdsTypeName objectTypeName;

    public CadNamedObjectBase() : base()
    {
        entries = new System.Collections.Generic.List<CadNamedObject>();
    }

    public SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadConsts.CadAcdsTypeName GetObjectTypeName()
    {
        return objectTypeName;
    }
    internal void SetObjectTypeName(SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadConsts.CadAcdsTypeName a)
    {
        // Writes the enum's text into bcgb before storing the enum, so both hold the same name;
        // assigning objectTypeName alone would not update bcgb.
        bcgb.SetValue(a.ToString());
        objectTypeName = a;
    }


    public System.Collections.Generic.List<CadNamedObject> GetEntries()
    {
        return entries;
    }
    public void SetEntries(System.Collections.Generic.List<CadNamedObject> a)
    {
        entries = a;
    }

    internal override void CopyFrom(CadDocumentBase a)
    {
        base.CopyFrom(a);
        // Only the base state and objectTypeName are copied, not entries; a source of another type
        // gets the base copy alone.
        CadNamedObjectBase other = a as CadNamedObjectBase;
        if (other != null)
        {
            objectTypeName = other.objectTypeName;
        }
    }

    internal void BindEndpoints(ref CadPoint2D a, CadPoint2D b, string c)
    {
        a.LoadFrom(c, this);
        // When b has no sources yet, new properties are built from a's attribute objects, so a
        // must already have X and Y sources or this throws; b's coordinates are read first so the
        // new properties start with b's own values.
        if (b.GetXSource() == null)
        {
            double x = b.GetX();
            double y = b.GetY();
            b.SetXSource(new CadDoubleProperty(a.GetXSource().GetAttribute()));
            b.SetYSource(new CadDoubleProperty(a.GetYSource().GetAttribute()));
            b.GetXSource().SetValue(x);
            b.GetYSource().SetValue(y);
        }
        a = b;
        b.SaveTo(c, this);
    }

    internal void BindEndpoints(ref CadPoint a, CadPoint b, string c)
    {
        a.LoadFrom(c, this);
        if (b.GetXSource() == null)
        {
            double x = b.GetX();
            double y = b.GetY();
            double z = b.GetZ();
            b.SetXSource(new CadDoubleProperty(a.GetXSource().GetAttribute()));
            b.SetYSource(new CadDoubleProperty(a.GetYSource().GetAttribute()));
            b.SetZAttribute(new CadDoubleProperty(a.GetZAttribute().GetAttribute()));
            b.GetXSource().SetValue(x);
            b.GetYSource().SetValue(y);
            b.GetZAttribute().SetValue(z);
        }
        a = b;
        b.SaveTo(c, this);
    }

    internal void BindEndpoints(ref Point2D2 a, Point2D2 b, string c)
    {
        a.UnbindEntity(c, this);
        a = b;
        b.BindEntity(c, this);
    }
}
