using System.CodeDom.Compiler;
using System.Runtime.InteropServices;
using ZenviNor.FileFormats.Ifc.IFC4X3.Types;

namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities
{
    /// <summary>
    /// ENTITY IfcRelDefinesByProperties;.
    /// </summary>
    [ComVisible(false)]
    [GeneratedCode("IFCDataModelGenerator","1.0.0.0")]
    public class IfcRelDefinesByProperties4X3 : IfcRelDefines4X3
    {
        private IfcCollection<IfcObjectDefinition4X3> relatedObjects;

        private IfcPropertySetDefinitionSelect4X3 relatingPropertyDefinition;

        /// <summary>
        /// Attribute RelatedObjects : SET OF IfcObjectDefinition.
        /// </summary>
        [TypeReference(TargetType = typeof(IfcObjectDefinition4X3))]
        [EntityAttribute]
        public IfcCollection<IfcObjectDefinition4X3> RelatedObjects
        {
            get
            {
                return this.relatedObjects;
            }

            set
            {
                this.relatedObjects = value;
            }
        }

        /// <summary>
        /// Attribute RelatingPropertyDefinition : IfcPropertySetDefinitionSelect.
        /// </summary>
        [EntityAttribute]
        public IfcPropertySetDefinitionSelect4X3 RelatingPropertyDefinition
        {
            get
            {
                return this.relatingPropertyDefinition;
            }

            set
            {
                this.relatingPropertyDefinition = value;
            }
        }
    }
}
