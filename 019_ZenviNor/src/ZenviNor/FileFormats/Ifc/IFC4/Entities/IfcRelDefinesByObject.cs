using ZenviNor.FileFormats.Ifc.IFC4.Types;
using ZenviNor.FileFormats.Ifc;
using System.CodeDom.Compiler;

namespace ZenviNor.FileFormats.Ifc.IFC4.Entities
{ 
    [GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
    public class IfcRelDefinesByObject :IfcRelDefines
    { 
        private IfcCollection<IfcObject> relatedObjects ;
        private IfcObject relatingObject ;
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
        /// <see cref="IfcObject"/>
        /// </summary>
        [EntityProperty]
        public IfcObject RelatingObject      
        { 
            get { return  relatingObject; } 
            set { relatingObject = value; } 
        }
    }
}
