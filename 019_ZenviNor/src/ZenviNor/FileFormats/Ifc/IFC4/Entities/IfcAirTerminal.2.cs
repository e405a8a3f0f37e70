using System;
using ZenviNor.FileFormats.Ifc.IFC4.Types;
using System.CodeDom.Compiler;
namespace ZenviNor.FileFormats.Ifc.IFC4.Entities
{
    //*ENTITY

    //IfcAirTerminal
    //*SUBTYPE OF
    //IfcFlowTerminal

    //*ATTRIBUTES 

    //  PredefinedType : OPTIONAL IfcAirTerminalTypeEnum
    [GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    public class IfcAirTerminal : IfcFlowTerminal
    {
        [IfcProperty]
        public System.Nullable<IfcAirTerminalTypeEnum> PredefinedType { get; set; }
    }
}
