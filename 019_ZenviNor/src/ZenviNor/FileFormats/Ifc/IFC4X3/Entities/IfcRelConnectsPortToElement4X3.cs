using System.CodeDom.Compiler;
using System.Runtime.InteropServices;

namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities
{
    [ComVisible(false)]
    [GeneratedCode("IFCDataModelGenerator","1.0.0.0")]
    public class IfcRelConnectsPortToElement4X3 : IfcRelConnects4X3
    {
        private IfcPort4X3 relatingPort;
        private IfcElement4X3 relatedElement;

        [EntityAttribute]
        public IfcPort4X3 RelatingPort
        {
            get
            {
                return this.relatingPort;
            }
            set
            {
                this.relatingPort = value;
            }
        }

        [EntityAttribute]
        public IfcElement4X3 RelatedElement
        {
            get
            {
                return this.relatedElement;
            }
            set
            {
                this.relatedElement = value;
            }
        }
    }
}
