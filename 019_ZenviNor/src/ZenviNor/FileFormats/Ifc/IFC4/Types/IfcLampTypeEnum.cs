using System.CodeDom.Compiler;

namespace ZenviNor.FileFormats.Ifc.IFC4.Types
{
    [GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    public enum IfcLampTypeEnum
    {
        COMPACTFLUORESCENT ,
        FLUORESCENT ,
        HALOGEN ,
        HIGHPRESSUREMERCURY ,
        HIGHPRESSURESODIUM ,
        LED ,
        METALHALIDE ,
        OLED ,
        TUNGSTENFILAMENT ,
        USERDEFINED ,
        NOTDEFINED ,
    } //--enum IfcLampTypeEnum
} // end of namespace ZenviNor.FileFormats.Ifc.IFC4.Types
