using System.CodeDom.Compiler;
using System.Runtime.InteropServices;

namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities
{
    /// <summary>
    /// ENTITY IfcRelCoversSpaces;.
    /// </summary>
    [ComVisible(false)]
    [GeneratedCode("IFCDataModelGenerator","1.0.0.0")]
    public class IfcRelCoversSpaces4X3 : IfcRelConnects4X3
    {
        private IfcSpace4X3 relatingSpace;

        private IfcCollection<IfcCovering4X3> relatedCoverings;

        /// <summary>
        /// RelatingSpace : IfcSpace;
        /// </summary>
        [EntityAttribute]
        public IfcSpace4X3 RelatingSpace
        {
            get
            {
                return this.relatingSpace;
            }

            set
            {
                this.relatingSpace = value;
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
