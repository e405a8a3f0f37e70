/*
 * A CAD object whose type is set to ACAD_EVALUATION_GRAPH on construction and which carries a list
 * of CadEntityValue nodes. The list starts empty and can be replaced whole, and a visitor reaches
 * the object through VisitEntity05.
 */
using SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad;
using System.Collections.Generic;

[LabelAttribute]
internal sealed class EvaluationGraphObject : CadEntity8
{
    private List<CadEntityValue> graphNodes;

    public EvaluationGraphObject()
    {
        SetObjectType(CadConsts.CadObjectTypeName.ACAD_EVALUATION_GRAPH);
        graphNodes = new List<CadEntityValue>();
    }

    public List<CadEntityValue> GetGraphNodes()
    {
        return graphNodes;
    }

    public void SetGraphNodes(List<CadEntityValue> value)
    {
        graphNodes = value;
    }

    internal override void AcceptPrimary(CadEntityVisitor visitor)
    {
        visitor.VisitEntity05(this);
    }
}
