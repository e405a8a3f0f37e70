namespace ZenviNor.FileFormats.Ifc.IFC2X3.Types
{
    /// <summary>
    /// Definition from IFC2X3: Enumeration defining whether the rib thickness direction is in the X direction or Y direction of the local coordinate system.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
    public enum IfcRibPlateDirectionEnum
    {
        
        /// <summary>
        /// There are two values and no NOTDEFINED member, so the 0 default is DIRECTION_X.
        /// </summary>
        DIRECTION_X = 0,
        
        DIRECTION_Y = 1,
    }

}
