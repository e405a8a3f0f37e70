namespace ZenviNor.FileFormats.Ifc.IFC4X3.Types
{
    [System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
    public enum IfcDamperTypeEnum
    {
        BACKDRAFTDAMPER,
        BALANCINGDAMPER,
        BLASTDAMPER,
        CONTROLDAMPER,
        FIREDAMPER,
        FIRESMOKEDAMPER,
        FUMEHOODEXHAUST,
        GRAVITYDAMPER,
        GRAVITYRELIEFDAMPER,
        RELIEFDAMPER,
        SMOKEDAMPER,
        USERDEFINED,
        NOTDEFINED
    }
}
