namespace ZenviNor.FileFormats.Ifc.IFC4.Types
{
    using ZenviNor.FileFormats.Ifc;
    using ZenviNor.FileFormats.Ifc.IFC4;
    using ZenviNor.FileFormats.Ifc.IFC4.Entities;
    using ZenviNor.FileFormats.Ifc.IFC4.Enums;
    using ZenviNor.FileFormats.Ifc.IFC4.Interfaces;
    using ZenviNor.FileFormats.Ifc.IFC4.Types;
    /// <summary>
    ///  Provides access to all IfcParameterValue properties<br/>
    ///  Type is Defined As DOUBLE<br/>
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    [System.Runtime.InteropServices.ComVisible(false)]
    public class IfcParameterValue4 : IIfcNumericType, IIfcType
    {
        double IIfcNumericType.GetNumericValue() { return this.Value; }
        private double f_value;
        /// <summary>
        /// Unconstrained Type is DOUBLE<br/>
        /// Property for IfcParameterValue<br/>
        /// Defined Type is double.<br/>
        /// </summary>
        public double Value
        {
            get { return (double)this.f_value; }
            set { this.f_value = value; }
        }
    }
}
