using System.CodeDom.Compiler;

namespace ZenviNor.FileFormats.Ifc.IFC4.Types
{
    [GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    public enum IfcInternalOrExternalEnum
    {
        INTERNAL ,
        EXTERNAL ,
        EXTERNAL_EARTH ,
        EXTERNAL_WATER ,
        EXTERNAL_FIRE ,
        NOTDEFINED ,
    } //--enum IfcInternalOrExternalEnum
} // end of namespace ZenviNor.FileFormats.Ifc.IFC4.Types
