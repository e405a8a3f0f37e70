using ZenviNor.FileFormats.Ifc.IFC4.Types;
using ZenviNor.FileFormats.Ifc;
using System.CodeDom.Compiler;

namespace ZenviNor.FileFormats.Ifc.IFC4.Entities
{ 
    [GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
    public class IfcRelConnectsPortToElement :IfcRelConnects
    { 
        private IfcPort relatingPort ;
        private IfcElement relatedElement ;
        
        /// <summary>
        /// <see cref="IfcPort"/>
        /// </summary>
        [EntityProperty]
        public IfcPort RelatingPort      
        { 
            get { return  relatingPort; } 
            set { relatingPort = value; } 
        }
        /// <summary>
        /// <see cref="IfcElement"/>
        /// </summary>
        [EntityProperty]
        public IfcElement RelatedElement      
        { 
            get { return  relatedElement; } 
            set { relatedElement = value; } 
        }
    }
}
