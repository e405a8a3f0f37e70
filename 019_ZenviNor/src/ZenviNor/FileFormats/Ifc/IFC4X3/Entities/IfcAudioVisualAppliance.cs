using System.CodeDom.Compiler;
using ZenviNor.FileFormats.Ifc.IFC4X3.Types;

namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities
{
    [GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    public class IfcAudioVisualAppliance : IfcFlowTerminal
    {
        private IfcAudioVisualApplianceTypeEnum? _predefinedType;

        [LateLoader]
        public IfcAudioVisualApplianceTypeEnum? PredefinedType
        {
            get => _predefinedType;
            set => _predefinedType = value;
        }
    }
}
