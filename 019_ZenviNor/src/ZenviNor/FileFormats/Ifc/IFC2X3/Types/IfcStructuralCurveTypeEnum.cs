namespace ZenviNor.FileFormats.Ifc.IFC2X3.Types
{
    using System;
    
    
    /// <summary>
    /// Definition from IFC2X3: Type for identifying whether a structural curve member of analysis model is meant to represent or intended for.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
    public enum IfcStructuralCurveTypeEnum
    {
        
        /// <summary>
        /// Default (0) is RIGID_JOINED_MEMBER.
        /// </summary>
        RIGID_JOINED_MEMBER = 0,
        
        PIN_JOINED_MEMBER = 1,
        
        /// <summary>
        /// CABLE (2), TENSION_MEMBER (3) and COMPRESSION_MEMBER (4) are separate members, not one
        /// axial kind.
        /// </summary>
        CABLE = 2,
        
        TENSION_MEMBER = 3,
        
        COMPRESSION_MEMBER = 4,
        
        /// <summary>
        /// USERDEFINED is 5 and NOTDEFINED is 6.
        /// </summary>
        USERDEFINED = 5,
        
        NOTDEFINED = 6,
    }

}
