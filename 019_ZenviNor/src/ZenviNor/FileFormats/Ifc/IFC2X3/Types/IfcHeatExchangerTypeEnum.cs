namespace ZenviNor.FileFormats.Ifc.IFC2X3.Types
{
    /// <summary>
    /// Definition from IFC2X3: Predefined generic types of a heat exchanger.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
    public enum IfcHeatExchangerTypeEnum
    {
        
        /// <summary>
        /// Default (0) is PLATE; there are only two named exchanger kinds.
        /// </summary>
        PLATE = 0,
        
        SHELLANDTUBE = 1,
        
        /// <summary>
        /// USERDEFINED is 2 and NOTDEFINED is 3.
        /// </summary>
        USERDEFINED = 2,
        
        NOTDEFINED = 3,
    }

}
