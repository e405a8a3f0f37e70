using ZenviNor.FileFormats.Ifc.IFC4.Types;

namespace ZenviNor.FileFormats.Ifc.IFC4.Entities
{
    [System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    [System.Runtime.InteropServices.ComVisible(false)]
    public class IfcControllerType4: IfcDistributionControlElementType4
    {
        private IfcControllerTypeEnum4? predefinedType;

        [EntityAttributeAttribute]
        public IfcControllerTypeEnum4? PredefinedType { get => predefinedType; set { predefinedType = value;} }
    }
}
