using ZenviNor.FileFormats.Ifc.IFC2X3;
using ZenviNor.FileFormats.Ifc.IFC2X3.Types;

namespace ZenviNor.FileFormats.Ifc.IFC2X3.Entities
{
    [System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    [System.Runtime.InteropServices.ComVisibleAttribute(false)]
    public class IfcRelAssignsToProcess2X3 : IfcRelAssigns2X3
    {
        private ZenviNor.FileFormats.Ifc.IFC2X3.Entities.IfcProcess2X3 relatingProcess;
        /// <summary>
        /// Returns RelatingProcess
        /// </summary>
        /// <value>
        /// This attribute accepts values of type <see cref="ZenviNor.FileFormats.Ifc.IFC2X3.Entities.IfcProcess2X3"/>
        /// </value>
        [EntityAttribute]
        public ZenviNor.FileFormats.Ifc.IFC2X3.Entities.IfcProcess2X3 RelatingProcess
        {
            get
            {
                return relatingProcess; 
            }
            set
            {
                relatingProcess = value; 
            }
        }
        private ZenviNor.FileFormats.Ifc.IFC2X3.Entities.IfcMeasureWithUnit2X3 quantityInProcess;
        /// <summary>
        /// Returns QuantityInProcess
        /// </summary>
        /// <value>
        /// This attribute accepts values of type <see cref="ZenviNor.FileFormats.Ifc.IFC2X3.Entities.IfcMeasureWithUnit2X3"/>
        /// </value>
        [EntityAttribute]
        public ZenviNor.FileFormats.Ifc.IFC2X3.Entities.IfcMeasureWithUnit2X3 QuantityInProcess
        {
            get
            {
                return quantityInProcess; 
            }
            set
            {
                quantityInProcess = value; 
            }
        }
    }
    /* IfcRelAssignsToProcess */
}
