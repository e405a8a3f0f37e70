using ZenviNor.FileFormats.Ifc.IFC4X3.Types;

namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities
{
    #pragma warning disable CS1591
    [System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
    public class IfcBSplineCurveWithKnots : IfcBSplineCurve, IKnotVectorSource, ISplineCurveSource, IParametricCurve, ICurveGeometry, IGeometrySource, IGeometryEntity, IIfcEntity, IDrawingEntity
    {
        private IfcCollection<IfcInteger> _knotMultiplicities = new IfcCollection<IfcInteger>();
        private IfcCollection<IfcParameterValue> _knots = new IfcCollection<IfcParameterValue>();
        private IfcKnotType? _knotSpec;

        [IfcAttribute]
        [IfcUnderlyingType(ItemType = typeof(IfcInteger))]
        public IfcCollection<IfcInteger> KnotMultiplicities
        { 
            get => _knotMultiplicities; 
            set => _knotMultiplicities = value; 
        }

        [IfcAttribute]
        [IfcUnderlyingType(ItemType = typeof(IfcParameterValue))]
        public IfcCollection<IfcParameterValue> Knots
        { 
            get => _knots; 
            set => _knots = value; 
        }

        [IfcAttribute]
        public IfcKnotType? KnotSpec
        { 
            get => _knotSpec; 
            set => _knotSpec = value; 
        }
    }
    #pragma warning restore CS1591
}
