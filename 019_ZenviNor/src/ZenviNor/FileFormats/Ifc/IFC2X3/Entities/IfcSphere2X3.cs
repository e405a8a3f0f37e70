using ZenviNor.FileFormats.Ifc.IFC2X3.Types;

namespace ZenviNor.FileFormats.Ifc.IFC2X3.Entities
{
    [System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    [System.Runtime.InteropServices.ComVisible(false)]
    public class IfcSphere2X3 : IfcCsgPrimitive3D2X3, IIfcCurveLike, IIfcEntityWithRepresentation, IGeometricItem, IIfcCollectionOwner, IIfcEntity, IDrawingEntity
    {
        private IfcPositiveLengthMeasure2X3 radius;

        [EntityAttribute]
        public IfcPositiveLengthMeasure2X3 Radius
        { 
            get
            {
                return radius;
            }
            
            set
            {
                radius = value;
            }
        }

        double IIfcCurveLike.GetMass() => Radius.Value.Value;
    }
}
