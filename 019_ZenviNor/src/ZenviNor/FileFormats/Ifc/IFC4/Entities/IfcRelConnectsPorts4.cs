namespace ZenviNor.FileFormats.Ifc.IFC4.Entities
{
    using ZenviNor.FileFormats.Ifc.IFC4.Types;
    using ZenviNor.FileFormats.Ifc.IFC4.Entities;

    [System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
    [System.Runtime.InteropServices.ComVisibleAttribute(false)]
    public class IfcRelConnectsPorts4 : IfcRelConnects4
    {
        private IfcPort4 mRelatingPort;

        private IfcPort4 mRelatedPort;

        private IfcElement4 mRealizingElement;

        [EntityAttribute]
        public IfcPort4 RelatingPort
        {
            get
            {
                return this.mRelatingPort;
            }
 
            set
            {
                this.mRelatingPort = value;
            }
        }

        [EntityAttribute]
        public IfcPort4 RelatedPort
        {
            get
            {
                return this.mRelatedPort;
            }
 
            set
            {
                this.mRelatedPort = value;
            }
        }

        [EntityAttribute]
        public IfcElement4 RealizingElement
        {
            get
            {
                return this.mRealizingElement;
            }
 
            set
            {
                this.mRealizingElement = value;
            }
        }
    }
}
