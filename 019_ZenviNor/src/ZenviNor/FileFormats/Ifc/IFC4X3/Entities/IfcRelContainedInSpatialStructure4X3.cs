using System.CodeDom.Compiler;
using System.Runtime.InteropServices;

namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities
{
    /// <summary>
    /// ENTITY IfcRelContainedInSpatialStructure;.
    /// </summary>
    [ComVisible(false)]
    [GeneratedCode("IFCDataModelGenerator","1.0.0.0")]
    public class IfcRelContainedInSpatialStructure4X3 : IfcRelConnects4X3
    {
        private IfcCollection<IfcProduct4X3> relatedElements;

        private IfcSpatialElement4X3 relatingStructure;

        /// <summary>
        /// RelatedElements : SET OF IfcProduct;
        /// </summary>
        [TypeReference(TargetType = typeof(IfcProduct4X3))]
        [EntityAttribute]
        public IfcCollection<IfcProduct4X3> RelatedElements
        {
            get
            {
                return this.relatedElements;
            }

            set
            {
                this.relatedElements = value;
            }
        }

        /// <summary>
        /// Attribute RelatingStructure : IfcSpatialElement.
        /// </summary>
        [EntityAttribute]
        public IfcSpatialElement4X3 RelatingStructure
        {
            get
            {
                return this.relatingStructure;
            }

            set
            {
                this.relatingStructure = value;
            }
        }
    }
}
