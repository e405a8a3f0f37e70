using ZenviNor.FileFormats.Ifc.IFC4X3.Types;
using System.Linq;
using System.CodeDom.Compiler;

namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities
{
	///<summary>
	/// A property template is a Property that supplies information of its declaration and is itself not associated with a specific object. 
	/// </summary>
	/// <remarks>
	/// The IfcSimpleProperyTemplate (introduced in IFC4) can be used to provide declarations for the `IfcPropertySingleValue`, `IfcPropertyEnumeratedValue`, `IfcPropertyBoundValue`, or `IfcPropertyTableValue`.
	/// 
	///		HISTORY: New entity in IFC4.
	/// 
	/// IFC4X3 CHANGE  Attribute `Enumerators` becomes optional.
	/// </remarks>
	[GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
	public class IfcSimplePropertyTemplate : IfcPropertyTemplate
	{
		IfcSimplePropertyTemplateTypeEnum? _TemplateType;
		IfcLabel _PrimaryMeasureType;
		IfcLabel _SecondaryMeasureType;
		IfcPropertyEnumeration _Enumerators;
		IfcUnit _PrimaryUnit;
		IfcUnit _SecondaryUnit;
		IfcLabel _Expression;
		IfcStateEnum? _AccessState;

		///<summary>
		/// Preferred interpretation of the value when it is subject to the template. In IFC4 and beyond, it supersedes inverse attribute HasReferencesByProperty. It is `OPTIONAL` if `IfcSimplePropertyTemplateTypeEnum=Q_ARBITRARY`. 
		/// </summary>
		/// <remarks>
		/// HISTORY: Superseeds inverse attribute of entity IfcReferenceProperty in IFC2x3.
		/// </remarks>

		[PropertyPosition]
		public IfcSimplePropertyTemplateTypeEnum? TemplateType {
			get => _TemplateType;
			set => _TemplateType = value;
		}

		///<summary>
		/// The primary type or data type expected for its values, to which the IfcTypeObject.ApplicableValueTypes refers to. 
		/// </summary>
		/// <remarks>
		/// HISTORY: in IFC2x3 attribute IfcPropertyTemplate.ValueDataType
		/// 
		/// IFC4X3 CHANGE  Data type changed from IfcIdentifer to IfcLabel, to align it with all other attribute definitions related to data types.
		/// 
		/// NOTE  Ideally, it is expected that an IfcMeasureDefinition is provided. Only if it is `Q_ARBITRARY`, no value should be provided.
		/// </remarks>

		[PropertyPosition]
		public IfcLabel PrimaryMeasureType {
			get => _PrimaryMeasureType;
			set => _PrimaryMeasureType = value;
		}

		///<summary>
		/// If present, the property values are expected to be represented as IfcMeasureWithUnit pair, with this SecondaryMeasureType being the IfcMeasureValue of the IfcMeasureWithUnit and MeasureUnit referring to the SecondaryUnit. This is only applicable for a static number (IfcValue with at least one MeasureComponent and the same number of SecondaryUnitComponents at the IfcTypeObject). E.g. it could be used to associate IFCSTRUCTURALLOADSINGLEFORCE with IFCFORCEMEASURE for the PrimaryMeasureType and IFCPRESSUREMEASURE for SecondaryMeasureType with the SecondaryUnitComponent IfcDerivedUnitEnum.STRUCTURALLINEARFORCE. 
		/// </summary>
		/// <remarks>
		/// HISTORY: New attribute in IFC4.
		/// </remarks>

		[PropertyPosition]
		public IfcLabel SecondaryMeasureType {
			get => _SecondaryMeasureType;
			set => _SecondaryMeasureType = value;
		}

		///<summary>
		/// Choice of selected and maybe user defined enumerated values. The selection is required if the PropertyTemplate is part of an IfcPropertyEnumeratedValue as defining IfcTypeObject Objects or Objects of type IfcPropertyEnumeratedValue. 
		/// </summary>
		[PropertyPosition]
		public IfcPropertyEnumeration Enumerators {
			get => _Enumerators;
			set => _Enumerators = value;
		}

		///<summary>
		/// If present, the property values are expected to be presented with this unit. The IfcUnit typically refers to the PrimaryMeasureType. The actual IfcTypeObject, however, may allow other measures to be given, using the IfcMeasureWithUnit or a full IFC unit could be overridden with the PropertyValue. 
		/// </summary>
		/// <remarks>
		/// NOTE  IfcMeasureWithUnit.ValueComponent `=` PropertyValue expresses the value in this unit (SI units, of `IfcFundamentalUnit` for the `PrimaryMeasureType`).
		/// 
		/// EXAMPLE IfcMeasureWithUnit(IfcLengthMeasure(5.0), IfcFootUnit(?)) where  IfcFootUnit is an IfcConversionBaseUnit can specify 5.0 along the value range limited to (0.5, 30.0) for the IfcTypeObject.
		/// </remarks>
		[PropertyPosition]
		public IfcUnit PrimaryUnit {
			get => _PrimaryUnit;
			set => _PrimaryUnit = value;
		}

		///<summary>
		/// If present, the property values are expected to represented as IfcMeasureWithUnit pair, with the SecondaryMeasureType being the IfcMeasureValue of the IfcMeasureWithUnit and MeasureUnit referring to this SecondaryUnit. This is only applicable for a static number (IfcValue with at least one MeasureComponent).The number of SecondaryUnitComponents is typically that of the MeasureComponents. However the SecondaryUnitComponent may be empty or the MeasureComponent may be absent if the PrimaryMeasureType refers to a scalar (IfcDescriptiveMeasure).
		/// 
		/// EXAMPLES
		/// (1) IfcForceMeasure and IfcStructuralLinearForceUnit are used for PrimaryMeasureType and SecondaryUnit of the IfcSimplePropertyTemplate that is used to define the transverse loading of beam element.
		/// (2) IfcPressureMeasure and IfcStructuralAreaForceMeasure are used for PrimaryMeasureType and SecondaryUnit of the IfcSimplePropertyTemplate that is used to define the area wise loading of shell element.
		/// (3) IfcDescriptiveMeasure and IfcStructuralAreaForceMeasure are used for PrimaryMeasureType and SecondaryUnit of the IfcSimplePropertyTemplate that is used to define a direction vector and an area wise loading value of shell element.
		/// </summary>
		/// <remarks>
		/// HISTORY: New attribute in IFC4.
		/// </remarks>

		[PropertyPosition]
		public IfcUnit SecondaryUnit {
			get => _SecondaryUnit;
			set => _SecondaryUnit = value;
		}

		///<summary>
		/// Expresses values as rule, e.g. $U_X*U_Y*t$. In this case, the relationship between Expression value and related IfcValues is ",".
		/// 
		/// 
		/// The following textual values exist in IFC4.3.0.0 for `Expression`.
		/// 
		///   1. `T_THICKNESSMIN` : `thicknessMin`
		///   2. `T_THICKNESSMAX` : `thicknessMax`
		///   3. `Q_DISTRIBUTIONLENGTH` : `distributionLength`
		///   4. `Q_DISTRIBUTIONWIDTH` : `distributionWidth`
		///   5. `Q_LOADLENGTH` : `loadLength`
		///   6. `Q_LOADWIDTH` : `loadWidth`
		///   7. `Q_LOADEDAREA` : `loadArea`
		///   8. `Q_DISTRIBUTEDAREA` : `loadDistributed`
		///   9. `Q_SPLIT_LOAD_ALONG_LINE` : `splitLoadAlongLine`
		///   10. `Q_SPLIT_LOAD_ON_SURFACE` : `splitLoadOnSurface`
		/// </summary>
		/// <remarks>
		/// HISTORY: New attribute in IFC4.
		/// 
		/// IFC4X3 CHANGE  Data type changed from IfcIdentifer to IfcLabel, to align it with all other attribute definitions related to strings.
		/// </remarks>

		[PropertyPosition]
		public IfcLabel Expression {
			get => _Expression;
			set => _Expression = value;
		}
		
		///<summary>
		/// Access State of the IfcPropertyTemplate. See IfcStateEnum in IfcTypeResource for definitions.
		/// </summary>
		/// <remarks>
		/// NOTE  For all IfcPropertyTemplate that are defined in an IFC implementation, the AccessState will be defined as READONLY.
		/// 
		/// HISTORY: New attribute in IFC4.
		/// </remarks>

		[PropertyPosition]
		public IfcStateEnum? AccessState {
			get => _AccessState;
			set => _AccessState = value;
		}
	}
}
