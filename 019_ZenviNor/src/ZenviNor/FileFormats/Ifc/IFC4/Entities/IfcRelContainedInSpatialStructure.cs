using ZenviNor.FileFormats.Ifc.IFC4.Types;
using ZenviNor.FileFormats.Ifc;
using System.CodeDom.Compiler;

namespace ZenviNor.FileFormats.Ifc.IFC4.Entities
{ 
    [GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
    public class IfcRelContainedInSpatialStructure :IfcRelConnects
    { 
        private IfcCollection<IfcProduct> relatedElements ;
        private IfcSpatialElement relatingStructure ;
        /// <summary>
        /// <see cref="IfcProduct"/>
        /// </summary>
        [EntityProperty]
        [CollectionItemType(ItemType = typeof(IfcProduct))]
        public IfcCollection<IfcProduct> RelatedElements      
        { 
            get { return  relatedElements; } 
            set { relatedElements = value; } 
        }
        /// <summary>
        /// <see cref="IfcSpatialElement"/>
        /// </summary>
        [EntityProperty]
        public IfcSpatialElement RelatingStructure      
        { 
            get { return  relatingStructure; } 
            set { relatingStructure = value; } 
        }
    }
}
