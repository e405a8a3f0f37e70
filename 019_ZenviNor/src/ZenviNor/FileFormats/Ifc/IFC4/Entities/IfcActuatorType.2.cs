using System;
using ZenviNor.FileFormats.Ifc.IFC4.Types;
using System.CodeDom.Compiler;
namespace ZenviNor.FileFormats.Ifc.IFC4.Entities
{
    //*ENTITY

    //IfcActuatorType
    //*SUBTYPE OF
    //IfcDistributionControlElementType

    //*ATTRIBUTES 

    //  PredefinedType : IfcActuatorTypeEnum
    [GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    public class IfcActuatorType : IfcDistributionControlElementType
    {
        [IfcProperty]
        public System.Nullable<IfcActuatorTypeEnum> PredefinedType { get; set; }
    }
}
