namespace ZenviNor.FileFormats.Ifc.IFC2X3.Types
{
    /// <summary>
    /// Definition from IFC2X3: Gives the light distribution curve property value.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
    public enum IfcLightDistributionCurveEnum
    {
        
        /// <summary>
        /// Default (0) is TYPE_A; there are three curve types only.
        /// </summary>
        TYPE_A = 0,
        
        TYPE_B = 1,
        
        TYPE_C = 2,
        
        /// <summary>
        /// NOTDEFINED is 3; this list has no USERDEFINED member.
        /// </summary>
        NOTDEFINED = 3,
    }

}
