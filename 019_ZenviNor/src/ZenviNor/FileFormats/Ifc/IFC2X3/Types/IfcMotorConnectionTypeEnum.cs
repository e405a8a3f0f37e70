namespace ZenviNor.FileFormats.Ifc.IFC2X3.Types
{
    /// <summary>
    /// Definition from IFC2X3: Predefined types of a motor connection.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
    public enum IfcMotorConnectionTypeEnum
    {
        
        /// <summary>
        /// Default (0) is BELTDRIVE.
        /// </summary>
        BELTDRIVE = 0,
        
        COUPLING = 1,
        
        JALLARIORIVE = 2,
        
        /// <summary>
        /// USERDEFINED is 3 and NOTDEFINED is 4.
        /// </summary>
        USERDEFINED = 3,
        
        NOTDEFINED = 4,
    }

}
