using System.CodeDom.Compiler;

namespace ZenviNor.FileFormats.Ifc.IFC4.Types
{
    [GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    public enum IfcDamperTypeEnum
    {
        BACKDRAFTDAMPER ,
        BALANCINGDAMPER ,
        BLASTDAMPER ,
        CONTROLDAMPER ,
        FIREDAMPER ,
        FIRESMOKEDAMPER ,
        FUMEHOODEXHAUST ,
        GRAVITYDAMPER ,
        GRAVITYRELIEFDAMPER ,
        RELIEFDAMPER ,
        SMOKEDAMPER ,
        USERDEFINED ,
        NOTDEFINED ,
    } //--enum IfcDamperTypeEnum
} // end of namespace ZenviNor.FileFormats.Ifc.IFC4.Types
