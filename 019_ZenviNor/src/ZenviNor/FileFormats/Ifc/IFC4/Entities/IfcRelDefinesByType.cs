using ZenviNor.FileFormats.Ifc.IFC4.Types;
using ZenviNor.FileFormats.Ifc;
using System.CodeDom.Compiler;

namespace ZenviNor.FileFormats.Ifc.IFC4.Entities
{ 
    [GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
    public class IfcRelDefinesByType :IfcRelDefines
    { 
        private IfcCollection<IfcObject> relatedObjects ;
        private IfcTypeObject relatingType ;
        /// <summary>
        /// <see cref="IfcObject"/>
        /// </summary>
        [EntityProperty]
        [CollectionItemType(ItemType = typeof(IfcObject))]
        public IfcCollection<IfcObject> RelatedObjects      
        { 
            get { return  relatedObjects; } 
            set { relatedObjects = value; } 
        }
        /// <summary>
        /// <see cref="IfcTypeObject"/>
        /// </summary>
        [EntityProperty]
        public IfcTypeObject RelatingType      
        { 
            get { return  relatingType; } 
            set { relatingType = value; } 
        }
    }
}
