using System.CodeDom.Compiler;
using ZenviNor.FileFormats.Ifc.BaseClasses;
using ZenviNor.FileFormats.Ifc.Exceptions;
using ZenviNor.FileFormats.Ifc.IFC4X3.Types;

namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities
{
    [GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    public class IfcCoilType : IfcEnergyConversionDeviceType
    {
        private IfcCoilTypeEnum? predefinedType;

        [IfcAttribute]
        public IfcCoilTypeEnum? PredefinedType
        {
            get => predefinedType;
            set => predefinedType = value;
        }
    }
}
