/*
 * A CAD object typed ACSH_PYRAMID_CLASS that holds two separate lists of CadObjectBase, faces and
 * edges, both created empty. The setters replace a list outright, and visitors reach the object
 * through VisitEntity99.
 */
using SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad;
using System.Collections.Generic;

[LabelAttribute]
internal sealed class PyramidClassObject : PathListOwner
{
    private List<CadObjectBase> faces;
    private List<CadObjectBase> edges;

    public PyramidClassObject()
    {
        SetObjectType(CadConsts.CadObjectTypeName.ACSH_PYRAMID_CLASS);
        faces = new List<CadObjectBase>();
        edges = new List<CadObjectBase>();
    }

    public List<CadObjectBase> GetFaces()
    {
        return faces;
    }

    public void SetFaces(List<CadObjectBase> value)
    {
        faces = value;
    }

    public List<CadObjectBase> GetEdges()
    {
        return edges;
    }

    public void SetEdges(List<CadObjectBase> value)
    {
        edges = value;
    }

    internal override void AcceptPrimary(CadEntityVisitor visitor)
    {
        visitor.VisitEntity99(this);
    }
}
