using System.CodeDom.Compiler;

namespace ZenviNor.FileFormats.Ifc.IFC4.Types
{
    [GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    public enum IfcGeographicElementTypeEnum
    {
        TERRAIN ,
        USERDEFINED ,
        NOTDEFINED ,
    } //--enum IfcGeographicElementTypeEnum
} // end of namespace ZenviNor.FileFormats.Ifc.IFC4.Types
