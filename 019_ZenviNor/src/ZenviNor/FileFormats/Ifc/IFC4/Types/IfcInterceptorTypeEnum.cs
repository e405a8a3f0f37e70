using System.CodeDom.Compiler;

namespace ZenviNor.FileFormats.Ifc.IFC4.Types
{
    [GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    public enum IfcInterceptorTypeEnum
    {
        CYCLONIC ,
        GREASE ,
        OIL ,
        PETROL ,
        USERDEFINED ,
        NOTDEFINED ,
    } //--enum IfcInterceptorTypeEnum
} // end of namespace ZenviNor.FileFormats.Ifc.IFC4.Types
