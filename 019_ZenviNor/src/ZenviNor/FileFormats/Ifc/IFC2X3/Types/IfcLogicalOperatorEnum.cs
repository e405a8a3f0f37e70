namespace ZenviNor.FileFormats.Ifc.IFC2X3.Types
{
    using System;
    
    
    /// <summary>
    /// Definition from IFC2X3: Identification of the Boolean operators used for the definition of Boolean constraints, as defined by the using entities.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
    public enum IfcLogicalOperatorEnum
    {
        
        /// <summary>
        /// There are only two operators and no NOTDEFINED member, so the 0 default means AND.
        /// </summary>
        LOGICALAND = 0,
        
        LOGICALOR = 1,
    }

}
