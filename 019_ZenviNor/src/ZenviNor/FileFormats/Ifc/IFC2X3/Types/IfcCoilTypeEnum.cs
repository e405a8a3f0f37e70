namespace ZenviNor.FileFormats.Ifc.IFC2X3.Types
{
    /// <summary>
    /// Representation of IfcCoilTypeEnum entity.
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
    public enum IfcCoilTypeEnum
    {
        DXCOOLINGCOIL = 0,
        WATERCOOLINGCOIL = 1,
        STEAMHEATINGCOIL = 2,
        WATERHEATINGCOIL = 3,
        ELECTRICHEATINGCOIL = 4,
        GASHEATINGCOIL = 5,
        USERDEFINED = 6,
        NOTDEFINED = 7,
    }
}
