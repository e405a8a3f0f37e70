namespace ZenviNor.FileFormats.Ifc.IFC4.Types
{
    using ZenviNor.FileFormats.Ifc;
    using ZenviNor.FileFormats.Ifc.IFC4;
    using ZenviNor.FileFormats.Ifc.IFC4.Entities;
    using ZenviNor.FileFormats.Ifc.IFC4.Enums;
    using ZenviNor.FileFormats.Ifc.IFC4.Interfaces;
    using ZenviNor.FileFormats.Ifc.IFC4.Types;
    /// <summary>
    /// Provides access to all IfcPositivePlaneAngleMeasure properties<br/>
    /// Type is Defined As DOUBLE<br/>
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    [System.Runtime.InteropServices.ComVisible(false)]
    public class IfcPositivePlaneAngleMeasure4 : IIfcType
    {
        private IfcPlaneAngleMeasure4 f_value;
        /// <summary>
        /// Unconstrained Type is DOUBLE<br/>
        /// Property for IfcPositivePlaneAngleMeasure<br/>
        /// Defined Type is IfcPlaneAngleMeasure.<br/>
        /// </summary>
        public IfcPlaneAngleMeasure4 Value
        {
            get { return (IfcPlaneAngleMeasure4)this.f_value; }
            set { this.f_value = value; }
        }
    }
}
