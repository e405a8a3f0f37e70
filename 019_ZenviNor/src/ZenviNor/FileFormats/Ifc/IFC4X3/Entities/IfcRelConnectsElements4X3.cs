using System.CodeDom.Compiler;
using System.Runtime.InteropServices;

namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities
{
    [ComVisible(false)]
    [GeneratedCode("IFCDataModelGenerator","1.0.0.0")]
    public class IfcRelConnectsElements4X3 : IfcRelConnects4X3
    {
        private IfcConnectionGeometry4X3 connectionGeometry;
        private IfcElement4X3 relatingElement;
        private IfcElement4X3 relatedElement;

        [EntityAttribute]
        public IfcConnectionGeometry4X3 ConnectionGeometry
        {
            get
            {
                return this.connectionGeometry;
            }
            set
            {
                this.connectionGeometry = value;
            }
        }

        [EntityAttribute]
        public IfcElement4X3 RelatingElement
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
