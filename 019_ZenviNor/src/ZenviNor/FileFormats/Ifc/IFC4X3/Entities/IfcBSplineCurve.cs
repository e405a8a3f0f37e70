using System.CodeDom.Compiler;
using System.Linq;
using ZenviNor.FileFormats.Ifc.IFC4X3.Types;

namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities
{
    [GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    public abstract class IfcBSplineCurve : IfcBoundedCurve,
        ISelectBSplineCurve,
        IIfcCurve,
        IIfcBoundedCurve,
        IIfcGeometricRepresentationItem,
        IIfcRepresentationItem,
        IIfcEntity,
        IDrawingEntity
    {
        private IfcInteger _degree;
        private IfcCollection<IfcCartesianPoint> _controlPointsList;
        private IfcBSplineCurveForm? _curveForm;
        private IfcLogical _closedCurve;
        private IfcLogical _selfIntersect;

        IfcCollection<IIfcCartesianPoint> ISelectBSplineCurve.GetControlPointsList() => ControlPointsList.Select<IIfcCartesianPoint>(e => e);

        bool? ISelectBSplineCurve.ClosedCurve => ClosedCurve.Value;

        [LateLoader]
        public IfcInteger Degree
        {
            get => _degree;
            set => _degree = value;
        }

        [LateLoader]
        [CollectionItem(ItemType = typeof(IfcCartesianPoint))]
        public IfcCollection<IfcCartesianPoint> ControlPointsList
        {
            get => _controlPointsList;
            set => _controlPointsList = value;
        }

        [LateLoader]
        public IfcBSplineCurveForm? CurveForm
        {
            get => _curveForm;
            set => _curveForm = value;
        }

        [LateLoader]
        public IfcLogical ClosedCurve
        {
            get => _closedCurve;
            set => _closedCurve = value;
        }

        [LateLoader]
        public IfcLogical SelfIntersect
        {
            get => _selfIntersect;
            set => _selfIntersect = value;
        }
    }
}
