namespace ZenviNor.FileFormats.Ifc.IFC4.Entities
{
    using System.CodeDom.Compiler;
    using System.Diagnostics.CodeAnalysis;
    using System.Runtime.InteropServices;
    using System.Xml.Serialization;
    using Types;
    using System;
    using ZenviNor.FileFormats.Ifc;
    
    /// <summary>
    /// Entity IfcRecurrencePattern
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
    [System.Runtime.InteropServices.ComVisibleAttribute(false)]
    public class IfcRecurrencePattern4 : ZenviNor.FileFormats.Ifc.IFC4.Entities.IfcEntityBase
    {
        
        private System.Nullable<ZenviNor.FileFormats.Ifc.IFC4.Types.IfcRecurrenceTypeEnum4> recurrenceType;
        
        private IfcCollection<ZenviNor.FileFormats.Ifc.IFC4.Types.IfcDayInMonthNumber4> dayComponent;
        
        private IfcCollection<ZenviNor.FileFormats.Ifc.IFC4.Types.IfcDayInWeekNumber4> weekdayComponent;
        
        private IfcCollection<ZenviNor.FileFormats.Ifc.IFC4.Types.IfcMonthInYearNumber4> monthComponent;
        
        private ZenviNor.FileFormats.Ifc.IFC4.Types.IfcInteger4 position;
        
        private ZenviNor.FileFormats.Ifc.IFC4.Types.IfcInteger4 interval;
        
        private ZenviNor.FileFormats.Ifc.IFC4.Types.IfcInteger4 occurrences;
        
        private IfcCollection<ZenviNor.FileFormats.Ifc.IFC4.Entities.IfcTimePeriod4> timePeriods;
        
        [EntityAttribute]public System.Nullable<ZenviNor.FileFormats.Ifc.IFC4.Types.IfcRecurrenceTypeEnum4> RecurrenceType
        {
            get
            {
                return this.recurrenceType;
            }
            set
            {
                this.recurrenceType = value;
            }
        }
        
        [EntityAttribute]
        [TypeReference(TargetType=typeof(ZenviNor.FileFormats.Ifc.IFC4.Types.IfcDayInMonthNumber4))]
        public IfcCollection<ZenviNor.FileFormats.Ifc.IFC4.Types.IfcDayInMonthNumber4> DayComponent
        {
            get
            {
                return this.dayComponent;
            }
            set
            {
                this.dayComponent = value;
            }
        }
        
        [EntityAttribute]
        [TypeReference(TargetType=typeof(ZenviNor.FileFormats.Ifc.IFC4.Types.IfcDayInWeekNumber4))]
        public IfcCollection<ZenviNor.FileFormats.Ifc.IFC4.Types.IfcDayInWeekNumber4> WeekdayComponent
        {
            get
            {
                return this.weekdayComponent;
            }
            set
            {
                this.weekdayComponent = value;
            }
        }
        
        [EntityAttribute]
        [TypeReference(TargetType=typeof(ZenviNor.FileFormats.Ifc.IFC4.Types.IfcMonthInYearNumber4))]
        public IfcCollection<ZenviNor.FileFormats.Ifc.IFC4.Types.IfcMonthInYearNumber4> MonthComponent
        {
            get
            {
                return this.monthComponent;
            }
            set
            {
                this.monthComponent = value;
            }
        }
        
        [EntityAttribute]public ZenviNor.FileFormats.Ifc.IFC4.Types.IfcInteger4 Position
        {
            get
            {
                return this.position;
            }
            set
            {
                this.position = value;
            }
        }
        
        [EntityAttribute]public ZenviNor.FileFormats.Ifc.IFC4.Types.IfcInteger4 Interval
        {
            get
            {
                return this.interval;
            }
            set
            {
                this.interval = value;
            }
        }
        
        [EntityAttribute]public ZenviNor.FileFormats.Ifc.IFC4.Types.IfcInteger4 Occurrences
        {
            get
            {
                return this.occurrences;
            }
            set
            {
                this.occurrences = value;
            }
        }
        
        [EntityAttribute]
        [TypeReference(TargetType=typeof(ZenviNor.FileFormats.Ifc.IFC4.Entities.IfcTimePeriod4))]
        public IfcCollection<ZenviNor.FileFormats.Ifc.IFC4.Entities.IfcTimePeriod4> TimePeriods
        {
            get
            {
                return this.timePeriods;
            }
            set
            {
                this.timePeriods = value;
            }
        }
    }
}
