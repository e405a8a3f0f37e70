using ZenviNor.FileFormats.Ifc.IFC4.Types;
using ZenviNor.FileFormats.Ifc;
using System.CodeDom.Compiler;

namespace ZenviNor.FileFormats.Ifc.IFC4.Entities
{ 
    [GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
    public class IfcRelConnectsWithRealizingElements :IfcRelConnectsElements
    { 
        private IfcCollection<IfcElement> realizingElements ;
        private IfcLabel connectionType ;
        /// <summary>
        /// <see cref="IfcElement"/>
        /// </summary>
        [EntityProperty]
        [CollectionItemType(ItemType = typeof(IfcElement))]
        public IfcCollection<IfcElement> RealizingElements      
        { 
            get { return  realizingElements; } 
            set { realizingElements = value; } 
        }
        /// <summary>
        /// <see cref="IfcLabel"/>
        /// </summary>
        [EntityProperty]
        public IfcLabel ConnectionType      
        { 
            get { return  connectionType; } 
            set { connectionType = value; } 
        }
    }
}
