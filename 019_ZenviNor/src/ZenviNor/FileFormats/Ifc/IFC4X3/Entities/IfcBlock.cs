using ZenviNor.FileFormats.Ifc.IFC4X3.Types;

namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities
{
    #pragma warning disable CS1591
    [System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
    public class IfcBlock : IfcCsgPrimitive3D, IBoxDimensions, IBoxGeometry, IGeometrySource, IGeometryEntity, IIfcEntity, IDrawingEntity
    {
        private IfcPositiveLengthMeasure _xLength;
        private IfcPositiveLengthMeasure _yLength;
        private IfcPositiveLengthMeasure _zLength;

        double IBoxDimensions.GetLengthX()
        {
            return XLength.Value.Value;
        }
        
        double IBoxDimensions.GetLengthY()
        {
            return YLength.Value.Value;
        }

        double IBoxDimensions.GetLengthZ()
        {
            return ZLength.Value.Value;
        }

        [IfcAttribute]
        public IfcPositiveLengthMeasure XLength
        { 
            get => _xLength; 
            set => _xLength = value; 
        }

        [IfcAttribute]
        public IfcPositiveLengthMeasure YLength
        { 
            get => _yLength; 
            set => _yLength = value; 
        }

        [IfcAttribute]
        public IfcPositiveLengthMeasure ZLength
        { 
            get => _zLength; 
            set => _zLength = value; 
        }
    }
    #pragma warning restore CS1591
}
