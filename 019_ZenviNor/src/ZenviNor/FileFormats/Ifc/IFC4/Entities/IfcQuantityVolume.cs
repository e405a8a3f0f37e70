namespace ZenviNor.FileFormats.Ifc.IFC4.Entities
{
    using ZenviNor.FileFormats.Ifc.IFC4.Interfaces;
    using ZenviNor.FileFormats.Ifc.IFC4.Model;
    using ZenviNor.FileFormats.Ifc.IFC4.Types;
    using System.CodeDom.Compiler;
    
    
    /// <remarks>
    /// HISTORY : New entity in IFC Release 1.0.
    /// </remarks>
    /// <definition>
    /// Definition from ISO 13584-42: This quantity is designed for recording volumetric quantities.
    /// .
    /// </definition>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
    public class IfcQuantityVolume : IfcPhysicalSimpleQuantity
    {
        
        private IfcVolumeMeasure volumeValue;
        
        private IfcLabel formula;

        /// <summary>
        /// Definition from ISO 13584-42: Property value of the quantity.
        /// </summary>
        [EntityAttribute]
        public IfcVolumeMeasure VolumeValue
        {
            get
            {
                return this.volumeValue;
            }
            set
            {
                this.volumeValue = value;
            }
        }
        
        /// <summary>
        /// Definition from ISO 13584-42: The formula that has been used to calculate the quantity, including the description of 
        /// all entities or factors that are used in the formula.
        /// </summary>
        [EntityAttribute]
        public IfcLabel Formula
        {
            get
            {
                return this.formula;
            }
            set
            {
                this.formula = value;
            }
        }
    }
}
