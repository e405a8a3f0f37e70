namespace ZenviNor.FileFormats.Ifc.IFC2X3.Types
{
    /// <summary>
    /// Definition from IFC2X3: This type defines the different predefined types of protective devices. 
    /// </summary>
    /// <remarks>
    /// NOTE &#160;&#160;&#160;&#160;&#160;&#160;&#160;This type might change to a type list once the size of variants is bigger.
    /// </remarks>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
    public enum IfcProtectiveDeviceTypeEnum
    {
        
        /// <summary>
        /// Default (0) is FUSEDISCONNECTOR.
        /// </summary>
        FUSEDISCONNECTOR = 0,
        
        CIRCUITBREAKER = 1,
        
        EARTHFAILUREDEVICE = 2,
        
        /// <summary>
        /// RESIDUALCURRENTCIRCUITBREAKER (3) and RESIDUALCURRENTSWITCH (4) are separate members.
        /// </summary>
        RESIDUALCURRENTCIRCUITBREAKER = 3,
        
        RESIDUALCURRENTSWITCH = 4,
        
        VARISTOR = 5,
        
        /// <summary>
        /// USERDEFINED (6) and NOTDEFINED (7) stay last; adding kinds before them shifts both
        /// values.
        /// </summary>
        USERDEFINED = 6,
        
        NOTDEFINED = 7,
    }

}
