using ZenviNor.FileFormats.Ifc.IFC2X3.Types;

namespace ZenviNor.FileFormats.Ifc.IFC2X3.Entities
{
    [System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    [System.Runtime.InteropServices.ComVisible(false)]
    public class IfcSpaceType2X3 : IfcSpatialStructureElementType2X3
    {
        private IfcSpaceTypeEnum2X3? predefinedType;

        [EntityAttribute]
        public IfcSpaceTypeEnum2X3? PredefinedType
        { 
            get
            {
                return predefinedType;
            }
            
            set
            {
                predefinedType = value;
            }
        }
    }
}
