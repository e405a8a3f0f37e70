namespace ZenviNor.FileFormats.Ifc.IFC2X3.Types
{
    using System;
    
    
    /// <summary>
    /// Definition from IFC2X3: Type for identifying whether a surface member of the analysis model is meant to represent or intended for:
    ///          Either BENDING ELEMENT, only bending transverse to its plane
    ///          membrane element, only acting in-plane,
    ///          shell, both, bending and in-plane
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
    public enum IfcStructuralSurfaceTypeEnum
    {
        
        /// <summary>
        /// Default (0) is BENDING_ELEMENT; SHELL (2) covers both bending and in-plane action.
        /// </summary>
        BENDING_ELEMENT = 0,
        
        MEMBRANE_ELEMENT = 1,
        
        SHELL = 2,
        
        /// <summary>
        /// USERDEFINED is 3 and NOTDEFINED is 4.
        /// </summary>
        USERDEFINED = 3,
        
        NOTDEFINED = 4,
    }

}
