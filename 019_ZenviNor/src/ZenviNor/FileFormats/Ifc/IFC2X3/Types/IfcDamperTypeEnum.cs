namespace ZenviNor.FileFormats.Ifc.IFC2X3.Types
{
    /// <summary>
    /// Representation of IfcDamperTypeEnum entity.
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
    public enum IfcDamperTypeEnum
    {
        CONTROLDAMPER = 0,
        FIREDAMPER = 1,
        SMOKEDAMPER = 2,
        FIRESMOKEDAMPER = 3,
        BACKDRAFTDAMPER = 4,
        RELIEFDAMPER = 5,
        BLASTDAMPER = 6,
        GRAVITYDAMPER = 7,
        GRAVITYRELIEFDAMPER = 8,
        BALANCINGDAMPER = 9,
        FUMEHOODEXHAUST = 10,
        USERDEFINED = 11,
        NOTDEFINED = 12,
    }
}
