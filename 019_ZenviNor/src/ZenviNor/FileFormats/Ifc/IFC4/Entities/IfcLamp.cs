using System.CodeDom.Compiler;
using ZenviNor.FileFormats.Ifc.IFC4.Types;
using ZenviNor.FileFormats.Ifc.IFC4.Entities;
using ZenviNor.FileFormats.Ifc.IFC4.Model;

namespace ZenviNor.FileFormats.Ifc.IFC4.Entities
{
    [GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    public class IfcLamp : IfcFlowTerminal
    {
        private IfcLampTypeEnum? _predefinedType;

        [IfcAttribute]
        public IfcLampTypeEnum? PredefinedType {
            get => _predefinedType;
            set => _predefinedType = value;
        }
    }
}
