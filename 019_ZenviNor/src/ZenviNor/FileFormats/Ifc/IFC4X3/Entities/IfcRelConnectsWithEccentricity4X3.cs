using System.CodeDom.Compiler;
using System.Runtime.InteropServices;

namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities
{
    [ComVisible(false)]
    [GeneratedCode("IFCDataModelGenerator","1.0.0.0")]
    public class IfcRelConnectsWithEccentricity4X3 : IfcRelConnectsStructuralMember4X3
    {
        private IfcConnectionGeometry4X3 connectionConstraint;

        [EntityAttribute]
        public IfcConnectionGeometry4X3 ConnectionConstraint
        {
            get
            {
                return this.connectionConstraint;
            }
            set
            {
                this.connectionConstraint = value;
            }
        }
    }
}
