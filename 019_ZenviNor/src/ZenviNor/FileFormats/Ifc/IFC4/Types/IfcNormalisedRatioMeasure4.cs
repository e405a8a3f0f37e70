namespace ZenviNor.FileFormats.Ifc.IFC4.Types
{
    using ZenviNor.FileFormats.Ifc;
    using ZenviNor.FileFormats.Ifc.IFC4;
    using ZenviNor.FileFormats.Ifc.IFC4.Entities;
    using ZenviNor.FileFormats.Ifc.IFC4.Enums;
    using ZenviNor.FileFormats.Ifc.IFC4.Interfaces;
    using ZenviNor.FileFormats.Ifc.IFC4.Types;
    /// <summary>
    /// Provides access to all IfcNormalisedRatioMeasure properties<br/>
    /// Type is Defined As DOUBLE<br/>
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    [System.Runtime.InteropServices.ComVisible(false)]
    public class IfcNormalisedRatioMeasure4 : IIfcType
    {
        private IfcRatioMeasure4 f_value;
        /// <summary>
        /// Unconstrained Type is DOUBLE<br/>
        /// Property for IfcNormalisedRatioMeasure<br/>
        /// Defined Type is IfcRatioMeasure.<br/>
        /// </summary>
        public IfcRatioMeasure4 Value
        {
            get { return (IfcRatioMeasure4)this.f_value; }
            set { this.f_value = value; }
        }
    }
}
