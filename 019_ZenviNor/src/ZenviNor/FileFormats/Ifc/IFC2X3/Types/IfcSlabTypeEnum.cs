namespace ZenviNor.FileFormats.Ifc.IFC2X3.Types
{
    /// <summary>
    /// Definition from IFC2X3: Identifies the predefined types of a slab element from which the type required may be set.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
    public enum IfcSlabTypeEnum
    {
        
        /// <summary>
        /// Default (0) is FLOOR.
        /// </summary>
        FLOOR = 0,
        
        /// <summary>
        /// ROOF here is a slab kind, separate from IfcRoofTypeEnum.
        /// </summary>
        ROOF = 1,
        
        LANDING = 2,
        
        BASESLAB = 3,
        
        /// <summary>
        /// USERDEFINED is 4 and NOTDEFINED is 5.
        /// </summary>
        USERDEFINED = 4,
        
        NOTDEFINED = 5,
    }

}
