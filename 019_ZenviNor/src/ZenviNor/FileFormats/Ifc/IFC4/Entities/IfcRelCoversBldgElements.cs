using ZenviNor.FileFormats.Ifc.IFC4.Types;
using ZenviNor.FileFormats.Ifc;
using System.CodeDom.Compiler;

namespace ZenviNor.FileFormats.Ifc.IFC4.Entities
{ 
    [GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
    public class IfcRelCoversBldgElements :IfcRelConnects
    { 
        private IfcElement relatingBuildingElement ;
        private IfcCollection<IfcCovering> relatedCoverings ;
        
        /// <summary>
        /// <see cref="IfcElement"/>
        /// </summary>
        [EntityProperty]
        public IfcElement RelatingBuildingElement      
        { 
            get { return  relatingBuildingElement; } 
            set { relatingBuildingElement = value; } 
        }
        /// <summary>
        /// <see cref="IfcCovering"/>
        /// </summary>
        [EntityProperty]
        [CollectionItemType(ItemType = typeof(IfcCovering))]
        public IfcCollection<IfcCovering> RelatedCoverings      
        { 
            get { return  relatedCoverings; } 
            set { relatedCoverings = value; } 
        }
    }
}
