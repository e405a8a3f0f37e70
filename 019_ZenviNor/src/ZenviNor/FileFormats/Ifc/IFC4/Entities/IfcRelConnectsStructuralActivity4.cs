namespace ZenviNor.FileFormats.Ifc.IFC4.Entities
{
    using ZenviNor.FileFormats.Ifc.IFC4.Types;
    using ZenviNor.FileFormats.Ifc.IFC4.Entities;

    [System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
    [System.Runtime.InteropServices.ComVisibleAttribute(false)]
    public class IfcRelConnectsStructuralActivity4 : IfcRelConnects4
    {
        private IfcStructuralActivityAssignmentSelect4 mRelatingElement;

        private IfcStructuralActivity4 mRelatedStructuralActivity;

        [EntityAttribute]
        public IfcStructuralActivityAssignmentSelect4 RelatingElement
        {
            get
            {
                return this.mRelatingElement;
            }
 
            set
            {
                this.mRelatingElement = value;
            }
        }

        [EntityAttribute]
        public IfcStructuralActivity4 RelatedStructuralActivity
        {
            get
            {
                return this.mRelatedStructuralActivity;
            }
 
            set
            {
                this.mRelatedStructuralActivity = value;
            }
        }
    }
}
