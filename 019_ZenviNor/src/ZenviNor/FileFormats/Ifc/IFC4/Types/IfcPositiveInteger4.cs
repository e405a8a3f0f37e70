namespace ZenviNor.FileFormats.Ifc.IFC4.Types
{
    using ZenviNor.FileFormats.Ifc;
    using ZenviNor.FileFormats.Ifc.IFC4;
    using ZenviNor.FileFormats.Ifc.IFC4.Entities;
    using ZenviNor.FileFormats.Ifc.IFC4.Enums;
    using ZenviNor.FileFormats.Ifc.IFC4.Interfaces;
    using ZenviNor.FileFormats.Ifc.IFC4.Types;
    /// <summary>
    /// Provides access to all IfcPositiveInteger properties<br/>
    /// Type is Defined As INTEGER<br/>
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    [System.Runtime.InteropServices.ComVisible(false)]
    public class IfcPositiveInteger4 : IIfcType
    {
        private IfcInteger4 f_value;
        /// <summary>
        /// Unconstrained Type is INTEGER<br/>
        /// Property for IfcPositiveInteger<br/>
        /// Defined Type is IfcInteger.<br/>
        /// </summary>
        public IfcInteger4 Value
        {
            get { return (IfcInteger4)this.f_value; }
            set { this.f_value = value; }
        }
    }
}
