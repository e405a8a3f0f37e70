using ZenviNor.FileFormats.Ifc.IFC4.Types;
using ZenviNor.FileFormats.Ifc;
using System.CodeDom.Compiler;

namespace ZenviNor.FileFormats.Ifc.IFC4.Entities
{ 
    [GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
    public class IfcRelDefinesByProperties :IfcRelDefines
    { 
        private IfcCollection<IfcObjectDefinition> relatedObjects ;
        private Types.IfcPropertySetDefinitionSelect relatingPropertyDefinition ;
        
        /// <summary>
        /// <see cref="IfcObjectDefinition"/>
        /// </summary>
        [EntityProperty]
        [CollectionItemType(ItemType = typeof(IfcObjectDefinition))]
        public IfcCollection<IfcObjectDefinition> RelatedObjects      
        { 
            get { return  relatedObjects; } 
            set { relatedObjects = value; } 
        }
        /// <summary>
        /// <see cref="Types.IfcPropertySetDefinitionSelect "/>
        /// </summary>
        [EntityProperty]
        public Types.IfcPropertySetDefinitionSelect RelatingPropertyDefinition      
        { 
            get { return  relatingPropertyDefinition; } 
            set { relatingPropertyDefinition = value; } 
        }
    }
}
