using ZenviNor.FileFormats.Ifc.IFC4.Types;
using ZenviNor.FileFormats.Ifc;
using System.CodeDom.Compiler;

namespace ZenviNor.FileFormats.Ifc.IFC4.Entities
{ 
    [GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
    public class IfcRelFillsElement :IfcRelConnects
    { 
        private IfcOpeningElement relatingOpeningElement ;
        private IfcElement relatedBuildingElement ;
        
        /// <summary>
        /// <see cref="IfcOpeningElement"/>
        /// </summary>
        [EntityProperty]
        public IfcOpeningElement RelatingOpeningElement      
        { 
            get { return  relatingOpeningElement; } 
            set { relatingOpeningElement = value; } 
        }
        /// <summary>
        /// <see cref="IfcElement"/>
        /// </summary>
        [EntityProperty]
        public IfcElement RelatedBuildingElement      
        { 
            get { return  relatedBuildingElement; } 
            set { relatedBuildingElement = value; } 
        }
    }
}
