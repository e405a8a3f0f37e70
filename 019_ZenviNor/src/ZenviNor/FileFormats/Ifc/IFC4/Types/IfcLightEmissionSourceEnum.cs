using System.CodeDom.Compiler;

namespace ZenviNor.FileFormats.Ifc.IFC4.Types
{
    [GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    public enum IfcLightEmissionSourceEnum
    {
        COMPACTFLUORESCENT ,
        FLUORESCENT ,
        HIGHPRESSUREMERCURY ,
        HIGHPRESSURESODIUM ,
        LIGHTEMITTINGDIODE ,
        LOWPRESSURESODIUM ,
        LOWVOLTAGEHALOGEN ,
        MAINVOLTAGEHALOGEN ,
        METALHALIDE ,
        TUNGSTENFILAMENT ,
        NOTDEFINED ,
    } //--enum IfcLightEmissionSourceEnum
} // end of namespace ZenviNor.FileFormats.Ifc.IFC4.Types
