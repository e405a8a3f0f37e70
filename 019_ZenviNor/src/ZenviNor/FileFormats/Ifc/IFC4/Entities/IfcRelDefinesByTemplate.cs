using ZenviNor.FileFormats.Ifc.IFC4.Types;
using ZenviNor.FileFormats.Ifc;
using System.CodeDom.Compiler;

namespace ZenviNor.FileFormats.Ifc.IFC4.Entities
{ 
    [GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
    public class IfcRelDefinesByTemplate :IfcRelDefines
    { 
        private IfcCollection<IfcPropertySetDefinition> relatedPropertySets ;
        private IfcPropertySetTemplate relatingTemplate ;
        /// <summary>
        /// <see cref="IfcPropertySetDefinition"/>
        /// </summary>
        [EntityProperty]
        [CollectionItemType(ItemType = typeof(IfcPropertySetDefinition))]
        public IfcCollection<IfcPropertySetDefinition> RelatedPropertySets      
        { 
            get { return  relatedPropertySets; } 
            set { relatedPropertySets = value; } 
        }
        /// <summary>
        /// <see cref="IfcPropertySetTemplate"/>
        /// </summary>
        [EntityProperty]
        public IfcPropertySetTemplate RelatingTemplate      
        { 
            get { return  relatingTemplate; } 
            set { relatingTemplate = value; } 
        }
    }
}
