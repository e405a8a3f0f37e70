namespace ZenviNor.FileFormats.Ifc.IFC4.Entities
{
    using ZenviNor.FileFormats.Ifc.IFC4.Types;
    using ZenviNor.FileFormats.Ifc.IFC4.Entities;

    [System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
    [System.Runtime.InteropServices.ComVisibleAttribute(false)]
    public class IfcRelCoversSpaces4 : IfcRelConnects4
    {
        private IfcSpace4 mRelatingSpace;

        private IfcCollection<IfcCovering4> mRelatedCoverings;

        [EntityAttribute]
        public IfcSpace4 RelatingSpace
        {
            get
            {
                return this.mRelatingSpace;
            }
 
            set
            {
                this.mRelatingSpace = value;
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
