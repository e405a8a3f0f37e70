using System.CodeDom.Compiler;
using System.Runtime.InteropServices;

namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities
{
    /// <summary>
    /// ENTITY IfcRelDefinesByTemplate;.
    /// </summary>
    [ComVisible(false)]
    [GeneratedCode("IFCDataModelGenerator","1.0.0.0")]
    public class IfcRelDefinesByTemplate4X3 : IfcRelDefines4X3
    {
        private IfcCollection<IfcPropertySetDefinition4X3> relatedPropertySets;

        private IfcPropertySetTemplate4X3 relatingTemplate;

        /// <summary>
        /// Attribute RelatedPropertySets : SET OF IfcPropertySetDefinition.
        /// </summary>
        [TypeReference(TargetType = typeof(IfcPropertySetDefinition4X3))]
        [EntityAttribute]
        public IfcCollection<IfcPropertySetDefinition4X3> RelatedPropertySets
        {
            get
            {
                return this.relatedPropertySets;
            }

            set
            {
                this.relatedPropertySets = value;
            }
        }

        /// <summary>
        /// Attribute RelatingTemplate : IfcPropertySetTemplate.
        /// </summary>
        [EntityAttribute]
        public IfcPropertySetTemplate4X3 RelatingTemplate
        {
            get
            {
                return this.relatingTemplate;
            }

            set
            {
                this.relatingTemplate = value;
            }
        }
    }
}
