namespace ZenviNor.FileFormats.Ifc.IFC4.Types
{
    using ZenviNor.FileFormats.Ifc;
    using ZenviNor.FileFormats.Ifc.IFC4;
    using ZenviNor.FileFormats.Ifc.IFC4.Entities;
    using ZenviNor.FileFormats.Ifc.IFC4.Enums;
    using ZenviNor.FileFormats.Ifc.IFC4.Interfaces;
    using ZenviNor.FileFormats.Ifc.IFC4.Types;
    /// <summary>
    /// Provides access to all IfcTextFontName properties<br/>
    /// Type is Defined As STRING<br/>
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    [System.Runtime.InteropServices.ComVisible(false)]
    public class IfcTextFontName4 : IIfcType
    {
        private string f_value;
        /// <summary>
        /// Unconstrained Type is STRING<br/>
        /// Property for IfcTextFontName<br/>
        /// Defined Type is STRING.<br/>
        /// </summary>
        public string Value
        {
            get { return (string)this.f_value; }
            set { this.f_value = value; }
        }
    }
}
