using ZenviNor.FileFormats.Ifc.IFC2X3.Types;

namespace ZenviNor.FileFormats.Ifc.IFC2X3.Entities
{
    [System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    [System.Runtime.InteropServices.ComVisible(false)]
    public class IfcStair2X3 : IfcBuildingElement2X3
    {
        private IfcStairTypeEnum2X3? shapeType;

        [EntityAttribute]
        public IfcStairTypeEnum2X3? ShapeType
        { 
            get
            {
                return shapeType;
            }
            
            set
            {
                shapeType = value;
            }
        }
    }
}
