namespace ZenviNor.FileFormats.Ifc.IFC2X3.Types
{
    /// <summary>
    /// Definition from IFC2X3: Identifies the predefined types of a load group object from which the type required may be set by the user.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
    public enum IfcLoadGroupTypeEnum
    {
        
        /// <summary>
        /// Default (0) is LOAD_GROUP; the four named kinds are ordered group, case, combination
        /// group, combination.
        /// </summary>
        LOAD_GROUP = 0,
        
        LOAD_CASE = 1,
        
        LOAD_COMBINATION_GROUP = 2,
        
        LOAD_COMBINATION = 3,
        
        /// <summary>
        /// USERDEFINED is 4 and NOTDEFINED is 5.
        /// </summary>
        USERDEFINED = 4,
        
        NOTDEFINED = 5,
    }

}
