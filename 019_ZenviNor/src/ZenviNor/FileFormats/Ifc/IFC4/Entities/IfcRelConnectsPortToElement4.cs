namespace ZenviNor.FileFormats.Ifc.IFC4.Entities
{
    using ZenviNor.FileFormats.Ifc.IFC4.Types;
    using ZenviNor.FileFormats.Ifc.IFC4.Entities;

    [System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
    [System.Runtime.InteropServices.ComVisibleAttribute(false)]
    public class IfcRelConnectsPortToElement4 : IfcRelConnects4
    {
        private IfcPort4 mRelatingPort;

        private IfcElement4 mRelatedElement;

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
        public IfcElement4 RelatedElement
        {
            get
            {
                return this.mRelatedElement;
            }
 
            set
            {
                this.mRelatedElement = value;
            }
        }
    }
}
