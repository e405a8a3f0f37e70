using ZenviNor.FileFormats.Ifc.IFC2X3.Types;

namespace ZenviNor.FileFormats.Ifc.IFC2X3.Entities
{
    /// <summary>
    /// The performance history to capture historical information for IFC objects, in particular for the periods of operation and maintenance.
    /// </summary>
    /// <remarks>
    /// NOTE: The IfcObject/IfcProduct that the IfcPerformanceHistory defines usually is related through IfcControlDescribesObject with a meaning of 'has performance history'. The set of performance attributes is envisaged as a set of time-series-data that may be stored in an IfcTimeSeries value data set. The attribute LifeCyclePhase may be used to describe the construction phase.
    /// </remarks>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
    public class IfcPerformanceHistory : IfcControl
    {
        private IfcLabel lifeCyclePhase;

        /// <summary>
        /// The phase in the building construction cycle that the performance history identifies.
        /// </summary>
        [zkb]
        public IfcLabel LifeCyclePhase
        {
            get { return this.lifeCyclePhase; }
            set { this.lifeCyclePhase = value; }
        }

    }

}
