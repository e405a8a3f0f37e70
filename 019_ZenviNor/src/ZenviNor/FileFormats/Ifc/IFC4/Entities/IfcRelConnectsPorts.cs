using ZenviNor.FileFormats.Ifc.IFC4.Types;
using ZenviNor.FileFormats.Ifc;
using System.CodeDom.Compiler;

namespace ZenviNor.FileFormats.Ifc.IFC4.Entities
{ 
    [GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
    public class IfcRelConnectsPorts :IfcRelConnects
    { 
        private IfcPort relatingPort ;
        private IfcPort relatedPort ;
        private IfcElement realizingElement ;
        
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
        /// <see cref="IfcPort"/>
        /// </summary>
        [EntityProperty]
        public IfcPort RelatedPort      
        { 
            get { return  relatedPort; } 
            set { relatedPort = value; } 
        }
        /// <summary>
        /// <see cref="IfcElement"/>
        /// </summary>
        [EntityProperty]
        public IfcElement RealizingElement      
        { 
            get { return  realizingElement; } 
            set { realizingElement = value; } 
        }
    }
}
