using System;
using System.Linq;
using ZenviNor.FileFormats.Ifc.IFCEntities.Schema;
using Schema=ZenviNor.FileFormats.Ifc.IFCEntities.Schema;
using ZenviNor.FileFormats.Ifc.Utils;
using CAD=ZenviNor;

namespace ZenviNor.FileFormats.Ifc.IFC4.Entities
{
    /// <remarks>A time series is a set of <see cref="IFC4.Entities.IfcTimeSeriesValue">IfcTimeSeriesValue</see> which are time related or sequence related and constitute a design schedule or a design sequence respectively.</remarks>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
    public abstract class IfcTimeSeries : IfcEntityBase
    {

        #region backing fields
        private ZenviNor.FileFormats.Ifc.IFC4.Types.IfcLabel name;
        private ZenviNor.FileFormats.Ifc.IFC4.Types.IfcText description;
        private ZenviNor.FileFormats.Ifc.IFC4.Types.IfcDateTime startTime;
        private ZenviNor.FileFormats.Ifc.IFC4.Types.IfcDateTime endTime;
        private System.Nullable<ZenviNor.FileFormats.Ifc.IFC4.Types.IfcTimeSeriesDataTypeEnum> timeSeriesDataType;
        private System.Nullable<ZenviNor.FileFormats.Ifc.IFC4.Types.IfcDataOriginEnum> dataOrigin;
        private ZenviNor.FileFormats.Ifc.IFC4.Types.IfcLabel userDefinedDataOrigin;
        private ZenviNor.FileFormats.Ifc.IFC4.Types.IfcUnit unit;
        #endregion

        #region Entity attributes
        /// <summary>Name of the time series.</summary>
        [IfcEntityAttribute]
        public ZenviNor.FileFormats.Ifc.IFC4.Types.IfcLabel Name
        {
            get {return this.name;}
            set {this.name = value;}
        }

        /// <summary>Detailed description of the time series.</summary>
        [IfcEntityAttribute]
        public ZenviNor.FileFormats.Ifc.IFC4.Types.IfcText Description
        {
            get {return this.description;}
            set {this.description = value;}
        }

        /// <summary>Date and time of the first value within the time series.</summary>
        [IfcEntityAttribute]
        public ZenviNor.FileFormats.Ifc.IFC4.Types.IfcDateTime StartTime
        {
            get {return this.startTime;}
            set {this.startTime = value;}
        }

        /// <summary>Date and time of the last value within the time series.</summary>
        [IfcEntityAttribute]
        public ZenviNor.FileFormats.Ifc.IFC4.Types.IfcDateTime EndTime
        {
            get {return this.endTime;}
            set {this.endTime = value;}
        }

        /// <summary>Kind of the time series data.</summary>
        [IfcEntityAttribute]
        public System.Nullable<ZenviNor.FileFormats.Ifc.IFC4.Types.IfcTimeSeriesDataTypeEnum> TimeSeriesDataType
        {
            get {return this.timeSeriesDataType;}
            set {this.timeSeriesDataType = value;}
        }

        /// <summary>Category that further specifies the origin of the time series, e.g. for time series of meteorological measurements.</summary>
        [IfcEntityAttribute]
        public System.Nullable<ZenviNor.FileFormats.Ifc.IFC4.Types.IfcDataOriginEnum> DataOrigin
        {
            get {return this.dataOrigin;}
            set {this.dataOrigin = value;}
        }

        /// <summary>User defined categories of data origin.</summary>
        [IfcEntityAttribute]
        public ZenviNor.FileFormats.Ifc.IFC4.Types.IfcLabel UserDefinedDataOrigin
        {
            get {return this.userDefinedDataOrigin;}
            set {this.userDefinedDataOrigin = value;}
        }

        [IfcEntityAttribute]
        public ZenviNor.FileFormats.Ifc.IFC4.Types.IfcUnit Unit
        {
            get {return this.unit;}
            set {this.unit = value;}
        }

        #endregion

        #region Derived Attributes
        /// <remarks>Inverse attribute HasExternalReferences. </remarks>
        private bool IsRelatedResourceOf(IfcExternalReferenceRelationship i)
    {
		if ( i.RelatedResourceObjects != null )
            return i.RelatedResourceObjects.Select( g => g.Value ).Contains( this );
        return false;
    } // end function IsRelatedResourceOf
        #endregion
    }

} // namespace ZenviNor.FileFormats.Ifc.IFC4.Entities
