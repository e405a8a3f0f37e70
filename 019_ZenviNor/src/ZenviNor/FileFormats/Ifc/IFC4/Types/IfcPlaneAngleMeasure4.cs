namespace ZenviNor.FileFormats.Ifc.IFC4.Types
{
    using ZenviNor.FileFormats.Ifc;
    using ZenviNor.FileFormats.Ifc.IFC4;
    using ZenviNor.FileFormats.Ifc.IFC4.Entities;
    using ZenviNor.FileFormats.Ifc.IFC4.Enums;
    using ZenviNor.FileFormats.Ifc.IFC4.Interfaces;
    using ZenviNor.FileFormats.Ifc.IFC4.Types;
    /// <summary>
    /// Provides access to all IfcPlaneAngleMeasure properties<br/>
    /// Defined Type is DOUBLE<br/>
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    [System.Runtime.InteropServices.ComVisible(false)]
    public class IfcPlaneAngleMeasure4 : IIfcType
    {
        /// <summary>
        /// Property for IfcPlaneAngleMeasure<br/>
        /// Defined Type is double
        /// </summary>
        public double Value { get; set; }
    }
}
