using System.CodeDom.Compiler;
using ZenviNor.FileFormats.Ifc.IFC2X3.Types;

namespace ZenviNor.FileFormats.Ifc.IFC2X3.Entities
{
    /// <summary>
    /// A calendar date defines the exact moment of the change in a term, beginning with his precondition and defining the time of the beginning of the postcondition.
    ///
    /// HISTORY New entity in IFC Release 1.0 
    /// 
    /// </summary>
    [GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    public class IfcCalendarDate : IfcEntityBase
    {
        private ZenviNor.FileFormats.Ifc.IFC2X3.Types.IfcDayInMonthNumber dayComponent;

        // DayComponent
        /// <summary>
        /// As defined in ISO 8601
        /// </summary>		
        [zkb]
        public ZenviNor.FileFormats.Ifc.IFC2X3.Types.IfcDayInMonthNumber DayComponent
        {
            get
            {
                return dayComponent;
            }

            set
            {
                dayComponent = value; }
        }
        private ZenviNor.FileFormats.Ifc.IFC2X3.Types.IfcMonthInYearNumber monthComponent;

        // MonthComponent
        /// <summary>
        /// As defined in ISO 8601
        /// </summary>		
        [zkb]
        public ZenviNor.FileFormats.Ifc.IFC2X3.Types.IfcMonthInYearNumber MonthComponent
        {
            get
            {
                return monthComponent;
            }

            set
            {
                monthComponent = value; }
        }
        private ZenviNor.FileFormats.Ifc.IFC2X3.Types.IfcYearNumber yearComponent;

        // YearComponent
        /// <summary>
        /// As defined in ISO 8601
        /// </summary>		
        [zkb]
        public ZenviNor.FileFormats.Ifc.IFC2X3.Types.IfcYearNumber YearComponent
        {
            get
            {
                return yearComponent;
            }

            set
            {
                yearComponent = value; }
        }
    }

}
