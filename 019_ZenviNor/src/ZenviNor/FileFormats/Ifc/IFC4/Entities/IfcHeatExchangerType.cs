using ZenviNor.FileFormats.Ifc.IfcToolBox.BasicTypes;
using ZenviNor.FileFormats.Ifc.MemoryManagment;
using ZenviNor.FileFormats.Ifc.IFC4.Types;
using ZenviNor.FileFormats.Ifc.IfcToolBox;
using ZenviNor.FileFormats.Ifc.StepParser;

namespace ZenviNor.FileFormats.Ifc.IFC4.Entities
{
    // This code was generated using the IfcDataModelGenerator 
    // Any changes made to this file will be lost if the code is regenerated. 
    [System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
    public class IfcHeatExchangerType : IfcEnergyConversionDeviceType
    {
        private IfcHeatExchangerTypeEnum? _predefinedType;

        [IfcAttribute]
        public IfcHeatExchangerTypeEnum? PredefinedType
        {
            get
            {
                return _predefinedType;
            }
            set
            {
                _predefinedType = value;
            }
        }
    }
}
