using System.CodeDom.Compiler;
using System.Runtime.InteropServices;

namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities
{
    /// <summary>
    /// ENTITY IfcRelCoversBldgElements;.
    /// </summary>
    [ComVisible(false)]
    [GeneratedCode("IFCDataModelGenerator","1.0.0.0")]
    public class IfcRelCoversBldgElements4X3 : IfcRelConnects4X3
    {
        private IfcElement4X3 relatingBuildingElement;

        private IfcCollection<IfcCovering4X3> relatedCoverings;

        /// <summary>
        /// RelatingBuildingElement : IfcElement;
        /// </summary>
        [EntityAttribute]
        public IfcElement4X3 RelatingBuildingElement
        {
            get
            {
                return this.relatingBuildingElement;
            }

            set
            {
                this.relatingBuildingElement = value;
            }
        }

        /// <summary>
        /// RelatedCoverings : SET OF IfcCovering;
        /// </summary>
        [TypeReference(TargetType = typeof(IfcCovering4X3))]
        [EntityAttribute]
        public IfcCollection<IfcCovering4X3> RelatedCoverings
        {
            get
            {
                return this.relatedCoverings;
            }

            set
            {
                this.relatedCoverings = value;
            }
        }
    }
}
