namespace ZenviNor.FileFormats.Ifc.IFC2X3.Entities
{
    using ZenviNor.FileFormats.Ifc.IFC2X3.Types;
    /// <summary>
    /// The reference relationship between a time series (subtype of time series) and external document (related reference documents) that clarifies meaning of the time series values.
    /// 
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    [System.Runtime.InteropServices.ComVisibleAttribute(false)]
    public class IfcTimeSeriesReferenceRelationship2X3 : IfcEntityBase
    {
        private IfcTimeSeries2X3 referencedTimeSeries;
        private IfcCollection<IfcDocumentSelect2X3> timeSeriesReferences;

        /// <summary>
        /// Attribute that links the time series with external references defined in the TimeSeriesReferences.
        /// 
        /// </summary>
        [EntityAttributeAttribute]
        public IfcTimeSeries2X3 ReferencedTimeSeries
        {
            get
            {
                return this.referencedTimeSeries;
            }

            set
            {
                referencedTimeSeries = value;
            }
        }

        /// <summary>
        /// Contains the relationship definition between IfcTimeSeries with external documents.
        /// 
        /// </summary>
        /// <remarks>
        /// The external documents can have the role of 
        /// a) additional descriptive information, 
        /// b) where the time series value is derived from.
        /// 
        /// </remarks>
        [EntityAttributeAttribute]
        [TypeReference(TargetType = typeof(IfcDocumentSelect2X3))]
        public IfcCollection<IfcDocumentSelect2X3> TimeSeriesReferences
        {
            get
            {
                return this.timeSeriesReferences;
            }

            set
            {
                timeSeriesReferences = value;
            }
        }
    }
}
