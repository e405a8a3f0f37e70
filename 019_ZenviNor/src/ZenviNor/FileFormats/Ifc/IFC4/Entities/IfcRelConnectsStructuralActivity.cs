using ZenviNor.FileFormats.Ifc.IFC4.Types;
using ZenviNor.FileFormats.Ifc;
using System.CodeDom.Compiler;

namespace ZenviNor.FileFormats.Ifc.IFC4.Entities
{ 
    [GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
    public class IfcRelConnectsStructuralActivity :IfcRelConnects
    { 
        private Types.IfcStructuralActivityAssignmentSelect relatingElement ;
        private IfcStructuralActivity relatedStructuralActivity ;
        
        /// <summary>
        /// <see cref="Types.IfcStructuralActivityAssignmentSelect "/>
        /// </summary>
        [EntityProperty]
        public Types.IfcStructuralActivityAssignmentSelect RelatingElement      
        { 
            get { return  relatingElement; } 
            set { relatingElement = value; } 
        }
        /// <summary>
        /// <see cref="IfcStructuralActivity"/>
        /// </summary>
        [EntityProperty]
        public IfcStructuralActivity RelatedStructuralActivity      
        { 
            get { return  relatedStructuralActivity; } 
            set { relatedStructuralActivity = value; } 
        }
    }
}
