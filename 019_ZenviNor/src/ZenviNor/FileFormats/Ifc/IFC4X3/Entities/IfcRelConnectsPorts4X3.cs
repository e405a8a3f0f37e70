using System.CodeDom.Compiler;
using System.Runtime.InteropServices;

namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities
{
    [ComVisible(false)]
    [GeneratedCode("IFCDataModelGenerator","1.0.0.0")]
    public class IfcRelConnectsPorts4X3 : IfcRelConnects4X3
    {
        private IfcPort4X3 relatingPort;
        private IfcPort4X3 relatedPort;
        private IfcElement4X3 realizingElement;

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
        public IfcPort4X3 RelatedPort
        {
            get
            {
                return this.relatedPort;
            }
            set
            {
                this.relatedPort = value;
            }
        }

        [EntityAttribute]
        public IfcElement4X3 RealizingElement
        {
            get
            {
                return this.realizingElement;
            }
            set
            {
                this.realizingElement = value;
            }
        }
    }
}
