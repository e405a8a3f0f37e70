using ZenviNor.FileFormats.Ifc.IFC2X3;
using ZenviNor.FileFormats.Ifc.IFC2X3.Types;

namespace ZenviNor.FileFormats.Ifc.IFC2X3.Entities
{
    [System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    [System.Runtime.InteropServices.ComVisibleAttribute(false)]
    public class IfcRelAssignsToProduct2X3 : IfcRelAssigns2X3
    {
        private ZenviNor.FileFormats.Ifc.IFC2X3.Entities.IfcProduct2X3 relatingProduct;
        /// <summary>
        /// Returns RelatingProduct
        /// </summary>
        /// <value>
        /// This attribute accepts values of type <see cref="ZenviNor.FileFormats.Ifc.IFC2X3.Entities.IfcProduct2X3"/>
        /// </value>
        [EntityAttribute]
        public ZenviNor.FileFormats.Ifc.IFC2X3.Entities.IfcProduct2X3 RelatingProduct
        {
            get
            {
                return relatingProduct; 
            }
            set
            {
                relatingProduct = value; 
            }
        }
    }
    /* IfcRelAssignsToProduct */
}
