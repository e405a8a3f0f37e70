namespace ZenviNor.FileFormats.Ifc.IFC4.Entities
{
    using ZenviNor.FileFormats.Ifc.IFC4.Types;
    using ZenviNor.FileFormats.Ifc.IFC4.Entities;
    using System.Xml.Serialization;

    [System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    [System.Runtime.InteropServices.ComVisible(false)]
    public class IfcEventTime4 : IfcSchedulingTime4
    {
        /// <summary>
        /// Refers to the actual date of an event. An event is an occurence of a task.
		/// If the actual is not explicit, the late date will be taken. If this is not given either, the early date will be taken.
		/// If nether then an schedule date will be taken.
        /// </summary>
        private IfcDateTime4 actualDate;
        [EntityAttributeAttribute]
        public IfcDateTime4 ActualDate
        {
            get
            {
                return actualDate;
            }
            set
            {
                actualDate = value;
            }
        }
        /// <summary>
        /// Refers to the early date of an event. An event is an occurence of a task.
		/// Could be set in case of deterministic tasks where the time of event is known in advance.
        /// </summary>
        private IfcDateTime4 earlyDate;
        [EntityAttributeAttribute]
        public IfcDateTime4 EarlyDate
        {
            get
            {
                return earlyDate;
            }
            set
            {
                earlyDate = value;
            }
        }
        /// <summary>
        /// Refers to the latest date of an event. An event is an occurence of a task.
        /// </summary>
        private IfcDateTime4 lateDate;
        [EntityAttributeAttribute]
        public IfcDateTime4 LateDate
        {
            get
            {
                return lateDate;
            }
            set
            {
                lateDate = value;
            }
        }
        /// <summary>
        /// Refers to the schedule date of an event. An event is an occurence of a task.
        /// </summary>
        private IfcDateTime4 scheduleDate;
        [EntityAttributeAttribute]
        public IfcDateTime4 ScheduleDate
        {
            get
            {
                return scheduleDate;
            }
            set
            {
                scheduleDate = value;
            }
        }
    }
}
