/*
 * Keeps a list of named child objects and an object type for an entity with handles, and provides
 * Assign helpers that rebind point-valued properties to the entity under a given name.
 * SetObjectType writes the type's string form into ObjectTypeNameValue and then stores the enum,
 * so the two stay in step. Each Assign overload first runs the old point's LoadFrom or
 * UnbindEntity under the name, then stores the new point, then runs its SaveTo or BindEntity.
 */
using System.Collections.Generic;
using SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadConsts;

[Label]
abstract class CadEntity8 : CadEntityWithHandles
{
    /// <summary>
    /// Starts as an empty list in the constructor; GetChildren hands out this live list and
    /// SetChildren replaces the reference as given.
    /// </summary>
    private List<CadNamedObject> children;
    private CadObjectTypeName objectType;

    public CadEntity8()
    {
        children = new List<CadNamedObject>();
    }

    public CadObjectTypeName GetObjectType()
    {
        return objectType;
    }

    internal void SetObjectType(CadObjectTypeName value)
    {
        ObjectTypeNameValue.SetValue(value.ToString());
        objectType = value;
    }

    public List<CadNamedObject> GetChildren()
    {
        return children;
    }

    public void SetChildren(List<CadNamedObject> value)
    {
        children = value;
    }

    internal override void CopyFrom(CadDocumentBase source)
    {
        base.CopyFrom(source);
        CadEntity8 other = source as CadEntity8;
        if (other != null)
        {
            // Only the type enum is taken from the source; the children list is left as it is.
            objectType = other.objectType;
        }
    }

    internal void Assign(ref CadPoint2D target, CadPoint2D value, string name)
    {
        target.LoadFrom(name, this);
        // A point made from bare numbers has no X source, so it gets fresh double properties that
        // reuse the old point's attributes and are seeded with the coordinates read here; SaveTo
        // then has sources to write.
        if (value.GetXSource() == null)
        {
            double x = value.GetX();
            double y = value.GetY();
            value.SetXSource(new CadDoubleProperty(target.GetXSource().GetAttribute()));
            value.SetYSource(new CadDoubleProperty(target.GetYSource().GetAttribute()));
            value.GetXSource().SetValue(x);
            value.GetYSource().SetValue(y);
        }
        target = value;
        value.SaveTo(name, this);
    }

    internal void Assign(ref CadPoint target, CadPoint value, string name)
    {
        target.LoadFrom(name, this);
        if (value.GetXSource() == null)
        {
            double x = value.GetX();
            double y = value.GetY();
            double z = value.GetZ();
            value.SetXSource(new CadDoubleProperty(target.GetXSource().GetAttribute()));
            value.SetYSource(new CadDoubleProperty(target.GetYSource().GetAttribute()));
            value.SetZAttribute(new CadDoubleProperty(target.GetZAttribute().GetAttribute()));
            value.GetXSource().SetValue(x);
            value.GetYSource().SetValue(y);
            value.GetZAttribute().SetValue(z);
        }
        target = value;
        value.SaveTo(name, this);
    }

    internal void Assign(ref Point2D2 target, Point2D2 value, string name)
    {
        target.UnbindEntity(name, this);
        target = value;
        value.BindEntity(name, this);
    }
}
