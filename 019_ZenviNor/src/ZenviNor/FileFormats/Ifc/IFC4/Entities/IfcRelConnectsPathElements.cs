using ZenviNor.FileFormats.Ifc.IFC4.Types;
using ZenviNor.FileFormats.Ifc;
using System.CodeDom.Compiler;

namespace ZenviNor.FileFormats.Ifc.IFC4.Entities
{ 
    [GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
    public class IfcRelConnectsPathElements :IfcRelConnectsElements
    { 
        private IfcCollection<IfcInteger> relatingPriorities ;
        private IfcCollection<IfcInteger> relatedPriorities ;
        private IfcConnectionTypeEnum? relatedConnectionType ;
        private IfcConnectionTypeEnum? relatingConnectionType ;
        /// <summary>
        /// <see cref="IfcInteger"/>
        /// </summary>
        [EntityProperty]
        [CollectionItemType(ItemType = typeof(IfcInteger))]
        public IfcCollection<IfcInteger> RelatingPriorities      
        { 
            get { return  relatingPriorities; } 
            set { relatingPriorities = value; } 
        }
        /// <summary>
        /// <see cref="IfcInteger"/>
        /// </summary>
        [EntityProperty]
        [CollectionItemType(ItemType = typeof(IfcInteger))]
        public IfcCollection<IfcInteger> RelatedPriorities      
        { 
            get { return  relatedPriorities; } 
            set { relatedPriorities = value; } 
        }
        /// <summary>
        /// <see cref="IfcConnectionTypeEnum"/>
        /// </summary>
        [EntityProperty]
        public IfcConnectionTypeEnum? RelatedConnectionType      
        { 
            get { return  relatedConnectionType; } 
            set { relatedConnectionType = value; } 
        }
        /// <summary>
        /// <see cref="IfcConnectionTypeEnum"/>
        /// </summary>
        [EntityProperty]
        public IfcConnectionTypeEnum? RelatingConnectionType      
        { 
            get { return  relatingConnectionType; } 
            set { relatingConnectionType = value; } 
        }
    }
}
