namespace ZenviNor.FileFormats.Ifc.IFC2X3.Types
{
    /// <summary>
    /// Definition from IFC2X3: Defines whether a specified reference value is to be evaluated in global coordinates or in agreement with a locally defined coordinate system, mostly used in conjunction with geometric representations of any kind.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
    public enum IfcGlobalOrLocalEnum
    {
        
        /// <summary>
        /// There are only two values and no NOTDEFINED, so the 0 default means global coordinates.
        /// </summary>
        GLOBAL_COORDS = 0,
        
        LOCAL_COORDS = 1,
    }

}
