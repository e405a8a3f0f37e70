using ZenviNor.FileFormats.Ifc.IFC2X3.Entities;
using ZenviNor.FileFormats.Ifc.IFC2X3.Types;
namespace Aspose
{
	namespace CAD
	{
		namespace FileFormats
		{
			namespace Ifc
			{
				namespace IFC2X3
				{
					namespace Entities
					{
						[System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
						public class IfcLocalTime : IfcEntityBase
						{
							private ZenviNor.FileFormats.Ifc.IFC2X3.Types.IfcHourInDay hourComponent;
							private ZenviNor.FileFormats.Ifc.IFC2X3.Types.IfcMinuteInHour minuteComponent;
							private ZenviNor.FileFormats.Ifc.IFC2X3.Types.IfcSecondInMinute secondComponent;
							private IfcCoordinatedUniversalTimeOffset zone;
							private ZenviNor.FileFormats.Ifc.IFC2X3.Types.IfcDaylightSavingHour daylightSavingOffset;
							/// <summary>Corresponds to IFC attribute: HourComponent</summary>
							[zkb]
							public ZenviNor.FileFormats.Ifc.IFC2X3.Types.IfcHourInDay HourComponent
							{
								get
								{
									return this.hourComponent;
								}
								set
								{
									this.hourComponent = value;
								}
							}
							/// <summary>Corresponds to IFC attribute: MinuteComponent</summary>
							[zkb]
							public ZenviNor.FileFormats.Ifc.IFC2X3.Types.IfcMinuteInHour MinuteComponent
							{
								get
								{
									return this.minuteComponent;
								}
								set
								{
									this.minuteComponent = value;
								}
							}
							/// <summary>Corresponds to IFC attribute: SecondComponent</summary>
							[zkb]
							public ZenviNor.FileFormats.Ifc.IFC2X3.Types.IfcSecondInMinute SecondComponent
							{
								get
								{
									return this.secondComponent;
								}
								set
								{
									this.secondComponent = value;
								}
							}
							/// <summary>Corresponds to IFC attribute: Zone</summary>
							[zkb]
							public IfcCoordinatedUniversalTimeOffset Zone
							{
								get
								{
									return this.zone;
								}
								set
								{
									this.zone = value;
								}
							}
							/// <summary>Corresponds to IFC attribute: DaylightSavingOffset</summary>
							[zkb]
							public ZenviNor.FileFormats.Ifc.IFC2X3.Types.IfcDaylightSavingHour DaylightSavingOffset
							{
								get
								{
									return this.daylightSavingOffset;
								}
								set
								{
									this.daylightSavingOffset = value;
								}
							}
						}
						// IfcLocalTime
						[System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
						public abstract partial class IfcManifoldSolidBrep : IfcSolidModel
					, rfs, sxu, bzb, uui, IIfcEntity, IDrawingEntity
						{
							private IfcClosedShell outer;
						/// <summary>Corresponds to IFC attribute: Outer</summary>
						[zkb]
						public IfcClosedShell Outer
							{
								get
								{
									return this.outer;
								}
								set
								{
									this.outer = value;
								}
							}
							nlw rfs.__n2b7305bbcc101a3c1f55cbd8() {
return Outer;
							}
}
						// IfcManifoldSolidBrep
						[System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
						public partial class IfcMappedItem : IfcRepresentationItem
					, pry, uui, IIfcEntity, IDrawingEntity
						{
							private IfcRepresentationMap mappingSource;
							private IfcCartesianTransformationOperator mappingTarget;
						wgv pry.__n54d2bb1d742712e3cefc47df() {
return MappingTarget;
							}
							zjs pry.__n27bed75aec0b8da74b52567c() {
return MappingSource;
							}
							/// <summary>Corresponds to IFC attribute: MappingSource</summary>
							[zkb]
							public IfcRepresentationMap MappingSource
							{
								get
								{
									return this.mappingSource;
								}
								set
								{
									this.mappingSource = value;
								}
							}
							/// <summary>Corresponds to IFC attribute: MappingTarget</summary>
							[zkb]
							public IfcCartesianTransformationOperator MappingTarget
							{
								get
								{
									return this.mappingTarget;
								}
								set
								{
									this.mappingTarget = value;
								}
							}
						}
						// IfcMappedItem
						[System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
						public class IfcMaterial : IfcEntityBase
						{
							private ZenviNor.FileFormats.Ifc.IFC2X3.Types.IfcLabel name;
							/// <summary>Corresponds to IFC attribute: Name</summary>
							[zkb]
							public ZenviNor.FileFormats.Ifc.IFC2X3.Types.IfcLabel Name
							{
								get
								{
									return this.name;
								}
								set
								{
									this.name = value;
								}
							}
							private bool IsRepresentedBy(IfcMaterialDefinitionRepresentation representation) {
return (representation.RepresentedMaterial != null && representation.RepresentedMaterial.Equals(this));
							}
							private bool IsClassifiedBy(IfcMaterialClassificationRelationship relationship) {
return (relationship.ClassifiedMaterial != null && relationship.ClassifiedMaterial.Equals(this));
							}
						}
						// IfcMaterial
						[System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
						public class IfcMaterialClassificationRelationship : IfcEntityBase
						{
							private IfcCollection<ZenviNor.FileFormats.Ifc.IFC2X3.Types.IfcClassificationNotationSelect> materialClassifications;
							private IfcMaterial classifiedMaterial;
							/// <summary>Corresponds to IFC attribute: MaterialClassifications</summary>
							[zkb]
							[yzj(fsyq = typeof(ZenviNor.FileFormats.Ifc.IFC2X3.Types.IfcClassificationNotationSelect))]
							public IfcCollection<ZenviNor.FileFormats.Ifc.IFC2X3.Types.IfcClassificationNotationSelect> MaterialClassifications
							{
								get
								{
									return this.materialClassifications;
								}
								set
								{
									this.materialClassifications = value;
								}
							}
							/// <summary>Corresponds to IFC attribute: ClassifiedMaterial</summary>
							[zkb]
							public IfcMaterial ClassifiedMaterial
							{
								get
								{
									return this.classifiedMaterial;
								}
								set
								{
									this.classifiedMaterial = value;
								}
							}
						}
						// IfcMaterialClassificationRelationship
						[System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
						public class IfcMaterialDefinitionRepresentation : IfcProductRepresentation
						{
							private IfcMaterial representedMaterial;
							/// <summary>Corresponds to IFC attribute: RepresentedMaterial</summary>
							[zkb]
							public IfcMaterial RepresentedMaterial
							{
								get
								{
									return this.representedMaterial;
								}
								set
								{
									this.representedMaterial = value;
								}
							}
						}
						// IfcMaterialDefinitionRepresentation
						[System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
						public class IfcMaterialLayer : IfcEntityBase
						{
							private IfcMaterial material;
							private ZenviNor.FileFormats.Ifc.IFC2X3.Types.IfcPositiveLengthMeasure layerThickness;
							private ZenviNor.FileFormats.Ifc.IFC2X3.Types.IfcLogical isVentilated;
							/// <summary>Corresponds to IFC attribute: Material</summary>
							[zkb]
							public IfcMaterial Material
							{
								get
								{
									return this.material;
								}
								set
								{
									this.material = value;
								}
							}
							/// <summary>Corresponds to IFC attribute: LayerThickness</summary>
							[zkb]
							public ZenviNor.FileFormats.Ifc.IFC2X3.Types.IfcPositiveLengthMeasure LayerThickness
							{
								get
								{
									return this.layerThickness;
								}
								set
								{
									this.layerThickness = value;
								}
							}
							/// <summary>Corresponds to IFC attribute: IsVentilated</summary>
							[zkb]
							public ZenviNor.FileFormats.Ifc.IFC2X3.Types.IfcLogical IsVentilated
							{
								get
								{
									return this.isVentilated;
								}
								set
								{
									this.isVentilated = value;
								}
							}
							private bool IsLayerOf(IfcMaterialLayerSet layerSet) {
return layerSet.MaterialLayers.Contains(this);
							}
						}
						// IfcMaterialLayer
						[System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
						public class IfcMaterialLayerSet : IfcEntityBase
						{
							private IfcCollection<IfcMaterialLayer> materialLayers;
							private ZenviNor.FileFormats.Ifc.IFC2X3.Types.IfcLabel layerSetName;
							/// <summary>Corresponds to IFC attribute: MaterialLayers</summary>
							[zkb]
							[yzj(fsyq = typeof(IfcMaterialLayer))]
							public IfcCollection<IfcMaterialLayer> MaterialLayers
							{
								get
								{
									return this.materialLayers;
								}
								set
								{
									this.materialLayers = value;
								}
							}
							/// <summary>Corresponds to IFC attribute: LayerSetName</summary>
							[zkb]
							public ZenviNor.FileFormats.Ifc.IFC2X3.Types.IfcLabel LayerSetName
							{
								get
								{
									return this.layerSetName;
								}
								set
								{
									this.layerSetName = value;
								}
							}
						}
						// IfcMaterialLayerSet
						[System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
						public class IfcMaterialLayerSetUsage : IfcEntityBase
						{
							private IfcMaterialLayerSet forLayerSet;
							private System.Nullable<ZenviNor.FileFormats.Ifc.IFC2X3.Types.IfcLayerSetDirectionEnum> layerSetDirection;
							private System.Nullable<ZenviNor.FileFormats.Ifc.IFC2X3.Types.IfcDirectionSenseEnum> directionSense;
							private ZenviNor.FileFormats.Ifc.IFC2X3.Types.IfcLengthMeasure offsetFromReferenceLine;
							/// <summary>Corresponds to IFC attribute: ForLayerSet</summary>
							[zkb]
							public IfcMaterialLayerSet ForLayerSet
							{
								get
								{
									return this.forLayerSet;
								}
								set
								{
									this.forLayerSet = value;
								}
							}
							/// <summary>Corresponds to IFC attribute: LayerSetDirection</summary>
							[zkb]
							public System.Nullable<ZenviNor.FileFormats.Ifc.IFC2X3.Types.IfcLayerSetDirectionEnum> LayerSetDirection
							{
								get
								{
									return this.layerSetDirection;
								}
								set
								{
									this.layerSetDirection = value;
								}
							}
							/// <summary>Corresponds to IFC attribute: DirectionSense</summary>
							[zkb]
							public System.Nullable<ZenviNor.FileFormats.Ifc.IFC2X3.Types.IfcDirectionSenseEnum> DirectionSense
							{
								get
								{
									return this.directionSense;
								}
								set
								{
									this.directionSense = value;
								}
							}
							/// <summary>Corresponds to IFC attribute: OffsetFromReferenceLine</summary>
							[zkb]
							public ZenviNor.FileFormats.Ifc.IFC2X3.Types.IfcLengthMeasure OffsetFromReferenceLine
							{
								get
								{
									return this.offsetFromReferenceLine;
								}
								set
								{
									this.offsetFromReferenceLine = value;
								}
							}
						}
						// IfcMaterialLayerSetUsage
						[System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
						public class IfcMaterialList : IfcEntityBase
						{
							private IfcCollection<IfcMaterial> materials;
							/// <summary>Corresponds to IFC attribute: Materials</summary>
							[zkb]
							[yzj(fsyq = typeof(IfcMaterial))]
							public IfcCollection<IfcMaterial> Materials
							{
								get
								{
									return this.materials;
								}
								set
								{
									this.materials = value;
								}
							}
						}
						// IfcMaterialList
						[System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
						public abstract class IfcMaterialProperties : IfcEntityBase
						{
							private IfcMaterial material;
							/// <summary>Corresponds to IFC attribute: Material</summary>
							[zkb]
							public IfcMaterial Material
							{
								get
								{
									return this.material;
								}
								set
								{
									this.material = value;
								}
							}
						}
						// IfcMaterialProperties
						[System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
						public class IfcMeasureWithUnit : IfcEntityBase
						{
							private ZenviNor.FileFormats.Ifc.IFC2X3.Types.IfcValue valueComponent;
							private ZenviNor.FileFormats.Ifc.IFC2X3.Types.IfcUnit unitComponent;
							/// <summary>Corresponds to IFC attribute: ValueComponent</summary>
							[zkb]
							public ZenviNor.FileFormats.Ifc.IFC2X3.Types.IfcValue ValueComponent
							{
								get
								{
									return this.valueComponent;
								}
								set
								{
									this.valueComponent = value;
								}
							}
							/// <summary>Corresponds to IFC attribute: UnitComponent</summary>
							[zkb]
							public ZenviNor.FileFormats.Ifc.IFC2X3.Types.IfcUnit UnitComponent
							{
								get
								{
									return this.unitComponent;
								}
								set
								{
									this.unitComponent = value;
								}
							}
						}
						// IfcMeasureWithUnit
						[System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
						public class IfcMechanicalConcreteMaterialProperties : IfcMechanicalMaterialProperties
						{
							private ZenviNor.FileFormats.Ifc.IFC2X3.Types.IfcPressureMeasure compressiveStrength;
							private ZenviNor.FileFormats.Ifc.IFC2X3.Types.IfcPositiveLengthMeasure maxAggregateSize;
							private ZenviNor.FileFormats.Ifc.IFC2X3.Types.IfcText admixturesDescription;
							private ZenviNor.FileFormats.Ifc.IFC2X3.Types.IfcText workability;
							private ZenviNor.FileFormats.Ifc.IFC2X3.Types.IfcNormalisedRatioMeasure protectivePoreRatio;
							private ZenviNor.FileFormats.Ifc.IFC2X3.Types.IfcText waterImpermeability;
							/// <summary>Corresponds to IFC attribute: CompressiveStrength</summary>
							[zkb]
							public ZenviNor.FileFormats.Ifc.IFC2X3.Types.IfcPressureMeasure CompressiveStrength
							{
								get
								{
									return this.compressiveStrength;
								}
								set
								{
									this.compressiveStrength = value;
								}
							}
							/// <summary>Corresponds to IFC attribute: MaxAggregateSize</summary>
							[zkb]
							public ZenviNor.FileFormats.Ifc.IFC2X3.Types.IfcPositiveLengthMeasure MaxAggregateSize
							{
								get
								{
									return this.maxAggregateSize;
								}
								set
								{
									this.maxAggregateSize = value;
								}
							}
							/// <summary>Corresponds to IFC attribute: AdmixturesDescription</summary>
							[zkb]
							public ZenviNor.FileFormats.Ifc.IFC2X3.Types.IfcText AdmixturesDescription
							{
								get
								{
									return this.admixturesDescription;
								}
								set
								{
									this.admixturesDescription = value;
								}
							}
							/// <summary>Corresponds to IFC attribute: Workability</summary>
							[zkb]
							public ZenviNor.FileFormats.Ifc.IFC2X3.Types.IfcText Workability
							{
								get
								{
									return this.workability;
								}
								set
								{
									this.workability = value;
								}
							}
							/// <summary>Corresponds to IFC attribute: ProtectivePoreRatio</summary>
							[zkb]
							public ZenviNor.FileFormats.Ifc.IFC2X3.Types.IfcNormalisedRatioMeasure ProtectivePoreRatio
							{
								get
								{
									return this.protectivePoreRatio;
								}
								set
								{
									this.protectivePoreRatio = value;
								}
							}
							/// <summary>Corresponds to IFC attribute: WaterImpermeability</summary>
							[zkb]
							public ZenviNor.FileFormats.Ifc.IFC2X3.Types.IfcText WaterImpermeability
							{
								get
								{
									return this.waterImpermeability;
								}
								set
								{
									this.waterImpermeability = value;
								}
							}
						}
						// IfcMechanicalConcreteMaterialProperties
						[System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
						public class IfcMechanicalFastener : IfcFastener
						{
							private ZenviNor.FileFormats.Ifc.IFC2X3.Types.IfcPositiveLengthMeasure nominalDiameter;
							private ZenviNor.FileFormats.Ifc.IFC2X3.Types.IfcPositiveLengthMeasure nominalLength;
							/// <summary>Corresponds to IFC attribute: NominalDiameter</summary>
							[zkb]
							public ZenviNor.FileFormats.Ifc.IFC2X3.Types.IfcPositiveLengthMeasure NominalDiameter
							{
								get
								{
									return this.nominalDiameter;
								}
								set
								{
									this.nominalDiameter = value;
								}
							}
							/// <summary>Corresponds to IFC attribute: NominalLength</summary>
							[zkb]
							public ZenviNor.FileFormats.Ifc.IFC2X3.Types.IfcPositiveLengthMeasure NominalLength
							{
								get
								{
									return this.nominalLength;
								}
								set
								{
									this.nominalLength = value;
								}
							}
						}
						// IfcMechanicalFastener
					}
				}
			}
		}
	}
}
