/*
 * Turns IFC type names given as text into new type objects through a table of factory objects.
 * IfcTypeRegistry2 fills a Hashtable keyed by IfcTypeKind once, in its constructor. LookupType
 * then parses a name into an IfcTypeKind, finds the factory stored for it and asks that factory
 * for a type through IIfcTypeProvider. The sealed classes after the registry follow the same
 * factory pattern. Each implements IIfcTypeProvider or IEntityProvider2, holds no state, and
 * builds a new IFC4 type or entity object on every call. Only the registry constructor writes to
 * the table; lookups read it and never change it.
 */
using ZenviNor.FileFormats.Ifc.IFC4.Entities;
using ZenviNor.FileFormats.Ifc.IFC4.Types;

/// <summary>
/// Class to work up with IFC schema
/// </summary>
internal sealed class IfcTypeRegistry2 : ITypeLookup
{
    /// <summary>
    /// Keys are boxed IfcTypeKind values and values are factory objects held as object. Because
    /// Hashtable is non-generic, LookupType has to cast each value back to IIfcTypeProvider. Boxed
    /// enum keys compare by value, so a kind parsed later from a string finds the entry added in
    /// the constructor.
    /// </summary>
    private System.Collections.Hashtable _typeMap = new System.Collections.Hashtable();
    /// <summary>
    /// Registers one factory per listed kind in a single pass. Hashtable.Add throws
    /// ArgumentException when a key is already present, so listing a kind twice would make
    /// construction fail instead of replacing the earlier factory. IfcTypeKind members left out of
    /// this list cause no error here; LookupType just returns null for them.
    /// </summary>
    public IfcTypeRegistry2()
    {
        // Each factory is created once here and reused for every lookup of its kind. Only the
        // object its GetIfcType call returns changes from one lookup to the next.
        _typeMap.Add(IfcTypeKind.IFCABSORBEDDOSEMEASURE, new AbsorbedDoseTypeFactory());
        _typeMap.Add(IfcTypeKind.IFCACCELERATIONMEASURE, new AccelerationMeasure2X3Factory());
        _typeMap.Add(IfcTypeKind.IFCAMOUNTOFSUBSTANCEMEASURE, new AmountOfSubstanceTypeFactory());
        _typeMap.Add(IfcTypeKind.IFCANGULARVELOCITYMEASURE, new AngularVelocityMeasureFactory());
        _typeMap.Add(IfcTypeKind.IFCAREAMEASURE, new AreaMeasureTypeFactory());
        _typeMap.Add(IfcTypeKind.IFCBOOLEAN, new Boolean2X3TypeFactory());
        _typeMap.Add(IfcTypeKind.IFCBOXALIGNMENT, new BoxAlignment2X3TypeFactory());
        _typeMap.Add(IfcTypeKind.IFCCOMPLEXNUMBER, new ComplexNumber2X3Factory());
        _typeMap.Add(IfcTypeKind.IFCCOMPOUNDPLANEANGLEMEASURE, new CompoundPlaneAngleMeasure2X3TypeFactory());
        _typeMap.Add(IfcTypeKind.IFCCONTEXTDEPENDENTMEASURE, new IfcContextDependentMeasure2X3Factory());
        _typeMap.Add(IfcTypeKind.IFCCOUNTMEASURE, new CountMeasureFactory());
        _typeMap.Add(IfcTypeKind.IFCCURVATUREMEASURE, new Ifc2X3CurvatureMeasureFactory());
        _typeMap.Add(IfcTypeKind.IFCDAYINMONTHNUMBER, new Ifc2X3DayInMonthFactory());
        _typeMap.Add(IfcTypeKind.IFCDAYLIGHTSAVINGHOUR, new DaylightSavingHourTypeFactory());
        _typeMap.Add(IfcTypeKind.IFCDESCRIPTIVEMEASURE, new DescriptiveMeasureTypeFactory());
        _typeMap.Add(IfcTypeKind.IFCDIMENSIONCOUNT, new DimensionCountTypeFactory());
        _typeMap.Add(IfcTypeKind.IFCDOSEEQUIVALENTMEASURE, new IfcDoseEquivalentMeasureFactory());
        _typeMap.Add(IfcTypeKind.IFCDYNAMICVISCOSITYMEASURE, new DynamicViscosityMeasure2X3Factory());
        _typeMap.Add(IfcTypeKind.IFCELECTRICCAPACITANCEMEASURE, new IfcElectricCapacitanceMeasure2X3Factory());
        _typeMap.Add(IfcTypeKind.IFCELECTRICCHARGEMEASURE, new ElectricChargeMeasureFactory());
        _typeMap.Add(IfcTypeKind.IFCELECTRICCONDUCTANCEMEASURE, new Ifc2X3ElectricConductanceMeasureFactory());
        _typeMap.Add(IfcTypeKind.IFCELECTRICCURRENTMEASURE, new ElectricCurrentMeasureFactory());
        _typeMap.Add(IfcTypeKind.IFCELECTRICRESISTANCEMEASURE, new ElectricResistanceMeasureFactory());
        _typeMap.Add(IfcTypeKind.IFCELECTRICVOLTAGEMEASURE, new ElectricVoltageMeasureFactory2());
        _typeMap.Add(IfcTypeKind.IFCENERGYMEASURE, new EnergyMeasureTypeFactory2());
        _typeMap.Add(IfcTypeKind.IFCFONTSTYLE, new FontStyle2X3Factory());
        _typeMap.Add(IfcTypeKind.IFCFONTVARIANT, new IfcFontVariantFactory());
        _typeMap.Add(IfcTypeKind.IFCFONTWEIGHT, new FontWeightTypeFactory2());
        _typeMap.Add(IfcTypeKind.IFCFORCEMEASURE, new ForceMeasureTypeFactory());
        _typeMap.Add(IfcTypeKind.IFCFREQUENCYMEASURE, new FrequencyMeasureFactory());
        _typeMap.Add(IfcTypeKind.IFCGLOBALLYUNIQUEID, new GloballyUniqueId2X3TypeFactory());
        _typeMap.Add(IfcTypeKind.IFCHEATFLUXDENSITYMEASURE, new Ifc2x3HeatFluxDensityMeasureFactory());
        _typeMap.Add(IfcTypeKind.IFCHEATINGVALUEMEASURE, new HeatingValueMeasureFactory2());
        _typeMap.Add(IfcTypeKind.IFCHOURINDAY, new HourInDayTypeFactory());
        _typeMap.Add(IfcTypeKind.IFCIDENTIFIER, new IdentifierTypeFactory2());
        _typeMap.Add(IfcTypeKind.IFCILLUMINANCEMEASURE, new IlluminanceMeasure2X3Factory());
        _typeMap.Add(IfcTypeKind.IFCINDUCTANCEMEASURE, new InductanceMeasureTypeFactory());
        _typeMap.Add(IfcTypeKind.IFCINTEGER, new IntegerTypeFactory());
        _typeMap.Add(IfcTypeKind.IFCINTEGERCOUNTRATEMEASURE, new IntegerCountRateMeasure2X3Creator());
        _typeMap.Add(IfcTypeKind.IFCIONCONCENTRATIONMEASURE, new IfcIonConcentrationMeasure2X3Factory());
        _typeMap.Add(IfcTypeKind.IFCISOTHERMALMOISTURECAPACITYMEASURE, new IsothermalMoistureCapacity2X3Factory());
        _typeMap.Add(IfcTypeKind.IFCKINEMATICVISCOSITYMEASURE, new KinematicViscosityFactory());
        _typeMap.Add(IfcTypeKind.IFCLABEL, new LabelTypeFactory());
        _typeMap.Add(IfcTypeKind.IFCLENGTHMEASURE, new LengthMeasureTypeFactory());
        _typeMap.Add(IfcTypeKind.IFCLINEARFORCEMEASURE, new Ifc2X3LinearForceMeasureFactory());
        _typeMap.Add(IfcTypeKind.IFCLINEARMOMENTMEASURE, new LinearMomentMeasure2X3Factory());
        _typeMap.Add(IfcTypeKind.IFCLINEARSTIFFNESSMEASURE, new LinearStiffnessMeasureTypeFactory2());
        _typeMap.Add(IfcTypeKind.IFCLINEARVELOCITYMEASURE, new LinearVelocityMeasureTypeFactory2());
        _typeMap.Add(IfcTypeKind.IFCLOGICAL, new IfcLogical2X3TypeFactory());
        _typeMap.Add(IfcTypeKind.IFCLUMINOUSFLUXMEASURE, new LuminousFluxMeasureTypeFactory());
        _typeMap.Add(IfcTypeKind.IFCLUMINOUSINTENSITYDISTRIBUTIONMEASURE, new LuminousIntensityMeasureFactory2X3());
        _typeMap.Add(IfcTypeKind.IFCLUMINOUSINTENSITYMEASURE, new LuminousIntensityMeasureFactory2());
        _typeMap.Add(IfcTypeKind.IFCMAGNETICFLUXDENSITYMEASURE, new MagneticFluxDensityFactory());
        _typeMap.Add(IfcTypeKind.IFCMAGNETICFLUXMEASURE, new IfcMagneticFluxMeasure2X3Factory());
        _typeMap.Add(IfcTypeKind.IFCMASSDENSITYMEASURE, new Ifc2X3MassDensityFactory());
        _typeMap.Add(IfcTypeKind.IFCMASSFLOWRATEMEASURE, new IfcMassFlowRateMeasure2X3Factory());
        _typeMap.Add(IfcTypeKind.IFCMASSMEASURE, new IfcMassMeasure2X3TypeFactory());
        _typeMap.Add(IfcTypeKind.IFCMASSPERLENGTHMEASURE, new IfcMassPerLengthMeasure2X3Factory());
        _typeMap.Add(IfcTypeKind.IFCMINUTEINHOUR, new MinuteInHour2X3Factory());
        _typeMap.Add(IfcTypeKind.IFCMODULUSOFELASTICITYMEASURE, new ModulusOfElasticityMeasureFactory());
        _typeMap.Add(IfcTypeKind.IFCMODULUSOFLINEARSUBGRADEREACTIONMEASURE, new ModulusOfLinearSubgradeReactionMeasureTypeFactory());
        _typeMap.Add(IfcTypeKind.IFCMODULUSOFROTATIONALSUBGRADEREACTIONMEASURE, new ModulusOfRotationalSubgradeReactionMeasure2X3Factory());
        _typeMap.Add(IfcTypeKind.IFCMODULUSOFSUBGRADEREACTIONMEASURE, new ModulusSubgradeTypeFactory());
        _typeMap.Add(IfcTypeKind.IFCMOISTUREDIFFUSIVITYMEASURE, new MoistureDiffusivityTypeFactory());
        _typeMap.Add(IfcTypeKind.IFCMOLECULARWEIGHTMEASURE, new MolecularWeightMeasureFactory());
        _typeMap.Add(IfcTypeKind.IFCMOMENTOFINERTIAMEASURE, new MomentOfInertiaTypeFactory());
        _typeMap.Add(IfcTypeKind.IFCMONETARYMEASURE, new MonetaryMeasureTypeFactory());
        _typeMap.Add(IfcTypeKind.IFCMONTHINYEARNUMBER, new MonthInYearNumber2X3TypeFactory());
        _typeMap.Add(IfcTypeKind.IFCNORMALISEDRATIOMEASURE, new NormalisedRatioMeasureFactory2());
        _typeMap.Add(IfcTypeKind.IFCNUMERICMEASURE, new IfcNumericMeasure2X3Factory());
        _typeMap.Add(IfcTypeKind.IFCPHMEASURE, new PHMeasureTypeFactory());
        _typeMap.Add(IfcTypeKind.IFCPARAMETERVALUE, new Ifc2X3ParameterValueFactory());
        _typeMap.Add(IfcTypeKind.IFCPLANARFORCEMEASURE, new PlanarForceMeasureTypeFactory());
        _typeMap.Add(IfcTypeKind.IFCPLANEANGLEMEASURE, new PlaneAngleMeasure2X3Factory());
        _typeMap.Add(IfcTypeKind.IFCPOSITIVELENGTHMEASURE, new PositiveLengthMeasureFactory());
        _typeMap.Add(IfcTypeKind.IFCPOSITIVEPLANEANGLEMEASURE, new IfcPositivePlaneAngleFactory());
        _typeMap.Add(IfcTypeKind.IFCPOSITIVERATIOMEASURE, new Ifc2X3PositiveRatioTypeFactory());
        _typeMap.Add(IfcTypeKind.IFCPOWERMEASURE, new IfcPowerMeasure2X3Factory());
        _typeMap.Add(IfcTypeKind.IFCPRESENTABLETEXT, new PresentableText2X3TypeFactory());
        _typeMap.Add(IfcTypeKind.IFCPRESSUREMEASURE, new PressureMeasureTypeFactory());
        _typeMap.Add(IfcTypeKind.IFCRADIOACTIVITYMEASURE, new RadioActivityMeasureTypeFactory());
        _typeMap.Add(IfcTypeKind.IFCRATIOMEASURE, new Ifc2X3RatioMeasureFactory());
        _typeMap.Add(IfcTypeKind.IFCREAL, new Real2X3TypeFactory());
        _typeMap.Add(IfcTypeKind.IFCROTATIONALFREQUENCYMEASURE, new Ifc2x3RotationalFrequencyMeasureFactory());
        _typeMap.Add(IfcTypeKind.IFCROTATIONALMASSMEASURE, new IfcRotationalMassMeasure2X3Factory());
        _typeMap.Add(IfcTypeKind.IFCROTATIONALSTIFFNESSMEASURE, new IfcRotationalStiffnessMeasureFactory());
        _typeMap.Add(IfcTypeKind.IFCSECONDINMINUTE, new Ifc2x3SecondInMinuteFactory());
        _typeMap.Add(IfcTypeKind.IFCSECTIONMODULUSMEASURE, new SectionModulusMeasureFactory());
        _typeMap.Add(IfcTypeKind.IFCSECTIONALAREAINTEGRALMEASURE, new IfcSectionalAreaIntegralMeasureFactory());
        _typeMap.Add(IfcTypeKind.IFCSHEARMODULUSMEASURE, new IfcShearModulusMeasureTypeFactory2X3());
        _typeMap.Add(IfcTypeKind.IFCSOLIDANGLEMEASURE, new SolidAngleMeasureTypeFactory());
        _typeMap.Add(IfcTypeKind.IFCSOUNDPOWERMEASURE, new Ifc2x3SoundPowerMeasureFactory());
        _typeMap.Add(IfcTypeKind.IFCSOUNDPRESSUREMEASURE, new SoundPressureMeasureFactory());
        _typeMap.Add(IfcTypeKind.IFCSPECIFICHEATCAPACITYMEASURE, new SpecificHeatCapacityMeasureTypeFactory());
        _typeMap.Add(IfcTypeKind.IFCSPECULAREXPONENT, new IfcSpecularExponentFactory());
        _typeMap.Add(IfcTypeKind.IFCSPECULARROUGHNESS, new SpecularRoughnessFactory2());
        _typeMap.Add(IfcTypeKind.IFCTEMPERATUREGRADIENTMEASURE, new Ifc2X3TemperatureGradientFactory());
        _typeMap.Add(IfcTypeKind.IFCTEXT, new TextTypeFactory());
        _typeMap.Add(IfcTypeKind.IFCTEXTALIGNMENT, new TextAlignmentTypeFactory());
        _typeMap.Add(IfcTypeKind.IFCTEXTDECORATION, new TextDecorationTypeFactory());
        _typeMap.Add(IfcTypeKind.IFCTEXTFONTNAME, new TextFontNameTypeFactory());
        _typeMap.Add(IfcTypeKind.IFCTEXTTRANSFORMATION, new TextTransformation2X3TypeFactory());
        _typeMap.Add(IfcTypeKind.IFCTHERMALADMITTANCEMEASURE, new ThermalAdmittanceMeasure2X3Factory());
        _typeMap.Add(IfcTypeKind.IFCTHERMALCONDUCTIVITYMEASURE, new Ifc2X3ThermalConductivityMeasureFactory());
        _typeMap.Add(IfcTypeKind.IFCTHERMALEXPANSIONCOEFFICIENTMEASURE, new ThermalExpansionCoefficientMeasureTypeFactory());
        _typeMap.Add(IfcTypeKind.IFCTHERMALRESISTANCEMEASURE, new ThermalResistanceMeasure2X3TypeFactory());
        _typeMap.Add(IfcTypeKind.IFCTHERMALTRANSMITTANCEMEASURE, new ThermalTransmittanceMeasureTypeFactory());
        _typeMap.Add(IfcTypeKind.IFCTHERMODYNAMICTEMPERATUREMEASURE, new ThermodynamicTemperatureFactory());
        _typeMap.Add(IfcTypeKind.IFCTIMEMEASURE, new IfcTimeMeasureTypeFactory2X3());
        _typeMap.Add(IfcTypeKind.IFCTIMESTAMP, new IfcTimeStamp2X3Factory());
        _typeMap.Add(IfcTypeKind.IFCTORQUEMEASURE, new IfcTorqueMeasure2X3Factory());
        _typeMap.Add(IfcTypeKind.IFCVAPORPERMEABILITYMEASURE, new VaporPermeabilityMeasure2X3TypeFactory());
        _typeMap.Add(IfcTypeKind.IFCVOLUMEMEASURE, new VolumeMeasureFactory2());
        _typeMap.Add(IfcTypeKind.IFCVOLUMETRICFLOWRATEMEASURE, new VolumetricFlowRateMeasureFactory());
        _typeMap.Add(IfcTypeKind.IFCWARPINGCONSTANTMEASURE, new WarpingConstantFactory2());
        _typeMap.Add(IfcTypeKind.IFCWARPINGMOMENTMEASURE, new WarpingMomentMeasure2X3Factory());
        _typeMap.Add(IfcTypeKind.IFCYEARNUMBER, new YearNumberTypeFactory());
        // From here on the entries are keyed by select-style and unit kinds. They share the same
        // table and lookup path as the measure and simple value kinds above, so LookupType handles
        // both groups in the same way.
        _typeMap.Add(IfcTypeKind.IFCACTORSELECT, new ActorSelect2X3TypeFactory());
        _typeMap.Add(IfcTypeKind.IFCAPPLIEDVALUESELECT, new AppliedValueSelectFactory());
        _typeMap.Add(IfcTypeKind.IFCAXIS2PLACEMENT, new Ifc2X3Axis2Placement2Factory());
        _typeMap.Add(IfcTypeKind.IFCBOOLEANOPERAND, new Ifc2X3BooleanOperandFactory());
        _typeMap.Add(IfcTypeKind.IFCCHARACTERSTYLESELECT, new CharacterStyleSelectFactory());
        _typeMap.Add(IfcTypeKind.IFCCLASSIFICATIONNOTATIONSELECT, new ClassificationNotationSelectTypeFactory());
        _typeMap.Add(IfcTypeKind.IFCCOLOUR, new ColourTypeFactory());
        _typeMap.Add(IfcTypeKind.IFCCOLOURORFACTOR, new ColourOrFactorFactory());
        _typeMap.Add(IfcTypeKind.IFCCONDITIONCRITERIONSELECT, new ConditionCriterionSelect2X3Factory());
        _typeMap.Add(IfcTypeKind.IFCCSGSELECT, new CsgSelectTypeFactory());
        _typeMap.Add(IfcTypeKind.IFCCURVEFONTORSCALEDCURVEFONTSELECT, new CurveFontSelect2X3TypeFactory());
        _typeMap.Add(IfcTypeKind.IFCCURVEOREDGECURVE, new CurveOrEdgeCurveFactory2X3());
        _typeMap.Add(IfcTypeKind.IFCCURVESTYLEFONTSELECT, new CurveStyleFontSelectFactory());
        _typeMap.Add(IfcTypeKind.IFCDATETIMESELECT, new DateTimeSelectTypeFactory());
        _typeMap.Add(IfcTypeKind.IFCDEFINEDSYMBOLSELECT, new DefinedSymbolSelectFactory());
        _typeMap.Add(IfcTypeKind.IFCDERIVEDMEASUREVALUE, new Ifc2x3DerivedMeasureValueFactory());
        _typeMap.Add(IfcTypeKind.IFCDOCUMENTSELECT, new DocumentSelectFactory());
        _typeMap.Add(IfcTypeKind.IFCDRAUGHTINGCALLOUTELEMENT, new DraughtingCalloutElementTypeFactory());
        _typeMap.Add(IfcTypeKind.IFCFILLAREASTYLETILESHAPESELECT, new FillAreaStyleTileShapeSelectTypeFactory());
        _typeMap.Add(IfcTypeKind.IFCFILLSTYLESELECT, new FillStyleSelectFactory());
        _typeMap.Add(IfcTypeKind.IFCGEOMETRICSETSELECT, new GeometricSetSelectFactory());
        _typeMap.Add(IfcTypeKind.IFCHATCHLINEDISTANCESELECT, new HatchLineDistanceSelect2X3Factory());
        _typeMap.Add(IfcTypeKind.IFCLAYEREDITEM, new IfcLayeredItemTypeFactory2X3());
        _typeMap.Add(IfcTypeKind.IFCLIBRARYSELECT, new IfcLibrarySelect2X3Factory());
        _typeMap.Add(IfcTypeKind.IFCLIGHTDISTRIBUTIONDATASOURCESELECT, new LightDistributionDataSourceSelect2X3Factory());
        _typeMap.Add(IfcTypeKind.IFCMATERIALSELECT, new Ifc2x3MaterialSelectFactory());
        _typeMap.Add(IfcTypeKind.IFCMEASUREVALUE, new MeasureValue2X3Factory());
        _typeMap.Add(IfcTypeKind.IFCMETRICVALUESELECT, new MetricValueSelectTypeFactory());
        _typeMap.Add(IfcTypeKind.IFCOBJECTREFERENCESELECT, new IfcObjectReferenceSelect2X3Factory());
        _typeMap.Add(IfcTypeKind.IFCORIENTATIONSELECT, new IfcOrientationSelect2X3Factory());
        _typeMap.Add(IfcTypeKind.IFCPOINTORVERTEXPOINT, new PointOrVertexPointFactory2());
        _typeMap.Add(IfcTypeKind.IFCPRESENTATIONSTYLESELECT, new PresentationStyleSelect2X3Factory());
        _typeMap.Add(IfcTypeKind.IFCSHELL, new Ifc2x3ShellTypeFactory());
        _typeMap.Add(IfcTypeKind.IFCSIMPLEVALUE, new SimpleValueTypeFactory());
        _typeMap.Add(IfcTypeKind.IFCSIZESELECT, new SizeSelectTypeFactory());
        _typeMap.Add(IfcTypeKind.IFCSPECULARHIGHLIGHTSELECT, new SpecularHighlightSelectFactory());
        _typeMap.Add(IfcTypeKind.IFCSTRUCTURALACTIVITYASSIGNMENTSELECT, new StructuralActivityAssignmentSelect2X3Factory());
        _typeMap.Add(IfcTypeKind.IFCSURFACEORFACESURFACE, new SurfaceOrFaceSurfaceTypeFactory());
        _typeMap.Add(IfcTypeKind.IFCSURFACESTYLEELEMENTSELECT, new SurfaceStyleElementSelectTypeFactory2());
        _typeMap.Add(IfcTypeKind.IFCSYMBOLSTYLESELECT, new SymbolStyleSelectFactory());
        _typeMap.Add(IfcTypeKind.IFCTEXTFONTSELECT, new TextFontSelectFactory());
        _typeMap.Add(IfcTypeKind.IFCTEXTSTYLESELECT, new IfcTextStyleSelectTypeFactory2X3());
        _typeMap.Add(IfcTypeKind.IFCTRIMMINGSELECT, new TrimmingSelect2X3Factory());
        _typeMap.Add(IfcTypeKind.IFCUNIT, new UnitTypeFactory());
        _typeMap.Add(IfcTypeKind.IFCVALUE, new Ifc2X3ValueTypeFactory());
        // To add a kind, append another Add call that pairs an IfcTypeKind member with a factory.
        // A factory that does not implement IIfcTypeProvider would not fail here; it would fail
        // later, at the cast in LookupType, with InvalidCastException.
        _typeMap.Add(IfcTypeKind.IFCVECTORORDIRECTION, new IfcVectorOrDirection2X3Factory());
    }

    /// <summary>
    /// Converts a name in two steps. First, Enum.Parse with ignoreCase true maps, for example,
    /// "IfcLabel" or "ifclabel" to IfcTypeKind.IFCLABEL. Second, the table yields LabelTypeFactory,
    /// and its GetIfcType result is returned.
    /// </summary>
    public ZenviNor.FileFormats.Ifc.IIfcType LookupType(string name)
    {
        // Enum.Parse throws ArgumentNullException for a null name and ArgumentException for an
        // empty, whitespace-only or unknown name, so those inputs never reach the null return
        // below. A numeric string parses to that number even when no member has it, and such a
        // value then falls through to return null.
        var val = (IfcTypeKind)System.Enum.Parse(typeof(IfcTypeKind), name, true);
        // ContainsKey is checked first because the Hashtable indexer returns null for a missing
        // key. Casting that null to the interface would succeed, and the GetIfcType call would
        // then throw NullReferenceException instead of returning null.
        if (_typeMap.ContainsKey(val))
        {
            // The cast is needed because the table stores object. Each call asks the factory
            // again, so two lookups of the same name get two separate GetIfcType results. For
            // factories built like the ones below, that means two distinct new objects.
            return ((IIfcTypeProvider)_typeMap[val]).GetIfcType();
        }
        else
        {
            // Null means the name parsed to a kind with no registered factory. Callers therefore
            // need to handle both a null result and the exceptions thrown by Enum.Parse.
            return null;
        }
    }

}

/// <summary>
/// Builds IfcFacetedBrepWithVoids4 entities through IEntityProvider2. It has no fields, so one
/// instance can serve any number of calls, and each call returns a new object.
/// </summary>
internal sealed class IfcFacetedBrepWithVoidsEntityFactory : IEntityProvider2
{
    public ZenviNor.FileFormats.Ifc.IIfcEntity GetEntity()
    {
        // The concrete IFC4 entity is returned as ZenviNor.FileFormats.Ifc.IIfcEntity, so callers
        // work with it only through that interface.
        return new ZenviNor.FileFormats.Ifc.IFC4.Entities.IfcFacetedBrepWithVoids4();
    }
}

/// <summary>
/// Supplies IfcElectricCapacitanceMeasure4 through IIfcTypeProvider, the interface LookupType casts
/// to, so an instance could sit in a table like _typeMap. The registry constructor above stores
/// IfcElectricCapacitanceMeasure2X3Factory under IFCELECTRICCAPACITANCEMEASURE instead, so lookups
/// of that name do not reach this class.
/// </summary>
internal sealed class ElectricCapacitanceMeasureTypeFactory : IIfcTypeProvider
{
    public ZenviNor.FileFormats.Ifc.IIfcType GetIfcType()
    {
        // A new instance on every call means that changing one result leaves objects handed out
        // earlier or later untouched.
        return new ZenviNor.FileFormats.Ifc.IFC4.Types.IfcElectricCapacitanceMeasure4();
    }
}

/// <summary>
/// Entity factory for IfcDocumentInformationRelationship4. Like the other IEntityProvider2 classes
/// here, it takes no input and keeps nothing between calls.
/// </summary>
internal sealed class IfcDocumentInformationRelationshipEntityFactory : IEntityProvider2
{
    public ZenviNor.FileFormats.Ifc.IIfcEntity GetEntity()
    {
        return new ZenviNor.FileFormats.Ifc.IFC4.Entities.IfcDocumentInformationRelationship4();
    }
}

/// <summary>
/// Type factory for IfcWarpingStiffnessSelect4. It implements IIfcTypeProvider and is built the
/// same way as the factories the registry stores, but no IfcTypeKind entry in the constructor
/// refers to it.
/// </summary>
internal sealed class WarpingStiffnessSelectTypeFactory : IIfcTypeProvider
{
    public ZenviNor.FileFormats.Ifc.IIfcType GetIfcType()
    {
        return new ZenviNor.FileFormats.Ifc.IFC4.Types.IfcWarpingStiffnessSelect4();
    }
}

/// <summary>
/// Stateless type factory. Each GetIfcType call returns a new IfcMassDensityMeasure4, so a caller
/// may modify the result without affecting later calls. This differs from IFCMASSDENSITYMEASURE in
/// the registry, which is mapped to Ifc2X3MassDensityFactory.
/// </summary>
internal sealed class MassDensityMeasureTypeFactory : IIfcTypeProvider
{
    public ZenviNor.FileFormats.Ifc.IIfcType GetIfcType()
    {
        return new ZenviNor.FileFormats.Ifc.IFC4.Types.IfcMassDensityMeasure4();
    }
}

/// <summary>
/// Entity factory for IfcBlock4. It returns the object through IIfcEntity, so callers need no
/// reference to the concrete IFC4 entity class.
/// </summary>
internal sealed class BlockEntityFactory : IEntityProvider2
{
    public ZenviNor.FileFormats.Ifc.IIfcEntity GetEntity()
    {
        return new ZenviNor.FileFormats.Ifc.IFC4.Entities.IfcBlock4();
    }
}

/// <summary>
/// Creates a new IfcWindowType4 on every GetEntity call. Since the class has no fields, sharing one
/// instance between callers changes nothing about what each call returns.
/// </summary>
internal sealed class WindowTypeEntityFactory : IEntityProvider2
{
    public ZenviNor.FileFormats.Ifc.IIfcEntity GetEntity()
    {
        return new ZenviNor.FileFormats.Ifc.IFC4.Entities.IfcWindowType4();
    }
}

/// <summary>
/// Entity factory for IfcCurtainWall4. It follows the same pattern as the other IEntityProvider2
/// classes: no state, and a new object per call.
/// </summary>
internal sealed class CurtainWallEntityFactory2 : IEntityProvider2
{
    public ZenviNor.FileFormats.Ifc.IIfcEntity GetEntity()
    {
        return new ZenviNor.FileFormats.Ifc.IFC4.Entities.IfcCurtainWall4();
    }
}

/// <summary>
/// Entity factory for IfcFlowMeter4. Each GetEntity call returns an independent object typed as
/// IIfcEntity, so callers can fill in each result separately.
/// </summary>
internal sealed class FlowMeterEntityFactory : IEntityProvider2
{
    public ZenviNor.FileFormats.Ifc.IIfcEntity GetEntity()
    {
        return new ZenviNor.FileFormats.Ifc.IFC4.Entities.IfcFlowMeter4();
    }
}
