namespace ZenviNor.FileFormats.Ifc.IFC2X3.Types
{
    /// <summary>
    /// Definition from IFC2X3: This type defines the different predefined types of outlets, the actual placement of the outlet as socket or flush mounted is identified by the IfcTerminalTypeEnum attribute. 
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
    public enum IfcOutletTypeEnum
    {
        
        /// <summary>
        /// Default (0) is AUDIOVISUALOUTLET. Socket or flush mounting is not part of this list.
        /// </summary>
        AUDIOVISUALOUTLET = 0,
        
        COMMUNICATIONSOUTLET = 1,
        
        POWEROUTLET = 2,
        
        /// <summary>
        /// USERDEFINED (3) and NOTDEFINED (4) follow the three named outlet kinds.
        /// </summary>
        USERDEFINED = 3,
        
        NOTDEFINED = 4,
    }

}
