using System.CodeDom.Compiler;
using System.Runtime.InteropServices;
using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC4.Types;

namespace ZenviNor.FileFormats.Ifc.IFC4.Entities
{
    [GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    [ComVisible(false)]
    public class IfcRightCircularCylinder4 : IfcCsgPrimitive3D4, IIfcDimensional, IIfcEntityWithRepresentation, IIfcGeometryEntity, IIfcRepresentable, IIfcEntity, IDrawingEntity
    {

        private IfcPositiveLengthMeasure4 height;
        private IfcPositiveLengthMeasure4 radius;


        [EntityAttribute]
        public IfcPositiveLengthMeasure4 Height
        {
            get { return this.height; }
            set { this.height = value; }
        }
        [EntityAttribute]
        public IfcPositiveLengthMeasure4 Radius
        {
            get { return this.radius; }
            set { this.radius = value; }
        }
		double IIfcDimensional.GetMass() 
		{
			return this.Radius.Value.Value;
		}
		double IIfcDimensional.GetLength() 
		{
			return this.Height.Value.Value;
		}
    }
}
