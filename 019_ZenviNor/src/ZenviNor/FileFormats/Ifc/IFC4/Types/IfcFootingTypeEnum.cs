using System.CodeDom.Compiler;

namespace ZenviNor.FileFormats.Ifc.IFC4.Types
{
    [GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    public enum IfcFootingTypeEnum
    {
        CAISSON_FOUNDATION ,
        FOOTING_BEAM ,
        PAD_FOOTING ,
        PILE_CAP ,
        STRIP_FOOTING ,
        USERDEFINED ,
        NOTDEFINED ,
    } //--enum IfcFootingTypeEnum
} // end of namespace ZenviNor.FileFormats.Ifc.IFC4.Types
