/*
 * Resolves a data-type name given as a string to a type value, using a table built once per
 * resolver instance. The constructor fills a Hashtable that maps IfcDataType2 enum values to
 * provider objects, creating each provider once and keeping it for the resolver's lifetime.
 * LookupType turns the incoming name into an enum value with a case-insensitive Enum.Parse, finds
 * the matching provider and asks it for a value, or returns null when that enum value was never
 * registered. The table is private and is only filled in the constructor, so every lookup sees the
 * same set of entries.
 */
using System;
using System.Collections;
using ZenviNor.FileFormats.Ifc;

/// <summary>
/// Class IfcTypeResolver.
/// </summary>
internal sealed class IfcTypeResolver : ITypeLookup
{
    /// <summary>
    /// The Hashtable is non-generic. Keys are boxed IfcDataType2 values and values are stored as
    /// object, which is why LookupType must cast each value back to IIfcTypeProvider. Boxed enum
    /// values compare by their underlying value, so a key that LookupType parses matches the entry
    /// added here even though it is a separate box.
    /// </summary>
    private Hashtable typeMap = new Hashtable();
    /// <summary>
    /// Registers each supported key exactly once. Hashtable.Add throws ArgumentException when the
    /// key is already present, so a second line for the same IfcDataType2 value makes construction
    /// fail instead of overwriting the first entry; to change a mapping, edit its existing line.
    /// The order of the Add calls has no effect on lookups, because a Hashtable keeps no order.
    /// </summary>
    public IfcTypeResolver()
    {
        // From here through the IFCWARPINGMOMENTMEASURE entry, the keys name plain values such as
        // measures, IFCBOOLEAN, IFCLABEL and IFCDATE. Each provider object must implement
        // IIfcTypeProvider, because LookupType casts to that interface and would throw
        // InvalidCastException for any other object.
        typeMap.Add(IfcDataType2.IFCABSORBEDDOSEMEASURE, new AbsorbedDoseMeasureFactory());
        typeMap.Add(IfcDataType2.IFCACCELERATIONMEASURE, new AccelerationMeasureTypeFactory());
        // Provider class names follow no single pattern: some carry 4X3, some a trailing 2, and
        // one ends in Creator. The lookup depends only on the enum key, never on the provider's
        // name.
        typeMap.Add(IfcDataType2.IFCAMOUNTOFSUBSTANCEMEASURE, new AmountOfSubstanceMeasure4X3Factory());
        typeMap.Add(IfcDataType2.IFCANGULARVELOCITYMEASURE, new AngularVelocityMeasureFactory2());
        typeMap.Add(IfcDataType2.IFCARCINDEX, new ArcIndexTypeFactory());
        typeMap.Add(IfcDataType2.IFCAREADENSITYMEASURE, new AreaDensityMeasure4X3Factory());
        typeMap.Add(IfcDataType2.IFCAREAMEASURE, new IfcAreaMeasure4X3TypeFactory());
        typeMap.Add(IfcDataType2.IFCBINARY, new Binary4X3Factory());
        typeMap.Add(IfcDataType2.IFCBOOLEAN, new Boolean4X3Factory());
        typeMap.Add(IfcDataType2.IFCBOXALIGNMENT, new Ifc4x3BoxAlignmentFactory());
        typeMap.Add(IfcDataType2.IFCCARDINALPOINTREFERENCE, new IfcCardinalPointReference4X3Factory());
        // The provider is constructed here, once, and the same instance then serves every lookup
        // for this key for as long as the resolver lives.
        typeMap.Add(IfcDataType2.IFCCOMPLEXNUMBER, new ComplexNumberTypeFactory());
        typeMap.Add(IfcDataType2.IFCCOMPOUNDPLANEANGLEMEASURE, new Ifc4X3CompoundPlaneAngleFactory());
        typeMap.Add(IfcDataType2.IFCCONTEXTDEPENDENTMEASURE, new ContextDependentMeasureFactory());
        typeMap.Add(IfcDataType2.IFCCOUNTMEASURE, new CountMeasureFactory2());
        typeMap.Add(IfcDataType2.IFCCURVATUREMEASURE, new CurvatureMeasureFactory());
        // IFCDATE and IFCDATETIME are separate keys. Enum.Parse matches the whole member name, so
        // "IfcDate" resolves only to IFCDATE and never reaches the IFCDATETIME provider.
        typeMap.Add(IfcDataType2.IFCDATE, new DateTypeFactory2());
        typeMap.Add(IfcDataType2.IFCDATETIME, new DateTimeTypeFactory());
        typeMap.Add(IfcDataType2.IFCDAYINMONTHNUMBER, new DayInMonthNumberTypeFactory());
        typeMap.Add(IfcDataType2.IFCDAYINWEEKNUMBER, new DayInWeekNumber4X3Factory());
        typeMap.Add(IfcDataType2.IFCDESCRIPTIVEMEASURE, new DescriptiveMeasureFactory());
        typeMap.Add(IfcDataType2.IFCDIMENSIONCOUNT, new DimensionCountTypeFactory());
        typeMap.Add(IfcDataType2.IFCDOSEEQUIVALENTMEASURE, new DoseEquivalentFactory());
        typeMap.Add(IfcDataType2.IFCDURATION, new Duration4X3Factory());
        typeMap.Add(IfcDataType2.IFCDYNAMICVISCOSITYMEASURE, new DynamicViscosityMeasure4X3Factory());
        typeMap.Add(IfcDataType2.IFCELECTRICCAPACITANCEMEASURE, new CapacitanceMeasureTypeFactory());
        typeMap.Add(IfcDataType2.IFCELECTRICCHARGEMEASURE, new IfcElectricChargeMeasureTypeFactory());
        typeMap.Add(IfcDataType2.IFCELECTRICCONDUCTANCEMEASURE, new ElectricConductanceMeasureTypeFactory());
        typeMap.Add(IfcDataType2.IFCELECTRICCURRENTMEASURE, new ElectricCurrentMeasureTypeFactory());
        typeMap.Add(IfcDataType2.IFCELECTRICRESISTANCEMEASURE, new ElectricResistanceTypeFactory());
        typeMap.Add(IfcDataType2.IFCELECTRICVOLTAGEMEASURE, new IfcVoltageMeasureTypeFactory());
        typeMap.Add(IfcDataType2.IFCENERGYMEASURE, new Ifc4X3EnergyMeasureTypeFactory());
        typeMap.Add(IfcDataType2.IFCFONTSTYLE, new FontStyleTypeFactory2());
        typeMap.Add(IfcDataType2.IFCFONTVARIANT, new IfcFontVariant4X3Factory());
        typeMap.Add(IfcDataType2.IFCFONTWEIGHT, new FontWeightTypeFactory());
        typeMap.Add(IfcDataType2.IFCFORCEMEASURE, new ForceMeasureFactory());
        typeMap.Add(IfcDataType2.IFCFREQUENCYMEASURE, new IfcFrequencyMeasureFactory());
        typeMap.Add(IfcDataType2.IFCGLOBALLYUNIQUEID, new IfcGloballyUniqueId4X3TypeFactory());
        typeMap.Add(IfcDataType2.IFCHEATFLUXDENSITYMEASURE, new HeatFluxDensityMeasure4X3Factory());
        typeMap.Add(IfcDataType2.IFCHEATINGVALUEMEASURE, new HeatingValueMeasure4X3Factory());
        typeMap.Add(IfcDataType2.IFCIDENTIFIER, new IdentifierTypeFactory());
        typeMap.Add(IfcDataType2.IFCILLUMINANCEMEASURE, new IlluminanceMeasureTypeFactory());
        typeMap.Add(IfcDataType2.IFCINDUCTANCEMEASURE, new InductanceMeasureFactory());
        // The same whole-name rule holds for IFCINTEGER and IFCINTEGERCOUNTRATEMEASURE:
        // "ifcinteger" in any case reaches only this entry.
        typeMap.Add(IfcDataType2.IFCINTEGER, new Integer4X3Factory());
        typeMap.Add(IfcDataType2.IFCINTEGERCOUNTRATEMEASURE, new IfcIntegerCountRateMeasure4X3Factory());
        typeMap.Add(IfcDataType2.IFCIONCONCENTRATIONMEASURE, new IfcIonConcentrationMeasure4X3Factory());
        typeMap.Add(IfcDataType2.IFCISOTHERMALMOISTURECAPACITYMEASURE, new IsothermalMoistureCapacityMeasureFactory());
        typeMap.Add(IfcDataType2.IFCKINEMATICVISCOSITYMEASURE, new IfcKinematicViscosityTypeFactory());
        typeMap.Add(IfcDataType2.IFCLABEL, new Ifc4x3LabelFactory());
        typeMap.Add(IfcDataType2.IFCLANGUAGEID, new LanguageIdTypeFactory());
        // Worked lookup: "IfcLengthMeasure", "IFCLENGTHMEASURE" and "ifclengthmeasure" all parse
        // to IFCLENGTHMEASURE, so any of them gets its value from this provider.
        typeMap.Add(IfcDataType2.IFCLENGTHMEASURE, new LengthMeasureTypeFactory());
        typeMap.Add(IfcDataType2.IFCLINEINDEX, new LineIndexTypeFactory());
        typeMap.Add(IfcDataType2.IFCLINEARFORCEMEASURE, new IfcLinearForceMeasureFactory());
        typeMap.Add(IfcDataType2.IFCLINEARMOMENTMEASURE, new LinearMomentMeasure4X3Factory());
        typeMap.Add(IfcDataType2.IFCLINEARSTIFFNESSMEASURE, new LinearStiffnessMeasureTypeFactory());
        typeMap.Add(IfcDataType2.IFCLINEARVELOCITYMEASURE, new LinearVelocityMeasureTypeFactory());
        typeMap.Add(IfcDataType2.IFCLOGICAL, new LogicalFactory());
        typeMap.Add(IfcDataType2.IFCLUMINOUSFLUXMEASURE, new IfcLuminousFluxMeasure4X3Factory());
        // A single Add statement whose closing parenthesis sits on the next line; it registers one
        // entry like the lines around it.
        typeMap.Add(IfcDataType2.IFCLUMINOUSINTENSITYDISTRIBUTIONMEASURE, new LuminousIntensityMeasureFactory()
        );
        typeMap.Add(IfcDataType2.IFCLUMINOUSINTENSITYMEASURE, new IfcLuminousIntensityMeasure4X3Factory());
        typeMap.Add(IfcDataType2.IFCMAGNETICFLUXDENSITYMEASURE, new MagneticFluxDensityFactory2());
        typeMap.Add(IfcDataType2.IFCMAGNETICFLUXMEASURE, new MagneticFluxMeasureTypeFactory());
        typeMap.Add(IfcDataType2.IFCMASSDENSITYMEASURE, new MassDensityMeasureFactory());
        typeMap.Add(IfcDataType2.IFCMASSFLOWRATEMEASURE, new MassFlowRateFactory());
        typeMap.Add(IfcDataType2.IFCMASSMEASURE, new MassMeasureTypeFactory());
        typeMap.Add(IfcDataType2.IFCMASSPERLENGTHMEASURE, new MassPerLengthTypeFactory());
        typeMap.Add(IfcDataType2.IFCMODULUSOFELASTICITYMEASURE, new ModulusOfElasticityTypeFactory());
        // Another Add that spans two lines. Together with the next entry and the
        // IFCMODULUSOFSUBGRADEREACTIONMEASURE entry, these three keys differ only by the words
        // LINEAR and ROTATIONAL, so the input must spell the full member name to reach the
        // intended one.
        typeMap.Add(IfcDataType2.IFCMODULUSOFLINEARSUBGRADEREACTIONMEASURE, new ModulusOfLinearSubgradeReactionMeasure4X3Factory()
        );
        typeMap.Add(IfcDataType2.IFCMODULUSOFROTATIONALSUBGRADEREACTIONMEASURE, new RotationalSubgradeReactionFactory
            ());
        typeMap.Add(IfcDataType2.IFCMODULUSOFSUBGRADEREACTIONMEASURE, new IfcModulusOfSubgradeReactionMeasure4X3TypeFactory());
        typeMap.Add(IfcDataType2.IFCMOISTUREDIFFUSIVITYMEASURE, new Ifc4X3MoistureDiffusivityMeasureFactory());
        typeMap.Add(IfcDataType2.IFCMOLECULARWEIGHTMEASURE, new MolecularWeightMeasureFactory2());
        typeMap.Add(IfcDataType2.IFCMOMENTOFINERTIAMEASURE, new MomentOfInertiaMeasure4X3TypeFactory());
        // The provider's class name ends in Creator rather than Factory. The table accepts it
        // because any object can be stored, and the cast in LookupType succeeds only if it
        // implements IIfcTypeProvider.
        typeMap.Add(IfcDataType2.IFCMONETARYMEASURE, new MonetaryMeasure4X3Creator());
        typeMap.Add(IfcDataType2.IFCMONTHINYEARNUMBER, new MonthInYearNumberTypeFactory());
        typeMap.Add(IfcDataType2.IFCNONNEGATIVELENGTHMEASURE, new NonNegativeLengthMeasureFactory());
        typeMap.Add(IfcDataType2.IFCNORMALISEDRATIOMEASURE, new NormalisedRatioMeasureTypeFactory());
        typeMap.Add(IfcDataType2.IFCNUMERICMEASURE, new NumericMeasure4X3TypeFactory());
        // IFCPHMEASURE is registered under its own key. A near-miss spelling does not fall back to
        // another entry: Enum.Parse throws ArgumentException for a name that is not an enum
        // member.
        typeMap.Add(IfcDataType2.IFCPHMEASURE, new PHMeasureFactory());
        typeMap.Add(IfcDataType2.IFCPARAMETERVALUE, new IfcParameterValueTypeFactory());
        typeMap.Add(IfcDataType2.IFCPLANARFORCEMEASURE, new PlanarForceTypeFactory());
        typeMap.Add(IfcDataType2.IFCPLANEANGLEMEASURE, new PlaneAngleMeasureFactory2());
        typeMap.Add(IfcDataType2.IFCPOSITIVEINTEGER, new PositiveIntegerFactory());
        typeMap.Add(IfcDataType2.IFCPOSITIVELENGTHMEASURE, new PositiveLengthMeasureFactory2());
        typeMap.Add(IfcDataType2.IFCPOSITIVEPLANEANGLEMEASURE, new Ifc4X3PositivePlaneAngleMeasureFactory());
        typeMap.Add(IfcDataType2.IFCPOSITIVERATIOMEASURE, new PositiveRatioTypeFactory());
        typeMap.Add(IfcDataType2.IFCPOWERMEASURE, new PowerMeasureTypeFactory2());
        typeMap.Add(IfcDataType2.IFCPRESENTABLETEXT, new IfcPresentableText4X3Factory());
        typeMap.Add(IfcDataType2.IFCPRESSUREMEASURE, new IfcPressureMeasure4X3TypeFactory());
        // A value key sits among the measures. Where a key appears in the list does not matter;
        // only its enum value is used to find it.
        typeMap.Add(IfcDataType2.IFCPROPERTYSETDEFINITIONSET, new Ifc4X3PropertySetDefinitionSetFactory());
        typeMap.Add(IfcDataType2.IFCRADIOACTIVITYMEASURE, new RadioActivityMeasure4X3Factory());
        typeMap.Add(IfcDataType2.IFCRATIOMEASURE, new RatioMeasure4X3TypeFactory());
        typeMap.Add(IfcDataType2.IFCREAL, new Real4X3TypeFactory());
        typeMap.Add(IfcDataType2.IFCROTATIONALFREQUENCYMEASURE, new RotationalFrequencyMeasureFactory());
        typeMap.Add(IfcDataType2.IFCROTATIONALMASSMEASURE, new RotationalMassMeasure4X3Factory());
        typeMap.Add(IfcDataType2.IFCROTATIONALSTIFFNESSMEASURE, new RotationalStiffnessFactory());
        typeMap.Add(IfcDataType2.IFCSECTIONMODULUSMEASURE, new Ifc4X3SectionModulusMeasureFactory());
        typeMap.Add(IfcDataType2.IFCSECTIONALAREAINTEGRALMEASURE, new Ifc4X3SectionalAreaIntegralMeasureFactory());
        typeMap.Add(IfcDataType2.IFCSHEARMODULUSMEASURE, new ShearModulusFactory());
        typeMap.Add(IfcDataType2.IFCSOLIDANGLEMEASURE, new SolidAngleMeasureFactory());
        typeMap.Add(IfcDataType2.IFCSOUNDPOWERLEVELMEASURE, new SoundPowerLevelMeasure4X3TypeFactory());
        typeMap.Add(IfcDataType2.IFCSOUNDPOWERMEASURE, new SoundPowerMeasureFactory());
        typeMap.Add(IfcDataType2.IFCSOUNDPRESSURELEVELMEASURE, new SoundPressureLevelFactory());
        typeMap.Add(IfcDataType2.IFCSOUNDPRESSUREMEASURE, new IfcSoundPressureMeasure4X3Factory());
        typeMap.Add(IfcDataType2.IFCSPECIFICHEATCAPACITYMEASURE, new SpecificHeatFactory());
        typeMap.Add(IfcDataType2.IFCSPECULAREXPONENT, new SpecularExponentFactory());
        typeMap.Add(IfcDataType2.IFCSPECULARROUGHNESS, new SpecularRoughnessFactory());
        typeMap.Add(IfcDataType2.IFCTEMPERATUREGRADIENTMEASURE, new IfcTemperatureGradientMeasure4X3Factory());
        typeMap.Add(IfcDataType2.IFCTEMPERATURERATEOFCHANGEMEASURE, new TemperatureRateOfChange4X3Factory());
        typeMap.Add(IfcDataType2.IFCTEXT, new IfcTextTypeFactory4X3());
        typeMap.Add(IfcDataType2.IFCTEXTALIGNMENT, new TextAlignmentFactory());
        typeMap.Add(IfcDataType2.IFCTEXTDECORATION, new IfcTextDecoration4X3Factory());
        typeMap.Add(IfcDataType2.IFCTEXTFONTNAME, new TextFontNameFactory2());
        typeMap.Add(IfcDataType2.IFCTEXTTRANSFORMATION, new TextTransformationTypeFactory());
        typeMap.Add(IfcDataType2.IFCTHERMALADMITTANCEMEASURE, new ThermalAdmittanceTypeFactory());
        typeMap.Add(IfcDataType2.IFCTHERMALCONDUCTIVITYMEASURE, new IfcThermalConductivityMeasure4X3Factory());
        typeMap.Add(IfcDataType2.IFCTHERMALEXPANSIONCOEFFICIENTMEASURE, new ThermalExpansionMeasureFactory());
        typeMap.Add(IfcDataType2.IFCTHERMALRESISTANCEMEASURE, new ThermalResistanceTypeFactory());
        typeMap.Add(IfcDataType2.IFCTHERMALTRANSMITTANCEMEASURE, new Ifc4X3ThermalTransmittanceMeasureFactory());
        typeMap.Add(IfcDataType2.IFCTHERMODYNAMICTEMPERATUREMEASURE, new IfcThermodynamicTemperatureMeasure4X3TypeFactory());
        // IFCTIME, IFCTIMEMEASURE and IFCTIMESTAMP are three distinct keys registered one after
        // another, each with its own provider instance.
        typeMap.Add(IfcDataType2.IFCTIME, new TimeTypeFactory());
        typeMap.Add(IfcDataType2.IFCTIMEMEASURE, new TimeMeasureTypeFactory());
        typeMap.Add(IfcDataType2.IFCTIMESTAMP, new IfcTimeStamp4X3TypeFactory());
        typeMap.Add(IfcDataType2.IFCTORQUEMEASURE, new Ifc4X3TorqueMeasureFactory());
        typeMap.Add(IfcDataType2.IFCURIREFERENCE, new UriReferenceTypeFactory());
        typeMap.Add(IfcDataType2.IFCVAPORPERMEABILITYMEASURE, new VaporPermeabilityTypeFactory());
        typeMap.Add(IfcDataType2.IFCVOLUMEMEASURE, new IfcVolumeMeasure4X3TypeFactory());
        typeMap.Add(IfcDataType2.IFCVOLUMETRICFLOWRATEMEASURE, new VolumetricFlowRateMeasure4X3Factory());
        typeMap.Add(IfcDataType2.IFCWARPINGCONSTANTMEASURE, new IfcWarpingConstantMeasure4X3Factory());
        typeMap.Add(IfcDataType2.IFCWARPINGMOMENTMEASURE, new WarpingMomentMeasure4X3Factory());
        // From here to the end of the constructor, the keys are mostly names ending in SELECT,
        // mixed with others such as IFCAXIS2PLACEMENT, IFCCOLOUR, IFCSHELL, IFCUNIT and IFCVALUE.
        // They share the same table and lookup path as the plain value keys above.
        typeMap.Add(IfcDataType2.IFCACTORSELECT, new ActorSelectFactory());
        typeMap.Add(IfcDataType2.IFCAPPLIEDVALUESELECT, new AppliedValueSelect4X3Factory());
        typeMap.Add(IfcDataType2.IFCAXIS2PLACEMENT, new Axis2PlacementFactory());
        typeMap.Add(IfcDataType2.IFCBENDINGPARAMETERSELECT, new IfcBendingParameterSelect4X3Factory());
        typeMap.Add(IfcDataType2.IFCBOOLEANOPERAND, new IfcBooleanOperandFactory());
        typeMap.Add(IfcDataType2.IFCCLASSIFICATIONREFERENCESELECT, new ClassificationSelectTypeFactory());
        typeMap.Add(IfcDataType2.IFCCLASSIFICATIONSELECT, new Ifc4X3ClassificationSelectFactory());
        // IFCCOLOUR and IFCCOLOURORFACTOR are separate entries, so "IfcColour" never returns the
        // IFCCOLOURORFACTOR provider.
        typeMap.Add(IfcDataType2.IFCCOLOUR, new Colour4X3TypeFactory());
        typeMap.Add(IfcDataType2.IFCCOLOURORFACTOR, new ColourOrFactorFactory2());
        typeMap.Add(IfcDataType2.IFCCOORDINATEREFERENCESYSTEMSELECT, new CoordinateReferenceSystemSelectFactory());
        typeMap.Add(IfcDataType2.IFCCSGSELECT, new IfcCsgSelect4X3TypeFactory());
        typeMap.Add(IfcDataType2.IFCCURVEFONTORSCALEDCURVEFONTSELECT, new CurveFontSelect4X3Factory());
        typeMap.Add(IfcDataType2.IFCCURVEONSURFACE, new IfcCurveOnSurface4X3Factory());
        typeMap.Add(IfcDataType2.IFCCURVEOREDGECURVE, new CurveOrEdgeCurveTypeFactory());
        typeMap.Add(IfcDataType2.IFCCURVESTYLEFONTSELECT, new IfcCurveStyleFontSelect4X3Factory());
        typeMap.Add(IfcDataType2.IFCDEFINITIONSELECT, new Ifc4X3DefinitionSelectFactory());
        // IFCDERIVEDMEASUREVALUE and IFCMEASUREVALUE further down are separate keys with different
        // providers.
        typeMap.Add(IfcDataType2.IFCDERIVEDMEASUREVALUE, new Ifc4x3DerivedMeasureValueFactory());
        typeMap.Add(IfcDataType2.IFCDOCUMENTSELECT, new DocumentSelect4X3Factory());
        typeMap.Add(IfcDataType2.IFCFILLSTYLESELECT, new FillStyleSelect4X3Factory());
        typeMap.Add(IfcDataType2.IFCGEOMETRICSETSELECT, new GeometricSetSelectFactory2());
        typeMap.Add(IfcDataType2.IFCGRIDPLACEMENTDIRECTIONSELECT, new GridPlacementDirectionSelectFactory());
        typeMap.Add(IfcDataType2.IFCHATCHLINEDISTANCESELECT, new HatchLineDistanceSelectFactory());
        typeMap.Add(IfcDataType2.IFCLAYEREDITEM, new LayeredItemFactory2());
        typeMap.Add(IfcDataType2.IFCLIBRARYSELECT, new IfcLibrarySelect4X3Factory());
        typeMap.Add(IfcDataType2.IFCLIGHTDISTRIBUTIONDATASOURCESELECT, new LightDistributionDataSourceSelectFactory());
        typeMap.Add(IfcDataType2.IFCMATERIALSELECT, new MaterialSelectFactory());
        typeMap.Add(IfcDataType2.IFCMEASUREVALUE, new Ifc4X3MeasureValueFactory());
        typeMap.Add(IfcDataType2.IFCMETRICVALUESELECT, new MetricValueSelectFactory());
        // This Add and the one on the IFCMODULUSOFTRANSLATIONALSUBGRADEREACTIONSELECT entry are
        // split over two lines. Each still adds exactly one entry.
        typeMap.Add(IfcDataType2.IFCMODULUSOFROTATIONALSUBGRADEREACTIONSELECT, new IfcModulusSelectTypeFactory()
        );
        typeMap.Add(IfcDataType2.IFCMODULUSOFSUBGRADEREACTIONSELECT, new ModulusSelectFactory());
        typeMap.Add(IfcDataType2.IFCMODULUSOFTRANSLATIONALSUBGRADEREACTIONSELECT, new Ifc4X3ModulusTypeFactory
            ());
        typeMap.Add(IfcDataType2.IFCOBJECTREFERENCESELECT, new ObjectReferenceSelectFactory());
        typeMap.Add(IfcDataType2.IFCPOINTORVERTEXPOINT, new IfcPointOrVertexPointFactory());
        typeMap.Add(IfcDataType2.IFCPROCESSSELECT, new IfcProcessSelect4X3TypeFactory());
        typeMap.Add(IfcDataType2.IFCPRODUCTREPRESENTATIONSELECT, new ProductRepresentationSelectTypeFactory());
        typeMap.Add(IfcDataType2.IFCPRODUCTSELECT, new ProductSelectFactory());
        typeMap.Add(IfcDataType2.IFCPROPERTYSETDEFINITIONSELECT, new IfcPropertySetDefinitionSelectFactory());
        typeMap.Add(IfcDataType2.IFCRESOURCEOBJECTSELECT, new IfcResourceObjectSelectTypeFactory4X3());
        typeMap.Add(IfcDataType2.IFCRESOURCESELECT, new ResourceSelectFactory2());
        typeMap.Add(IfcDataType2.IFCROTATIONALSTIFFNESSSELECT, new RotationalStiffnessSelect4X3Creator());
        typeMap.Add(IfcDataType2.IFCSEGMENTINDEXSELECT, new SegmentIndexSelect4X3TypeFactory());
        // IFCSHELL, IFCSOLIDORSHELL and IFCSURFACEORFACESURFACE are short names with no SELECT
        // suffix, registered in the same way as the others.
        typeMap.Add(IfcDataType2.IFCSHELL, new ShellTypeFactory2());
        typeMap.Add(IfcDataType2.IFCSIMPLEVALUE, new SimpleValueTypeFactory2());
        typeMap.Add(IfcDataType2.IFCSIZESELECT, new SizeSelectFactory());
        typeMap.Add(IfcDataType2.IFCSOLIDORSHELL, new IfcSolidOrShellTypeFactory4X3());
        typeMap.Add(IfcDataType2.IFCSPACEBOUNDARYSELECT, new SpaceBoundarySelectTypeFactory());
        typeMap.Add(IfcDataType2.IFCSPECULARHIGHLIGHTSELECT, new Ifc4X3SpecularHighlightSelectFactory());
        typeMap.Add(IfcDataType2.IFCSTRUCTURALACTIVITYASSIGNMENTSELECT, new StructuralActivityAssignmentSelectFactory2());
        typeMap.Add(IfcDataType2.IFCSURFACEORFACESURFACE, new SurfaceOrFaceSurfaceFactory());
        typeMap.Add(IfcDataType2.IFCSURFACESTYLEELEMENTSELECT, new SurfaceStyleElementSelectFactory());
        typeMap.Add(IfcDataType2.IFCTEXTFONTSELECT, new TextFontSelectFactory2());
        typeMap.Add(IfcDataType2.IFCTIMEORRATIOSELECT, new IfcTimeOrRatioSelect4X3Factory());
        typeMap.Add(IfcDataType2.IFCTRANSLATIONALSTIFFNESSSELECT, new TranslationalStiffnessSelect4X3Factory());
        typeMap.Add(IfcDataType2.IFCTRIMMINGSELECT, new Ifc4x3TrimmingSelectFactory());
        // The input must carry the full member name, for example "IfcUnit" or "IfcValue". A bare
        // "Value" resolves to none of the keys registered here: it either fails to parse or gives
        // a member with no entry.
        typeMap.Add(IfcDataType2.IFCUNIT, new IfcUnitFactory());
        typeMap.Add(IfcDataType2.IFCVALUE, new ValueTypeFactory());
        typeMap.Add(IfcDataType2.IFCVECTORORDIRECTION, new VectorOrDirectionTypeFactory());
        typeMap.Add(IfcDataType2.IFCWARPINGSTIFFNESSSELECT, new WarpingStiffnessSelectFactory());
    }

    /// <summary>
    /// Turns a name into a type value in two steps: parse it to an IfcDataType2 member, then ask
    /// the registered provider for a value. Matching ignores case, so "IfcReal" and "IFCREAL"
    /// behave the same.
    /// </summary>
    public IIfcType LookupType(string type)
    {
        // Parse failures escape as exceptions rather than a null result. A null name throws
        // ArgumentNullException, and an empty name or a non-member name throws ArgumentException.
        // A numeric string such as "3" parses to that value even if no member has it, and is then
        // looked up like any other key.
        IfcDataType2 key = (IfcDataType2)Enum.Parse(typeof(IfcDataType2), type, true);// ignore case value of type.

        // This check is needed because the Hashtable indexer returns null for a missing key, and
        // calling GetIfcType on that null would throw NullReferenceException instead of returning
        // null.
        if (typeMap.ContainsKey(key))
            return ((IIfcTypeProvider)typeMap[key]).GetIfcType();
        // Reached when the name parses to a valid IfcDataType2 value that has no Add in the
        // constructor, so callers must handle a null result.
        return null;
    }

}
