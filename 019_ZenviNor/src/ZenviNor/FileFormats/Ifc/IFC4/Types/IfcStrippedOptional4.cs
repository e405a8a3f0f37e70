namespace ZenviNor.FileFormats.Ifc.IFC4.Types
{
    using ZenviNor.FileFormats.Ifc;
    using ZenviNor.FileFormats.Ifc.IFC4;
    using ZenviNor.FileFormats.Ifc.IFC4.Entities;
    using ZenviNor.FileFormats.Ifc.IFC4.Enums;
    using ZenviNor.FileFormats.Ifc.IFC4.Interfaces;
    using ZenviNor.FileFormats.Ifc.IFC4.Types;
    /// <summary>
    /// Provides access to all IfcStrippedOptional properties<br/>
    /// Type is Defined As BOOLEAN<br/>
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    [System.Runtime.InteropServices.ComVisible(false)]
    public class IfcStrippedOptional4 : IIfcType
    {
        private bool f_value;
        /// <summary>
        /// Unconstrained Type is BOOLEAN<br/>
        /// Property for IfcStrippedOptional<br/>
        /// Defined Type is BOOLEAN.<br/>
        /// </summary>
        public bool Value
        {
            get { return (bool)this.f_value; }
            set { this.f_value = value; }
        }
    }
}
