namespace ZenviNor.FileFormats.Ifc.IFC4.Entities
{
    using ZenviNor.FileFormats.Ifc.IFC4.Interfaces;
    using ZenviNor.FileFormats.Ifc.IFC4.Model;
    using ZenviNor.FileFormats.Ifc.IFC4.Types;
    using System.CodeDom.Compiler;
    
    
    /// <remarks>
    /// HISTORY : New entity in IFC Release 1.0.
    /// </remarks>
    /// <definition>
    /// The simple (single value) property, possibly with a declared unit, and access to a nominal property value.
    /// .
    /// </definition>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
    public class IfcPropertySingleValue : IfcSimpleProperty
    {
        
        private IfcValue nominalValue;
        
        private IfcUnit unit;

        /// <summary>
        /// The value of this property.
        /// </summary>
        [EntityAttribute]
        public IfcValue NominalValue
        {
            get
            {
                return this.nominalValue;
            }
            set
            {
                this.nominalValue = value;
            }
        }
        
        /// <summary>
        /// The data type of the property assigned.
        /// </summary>
        [EntityAttribute]
        public IfcUnit Unit
        {
            get
            {
                return this.unit;
            }
            set
            {
                this.unit = value;
            }
        }
    }
}
