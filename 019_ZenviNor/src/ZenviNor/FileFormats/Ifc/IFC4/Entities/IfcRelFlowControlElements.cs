using ZenviNor.FileFormats.Ifc.IFC4.Types;
using ZenviNor.FileFormats.Ifc;
using System.CodeDom.Compiler;

namespace ZenviNor.FileFormats.Ifc.IFC4.Entities
{ 
    [GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
    public class IfcRelFlowControlElements :IfcRelConnects
    { 
        private IfcCollection<IfcDistributionControlElement> relatedControlElements ;
        private IfcDistributionFlowElement relatingFlowElement ;
        /// <summary>
        /// <see cref="IfcDistributionControlElement"/>
        /// </summary>
        [EntityProperty]
        [CollectionItemType(ItemType = typeof(IfcDistributionControlElement))]
        public IfcCollection<IfcDistributionControlElement> RelatedControlElements      
        { 
            get { return  relatedControlElements; } 
            set { relatedControlElements = value; } 
        }
        /// <summary>
        /// <see cref="IfcDistributionFlowElement"/>
        /// </summary>
        [EntityProperty]
        public IfcDistributionFlowElement RelatingFlowElement      
        { 
            get { return  relatingFlowElement; } 
            set { relatingFlowElement = value; } 
        }
    }
}
