using ZenviNor.FileFormats.Ifc.IFC4.Types;
using ZenviNor.FileFormats.Ifc;
using System.CodeDom.Compiler;

namespace ZenviNor.FileFormats.Ifc.IFC4.Entities
{ 
    [GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
    public class IfcRelConnectsWithEccentricity :IfcRelConnectsStructuralMember
    { 
        private IfcConnectionGeometry connectionConstraint ;

        /// <summary>
        /// <see cref="IfcConnectionGeometry"/>
        /// </summary>
        [EntityProperty]
        public IfcConnectionGeometry ConnectionConstraint      
        { 
            get { return  connectionConstraint; } 
            set { connectionConstraint = value; } 
        }
    }
}
