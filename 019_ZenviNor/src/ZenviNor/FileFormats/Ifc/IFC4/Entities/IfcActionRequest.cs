using System;
using ZenviNor.FileFormats.Ifc.IFC4.Types;
using System.CodeDom.Compiler;
namespace ZenviNor.FileFormats.Ifc.IFC4.Entities
{
    //*ENTITY

    //IfcActionRequest
    //*SUBTYPE OF
    //IfcControl

    //*ATTRIBUTES 

    //  PredefinedType : OPTIONAL IfcActionRequestTypeEnum
    //  Status : OPTIONAL IfcLabel
    //  LongDescription : OPTIONAL IfcText
    [GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    public class IfcActionRequest : IfcControl
    {
        [IfcProperty]
        public System.Nullable<IfcActionRequestTypeEnum> PredefinedType { get; set; }
        [IfcProperty]
        public IfcLabel Status { get; set; }
        [IfcProperty]
        public IfcText LongDescription { get; set; }
    }
}
