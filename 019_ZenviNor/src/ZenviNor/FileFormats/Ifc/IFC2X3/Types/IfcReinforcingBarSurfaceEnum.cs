namespace ZenviNor.FileFormats.Ifc.IFC2X3.Types
{
    /// <summary>
    /// Definition from IFC2X3: Identifies whether the surface of a reinforcing bar (used for prestress steel bar) as plain or textured.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
    public enum IfcReinforcingBarSurfaceEnum
    {
        
        /// <summary>
        /// There are two values and no NOTDEFINED member, so the 0 default is PLAIN.
        /// </summary>
        PLAIN = 0,
        
        TEXTURED = 1,
    }

}
