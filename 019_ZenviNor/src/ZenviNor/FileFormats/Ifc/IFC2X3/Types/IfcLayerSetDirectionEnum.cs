namespace ZenviNor.FileFormats.Ifc.IFC2X3.Types
{
    /// <summary>
    /// Definition from IFC2X3: Direction of the layer set, along the principal axes of the local placement. The default is AXIS2, which is used for all non-rectangular structural 
    /// element shapes, e.g. for columns, beams, piles. AXS2 spans the surface of main view, which is thus equal to the side surface of structural 
    /// members. AXIS1 is used for rectangular hollow core slabs. AXIS3 is mainly used for slabs and walls.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
    public enum IfcLayerSetDirectionEnum
    {
        
        /// <summary>
        /// Default (0) is AXIS1, although the summary names AXIS2 (value 1) as the standard's
        /// default.
        /// </summary>
        AXIS1 = 0,
        
        AXIS2 = 1,
        
        /// <summary>
        /// There are three axes and no NOTDEFINED or USERDEFINED member.
        /// </summary>
        AXIS3 = 2,
    }

}
