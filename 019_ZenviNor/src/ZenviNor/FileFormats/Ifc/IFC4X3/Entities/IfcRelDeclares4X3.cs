using System.CodeDom.Compiler;
using System.Runtime.InteropServices;
using ZenviNor.FileFormats.Ifc.IFC4X3.Types;

namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities
{
    /// <summary>
    /// ENTITY IfcRelDeclares;.
    /// </summary>
    [ComVisible(false)]
    [GeneratedCode("IFCDataModelGenerator","1.0.0.0")]
    public class IfcRelDeclares4X3 : IfcRelationship4X3
    {
        private IfcContext4X3 relatingContext;

        private IfcCollection<IfcDefinitionSelect4X3> relatedDefinitions;

        /// <summary>
        /// Attribute RelatingContext : IfcContext.
        /// </summary>
        [EntityAttribute]
        public IfcContext4X3 RelatingContext
        {
            get
            {
                return this.relatingContext;
            }

            set
            {
                this.relatingContext = value;
            }
        }

        /// <summary>
        /// Attribute RelatedDefinitions : SET OF IfcDefinitionSelect.
        /// </summary>
        [TypeReference(TargetType = typeof(IfcDefinitionSelect4X3))]
        [EntityAttribute]
        public IfcCollection<IfcDefinitionSelect4X3> RelatedDefinitions
        {
            get
            {
                return this.relatedDefinitions;
            }

            set
            {
                this.relatedDefinitions = value;
            }
        }
    }
}
