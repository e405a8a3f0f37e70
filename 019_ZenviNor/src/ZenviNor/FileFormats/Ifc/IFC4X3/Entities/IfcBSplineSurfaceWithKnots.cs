using ZenviNor.FileFormats.Ifc.IFC4X3.Types;

namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities
{
    #pragma warning disable CS1591
    [System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
    public class IfcBSplineSurfaceWithKnots : IfcBSplineSurface
    {
        private IfcCollection<IfcInteger> _uMultiplicities = new IfcCollection<IfcInteger>();
        private IfcCollection<IfcInteger> _vMultiplicities = new IfcCollection<IfcInteger>();
        private IfcCollection<IfcParameterValue> _uKnots = new IfcCollection<IfcParameterValue>();
        private IfcCollection<IfcParameterValue> _vKnots = new IfcCollection<IfcParameterValue>();
        private IfcKnotType? _knotSpec;

        [IfcAttribute]
        [IfcUnderlyingType(ItemType = typeof(IfcInteger))]
        public IfcCollection<IfcInteger> UMultiplicities
        { 
            get => _uMultiplicities; 
            set => _uMultiplicities = value; 
        }

        [IfcAttribute]
        [IfcUnderlyingType(ItemType = typeof(IfcInteger))]
        public IfcCollection<IfcInteger> VMultiplicities
        { 
            get => _vMultiplicities; 
            set => _vMultiplicities = value; 
        }

        [IfcAttribute]
        [IfcUnderlyingType(ItemType = typeof(IfcParameterValue))]
        public IfcCollection<IfcParameterValue> UKnots
        { 
            get => _uKnots; 
            set => _uKnots = value; 
        }

        [IfcAttribute]
        [IfcUnderlyingType(ItemType = typeof(IfcParameterValue))]
        public IfcCollection<IfcParameterValue> VKnots
        { 
            get => _vKnots; 
            set => _vKnots = value; 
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
