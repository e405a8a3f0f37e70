using System.CodeDom.Compiler;

using ZenviNor.FileFormats.Ifc.IFC4.Types;

namespace ZenviNor.FileFormats.Ifc.IFC4.Entities
{
    /// <summary>
    /// Corresponds to IFC entity IfcRegularTimeSeries
    /// </summary>
    [GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    public class IfcRegularTimeSeries : IfcTimeSeries
    {

        private IfcTimeMeasure timeStep;

        /// <summary>
        /// Corresponds to IFC inline IfcTimeMeasure
        /// </summary>
        [Order]
        public IfcTimeMeasure TimeStep
        {
            get
            {
                return this.timeStep;
            }
            set
            {
                timeStep = value;
            }
        }

        private IfcCollection<IfcTimeSeriesValue> values;

        /// <summary>
        /// Corresponds to IFC inline LIST [1:?] of IfcTimeSeriesValue
        /// </summary>
        [Order]
        [InverseProperty(TargetEntityType = typeof(IfcTimeSeriesValue))]
        public IfcCollection<IfcTimeSeriesValue> Values
        {
            get
            {
                return this.values;
            }
            set
            {
                values = value;
            }
        }

    } // end IfcRegularTimeSeries   
}
