namespace ZenviNor.FileFormats.Ifc.IFC4.Entities
{
    using ZenviNor.FileFormats.Ifc.IFC4.Types;
    using ZenviNor.FileFormats.Ifc.IFC4.Entities;
    using System.Xml.Serialization;

    [System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    [System.Runtime.InteropServices.ComVisible(false)]
    public class IfcEvent4 : IfcProcess4
    {
        /// <summary>
        /// Predefined type of the event.
        /// </summary>
        private IfcEventTypeEnum4? predefinedType;
        [EntityAttributeAttribute]
        public IfcEventTypeEnum4? PredefinedType
        {
            get
            {
                return predefinedType;
            }
            set
            {
                predefinedType = value;
            }
        }
        /// <summary>
        /// The IfcEventTriggerTypeEnum defines the behavior that triggers this event occurrence.
        /// </summary>
        private IfcEventTriggerTypeEnum4? eventTriggerType;
        [EntityAttributeAttribute]
        public IfcEventTriggerTypeEnum4? EventTriggerType
        {
            get
            {
                return eventTriggerType;
            }
            set
            {
                eventTriggerType = value;
            }
        }
        private IfcLabel4 userDefinedEventTriggerType;
        /// <summary>
        /// In case of a user defined trigger type, this attribute holds the type label.
        /// </summary>
        [EntityAttributeAttribute]
        public IfcLabel4 UserDefinedEventTriggerType
        {
            get
            {
                return userDefinedEventTriggerType;
            }
            set
            {
                userDefinedEventTriggerType = value;
            }
        }
        /// <summary>
        /// set describing the occurring time of the event. This gives back where in Time an event appeared. This is done by using a SchedulingTime.
        /// </summary>
        private IfcEventTime4 eventOccurenceTime;
        [EntityAttributeAttribute]
        public IfcEventTime4 EventOccurenceTime
        {
            get
            {
                return eventOccurenceTime;
            }
            set
            {
                eventOccurenceTime = value;
            }
        }
    }
}
