namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities
{
    using System.Runtime.InteropServices;
    using ZenviNor.FileFormats.Ifc.IFC4X3.Types;
    /// <summary>
    /// IFC4X3 entity that is represented by IfcPerformanceHistory.
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
    [System.Runtime.InteropServices.ComVisibleAttribute(false)]
    public class IfcPerformanceHistory4X3 : IfcControl4X3
    {
        private IfcLabel4X3 lifeCyclePhase;

        private System.Nullable<IfcPerformanceHistoryTypeEnum4X3> predefinedType;

        /// <summary>
        /// Gets or sets the LifeCyclePhase property value.
        /// </summary>
        [EntityAttribute]
        public IfcLabel4X3 LifeCyclePhase
        {
            get
            {
                return this.lifeCyclePhase;
            }
            set
            {
                this.lifeCyclePhase = value;
            }
        }
        
        /// <summary>
        /// Gets or sets the PredefinedType property value.
        /// </summary>
        [EntityAttribute]
        public System.Nullable<IfcPerformanceHistoryTypeEnum4X3> PredefinedType
        {
            get
            {
                return this.predefinedType;
            }
            set
            {
                this.predefinedType = value;
            }
        }
    }
}
