using System.CodeDom.Compiler;
using System.Runtime.InteropServices;
using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC4.Types;

namespace ZenviNor.FileFormats.Ifc.IFC4.Entities
{
    [GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    [ComVisible(false)]
    public class IfcRightCircularCone4 : IfcCsgPrimitive3D4, IOffsetSpan, IIfcEntityWithRepresentation, IIfcGeometryEntity, IIfcRepresentable, IIfcEntity, IDrawingEntity
    {

        private IfcPositiveLengthMeasure4 height;
        private IfcPositiveLengthMeasure4 bottomRadius;


        [EntityAttribute]
        public IfcPositiveLengthMeasure4 Height
        {
            get { return this.height; }
            set { this.height = value; }
        }
        [EntityAttribute]
        public IfcPositiveLengthMeasure4 BottomRadius
        {
            get { return this.bottomRadius; }
            set { this.bottomRadius = value; }
        }
		double IOffsetSpan.GetDX() 
		{
			return this.BottomRadius.Value.Value;
		}
		double IOffsetSpan.GetDY() 
		{
			return this.Height.Value.Value;
		}
    }
}
