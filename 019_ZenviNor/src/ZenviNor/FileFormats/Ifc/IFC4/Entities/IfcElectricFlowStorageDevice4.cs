using System.CodeDom.Compiler;
using System.Runtime.InteropServices;
using ZenviNor.FileFormats.Ifc.IFC4.Types;

namespace ZenviNor.FileFormats.Ifc.IFC4.Entities
{
    [GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    [ComVisible(false)]
    public class IfcElectricFlowStorageDevice4 : IfcFlowStorageDevice4 
    {
        private IfcElectricFlowStorageDeviceTypeEnum4? _predefinedType;

        [EntityAttribute]
        public IfcElectricFlowStorageDeviceTypeEnum4? PredefinedType { get => _predefinedType; set => _predefinedType = value; }
    }
}
