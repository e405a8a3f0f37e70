namespace ZenviNor.FileFormats.Ifc.IFC2X3.Entities
{
using System.CodeDom.Compiler;
using ZenviNor.FileFormats.Ifc.IFCSelect.HelperPropertyGridEntities;
using ZenviNor.FileFormats.Ifc.IFC2X3.Types;

        /// <summary>
        /// Definition from IFC2x3: The IfcRelAssignsToProduct defines the relationship where products are assigned to a product at a higher placement or composition level, the IfcProduct being assigned.
        /// </summary>
        [System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
        public class IfcRelAssignsToProduct : IfcRelAssigns
        {
            /// <summary>
            /// Product to which the given objects, i.e. products, are to be assigned.
            /// </summary>
            private IfcProduct relatingProduct;
            [zkb]
            public IfcProduct RelatingProduct
            {
                get
                {
                    return this.relatingProduct;
                }
                set
                {
                    this.relatingProduct = value;
                }
            }
        }
}
