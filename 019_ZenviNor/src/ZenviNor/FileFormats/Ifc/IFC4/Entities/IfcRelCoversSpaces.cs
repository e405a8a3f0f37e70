using ZenviNor.FileFormats.Ifc.IFC4.Types;
using ZenviNor.FileFormats.Ifc;
using System.CodeDom.Compiler;

namespace ZenviNor.FileFormats.Ifc.IFC4.Entities
{ 
    [GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
    public class IfcRelCoversSpaces :IfcRelConnects
    { 
        private IfcSpace relatingSpace ;
        private IfcCollection<IfcCovering> relatedCoverings ;
        
        /// <summary>
        /// <see cref="IfcSpace"/>
        /// </summary>
        [EntityProperty]
        public IfcSpace RelatingSpace      
        { 
            get { return  relatingSpace; } 
            set { relatingSpace = value; } 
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
