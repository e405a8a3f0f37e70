using ZenviNor.FileFormats.Ifc.IFC4X3.Types;
namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities {
using System;using System.CodeDom.Compiler;
[GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
public abstract class IfcTimeSeries : IfcEntityBase {
	private IfcLabel name;
	private IfcText description;
	private IfcDateTime startTime;
	private IfcDateTime endTime;
	private IfcTimeSeriesDataTypeEnum? timeSeriesDataType;
	private IfcDataOriginEnum? dataOrigin;
	private IfcLabel userDefinedDataOrigin;
	private IfcUnit unit;
	[Required]
	public IfcLabel Name {
		get {
			return this.name;
		}
		set {
			name = value;
		}
	}
	[Required]
	public IfcText Description {
		get {
			return this.description;
		}
		set {
			description = value;
		}
	}
	[Required]
	public IfcDateTime StartTime {
		get {
			return this.startTime;
		}
		set {
			startTime = value;
		}
	}
	[Required]
	public IfcDateTime EndTime {
		get {
			return this.endTime;
		}
		set {
			endTime = value;
		}
	}
	[Required]
	public IfcTimeSeriesDataTypeEnum? TimeSeriesDataType {
		get {
			return this.timeSeriesDataType;
		}
		set {
			timeSeriesDataType = value;
		}
	}
	[Required]
	public IfcDataOriginEnum? DataOrigin {
		get {
			return this.dataOrigin;
		}
		set {
			dataOrigin = value;
		}
	}
	[Required]
	public IfcLabel UserDefinedDataOrigin {
		get {
			return this.userDefinedDataOrigin;
		}
		set {
			userDefinedDataOrigin = value;
		}
	}
	[Required]
	public IfcUnit Unit {
		get {
			return this.unit;
		}
		set {
			unit = value;
		}
	}
	private bool IsRelatedResourceOf(IfcExternalReferenceRelationship relationship) {
		if (relationship.RelatedResourceObjects != null) return relationship.RelatedResourceObjects.Select<object>(new IfcSelect<IfcResourceObjectSelect, object>((IfcResourceObjectSelect q) => q.Value))
		.Contains(this);
		return false;
	}
}
}
