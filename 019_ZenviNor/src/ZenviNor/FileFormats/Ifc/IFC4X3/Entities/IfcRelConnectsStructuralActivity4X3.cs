using System.CodeDom.Compiler;
using System.Runtime.InteropServices;
using ZenviNor.FileFormats.Ifc.IFC4X3.Types;

namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities
{
    [ComVisible(false)]
    [GeneratedCode("IFCDataModelGenerator","1.0.0.0")]
    public class IfcRelConnectsStructuralActivity4X3 : IfcRelConnects4X3
    {
        private IfcStructuralActivityAssignmentSelect4X3 relatingElement;
        private IfcStructuralActivity4X3 relatedStructuralActivity;

        [EntityAttribute]
        public IfcStructuralActivityAssignmentSelect4X3 RelatingElement
        {
            get
            {
                return this.relatingElement;
            }
            set
            {
                this.relatingElement = value;
            }
        }

        [EntityAttribute]
        public IfcStructuralActivity4X3 RelatedStructuralActivity
        {
            get
            {
                return this.relatedStructuralActivity;
            }
            set
            {
                this.relatedStructuralActivity = value;
            }
        }
    }
}
