using System.CodeDom.Compiler;

namespace ZenviNor.FileFormats.Ifc.IFC4.Types
{
    [GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    public enum IfcFilterTypeEnum
    {
        AIRPARTICLEFILTER ,
        COMPRESSEDAIRFILTER ,
        ODORFILTER ,
        OILFILTER ,
        STRAINER ,
        WATERFILTER ,
        USERDEFINED ,
        NOTDEFINED ,
    } //--enum IfcFilterTypeEnum
} // end of namespace ZenviNor.FileFormats.Ifc.IFC4.Types
