namespace ZenviNor.FileFormats.Ifc.IFC4.Entities
{
    using ZenviNor.FileFormats.Ifc.IFC4.Types;
    using ZenviNor.FileFormats.Ifc.IFC4.Entities;

    [System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
    [System.Runtime.InteropServices.ComVisibleAttribute(false)]
    public class IfcRelContainedInSpatialStructure4 : IfcRelConnects4
    {
        private IfcCollection<IfcProduct4> mRelatedElements;

        private IfcSpatialElement4 mRelatingStructure;

        [EntityAttribute]
        [TypeReference(TargetType = typeof(IfcProduct4))]
        public IfcCollection<IfcProduct4> RelatedElements
        {
            get
            {
                return this.mRelatedElements;
            }
 
            set
            {
                this.mRelatedElements = value;
            }
        }

        [EntityAttribute]
        public IfcSpatialElement4 RelatingStructure
        {
            get
            {
                return this.mRelatingStructure;
            }
 
            set
            {
                this.mRelatingStructure = value;
            }
        }
    }
}
