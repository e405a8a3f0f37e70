namespace ZenviNor.FileFormats.Ifc.IFC2X3.Entities
{
    using ZenviNor.FileFormats.Ifc.IFC2X3.Types;
    /// <summary>
    /// An ordered set of quantities (qualified values) or information (text labels) along the timeline. It is defined by the start time, end time and the list of time series data. Time series are non-decomposable, that is they stand alone and are not aggregated from other time series.
    /// 
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    [System.Runtime.InteropServices.ComVisibleAttribute(false)]
    public abstract class IfcTimeSeries2X3 : IfcEntityBase
    {
        private IfcLabel2X3 name;
        private IfcText2X3 description;
        private IfcDateTimeSelect2X3 startTime;
        private IfcDateTimeSelect2X3 endTime;
        private IfcTimeSeriesDataTypeEnum2X3? timeSeriesDataType;
        private IfcDataOriginEnum2X3? dataOrigin;
        private IfcLabel2X3 userDefinedDataOrigin;
        private IfcUnit2X3 unit;

        /// <summary>
        /// A name for the time series.
        /// 
        /// </summary>
        /// <remarks>
        /// This label may be used as a naming convention from a time series 'library'. 
        /// 
        /// </remarks>
        [EntityAttributeAttribute]
        public IfcLabel2X3 Name
        {
            get
            {
                return this.name;
            }

            set
            {
                name = value;
            }
        }

        /// <summary>
        /// User defined description applied to the time series.
        /// 
        /// </summary>
        [EntityAttributeAttribute]
        public IfcText2X3 Description
        {
            get
            {
                return this.description;
            }

            set
            {
                description = value;
            }
        }

        /// <summary>
        /// Date and/or time at which the time series statistically starts.
        /// 
        /// </summary>
        [EntityAttributeAttribute]
        public IfcDateTimeSelect2X3 StartTime
        {
            get
            {
                return this.startTime;
            }

            set
            {
                startTime = value;
            }
        }

        /// <summary>
        /// Date and/or time at which the time series statistically ends.
        /// 
        /// </summary>
        [EntityAttributeAttribute]
        public IfcDateTimeSelect2X3 EndTime
        {
            get
            {
                return this.endTime;
            }

            set
            {
                endTime = value;
            }
        }

        /// <summary>
        /// Defines whether the contents of the time series is of type CONTINUOUS (sequential values) or DISCRETE (sequential values with assumption of step change in between). It must be one of the enumeration values defined for IfcTimeSeriesDataTypeEnum.
        /// 
        /// </summary>
        [EntityAttributeAttribute]
        public IfcTimeSeriesDataTypeEnum2X3? TimeSeriesDataType
        {
            get
            {
                return this.timeSeriesDataType;
            }

            set
            {
                timeSeriesDataType = value;
            }
        }

        /// <summary>
        /// Defines the classification source from which the time series is coming from. It must be one of the enumeration values defined for IfcDataOriginEnum. If NOTDEFINED then the attribute UserDefinedDataOriginEnum will hold the value.
        /// 
        /// </summary>
        [EntityAttributeAttribute]
        public IfcDataOriginEnum2X3? DataOrigin
        {
            get
            {
                return this.dataOrigin;
            }

            set
            {
                dataOrigin = value;
            }
        }

        /// <summary>
        /// When the IfcTimeSeriesDataOriginEnum has been set to USERDEFINED, this attribute can hold the alternative description.
        /// 
        /// </summary>
        [EntityAttributeAttribute]
        public IfcLabel2X3 UserDefinedDataOrigin
        {
            get
            {
                return this.userDefinedDataOrigin;
            }

            set
            {
                userDefinedDataOrigin = value;
            }
        }

        /// <summary>
        /// An unit of measure applied to the time series values. Unless otherwise assigned, the unit will be taken from the project's unit assignment.
        /// 
        /// </summary>
        /// <remarks>
        /// The unit is inherited by the IfcTimeSeriesValue.
        /// 
        /// </remarks>
        [EntityAttributeAttribute]
        public IfcUnit2X3 Unit
        {
            get
            {
                return this.unit;
            }

            set
            {
                unit = value;
            }
        }

        private bool IsReferencedBy(IfcTimeSeriesReferenceRelationship2X3 relationship)
        {
            if (relationship.ReferencedTimeSeries == null)
                return false;
            return relationship.ReferencedTimeSeries.Equals(this);
        }
    }
}
