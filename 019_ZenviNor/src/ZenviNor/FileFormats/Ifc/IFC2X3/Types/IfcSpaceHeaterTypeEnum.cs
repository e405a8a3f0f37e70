namespace ZenviNor.FileFormats.Ifc.IFC2X3.Types
{
    /// <summary>
    /// Definition from IFC2X3: Predefined generic types for a space heater.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
    public enum IfcSpaceHeaterTypeEnum
    {
        
        /// <summary>
        /// Default (0) is SECTIONALRADIATOR; the three radiator kinds are 0 to 2.
        /// </summary>
        SECTIONALRADIATOR = 0,
        
        PANELRADIATOR = 1,
        
        TUBULARRADIATOR = 2,
        
        CONVECTOR = 3,
        
        BASEBOARDHEATER = 4,
        
        FINNEDTUBEUNIT = 5,
        
        UNITHEATER = 6,
        
        /// <summary>
        /// USERDEFINED (7) and NOTDEFINED (8) stay last.
        /// </summary>
        USERDEFINED = 7,
        
        NOTDEFINED = 8,
    }

}
