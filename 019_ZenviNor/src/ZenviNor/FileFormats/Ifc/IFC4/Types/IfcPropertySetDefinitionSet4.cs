namespace ZenviNor.FileFormats.Ifc.IFC4.Types
{
    using ZenviNor.FileFormats.Ifc;
    using ZenviNor.FileFormats.Ifc.IFC4;
    using ZenviNor.FileFormats.Ifc.IFC4.Entities;
    using ZenviNor.FileFormats.Ifc.IFC4.Enums;
    using ZenviNor.FileFormats.Ifc.IFC4.Interfaces;
    using ZenviNor.FileFormats.Ifc.IFC4.Types;
    /// <summary>
    /// Provides access to all IfcPropertySetDefinitionSet properties<br/>
    /// Provides access to all IfcPropertySetDefinitionSet Enumbers and Sets<br/>
    /// Enum Set is SET [0:?] OF IfcPropertySetDefinition;<br/>
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    [System.Runtime.InteropServices.ComVisible(false)]
    public class IfcPropertySetDefinitionSet4 : IIfcType
    {
        private IfcCollection<IfcPropertySetDefinition4> f_value;
        /// <summary>
        /// Property for IfcPropertySetDefinitionSet<br/>
        /// Defined Type is IfcPropertySetDefinition.<br/>
        /// </summary>
        [TypeReference(TargetType = typeof(IfcPropertySetDefinition4))]
        public IfcCollection<IfcPropertySetDefinition4> Value
        {
            get { return (IfcCollection<IfcPropertySetDefinition4>)this.f_value; }
            set { this.f_value = value; }
        }
    }
}
