using ZenviNor.FileFormats.Ifc.IFC2X3.Types;
using ZenviNor.FileFormats.Ifc.IFCCore;
using ZenviNor.FileFormats.Ifc.IFCSchema;
using System.CodeDom.Compiler;
namespace ZenviNor.FileFormats.Ifc.IFC2X3.Entities
{
    [GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
    public abstract class IfcBSplineCurve : IfcBoundedCurve, IIfcBSplineCurve
    {
        private long _degree;
        private IfcCollection<IfcCartesianPoint> _controlPointsList;
        private IfcBSplineCurveForm? _curveForm;
        private bool? _closedCurve;
        private bool? _selfIntersect;
        IfcCollection<IIfcCartesianPoint> IIfcBSplineCurve.ControlPointsList => ControlPointsList.Select<IIfcCartesianPoint>(i => i);
        [IfcAttribute]
        public long Degree { get { return _degree; } set { _degree = value; } }
        [IfcAttribute]
        [IfcCollectionItemType(ItemType = typeof(IfcCartesianPoint))]
        public IfcCollection<IfcCartesianPoint> ControlPointsList { get { return _controlPointsList; } set { _controlPointsList = value; } }
        [IfcAttribute]
        public IfcBSplineCurveForm? CurveForm { get { return _curveForm; } set { _curveForm = value; } }
        [IfcAttribute]
        public bool? ClosedCurve { get { return _closedCurve; } set { _closedCurve = value; } }
        [IfcAttribute]
        public bool? SelfIntersect { get { return _selfIntersect; } set { _selfIntersect = value; } }
    }
}
