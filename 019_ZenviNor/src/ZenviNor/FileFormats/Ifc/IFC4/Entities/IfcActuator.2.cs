using System;
using ZenviNor.FileFormats.Ifc.IFC4.Types;
using System.CodeDom.Compiler;
namespace ZenviNor.FileFormats.Ifc.IFC4.Entities
{
    //*ENTITY

    //IfcActuator
    //*SUBTYPE OF
    //IfcDistributionControlElement

    //*ATTRIBUTES 

    //  PredefinedType : OPTIONAL IfcActuatorTypeEnum
    [GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    public class IfcActuator : IfcDistributionControlElement
    {
        [IfcProperty]
        public System.Nullable<IfcActuatorTypeEnum> PredefinedType { get; set; }
    }
}
