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
    /// The task type defines the predefined kind of task either through  the IfcTaskTypeEnum or by providing a specific indication of the predefined type of   task.
    /// </summary>
    [GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    public class IfcTaskType : IfcTypeProcess 
    {
        #region private properties
        private IfcTaskTypeEnum? predefinedType; // identifier: PredefinedType
        private IfcLabel workMethod; // identifier: WorkMethod
        #endregion
        #region public properties
        #region PredefinedType
        /// <summary>
        /// PredefinedType
        /// </summary>
        /// 
        [DataMember]
        public IfcTaskTypeEnum? PredefinedType { get { return predefinedType; } set { predefinedType = value; } }
        #endregion
        #region WorkMethod
        /// <summary>
        /// WorkMethod
        /// </summary>
        /// 
        [DataMember]
        public IfcLabel WorkMethod { get { return workMethod; } set { workMethod = value; } }
        #endregion
        #endregion
    }

}
