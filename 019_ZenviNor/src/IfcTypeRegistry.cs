/// <summary>
///
/// Leads to the parsing of a simple type or text attribute to create a specific IFC entity object
/// by name.
///
/// </summary>
[System.Reflection.Obfuscation(Exclude = true, Feature = "renaming")]
internal sealed class IfcTypeRegistry : ITypeLookup
{
    /// <summary>
    /// Maps each registered IfcDataType value, boxed as the key, to the factory object for that
    /// type. Hashtable is untyped, so LookupType casts each stored value back to IIfcTypeProvider.
    /// A value that does not implement that interface fails only at lookup time, with an
    /// InvalidCastException, not when it is added. Boxed enum keys compare by value, so the value
    /// produced by Enum.Parse finds the entry added in the constructor. Only the constructor writes
    /// to this table; LookupType only reads it.
    /// </summary>
    private System.Collections.Hashtable factories = new System.Collections.Hashtable();

    /// <summary>
    /// Fills the table once, eagerly, with one factory instance per key, and every later lookup of
    /// the same key reuses that instance. Hashtable.Add throws ArgumentException when a key is
    /// already present, so listing the same IfcDataType twice makes construction itself fail; each
    /// key appears once below. The order of the Add calls has no effect on lookups.
    /// </summary>
    public IfcTypeRegistry()
    {
        // A key's enum member name is also the text LookupType accepts for it, with letter case
        // ignored. This entry is reached by "IfcAbsorbedDoseMeasure", "IFCABSORBEDDOSEMEASURE" or
        // any other casing of that name.
        factories.Add(IfcDataType.IFCABSORBEDDOSEMEASURE, new AbsorbedDoseMeasureFactory2());
        factories.Add(IfcDataType.IFCACCELERATIONMEASURE, new AccelerationMeasureFactory());
        factories.Add(IfcDataType.IFCAMOUNTOFSUBSTANCEMEASURE, new AmountOfSubstanceMeasure4Factory());
        factories.Add(IfcDataType.IFCANGULARVELOCITYMEASURE, new AngularVelocityMeasure4Factory());
        factories.Add(IfcDataType.IFCARCINDEX, new IfcArcIndex4Factory());
        factories.Add(IfcDataType.IFCAREADENSITYMEASURE, new AreaDensityMeasureFactory());
        factories.Add(IfcDataType.IFCAREAMEASURE, new IfcAreaMeasure4Factory());
        factories.Add(IfcDataType.IFCBINARY, new IfcBinaryTypeFactory4());
        // IFCBOOLEAN here and IFCLOGICAL further down are separate keys, each registered with a
        // different factory class.
        factories.Add(IfcDataType.IFCBOOLEAN, new BooleanTypeFactory());
        factories.Add(IfcDataType.IFCBOXALIGNMENT, new BoxAlignmentTypeFactory());
        factories.Add(IfcDataType.IFCCARDINALPOINTREFERENCE, new IfcCardinalPointFactory());
        factories.Add(IfcDataType.IFCCOMPLEXNUMBER, new IfcComplexNumberTypeFactory());
        factories.Add(IfcDataType.IFCCOMPOUNDPLANEANGLEMEASURE, new Ifc4CompoundPlaneAngleMeasureFactory());
        factories.Add(IfcDataType.IFCCONTEXTDEPENDENTMEASURE, new ContextDependentMeasureFactory2());
        factories.Add(IfcDataType.IFCCOUNTMEASURE, new lab());
        factories.Add(IfcDataType.IFCCURVATUREMEASURE, new IfcCurvatureMeasureTypeFactory4());
        // IFCDATE and IFCDATETIME are separate keys with separate factory classes. Enum.Parse
        // matches whole member names, so "IfcDate" never selects the IFCDATETIME entry, even
        // though one name begins with the other.
        factories.Add(IfcDataType.IFCDATE, new DateTypeFactory());
        factories.Add(IfcDataType.IFCDATETIME, new DateTimeTypeFactory2());
        factories.Add(IfcDataType.IFCDAYINMONTHNUMBER, new DayInMonthNumberFactory());
        factories.Add(IfcDataType.IFCDAYINWEEKNUMBER, new laa());
        factories.Add(IfcDataType.IFCDESCRIPTIVEMEASURE, new IfcDescriptiveMeasureTypeFactory());
        factories.Add(IfcDataType.IFCDIMENSIONCOUNT, new DimensionCountFactory());
        factories.Add(IfcDataType.IFCDOSEEQUIVALENTMEASURE, new DoseEquivalentMeasureFactory());
        factories.Add(IfcDataType.IFCDURATION, new IfcDurationTypeFactory());
        factories.Add(IfcDataType.IFCDYNAMICVISCOSITYMEASURE, new IfcDynamicViscosityMeasure4Factory());
        factories.Add(IfcDataType.IFCELECTRICCAPACITANCEMEASURE, new ElectricCapacitanceMeasureTypeFactory());
        factories.Add(IfcDataType.IFCELECTRICCHARGEMEASURE, new IfcElectricChargeMeasure4TypeFactory());
        factories.Add(IfcDataType.IFCELECTRICCONDUCTANCEMEASURE, new ElectricConductanceMeasureFactory());
        factories.Add(IfcDataType.IFCELECTRICCURRENTMEASURE, new IfcElectricCurrentMeasureFactory());
        factories.Add(IfcDataType.IFCELECTRICRESISTANCEMEASURE, new IfcElectricResistanceMeasure4Factory());
        factories.Add(IfcDataType.IFCELECTRICVOLTAGEMEASURE, new ElectricVoltageMeasureFactory());
        factories.Add(IfcDataType.IFCENERGYMEASURE, new EnergyMeasureTypeFactory());
        factories.Add(IfcDataType.IFCFONTSTYLE, new FontStyleTypeFactory());
        factories.Add(IfcDataType.IFCFONTVARIANT, new Ifc4FontVariantFactory());
        factories.Add(IfcDataType.IFCFONTWEIGHT, new FontWeight4TypeFactory());
        factories.Add(IfcDataType.IFCFORCEMEASURE, new ForceMeasure4TypeFactory());
        factories.Add(IfcDataType.IFCFREQUENCYMEASURE, new dcx());
        factories.Add(IfcDataType.IFCGLOBALLYUNIQUEID, new GloballyUniqueIdTypeFactory());
        factories.Add(IfcDataType.IFCHEATFLUXDENSITYMEASURE, new HeatFluxDensityFactory());
        factories.Add(IfcDataType.IFCHEATINGVALUEMEASURE, new HeatingValueMeasureFactory());
        factories.Add(IfcDataType.IFCIDENTIFIER, new IdentifierTypeFactory3());
        factories.Add(IfcDataType.IFCILLUMINANCEMEASURE, new IfcIlluminanceMeasure4TypeFactory());
        factories.Add(IfcDataType.IFCINDUCTANCEMEASURE, new IfcInductanceMeasureFactory());
        // IFCINTEGER here and IFCPOSITIVEINTEGER below are registered with different factory
        // classes, so the two texts are answered by different providers.
        factories.Add(IfcDataType.IFCINTEGER, new IntegerTypeFactory2());
        factories.Add(IfcDataType.IFCINTEGERCOUNTRATEMEASURE, new IfcIntegerCountRateMeasureFactory());
        factories.Add(IfcDataType.IFCIONCONCENTRATIONMEASURE, new IonConcentrationMeasureTypeFactory());
        factories.Add(IfcDataType.IFCISOTHERMALMOISTURECAPACITYMEASURE, new IsothermalMoistureCapacityTypeFactory());
        factories.Add(IfcDataType.IFCKINEMATICVISCOSITYMEASURE, new Ifc4KinematicViscosityMeasureFactory());
        factories.Add(IfcDataType.IFCLABEL, new IfcLabelFactory());
        factories.Add(IfcDataType.IFCLANGUAGEID, new LanguageId4Creator());
        // Three length keys use three different factory classes: this one, IfcLengthMeasureFactory
        // for IFCNONNEGATIVELENGTHMEASURE, and PositiveLengthMeasureFactory3 for
        // IFCPOSITIVELENGTHMEASURE. The class named IfcLengthMeasureFactory is not the one used
        // for IFCLENGTHMEASURE. Each entry is separate, so a change meant for all length texts has
        // to cover each of them.
        factories.Add(IfcDataType.IFCLENGTHMEASURE, new LengthMeasureFactory());
        factories.Add(IfcDataType.IFCLINEINDEX, new IfcLineIndex4Factory());
        factories.Add(IfcDataType.IFCLINEARFORCEMEASURE, new IfcLinearForceMeasure4TypeFactory());
        factories.Add(IfcDataType.IFCLINEARMOMENTMEASURE, new LinearMomentMeasureFactory());
        factories.Add(IfcDataType.IFCLINEARSTIFFNESSMEASURE, new LinearStiffnessMeasure4Factory());
        factories.Add(IfcDataType.IFCLINEARVELOCITYMEASURE, new LinearVelocityMeasureFactory());
        factories.Add(IfcDataType.IFCLOGICAL, new LogicalTypeFactory());
        factories.Add(IfcDataType.IFCLUMINOUSFLUXMEASURE, new LuminousFluxMeasure4Factory());
        factories.Add(IfcDataType.IFCLUMINOUSINTENSITYDISTRIBUTIONMEASURE, new Ifc4LuminousIntensityTypeFactory());
        factories.Add(IfcDataType.IFCLUMINOUSINTENSITYMEASURE, new LuminousIntensityTypeFactory());
        factories.Add(IfcDataType.IFCMAGNETICFLUXDENSITYMEASURE, new MagneticFluxDensityFactory3());
        factories.Add(IfcDataType.IFCMAGNETICFLUXMEASURE, new MagneticFluxMeasureFactory());
        factories.Add(IfcDataType.IFCMASSDENSITYMEASURE, new MassDensityMeasureTypeFactory());
        factories.Add(IfcDataType.IFCMASSFLOWRATEMEASURE, new IfcMassFlowRateMeasureFactory());
        factories.Add(IfcDataType.IFCMASSMEASURE, new MassMeasure4Factory());
        factories.Add(IfcDataType.IFCMASSPERLENGTHMEASURE, new IfcMassPerLengthMeasure4Factory());
        factories.Add(IfcDataType.IFCMODULUSOFELASTICITYMEASURE, new IfcModulusOfElasticityMeasureFactory());
        // Three subgrade reaction keys sit side by side with distinct factories, and their names
        // differ only in a middle word. The text passed to LookupType must therefore spell out the
        // full member name, for example "IfcModulusOfRotationalSubgradeReactionMeasure".
        factories.Add(IfcDataType.IFCMODULUSOFLINEARSUBGRADEREACTIONMEASURE, new ModulusOfSubgradeReactionTypeFactory());
        factories.Add(IfcDataType.IFCMODULUSOFROTATIONALSUBGRADEREACTIONMEASURE, new RotationalSubgradeMeasureFactory());
        factories.Add(IfcDataType.IFCMODULUSOFSUBGRADEREACTIONMEASURE, new ModulusOfSubgradeReactionMeasure4Factory());
        factories.Add(IfcDataType.IFCMOISTUREDIFFUSIVITYMEASURE, new aawd());
        factories.Add(IfcDataType.IFCMOLECULARWEIGHTMEASURE, new MolecularWeightMeasureFactory3());
        factories.Add(IfcDataType.IFCMOMENTOFINERTIAMEASURE, new MomentOfInertiaMeasure4Factory());
        factories.Add(IfcDataType.IFCMONETARYMEASURE, new Ifc4MonetaryMeasureFactory());
        factories.Add(IfcDataType.IFCMONTHINYEARNUMBER, new IfcMonthInYearNumberFactory());
        factories.Add(IfcDataType.IFCNONNEGATIVELENGTHMEASURE, new IfcLengthMeasureFactory());
        factories.Add(IfcDataType.IFCNORMALISEDRATIOMEASURE, new NormalisedRatioMeasureFactory());
        factories.Add(IfcDataType.IFCNUMERICMEASURE, new IfcNumericMeasureTypeFactory());
        factories.Add(IfcDataType.IFCPHMEASURE, new PhMeasureFactory());
        factories.Add(IfcDataType.IFCPARAMETERVALUE, new ParameterValueFactory());
        factories.Add(IfcDataType.IFCPLANARFORCEMEASURE, new PlanarForceMeasureFactory());
        factories.Add(IfcDataType.IFCPLANEANGLEMEASURE, new PlaneAngleMeasureFactory());
        factories.Add(IfcDataType.IFCPOSITIVEINTEGER, new PositiveIntegerFactory2());
        factories.Add(IfcDataType.IFCPOSITIVELENGTHMEASURE, new PositiveLengthMeasureFactory3());
        factories.Add(IfcDataType.IFCPOSITIVEPLANEANGLEMEASURE, new kgp());
        factories.Add(IfcDataType.IFCPOSITIVERATIOMEASURE, new PositiveRatioMeasureFactory());
        factories.Add(IfcDataType.IFCPOWERMEASURE, new PowerMeasureTypeFactory());
        factories.Add(IfcDataType.IFCPRESENTABLETEXT, new PresentableTextTypeFactory());
        factories.Add(IfcDataType.IFCPRESSUREMEASURE, new Ifc4PressureMeasureFactory());
        // IFCPROPERTYSETDEFINITIONSET is a different key from IFCPROPERTYSETDEFINITIONSELECT,
        // which is registered in the second run with its own factory.
        factories.Add(IfcDataType.IFCPROPERTYSETDEFINITIONSET, new PropertySetDefinitionSetFactory());
        factories.Add(IfcDataType.IFCRADIOACTIVITYMEASURE, new RadioActivityMeasure4Factory());
        factories.Add(IfcDataType.IFCRATIOMEASURE, new RatioMeasureFactory());
        factories.Add(IfcDataType.IFCREAL, new Real4TypeFactory());
        factories.Add(IfcDataType.IFCROTATIONALFREQUENCYMEASURE, new Ifc4RotationalFrequencyMeasureFactory());
        factories.Add(IfcDataType.IFCROTATIONALMASSMEASURE, new IfcRotationalMassMeasure4Factory());
        factories.Add(IfcDataType.IFCROTATIONALSTIFFNESSMEASURE, new RotationalStiffnessMeasure4Factory());
        factories.Add(IfcDataType.IFCSECTIONMODULUSMEASURE, new SectionModulusMeasureFactory2());
        factories.Add(IfcDataType.IFCSECTIONALAREAINTEGRALMEASURE, new SectionalAreaIntegralMeasure4Creator());
        factories.Add(IfcDataType.IFCSHEARMODULUSMEASURE, new ShearModulusMeasure4Factory());
        factories.Add(IfcDataType.IFCSOLIDANGLEMEASURE, new SolidAngleMeasure4Factory());
        factories.Add(IfcDataType.IFCSOUNDPOWERLEVELMEASURE, new SoundPowerLevelMeasure4TypeFactory());
        factories.Add(IfcDataType.IFCSOUNDPOWERMEASURE, new IfcSoundPowerMeasure4TypeFactory());
        factories.Add(IfcDataType.IFCSOUNDPRESSURELEVELMEASURE, new dco());
        factories.Add(IfcDataType.IFCSOUNDPRESSUREMEASURE, new SoundPressureTypeFactory());
        factories.Add(IfcDataType.IFCSPECIFICHEATCAPACITYMEASURE, new Ifc4SpecificHeatCapacityMeasureFactory());
        factories.Add(IfcDataType.IFCSPECULAREXPONENT, new SpecularExponentTypeFactory());
        factories.Add(IfcDataType.IFCSPECULARROUGHNESS, new Ifc4SpecularRoughnessFactory());
        factories.Add(IfcDataType.IFCTEMPERATUREGRADIENTMEASURE, new TemperatureGradientMeasureFactory());
        factories.Add(IfcDataType.IFCTEMPERATURERATEOFCHANGEMEASURE, new TemperatureRateTypeFactory());
        // IFCTEXT, IFCLABEL, IFCIDENTIFIER and IFCPRESENTABLETEXT each have their own entry, and
        // only the text given to LookupType decides which factory answers.
        factories.Add(IfcDataType.IFCTEXT, new TextTypeFactory2());
        factories.Add(IfcDataType.IFCTEXTALIGNMENT, new IfcTextAlignmentTypeFactory4());
        factories.Add(IfcDataType.IFCTEXTDECORATION, new TextDecorationFactory());
        factories.Add(IfcDataType.IFCTEXTFONTNAME, new TextFontNameFactory());
        factories.Add(IfcDataType.IFCTEXTTRANSFORMATION, new TextTransformationFactory());
        factories.Add(IfcDataType.IFCTHERMALADMITTANCEMEASURE, new ThermalAdmittanceMeasureFactory());
        factories.Add(IfcDataType.IFCTHERMALCONDUCTIVITYMEASURE, new Ifc4ThermalConductivityMeasureFactory());
        factories.Add(IfcDataType.IFCTHERMALEXPANSIONCOEFFICIENTMEASURE, new IfcThermalExpansionCoefficientMeasureFactory());
        factories.Add(IfcDataType.IFCTHERMALRESISTANCEMEASURE, new ThermalResistanceTypeFactory2());
        factories.Add(IfcDataType.IFCTHERMALTRANSMITTANCEMEASURE, new ThermalTransmittanceMeasureFactory());
        factories.Add(IfcDataType.IFCTHERMODYNAMICTEMPERATUREMEASURE, new ThermodynamicTemperatureMeasureFactory());
        factories.Add(IfcDataType.IFCTIME, new TimeFactory());
        factories.Add(IfcDataType.IFCTIMEMEASURE, new lbn());
        factories.Add(IfcDataType.IFCTIMESTAMP, new TimeStamp4Factory());
        factories.Add(IfcDataType.IFCTORQUEMEASURE, new Ifc4TorqueMeasureFactory());
        factories.Add(IfcDataType.IFCURIREFERENCE, new IfcUriReferenceFactory());
        factories.Add(IfcDataType.IFCVAPORPERMEABILITYMEASURE, new VaporPermeabilityMeasureTypeFactory());
        factories.Add(IfcDataType.IFCVOLUMEMEASURE, new VolumeMeasureFactory());
        factories.Add(IfcDataType.IFCVOLUMETRICFLOWRATEMEASURE, new VolumetricFlowRate4Factory());
        factories.Add(IfcDataType.IFCWARPINGCONSTANTMEASURE, new WarpingConstantFactory());
        factories.Add(IfcDataType.IFCWARPINGMOMENTMEASURE, new lac());
        // A second run of keys begins here, most of them ending in SELECT. They share one table
        // with the keys above, so a name registered in both runs would make the constructor throw
        // on the second Add.
        factories.Add(IfcDataType.IFCACTORSELECT, new ActorSelectTypeFactory());
        factories.Add(IfcDataType.IFCAPPLIEDVALUESELECT, new IfcAppliedValueSelectFactory());
        factories.Add(IfcDataType.IFCAXIS2PLACEMENT, new IfcAxis2Placement4TypeFactory());
        factories.Add(IfcDataType.IFCBENDINGPARAMETERSELECT, new Ifc4BendingParameterSelectFactory());
        factories.Add(IfcDataType.IFCBOOLEANOPERAND, new BooleanOperandTypeFactory());
        factories.Add(IfcDataType.IFCCLASSIFICATIONREFERENCESELECT, new ClassificationReferenceSelect4Factory());
        factories.Add(IfcDataType.IFCCLASSIFICATIONSELECT, new ClassificationSelectFactory());
        factories.Add(IfcDataType.IFCCOLOUR, new gpd());
        factories.Add(IfcDataType.IFCCOLOURORFACTOR, new Ifc4ColourOrFactorFactory());
        factories.Add(IfcDataType.IFCCOORDINATEREFERENCESYSTEMSELECT, new CoordinateReferenceSystemSelectFactory2());
        factories.Add(IfcDataType.IFCCSGSELECT, new CsgSelectFactory());
        factories.Add(IfcDataType.IFCCURVEFONTORSCALEDCURVEFONTSELECT, new IfcCurveFontOrScaledCurveFontSelectFactory4());
        factories.Add(IfcDataType.IFCCURVEONSURFACE, new CurveOnSurfaceTypeFactory());
        factories.Add(IfcDataType.IFCCURVEOREDGECURVE, new Ifc4CurveOrEdgeCurveFactory());
        factories.Add(IfcDataType.IFCCURVESTYLEFONTSELECT, new Ifc4CurveStyleFontSelectFactory());
        factories.Add(IfcDataType.IFCDEFINITIONSELECT, new IfcDefinitionSelect4Factory());
        factories.Add(IfcDataType.IFCDERIVEDMEASUREVALUE, new DerivedMeasureValue4Factory());
        factories.Add(IfcDataType.IFCDOCUMENTSELECT, new DocumentSelectTypeFactory());
        factories.Add(IfcDataType.IFCFILLSTYLESELECT, new Ifc4FillStyleSelectTypeFactory());
        factories.Add(IfcDataType.IFCGEOMETRICSETSELECT, new GeometricSetSelectTypeFactory());
        factories.Add(IfcDataType.IFCGRIDPLACEMENTDIRECTIONSELECT, new GridPlacementSelectTypeFactory());
        factories.Add(IfcDataType.IFCHATCHLINEDISTANCESELECT, new IfcHatchLineDistanceSelect4Factory());
        factories.Add(IfcDataType.IFCLAYEREDITEM, new LayeredItemFactory());
        factories.Add(IfcDataType.IFCLIBRARYSELECT, new LibrarySelectFactory());
        factories.Add(IfcDataType.IFCLIGHTDISTRIBUTIONDATASOURCESELECT, new LightDistributionDataSourceSelect4Factory());
        factories.Add(IfcDataType.IFCMATERIALSELECT, new IfcMaterialSelect4TypeFactory());
        // IFCMEASUREVALUE, IFCSIMPLEVALUE and IFCVALUE further down are three separate keys, each
        // with its own factory class.
        factories.Add(IfcDataType.IFCMEASUREVALUE, new IfcMeasureValueTypeFactory());
        factories.Add(IfcDataType.IFCMETRICVALUESELECT, new MetricValueSelect4Factory());
        factories.Add(IfcDataType.IFCMODULUSOFROTATIONALSUBGRADEREACTIONSELECT, new lad());
        factories.Add(IfcDataType.IFCMODULUSOFSUBGRADEREACTIONSELECT, new ModulusSubgradeSelectFactory());
        factories.Add(IfcDataType.IFCMODULUSOFTRANSLATIONALSUBGRADEREACTIONSELECT, new TranslationalSubgradeSelectFactory());
        factories.Add(IfcDataType.IFCOBJECTREFERENCESELECT, new ObjectReferenceTypeFactory());
        factories.Add(IfcDataType.IFCPOINTORVERTEXPOINT, new PointOrVertexPointFactory());
        factories.Add(IfcDataType.IFCPRESENTATIONSTYLESELECT, new PresentationStyleSelect4TypeFactory());
        factories.Add(IfcDataType.IFCPROCESSSELECT, new ProcessSelectTypeFactory());
        factories.Add(IfcDataType.IFCPRODUCTREPRESENTATIONSELECT, new ProductRepresentationSelectFactory());
        factories.Add(IfcDataType.IFCPRODUCTSELECT, new IfcProductSelect4TypeFactory());
        factories.Add(IfcDataType.IFCPROPERTYSETDEFINITIONSELECT, new Ifc4PropertySetDefinitionSelectFactory());
        factories.Add(IfcDataType.IFCRESOURCEOBJECTSELECT, new ResourceObjectSelectFactory());
        factories.Add(IfcDataType.IFCRESOURCESELECT, new ResourceSelectFactory());
        factories.Add(IfcDataType.IFCROTATIONALSTIFFNESSSELECT, new RotationalStiffnessSelect4Factory());
        factories.Add(IfcDataType.IFCSEGMENTINDEXSELECT, new SegmentIndexSelectTypeFactory());
        factories.Add(IfcDataType.IFCSHELL, new ShellTypeFactory());
        factories.Add(IfcDataType.IFCSIMPLEVALUE, new IfcSimpleValueFactory());
        factories.Add(IfcDataType.IFCSIZESELECT, new SizeSelectTypeFactory2());
        factories.Add(IfcDataType.IFCSOLIDORSHELL, new Ifc4SolidOrShellTypeFactory());
        factories.Add(IfcDataType.IFCSPACEBOUNDARYSELECT, new IfcSpaceBoundarySelectFactory());
        factories.Add(IfcDataType.IFCSPECULARHIGHLIGHTSELECT, new IfcSpecularHighlightSelect4Factory());
        factories.Add(IfcDataType.IFCSTRUCTURALACTIVITYASSIGNMENTSELECT, new StructuralActivityAssignmentSelectFactory());
        factories.Add(IfcDataType.IFCSTYLEASSIGNMENTSELECT, new StyleAssignmentSelectTypeFactory());
        factories.Add(IfcDataType.IFCSURFACEORFACESURFACE, new SurfaceFaceSurfaceTypeFactory());
        factories.Add(IfcDataType.IFCSURFACESTYLEELEMENTSELECT, new SurfaceStyleElementSelectTypeFactory());
        factories.Add(IfcDataType.IFCTEXTFONTSELECT, new TextFontSelectFactory3());
        factories.Add(IfcDataType.IFCTIMEORRATIOSELECT, new TimeOrRatioSelectFactory());
        factories.Add(IfcDataType.IFCTRANSLATIONALSTIFFNESSSELECT, new IfcTranslationalStiffnessSelectFactory());
        factories.Add(IfcDataType.IFCTRIMMINGSELECT, new TrimmingSelectFactory());
        factories.Add(IfcDataType.IFCUNIT, new lbl());
        factories.Add(IfcDataType.IFCVALUE, new IfcValueTypeFactory());
        factories.Add(IfcDataType.IFCVECTORORDIRECTION, new VectorOrDirectionTypeFactory2());
        // This is the last registration. An IfcDataType member that is not listed in this
        // constructor is still accepted by Enum.Parse in LookupType, which then returns null for
        // it.
        factories.Add(IfcDataType.IFCWARPINGSTIFFNESSSELECT, new WarpingStiffnessSelectTypeFactory());
    }

    /// <summary>
    ///
    /// Parses a simple type or text declaration to create a typed IFC instance.
    ///
    /// </summary>
    /// <param name="text">The text notation of the text element to be parsed.</param>
    /// <returns>A IFC object of the IFC type</returns>
    public ZenviNor.FileFormats.Ifc.IIfcType LookupType(string text)
    {
        // Converts the text to an enum value by member name with letter case ignored, so
        // "IfcLabel" becomes IfcDataType.IFCLABEL. Enum.Parse throws ArgumentNullException for
        // null text, and ArgumentException for empty or blank text or a name that is not a member.
        // Unknown names therefore fail here instead of producing null. It also accepts a numeric
        // string such as "5", and comma-separated names, producing a value that may match no
        // registered key.
        IfcDataType t = (IfcDataType)System.Enum.Parse(typeof(IfcDataType), text, true);
        // Without this check, the Hashtable indexer would return null for an unregistered value,
        // and calling GetIfcType on it would throw NullReferenceException instead of the method
        // returning null.
        if (factories.ContainsKey(t))
        {
            // Trace for "IfcLabel": the key IFCLABEL finds the IfcLabelFactory instance added in
            // the constructor. That instance is cast to IIfcTypeProvider and asked for its type,
            // and the result is returned unchanged. The same factory instance answers every lookup
            // of this key.
            return ((IIfcTypeProvider)factories[t]).GetIfcType();
        }
        // Reached when the text parsed to an IfcDataType value that has no entry, for example a
        // numeric string whose value is not a registered key. Callers must handle both a null
        // result and an exception from the parse.
        return null;
    }
}
