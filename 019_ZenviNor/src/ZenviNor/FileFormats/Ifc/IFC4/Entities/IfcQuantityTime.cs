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
    /// Definition from ISO 13584-42: This quantity is defined for recording evaluated time durations.
    /// .
    /// </definition>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
    public class IfcQuantityTime : IfcPhysicalSimpleQuantity
    {
        
        private IfcTimeMeasure timeValue;
        
        private IfcLabel formula;

        /// <summary>
        /// Definition from ISO 13584-42: The value of this quantity.
        /// </summary>
        [EntityAttribute]
        public IfcTimeMeasure TimeValue
        {
            get
            {
                return this.timeValue;
            }
            set
            {
                this.timeValue = value;
            }
        }
        
        /// <summary>
        /// The formula that has been used to calculate the quantity, including the description of all entities and factors that 
        /// are used in the formula.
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
