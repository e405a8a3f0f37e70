using System.CodeDom.Compiler;
namespace ZenviNor.FileFormats.Ifc.IFC4.Entities
{
    using ZenviNor.FileFormats.Ifc.IFC4.Types;
	[GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    public class IfcSurfaceOfLinearExtrusion : IfcSweptSurface
    {
        private IfcDirection extrudedDirection;
        private IfcLengthMeasure depth;
        [IfcAttribute]
        public IfcDirection ExtrudedDirection
        {
            get
            {
                return this.extrudedDirection;
            }

            set
            {
                this.extrudedDirection = value;
            }
        }

        [IfcAttribute]
        public IfcLengthMeasure Depth
        {
            get
            {
                return this.depth;
            }

            set
            {
                this.depth = value;
            }
        }
    }
}
