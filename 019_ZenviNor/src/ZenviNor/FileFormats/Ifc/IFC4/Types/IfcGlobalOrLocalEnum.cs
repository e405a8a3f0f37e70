using System.CodeDom.Compiler;

namespace ZenviNor.FileFormats.Ifc.IFC4.Types
{
    [GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    public enum IfcGlobalOrLocalEnum
    {
        GLOBAL_COORDS ,
        LOCAL_COORDS ,
    } //--enum IfcGlobalOrLocalEnum
} // end of namespace ZenviNor.FileFormats.Ifc.IFC4.Types
