using ZenviNor.FileFormats.Ifc.IFC4.Types;
namespace ZenviNor.FileFormats.Ifc.IFC4.Entities
{
	[System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
	public class IfcFilter : IfcFlowTreatmentDevice
	{
		private System.Nullable<IfcFilterTypeEnum> predefinedType;

		[IfcEntityProperty]
		public System.Nullable<IfcFilterTypeEnum> PredefinedType { get => this.predefinedType; set => this.predefinedType = value; }
	}

	[System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
	public class IfcFilterType : IfcFlowTreatmentDeviceType
	{
		private System.Nullable<IfcFilterTypeEnum> predefinedType;

		[IfcEntityProperty]
		public System.Nullable<IfcFilterTypeEnum> PredefinedType { get => this.predefinedType; set => this.predefinedType = value; }
	}

	[System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
	public class IfcFireSuppressionTerminal : IfcFlowTerminal
	{
		private System.Nullable<IfcFireSuppressionTerminalTypeEnum> predefinedType;

		[IfcEntityProperty]
		public System.Nullable<IfcFireSuppressionTerminalTypeEnum> PredefinedType { get => this.predefinedType; set => this.predefinedType = value; }
	}

	[System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
	public class IfcFireSuppressionTerminalType : IfcFlowTerminalType
	{
		private System.Nullable<IfcFireSuppressionTerminalTypeEnum> predefinedType;

		[IfcEntityProperty]
		public System.Nullable<IfcFireSuppressionTerminalTypeEnum> PredefinedType { get => this.predefinedType; set => this.predefinedType = value; }
	}

	[System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
	public class IfcFixedReferenceSweptAreaSolid : IfcSweptAreaSolid
	{
		private IfcCurve directrix;
		private IfcParameterValue startParam;
		private IfcParameterValue endParam;
		private IfcDirection fixedReference;

		[IfcEntityProperty]
		public IfcCurve Directrix { get => this.directrix; set => this.directrix = value; }

		[IfcEntityProperty]
		public IfcParameterValue StartParam { get => this.startParam; set => this.startParam = value; }

		[IfcEntityProperty]
		public IfcParameterValue EndParam { get => this.endParam; set => this.endParam = value; }

		[IfcEntityProperty]
		public IfcDirection FixedReference { get => this.fixedReference; set => this.fixedReference = value; }
	}

	[System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
	public class IfcFlowInstrument : IfcDistributionControlElement
	{
		private System.Nullable<IfcFlowInstrumentTypeEnum> predefinedType;

		[IfcEntityProperty]
		public System.Nullable<IfcFlowInstrumentTypeEnum> PredefinedType { get => this.predefinedType; set => this.predefinedType = value; }
	}

	[System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
	public class IfcFlowInstrumentType : IfcDistributionControlElementType
	{
		private System.Nullable<IfcFlowInstrumentTypeEnum> predefinedType;

		[IfcEntityProperty]
		public System.Nullable<IfcFlowInstrumentTypeEnum> PredefinedType { get => this.predefinedType; set => this.predefinedType = value; }
	}

	[System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
	public class IfcFlowMeter : IfcFlowController
	{
		private System.Nullable<IfcFlowMeterTypeEnum> predefinedType;

		[IfcEntityProperty]
		public System.Nullable<IfcFlowMeterTypeEnum> PredefinedType { get => this.predefinedType; set => this.predefinedType = value; }
	}

	[System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
	public class IfcFlowMeterType : IfcFlowControllerType
	{
		private System.Nullable<IfcFlowMeterTypeEnum> predefinedType;

		[IfcEntityProperty]
		public System.Nullable<IfcFlowMeterTypeEnum> PredefinedType { get => this.predefinedType; set => this.predefinedType = value; }
	}

	[System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
	public class IfcFooting : IfcBuildingElement
	{
		private System.Nullable<IfcFootingTypeEnum> predefinedType;

		[IfcEntityProperty]
		public System.Nullable<IfcFootingTypeEnum> PredefinedType { get => this.predefinedType; set => this.predefinedType = value; }
	}

	[System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
	public class IfcFootingType : IfcBuildingElementType
	{
		private System.Nullable<IfcFootingTypeEnum> predefinedType;

		[IfcEntityProperty]
		public System.Nullable<IfcFootingTypeEnum> PredefinedType { get => this.predefinedType; set => this.predefinedType = value; }
	}

	[System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
	public class IfcFurniture : IfcFurnishingElement
	{
		private System.Nullable<IfcFurnitureTypeEnum> predefinedType;

		[IfcEntityProperty]
		public System.Nullable<IfcFurnitureTypeEnum> PredefinedType { get => this.predefinedType; set => this.predefinedType = value; }
	}

	[System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
	public class IfcFurnitureType : IfcFurnishingElementType
	{
		private System.Nullable<IfcAssemblyPlaceEnum> assemblyPlace;
		private System.Nullable<IfcFurnitureTypeEnum> predefinedType;

		[IfcEntityProperty]
		public System.Nullable<IfcAssemblyPlaceEnum> AssemblyPlace { get => this.assemblyPlace; set => this.assemblyPlace = value; }

		[IfcEntityProperty]
		public System.Nullable<IfcFurnitureTypeEnum> PredefinedType { get => this.predefinedType; set => this.predefinedType = value; }
	}

	[System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
	public class IfcGeographicElement : IfcElement
	{
		private System.Nullable<IfcGeographicElementTypeEnum> predefinedType;

		[IfcEntityProperty]
		public System.Nullable<IfcGeographicElementTypeEnum> PredefinedType { get => this.predefinedType; set => this.predefinedType = value; }
	}

	[System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
	public class IfcGeographicElementType : IfcElementType
	{
		private System.Nullable<IfcGeographicElementTypeEnum> predefinedType;

		[IfcEntityProperty]
		public System.Nullable<IfcGeographicElementTypeEnum> PredefinedType { get => this.predefinedType; set => this.predefinedType = value; }
	}

	[System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
	public class IfcGeometricRepresentationContext : IfcRepresentationContext
	{
		private IfcDimensionCount coordinateSpaceDimension;
		private IfcReal precision;
		private IfcAxis2Placement worldCoordinateSystem;
		private IfcDirection trueNorth;

		[IfcEntityProperty]
		public IfcDimensionCount CoordinateSpaceDimension { get => this.coordinateSpaceDimension; set => this.coordinateSpaceDimension = value; }

		[IfcEntityProperty]
		public IfcReal Precision { get => this.precision; set => this.precision = value; }

		[IfcEntityProperty]
		public IfcAxis2Placement WorldCoordinateSystem { get => this.worldCoordinateSystem; set => this.worldCoordinateSystem = value; }

		[IfcEntityProperty]
		public IfcDirection TrueNorth { get => this.trueNorth; set => this.trueNorth = value; }
	}

	[System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
	public class IfcGeometricRepresentationSubContext : IfcGeometricRepresentationContext
	{
		private IfcGeometricRepresentationContext parentContext;
		private IfcPositiveRatioMeasure targetScale;
		private System.Nullable<IfcGeometricProjectionEnum> targetView;
		private IfcLabel userDefinedTargetView;

		[IfcEntityProperty]
		public IfcGeometricRepresentationContext ParentContext { get => this.parentContext; set => this.parentContext = value; }

		[IfcEntityProperty]
		public IfcPositiveRatioMeasure TargetScale { get => this.targetScale; set => this.targetScale = value; }

		[IfcEntityProperty]
		public System.Nullable<IfcGeometricProjectionEnum> TargetView { get => this.targetView; set => this.targetView = value; }

		[IfcEntityProperty]
		public IfcLabel UserDefinedTargetView { get => this.userDefinedTargetView; set => this.userDefinedTargetView = value; }
	}

	[System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
	public class IfcGeometricSet : IfcGeometricRepresentationItem, IIfcSelectCollectionOwner, IIfcRepresentationItemEntity, IIfcGeometryItem, IIfcEntity, IDrawingEntity
	{
		private IfcCollection<IfcGeometricSetSelect> elements;

		IfcCollection<IIfcSelect> IIfcSelectCollectionOwner.GetSelectElements()
		{
			return this.Elements.Select<IIfcSelect>(element => element);
		}

		[IfcEntityProperty]
		[SelectType(SelectedType = typeof(IfcGeometricSetSelect))]
		public IfcCollection<IfcGeometricSetSelect> Elements { get => this.elements; set => this.elements = value; }
	}
}
