using System.CodeDom.Compiler;
using ZenviNor.FileFormats.Ifc.IFC4.GenericTypes;
using ZenviNor.FileFormats.Ifc.IFC4.Types;
using ZenviNor.FileFormats.Ifc.Step.Serialization;

#pragma warning disable CS1591

namespace ZenviNor.FileFormats.Ifc.IFC4.Entities
{
    //ENTITY
    [GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    public class IfcAirTerminalBoxType : IfcFlowControllerType
    {

        //ATTRIBUTES
        private IfcAirTerminalBoxTypeEnum? _predefinedType;
        [SimpleValue]
        public IfcAirTerminalBoxTypeEnum? PredefinedType { get => _predefinedType; set => _predefinedType = value; }
    }
}
