namespace ZenviNor.FileFormats.Ifc.IFC4.Entities
{
    using System.CodeDom.Compiler;
    using ZenviNor.FileFormats.Ifc.IFC4.Types;

    [GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    public class IfcPropertySet : IfcPropertySetDefinition
    {
        private IfcCollection<IfcProperty> hasProperties;

        /// <summary>
        /// Attribute HasProperties
        /// </summary>
        [SelectExclude]
        [ListIndexAttribute(ItemType = typeof(IfcProperty))]
        public IfcCollection<IfcProperty> HasProperties
        {
            get
            {
                return this.hasProperties;
            }

            set
            {
                this.hasProperties = value;
            }
        }
    }
}
