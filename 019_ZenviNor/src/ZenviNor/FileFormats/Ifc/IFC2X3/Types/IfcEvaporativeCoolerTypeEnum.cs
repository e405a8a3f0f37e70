namespace ZenviNor.FileFormats.Ifc.IFC2X3.Types
{
    /// <summary>
    /// Representation of IfcEvaporativeCoolerTypeEnum entity.
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
    public enum IfcEvaporativeCoolerTypeEnum
    {
        DIRECTEVAPORATIVERANDOMMEDIAAIRCOOLER = 0,
        DIRECTEVAPORATIVERIGIDMEDIAAIRCOOLER = 1,
        DIRECTEVAPORATIVESLINGERSPACKAGEDAIRCOOLER = 2,
        DIRECTEVAPORATIVEPACKAGEDROTARYAIRCOOLER = 3,
        DIRECTEVAPORATIVEAIRWASHER = 4,
        INDIRECTEVAPORATIVEPACKAGEAIRCOOLER = 5,
        INDIRECTEVAPORATIVEWETCOIL = 6,
        INDIRECTEVAPORATIVECOOLINGTOWERORCOILCOOLER = 7,
        INJALLARIOIRECTCOMBINATION = 8,
        USERDEFINED = 9,
        NOTDEFINED = 10,
    }
}
