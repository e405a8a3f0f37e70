namespace ZenviNor.FileFormats.Ifc.IFC4.Entities
{
    using ZenviNor.FileFormats.Ifc;
    using ZenviNor.FileFormats.Ifc.IFC4;
    using ZenviNor.FileFormats.Ifc.IFC4.Entities;
    using ZenviNor.FileFormats.Ifc.IFC4.Interfaces;
    using ZenviNor.FileFormats.Ifc.IFC4.Types;
    using System.Runtime.Serialization;
    using System.CodeDom.Compiler;

    /// <summary>
    /// A task is an identifiable unit of work that needs to be carried out to achieve specific goals.  The individual task can be part of a process, where a process defines the work flow for the consecutive work to be carried out on this task (e.g. which task next; presence and state of work resources, products delivered for the task and work performance). A task can be represented as a milestone.
    /// </summary>
    [GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    public class IfcTask : IfcProcess 
    {
        #region private properties
        private IfcLabel status; // identifier: Status
        private IfcLabel workMethod; // identifier: WorkMethod
        private IfcBoolean isMilestone; // identifier: IsMilestone
        private IfcInteger priority; // identifier: Priority
        private IfcTaskTime taskTime; // identifier: TaskTime
        private IfcTaskTypeEnum? predefinedType; // identifier: PredefinedType

        #endregion
        #region public properties
        #region Status
        /// <summary>
        /// Status
        /// </summary>
        /// 
        [DataMember]
        public IfcLabel Status { get { return status; } set { status = value; } }
        #endregion
        #region WorkMethod
        /// <summary>
        /// WorkMethod
        /// </summary>
        /// 
        [DataMember]
        public IfcLabel WorkMethod { get { return workMethod; } set { workMethod = value; } }
        #endregion
        #region IsMilestone
        /// <summary>
        /// IsMilestone
        /// </summary>
        /// 
        [DataMember]
        public IfcBoolean IsMilestone { get { return isMilestone; } set { isMilestone = value; } }
        #endregion
        #region Priority
        /// <summary>
        /// Priority
        /// </summary>
        /// 
        [DataMember]
        public IfcInteger Priority { get { return priority; } set { priority = value; } }
        #endregion
        #region TaskTime
        /// <summary>
        /// TaskTime
        /// </summary>
        /// 
        [DataMember]
        public IfcTaskTime TaskTime { get { return taskTime; } set { taskTime = value; } }
        #endregion
        #region PredefinedType
        /// <summary>
        /// PredefinedType
        /// </summary>
        /// 
        [DataMember]
        public IfcTaskTypeEnum? PredefinedType { get { return predefinedType; } set { predefinedType = value; } }
        #endregion

        #endregion
    }

}
