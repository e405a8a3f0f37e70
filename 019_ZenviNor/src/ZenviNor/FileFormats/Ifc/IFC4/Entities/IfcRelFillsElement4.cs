namespace ZenviNor.FileFormats.Ifc.IFC4.Entities
{
    using ZenviNor.FileFormats.Ifc.IFC4.Types;
    using ZenviNor.FileFormats.Ifc.IFC4.Entities;

    [System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
    [System.Runtime.InteropServices.ComVisibleAttribute(false)]
    public class IfcRelFillsElement4 : IfcRelConnects4
    {
        private IfcOpeningElement4 mRelatingOpeningElement;

        private IfcElement4 mRelatedBuildingElement;

        [EntityAttribute]
        public IfcOpeningElement4 RelatingOpeningElement
        {
            get
            {
                return this.mRelatingOpeningElement;
            }
 
            set
            {
                this.mRelatingOpeningElement = value;
            }
        }

        [EntityAttribute]
        public IfcElement4 RelatedBuildingElement
        {
            get
            {
                return this.mRelatedBuildingElement;
            }
 
            set
            {
                this.mRelatedBuildingElement = value;
            }
        }
    }
}
