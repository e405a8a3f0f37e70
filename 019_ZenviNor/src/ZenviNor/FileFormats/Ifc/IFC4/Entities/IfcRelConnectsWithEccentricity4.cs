namespace ZenviNor.FileFormats.Ifc.IFC4.Entities
{
    using ZenviNor.FileFormats.Ifc.IFC4.Types;
    using ZenviNor.FileFormats.Ifc.IFC4.Entities;

    [System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
    [System.Runtime.InteropServices.ComVisibleAttribute(false)]
    public class IfcRelConnectsWithEccentricity4 : IfcRelConnectsStructuralMember4
    {
        private IfcConnectionGeometry4 mConnectionConstraint;

        [EntityAttribute]
        public IfcConnectionGeometry4 ConnectionConstraint
        {
            get
            {
                return this.mConnectionConstraint;
            }
 
            set
            {
                this.mConnectionConstraint = value;
            }
        }
    }
}
