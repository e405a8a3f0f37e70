using System;
using System.CodeDom.Compiler;
using System.Linq;
using System.Runtime.InteropServices;

using ZenviNor.FileFormats.Ifc.IFC4X3.Types;

namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities
{
    [GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    [System.Runtime.InteropServices.ComVisible(false)]
    public abstract class IfcTimeSeries4X3 : IfcEntityBase   
    {
        private IfcLabel4X3 name;
        private IfcText4X3 description;
        private IfcDateTime4X3 startTime;
        private IfcDateTime4X3 endTime;
        private IfcTimeSeriesDataTypeEnum4X3? timeSeriesDataType;
        private IfcDataOriginEnum4X3? dataOrigin;
        private IfcLabel4X3 userDefinedDataOrigin;
        private IfcUnit4X3 unit;
        
        /// <summary>
        /// &lt;p&gt;The word or group of words by which the TimeSeries is referred to.&lt;/p&gt;
        /// </summary>
        [EntityAttributeAttribute]
        public  IfcLabel4X3 Name
        {
            get
            {
                return   name;
            }
            
            set
            {
                name = value;
            }
        }
        
        /// <summary>
        /// &lt;p&gt;Information that provides details for a better understanding of the TimeSeries.&lt;/p&gt;
        /// </summary>
        [EntityAttributeAttribute]
        public  IfcText4X3 Description
        {
            get
            {
                return   description;
            }
            
            set
            {
                description = value;
            }
        }
        
        /// <summary>
        /// &lt;p&gt;Start time of the TimeSeries.&lt;/p&gt;
        /// </summary>
        [EntityAttributeAttribute]
        public  IfcDateTime4X3 StartTime
        {
            get
            {
                return   startTime;
            }
            
            set
            {
                startTime = value;
            }
        }
        
        /// <summary>
        /// &lt;p&gt;End time of the TimeSeries.&lt;/p&gt;
        /// </summary>
        [EntityAttributeAttribute]
        public  IfcDateTime4X3 EndTime
        {
            get
            {
                return   endTime;
            }
            
            set
            {
                endTime = value;
            }
        }
        
        /// <summary>
        /// &lt;p&gt;The overall function of values in the IfcTimeSeries.&lt;/p&gt;
        /// </summary>
        [EntityAttributeAttribute]
        public  IfcTimeSeriesDataTypeEnum4X3? TimeSeriesDataType
        {
            get
            {
                return   timeSeriesDataType;
            }
            
            set
            {
                timeSeriesDataType = value;
            }
        }
        
        /// <summary>
        /// &lt;p&gt;The provenance of the data within the time series.&lt;/p&gt;
        /// </summary>
        [EntityAttributeAttribute]
        public  IfcDataOriginEnum4X3? DataOrigin
        {
            get
            {
                return   dataOrigin;
            }
            
            set
            {
                dataOrigin = value;
            }
        }
        
        /// <summary>
        /// &lt;p&gt;Provenance of the data within the time series, when the object hasn&amp;rsquo;t been pre-defined by the IfcDataOriginEnum. If provided, DataOrigin shall be set to USERDEFINED.&lt;/p&gt;
        /// </summary>
        [EntityAttributeAttribute]
        public  IfcLabel4X3 UserDefinedDataOrigin
        {
            get
            {
                return   userDefinedDataOrigin;
            }
            
            set
            {
                userDefinedDataOrigin = value;
            }
        }
        
        /// <summary>
        /// &lt;p&gt;Unit of the values, either as defined explicitly, or as derived from the assigned unit assignment of a project.&lt;/p&gt;
        /// </summary>
        [EntityAttributeAttribute]
        public  IfcUnit4X3 Unit
        {
            get
            {
                return   unit;
            }
            
            set
            {
                unit = value;
            }
        }
        
        private  bool IsReferencedBy(IfcExternalReferenceRelationship4X3 relationship  )
        {
            return   relationship.RelatedResourceObjects  !=  null  &&  relationship.RelatedResourceObjects .Select<object>(i  =>  i.Value  ).Contains(this  );
        }
    }
}
