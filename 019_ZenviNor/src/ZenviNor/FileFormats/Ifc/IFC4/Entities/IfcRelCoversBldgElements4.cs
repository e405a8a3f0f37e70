namespace ZenviNor.FileFormats.Ifc.IFC4.Entities
{
    using ZenviNor.FileFormats.Ifc.IFC4.Types;
    using ZenviNor.FileFormats.Ifc.IFC4.Entities;

    [System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
    [System.Runtime.InteropServices.ComVisibleAttribute(false)]
    public class IfcRelCoversBldgElements4 : IfcRelConnects4
    {
        private IfcElement4 mRelatingBuildingElement;

        private IfcCollection<IfcCovering4> mRelatedCoverings;

        [EntityAttribute]
        public IfcElement4 RelatingBuildingElement
        {
            get
            {
                return this.mRelatingBuildingElement;
            }
 
            set
            {
                this.mRelatingBuildingElement = value;
            }
        }

        [EntityAttribute]
        [TypeReference(TargetType = typeof(IfcCovering4))]
        public IfcCollection<IfcCovering4> RelatedCoverings
        {
            get
            {
                return this.mRelatedCoverings;
            }
 
            set
            {
                this.mRelatedCoverings = value;
            }
        }
    }
}
