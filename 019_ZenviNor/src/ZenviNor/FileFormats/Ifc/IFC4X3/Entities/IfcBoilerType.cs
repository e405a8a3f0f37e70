using ZenviNor.FileFormats.Ifc.IFC4X3.Types;

namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities
{
    #pragma warning disable CS1591
    [System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
    public class IfcBoilerType : IfcEnergyConversionDeviceType
    {
        private IfcBoilerTypeEnum? _predefinedType;

        [IfcAttribute]
        public IfcBoilerTypeEnum? PredefinedType
        { 
            get => _predefinedType; 
            set => _predefinedType = value; 
        }
    }
    #pragma warning restore CS1591
}
