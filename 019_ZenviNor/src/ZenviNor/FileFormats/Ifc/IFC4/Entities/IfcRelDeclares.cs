using ZenviNor.FileFormats.Ifc.IFC4.Types;
using ZenviNor.FileFormats.Ifc;
using System.CodeDom.Compiler;

namespace ZenviNor.FileFormats.Ifc.IFC4.Entities
{ 
    [GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
    public class IfcRelDeclares :IfcRelationship
    { 
        private IfcContext relatingContext ;
        private IfcCollection<Types.IfcDefinitionSelect> relatedDefinitions ;
        
        /// <summary>
        /// <see cref="IfcContext"/>
        /// </summary>
        [EntityProperty]
        public IfcContext RelatingContext      
        { 
            get { return  relatingContext; } 
            set { relatingContext = value; } 
        }
        /// <summary>
        /// <see cref="Types.IfcDefinitionSelect "/>
        /// </summary>
        [EntityProperty]
        [CollectionItemType(ItemType = typeof(Types.IfcDefinitionSelect))]
        public IfcCollection<Types.IfcDefinitionSelect> RelatedDefinitions      
        { 
            get { return  relatedDefinitions; } 
            set { relatedDefinitions = value; } 
        }
    }
}
