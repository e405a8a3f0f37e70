using System.CodeDom.Compiler;
using System.Runtime.InteropServices;
using ZenviNor.FileFormats.Ifc.IFC4X3.Types;

namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities
{
    [GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    [ComVisible(false)]
    public class IfcMooringDeviceType4X3 : IfcBuiltElementType4X3
    {
        private IfcMooringDeviceTypeEnum4X3? predefinedType;

        [EntityAttribute]
        public IfcMooringDeviceTypeEnum4X3? PredefinedType
        {
            get { return predefinedType; }
            set { predefinedType = value; }
        }
    }
}
