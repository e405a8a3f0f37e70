namespace ZenviNor.FileFormats.Ifc.IFC2X3.Types
{
    /// <summary>
    /// Definition from IFC2X3: Predefined generic types of a pile with respect to the method of constructing the pile, used together with the PileType attribute. The intention of 
    /// ConstructionType is to define the method of creating the pile at site. This is whether a pile is prefabricated and inserted in the 
    /// ground (CONSTRUCTIONTYPE=PRECAST_CONCRETE or PREFAB_STEEL) or whether the pile is constructed in the ground (CONSTRUCTIONTYPE=CAST_IN_PLACE) before reinforcement 
    /// and concrete is poured into the hole.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
    public enum IfcPileConstructionEnum
    {
        
        /// <summary>
        /// Default (0) is CAST_IN_PLACE, so an unset field reads as a pile made in the ground.
        /// </summary>
        CAST_IN_PLACE = 0,
        
        /// <summary>
        /// COMPOSITE (1) sits between the in-place and prefabricated kinds because the members are
        /// alphabetical.
        /// </summary>
        COMPOSITE = 1,
        
        PRECAST_CONCRETE = 2,
        
        PREFAB_STEEL = 3,
        
        /// <summary>
        /// USERDEFINED (4) and NOTDEFINED (5) stay last; this list pairs with IfcPileTypeEnum.
        /// </summary>
        USERDEFINED = 4,
        
        NOTDEFINED = 5,
    }

}
