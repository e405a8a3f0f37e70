using ZenviNor.FileFormats.Ifc.IFC4X3.Types;

namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities
{
    #pragma warning disable CS1591
    [System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
    public abstract class IfcBSplineSurface : IfcBoundedSurface
    {
        private IfcInteger _uDegree;
        private IfcInteger _vDegree;
        private IfcCollection2D<IfcCartesianPoint> _controlPointsList;
        private IfcBSplineSurfaceForm? _surfaceForm;
        private IfcLogical _uClosed;
        private IfcLogical _vClosed;
        private IfcLogical _selfIntersect;

        [IfcAttribute]
        public IfcInteger UDegree
        { 
            get => _uDegree; 
            set => _uDegree = value; 
        }

        [IfcAttribute]
        public IfcInteger VDegree
        { 
            get => _vDegree; 
            set => _vDegree = value; 
        }

        [IfcAttribute]
        [IfcUnderlyingType(ItemType = typeof(IfcCartesianPoint))]
        public IfcCollection2D<IfcCartesianPoint> ControlPointsList
        { 
            get => _controlPointsList; 
            set => _controlPointsList = value; 
        }

        [IfcAttribute]
        public IfcBSplineSurfaceForm? SurfaceForm
        { 
            get => _surfaceForm; 
            set => _surfaceForm = value; 
        }

        [IfcAttribute]
        public IfcLogical UClosed
        { 
            get => _uClosed; 
            set => _uClosed = value; 
        }

        [IfcAttribute]
        public IfcLogical VClosed
        { 
            get => _vClosed; 
            set => _vClosed = value; 
        }

        [IfcAttribute]
        public IfcLogical SelfIntersect
        { 
            get => _selfIntersect; 
            set => _selfIntersect = value; 
        }
    }
    #pragma warning restore CS1591
}
