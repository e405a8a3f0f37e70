using ZenviNor.FileFormats.Ifc.IFC2X3.Types;
using ZenviNor.FileFormats.Ifc.IFCCore;
using ZenviNor.FileFormats.Ifc.IFCSchema;
using System.CodeDom.Compiler;
namespace ZenviNor.FileFormats.Ifc.IFC2X3.Entities
{
    [GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
    public class IfcBoilerType : IfcEnergyConversionDeviceType
    {
        private IfcBoilerTypeEnum? _predefinedType;
        [IfcAttribute]
        public IfcBoilerTypeEnum? PredefinedType { get { return _predefinedType; } set { _predefinedType = value; } }
    }
}
