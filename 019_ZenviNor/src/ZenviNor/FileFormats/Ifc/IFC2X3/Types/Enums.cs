/*
 * Declares int-backed enumerations that name the fixed choices of IFC2X3 schema attributes, such
 * as equipment kinds, currency codes, door styles and unit kinds. They have no methods and no
 * shared state. No member has an explicit value, so each enum numbers its members from zero in
 * declaration order, and inserting or reordering a member renumbers every member after it. Most
 * enums end with USERDEFINED and NOTDEFINED as fallback members, but several lack one or both. For
 * every enum, the default value is its first member.
 */
namespace ZenviNor.FileFormats.Ifc.IFC2X3.Types;

/// <summary>Types of cable segments</summary>
/// <remarks>IFC2X3 TC1 Release</remarks>
/// <EnumValues>
///     <EnumValue Name="CABLESEGMENT">The segment is an unspecified form of cable segment.</EnumValue>
///     <EnumValue Name="CONDUCTORSEGMENT">The segment is a linear run of conductor.</EnumValue>
/// </EnumValues>
[global::System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
[global::System.Runtime.InteropServices.ComVisibleAttribute(false)]
public enum IfcCableSegmentTypeEnum2X3
{
    /// <summary>
    /// CABLESEGMENT is value 0. A field of this type that is never assigned therefore reads as
    /// CABLESEGMENT, not NOTDEFINED. The four members run from 0 to 3 in the order shown.
    /// </summary>
    CABLESEGMENT,
    CONDUCTORSEGMENT,
    /// <summary>
    /// USERDEFINED is 2 here, but it is 3 in IfcChillerTypeEnum2X3 and 6 in IfcCoilTypeEnum2X3.
    /// Casting one of these enums to another through its int value does not map USERDEFINED to
    /// USERDEFINED, so convert by member name instead.
    /// </summary>
    USERDEFINED,
    NOTDEFINED
}

/// <summary>Types of changes made to the model.</summary>
/// <remarks>IFC2X3 TC1 Release</remarks>
/// <EnumValues>
///     <EnumValue Name="NOCHANGE">There has been no change in the model that changed the represented object.</EnumValue>
///     <EnumValue Name="MODIFIED">The physical or non-physical characteristics of the represented object were modified.</EnumValue>
///     <EnumValue Name="ADDED">The object was added.</EnumValue>
///     <EnumValue Name="DELETED">The object was deleted.</EnumValue>
///     <EnumValue Name="MODIFIEDADDED">The object had already existed but was repurposed and used as is, that is without change of the characteristics. This is equivalent to a new object except that the objectId was reused. This situation may develop when an object is deleted and a similar one added immediately afterwards but physically placed at a different spot and slightly changed. Rather than deleting it and creating new out of scratch it may be simpler to amend the existing.</EnumValue>
///     <EnumValue Name="MODIFIEDDELETED">For informational purposes only, for processing applications use NOCHANGE. In order to be able to restore a model to an earlier state and not deleting an entity but tagging it such that this entries existence is tracked, it might become necessary to exchange an entry that has been tagged as "deleted" between two applications. Instead of inventing a non-standard just the value MODIFIEDDELETED is propose to be used in this context.</EnumValue>
/// </EnumValues>
[global::System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
[global::System.Runtime.InteropServices.ComVisibleAttribute(false)]
public enum IfcChangeActionEnum2X3
{
    /// <summary>
    /// NOCHANGE is value 0 and is the default of this type. The enum has neither USERDEFINED nor
    /// NOTDEFINED, so there is no member for an action outside these six.
    /// </summary>
    NOCHANGE,
    MODIFIED,
    ADDED,
    DELETED,
    MODIFIEDADDED,
    MODIFIEDDELETED
}
/// <summary>
/// GeneratedCode marks the enum as tool output, and ComVisible(false) keeps it out of COM type
/// libraries. Every enum in this file carries the same pair of attributes.
/// </summary>
[global::System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
[global::System.Runtime.InteropServices.ComVisibleAttribute(false)]
public enum IfcChillerTypeEnum2X3
{
    /// <summary>
    /// AIRCOOLED is 0 here but 4 in IfcCondenserTypeEnum2X3. A shared member name does not mean a
    /// shared numeric value.
    /// </summary>
    AIRCOOLED,
    WATERCOOLED,
    HEATRECOVERY,
    USERDEFINED,
    NOTDEFINED
}
[global::System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
[global::System.Runtime.InteropServices.ComVisibleAttribute(false)]
public enum IfcCoilTypeEnum2X3
{
    DXCOOLINGCOIL,
    WATERCOOLINGCOIL,
    STEAMHEATINGCOIL,
    WATERHEATINGCOIL,
    ELECTRICHEATINGCOIL,
    GASHEATINGCOIL,
    USERDEFINED,
    NOTDEFINED
}
[global::System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
[global::System.Runtime.InteropServices.ComVisibleAttribute(false)]
public enum IfcColumnTypeEnum2X3
{
    /// <summary>
    /// There is one named kind, so USERDEFINED is 1 and NOTDEFINED is 2. The default is COLUMN.
    /// </summary>
    COLUMN,
    USERDEFINED,
    NOTDEFINED
}
[global::System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
[global::System.Runtime.InteropServices.ComVisibleAttribute(false)]
public enum IfcCompressorTypeEnum2X3
{
    /// <summary>
    /// There are seventeen members, numbered 0 to 16, so USERDEFINED is 15 and NOTDEFINED is 16. A
    /// new kind added before TWINSCREW would shift both of them and every later kind.
    /// </summary>
    DYNAMIC,
    RECIPROCATING,
    ROTARY,
    SCROLL,
    TROCHOIDAL,
    SINGLESTAGE,
    BOOSTER,
    OPENTYPE,
    HERMETIC,
    SEMIHERMETIC,
    WELDEDSHELLHERMETIC,
    ROLLINGPISTON,
    ROTARYVANE,
    SINGLESCREW,
    TWINSCREW,
    USERDEFINED,
    NOTDEFINED
}
[global::System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
[global::System.Runtime.InteropServices.ComVisibleAttribute(false)]
public enum IfcCondenserTypeEnum2X3
{
    WATERCOOLEDSHELLTUBE,
    WATERCOOLEDSHELLCOIL,
    WATERCOOLEDTUBEINTUBE,
    WATERCOOLEDBRAZEDPLATE,
    AIRCOOLED,
    EVAPORATIVECOOLED,
    USERDEFINED,
    NOTDEFINED
}
[global::System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
[global::System.Runtime.InteropServices.ComVisibleAttribute(false)]
public enum IfcConnectionTypeEnum2X3
{
    /// <summary>
    /// The enum has NOTDEFINED (3) but no USERDEFINED, so a connection outside these kinds has no
    /// member of its own. An unassigned value reads as ATPATH.
    /// </summary>
    ATPATH,
    ATSTART,
    ATEND,
    NOTDEFINED
}
[global::System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
[global::System.Runtime.InteropServices.ComVisibleAttribute(false)]
public enum IfcConstraintEnum2X3
{
    /// <summary>
    /// HARD is 0 and so is the default. A constraint that is never set reads as the strictest
    /// choice, not as NOTDEFINED.
    /// </summary>
    HARD,
    SOFT,
    ADVISORY,
    USERDEFINED,
    NOTDEFINED
}
[global::System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
[global::System.Runtime.InteropServices.ComVisibleAttribute(false)]
public enum IfcControllerTypeEnum2X3
{
    FLOATING,
    PROPORTIONAL,
    PROPORTIONALINTEGRAL,
    PROPORTIONALINTEGRALDERIVATIVE,
    TIMEDTWOPOSITION,
    TWOPOSITION,
    USERDEFINED,
    NOTDEFINED
}
[global::System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
[global::System.Runtime.InteropServices.ComVisibleAttribute(false)]
public enum IfcCooledBeamTypeEnum2X3
{
    ACTIVE,
    PASSIVE,
    USERDEFINED,
    NOTDEFINED
}
[global::System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
[global::System.Runtime.InteropServices.ComVisibleAttribute(false)]
public enum IfcCoolingTowerTypeEnum2X3
{
    NATURALDRAFT,
    MECHANICALINDUCEDDRAFT,
    MECHANICALFORCEDDRAFT,
    USERDEFINED,
    NOTDEFINED
}
[global::System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
[global::System.Runtime.InteropServices.ComVisibleAttribute(false)]
public enum IfcCostScheduleTypeEnum2X3
{
    BUDGET,
    COSTPLAN,
    ESTIMATE,
    TENDER,
    PRICEDBILLOFQUANTITIES,
    UNPRICEDBILLOFQUANTITIES,
    SCHEDULEOFRATES,
    USERDEFINED,
    NOTDEFINED
}
[global::System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
[global::System.Runtime.InteropServices.ComVisibleAttribute(false)]
public enum IfcCoveringTypeEnum2X3
{
    /// <summary>
    /// There are eight named kinds, numbered 0 to 7, so USERDEFINED is 8 and NOTDEFINED is 9.
    /// </summary>
    CEILING,
    FLOORING,
    CLADDING,
    ROOFING,
    INSULATION,
    MEMBRANE,
    SLEEVING,
    WRAPPING,
    USERDEFINED,
    NOTDEFINED
}
[global::System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
[global::System.Runtime.InteropServices.ComVisibleAttribute(false)]
public enum IfcCurrencyEnum2X3
{
    /// <summary>
    /// Members are three-letter codes in alphabetical order from AED (0) to ZWD (81). ToString
    /// returns exactly these letters. There is no USERDEFINED or NOTDEFINED member, so AED is the
    /// default, and a code that is not listed cannot be represented by name.
    /// </summary>
    AED,
    AES,
    ATS,
    AUD,
    BBD,
    BEG,
    BGL,
    BHD,
    BMD,
    BND,
    BRL,
    BSD,
    BWP,
    BZD,
    CAD,
    CBD,
    CHF,
    CLP,
    CNY,
    CYS,
    CZK,
    DDP,
    DEM,
    DKK,
    EGL,
    EST,
    EUR,
    FAK,
    FIM,
    FJD,
    FKP,
    FRF,
    GBP,
    GIP,
    GMD,
    GRX,
    HKD,
    HUF,
    ICK,
    IDR,
    ILS,
    INR,
    IRP,
    ITL,
    JMD,
    JOD,
    JPY,
    KES,
    KRW,
    KWD,
    KYD,
    LKR,
    LUF,
    MTL,
    MUR,
    MXN,
    MYR,
    NLG,
    NZD,
    OMR,
    PGK,
    PHP,
    PKR,
    PLN,
    PTN,
    QAR,
    RUR,
    SAR,
    SCR,
    SEK,
    SGD,
    SKP,
    THB,
    TRL,
    TTD,
    TWD,
    USD,
    VEB,
    VND,
    XEU,
    ZAR,
    ZWD,
    /// <summary>
    /// NOK stands outside the alphabetical run and holds value 82. Moving it after NLG would make
    /// it 58, and NZD and every later code would each shift up by one.
    /// </summary>
    NOK
}
[global::System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
[global::System.Runtime.InteropServices.ComVisibleAttribute(false)]
public enum IfcCurtainWallTypeEnum2X3
{
    /// <summary>
    /// There are only two members, so USERDEFINED is 0 and is the default. An unassigned value
    /// reads as user-defined rather than NOTDEFINED.
    /// </summary>
    USERDEFINED,
    NOTDEFINED
}
[global::System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
[global::System.Runtime.InteropServices.ComVisibleAttribute(false)]
public enum IfcDamperTypeEnum2X3
{
    /// <summary>
    /// There are eleven named kinds, numbered 0 to 10, so USERDEFINED is 11 and NOTDEFINED is 12.
    /// </summary>
    CONTROLDAMPER,
    FIREDAMPER,
    SMOKEDAMPER,
    FIRESMOKEDAMPER,
    BACKDRAFTDAMPER,
    RELIEFDAMPER,
    BLASTDAMPER,
    GRAVITYDAMPER,
    GRAVITYRELIEFDAMPER,
    BALANCINGDAMPER,
    FUMEHOODEXHAUST,
    USERDEFINED,
    NOTDEFINED
}
[global::System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
[global::System.Runtime.InteropServices.ComVisibleAttribute(false)]
public enum IfcDataOriginEnum2X3
{
    MEASURED,
    PREDICTED,
    SIMULATED,
    USERDEFINED,
    NOTDEFINED
}
[global::System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
[global::System.Runtime.InteropServices.ComVisibleAttribute(false)]
public enum IfcDerivedUnitEnum2X3
{
    /// <summary>
    /// Forty-eight named units take values 0 to 47. USERDEFINED is 48, and there is no NOTDEFINED
    /// member, so an unassigned value reads as ANGULARVELOCITYUNIT.
    /// </summary>
    ANGULARVELOCITYUNIT,
    COMPOUNDPLANEANGLEUNIT,
    DYNAMICVISCOSITYUNIT,
    HEATFLUXDENSITYUNIT,
    INTEGERCOUNTRATEUNIT,
    ISOTHERMALMOISTURECAPACITYUNIT,
    KINEMATICVISCOSITYUNIT,
    LINEARVELOCITYUNIT,
    MASSDENSITYUNIT,
    MASSFLOWRATEUNIT,
    MOISTUREDIFFUSIVITYUNIT,
    MOLECULARWEIGHTUNIT,
    SPECIFICHEATCAPACITYUNIT,
    THERMALADMITTANCEUNIT,
    THERMALCONDUCTANCEUNIT,
    THERMALRESISTANCEUNIT,
    THERMALTRANSMITTANCEUNIT,
    VAPORPERMEABILITYUNIT,
    VOLUMETRICFLOWRATEUNIT,
    ROTATIONALFREQUENCYUNIT,
    TORQUEUNIT,
    MOMENTOFINERTIAUNIT,
    LINEARMOMENTUNIT,
    LINEARFORCEUNIT,
    PLANARFORCEUNIT,
    MODULUSOFELASTICITYUNIT,
    SHEARMODULUSUNIT,
    LINEARSTIFFNESSUNIT,
    ROTATIONALSTIFFNESSUNIT,
    MODULUSOFSUBGRADEREACTIONUNIT,
    ACCELERATIONUNIT,
    CURVATUREUNIT,
    HEATINGVALUEUNIT,
    IONCONCENTRATIONUNIT,
    LUMINOUSINTENSITYDISTRIBUTIONUNIT,
    MASSPERLENGTHUNIT,
    MODULUSOFLINEARSUBGRADEREACTIONUNIT,
    MODULUSOFROTATIONALSUBGRADEREACTIONUNIT,
    PHUNIT,
    ROTATIONALMASSUNIT,
    SECTIONAREAINTEGRALUNIT,
    SECTIONMODULUSUNIT,
    SOUNDPOWERUNIT,
    SOUNDPRESSUREUNIT,
    TEMPERATUREGRADIENTUNIT,
    THERMALEXPANSIONCOEFFICIENTUNIT,
    WARPINGCONSTANTUNIT,
    WARPINGMOMENTUNIT,
    USERDEFINED
}
[global::System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
[global::System.Runtime.InteropServices.ComVisibleAttribute(false)]
public enum IfcDimensionExtentUsage2X3
{
    /// <summary>
    /// There is no fallback member. ORIGIN is 0 and is the default, so an unset usage cannot be
    /// told apart from ORIGIN.
    /// </summary>
    ORIGIN,
    TARGET
}
[global::System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
[global::System.Runtime.InteropServices.ComVisibleAttribute(false)]
public enum IfcDirectionSenseEnum2X3
{
    /// <summary>
    /// POSITIVE is 0, so any unassigned value reads as POSITIVE. No member marks a sense that is
    /// not defined.
    /// </summary>
    POSITIVE,
    NEGATIVE
}
[global::System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
[global::System.Runtime.InteropServices.ComVisibleAttribute(false)]
public enum IfcDistributionChamberElementTypeEnum2X3
{
    FORMEDDUCT,
    INSPECTIONCHAMBER,
    INSPECTIONPIT,
    MANHOLE,
    METERCHAMBER,
    SUMP,
    TRENCH,
    VALVECHAMBER,
    USERDEFINED,
    NOTDEFINED
}
[global::System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
[global::System.Runtime.InteropServices.ComVisibleAttribute(false)]
public enum IfcDocumentConfidentialityEnum2X3
{
    /// <summary>
    /// PUBLIC is 0 and so is the default. A document whose confidentiality is never set reads as
    /// PUBLIC rather than NOTDEFINED.
    /// </summary>
    PUBLIC,
    RESTRICTED,
    CONFIDENTIAL,
    PERSONAL,
    USERDEFINED,
    NOTDEFINED
}
[global::System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
[global::System.Runtime.InteropServices.ComVisibleAttribute(false)]
public enum IfcDocumentStatusEnum2X3
{
    /// <summary>
    /// The enum has NOTDEFINED (4) but no USERDEFINED. DRAFT is the default.
    /// </summary>
    DRAFT,
    FINALDRAFT,
    FINAL,
    REVISION,
    NOTDEFINED
}
[global::System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
[global::System.Runtime.InteropServices.ComVisibleAttribute(false)]
public enum IfcDoorPanelOperationEnum2X3
{
    /// <summary>
    /// SWINGING is 0. REVOLVING is 4 and ROLLINGUP is 5 here, but in IfcDoorStyleOperationEnum2X3
    /// the same names are 14 and 15.
    /// </summary>
    SWINGING,
    /// <summary>
    /// ToString keeps the underscore. Unlike most names in this file, this one separates its words,
    /// so any text produced from it reads DOUBLE_ACTING.
    /// </summary>
    DOUBLE_ACTING,
    SLIDING,
    FOLDING,
    REVOLVING,
    ROLLINGUP,
    USERDEFINED,
    NOTDEFINED
}
[global::System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
[global::System.Runtime.InteropServices.ComVisibleAttribute(false)]
public enum IfcDoorPanelPositionEnum2X3
{
    /// <summary>
    /// The enum has NOTDEFINED (3) but no USERDEFINED. An unassigned position reads as LEFT.
    /// </summary>
    LEFT,
    MIDDLE,
    RIGHT,
    NOTDEFINED
}
[global::System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
[global::System.Runtime.InteropServices.ComVisibleAttribute(false)]
public enum IfcDoorStyleConstructionEnum2X3
{
    /// <summary>
    /// Several names join words with underscores, such as HIGH_GRADE_STEEL. ToString reproduces
    /// these names exactly as they are spelled.
    /// </summary>
    ALUMINIUM,
    HIGH_GRADE_STEEL,
    STEEL,
    WOOD,
    ALUMINIUM_WOOD,
    ALUMINIUM_PLASTIC,
    PLASTIC,
    USERDEFINED,
    NOTDEFINED
}
[global::System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
[global::System.Runtime.InteropServices.ComVisibleAttribute(false)]
public enum IfcDoorStyleOperationEnum2X3
{
    /// <summary>
    /// There are sixteen named operations, numbered 0 to 15, so USERDEFINED is 16 and NOTDEFINED is
    /// 17. An unassigned value reads as SINGLE_SWING_LEFT.
    /// </summary>
    SINGLE_SWING_LEFT,
    SINGLE_SWING_RIGHT,
    DOUBLE_DOOR_SINGLE_SWING,
    DOUBLE_DOOR_SINGLE_SWING_OPPOSITE_LEFT,
    DOUBLE_DOOR_SINGLE_SWING_OPPOSITE_RIGHT,
    DOUBLE_SWING_LEFT,
    DOUBLE_SWING_RIGHT,
    DOUBLE_DOOR_DOUBLE_SWING,
    SLIDING_TO_LEFT,
    SLIDING_TO_RIGHT,
    DOUBLE_DOOR_SLIDING,
    FOLDING_TO_LEFT,
    FOLDING_TO_RIGHT,
    DOUBLE_DOOR_FOLDING,
    REVOLVING,
    ROLLINGUP,
    USERDEFINED,
    NOTDEFINED
}
[global::System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
[global::System.Runtime.InteropServices.ComVisibleAttribute(false)]
public enum IfcDuctFittingTypeEnum2X3
{
    BEND,
    CONNECTOR,
    ENTRY,
    EXIT,
    JUNCTION,
    OBSTRUCTION,
    TRANSITION,
    USERDEFINED,
    NOTDEFINED
}
[global::System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
[global::System.Runtime.InteropServices.ComVisibleAttribute(false)]
public enum IfcDuctSegmentTypeEnum2X3
{
    RIGIDSEGMENT,
    FLEXIBLESEGMENT,
    USERDEFINED,
    NOTDEFINED
}
[global::System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
[global::System.Runtime.InteropServices.ComVisibleAttribute(false)]
public enum IfcDuctSilencerTypeEnum2X3
{
    FLATOVAL,
    RECTANGULAR,
    ROUND,
    USERDEFINED,
    NOTDEFINED
}
[global::System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
[global::System.Runtime.InteropServices.ComVisibleAttribute(false)]
public enum IfcElectricApplianceTypeEnum2X3
{
    /// <summary>
    /// Twenty-four appliance kinds take values 0 to 23, so USERDEFINED is 24 and NOTDEFINED is 25.
    /// COMPUTER is the default.
    /// </summary>
    COMPUTER,
    DIRECTWATERHEATER,
    DISHWASHER,
    ELECTRICCOOKER,
    ELECTRICHEATER,
    FACSIMILE,
    FREESTANDINGFAN,
    FREEZER,
    FRIDGE_FREEZER,
    HANDDRYER,
    INDIRECTWATERHEATER,
    MICROWAVE,
    PHOTOCOPIER,
    PRINTER,
    REFRIGERATOR,
    RADIANTHEATER,
    SCANNER,
    TELEPHONE,
    TUMBLEDRYER,
    TV,
    VENDINGMACHINE,
    WASHINGMACHINE,
    WATERHEATER,
    WATERCOOLER,
    USERDEFINED,
    NOTDEFINED
}
[global::System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
[global::System.Runtime.InteropServices.ComVisibleAttribute(false)]
public enum IfcElectricCurrentEnum2X3
{
    /// <summary>
    /// ALTERNATING is 0 and so is the default. NOTDEFINED is 2, and there is no USERDEFINED member.
    /// </summary>
    ALTERNATING,
    DIRECT,
    NOTDEFINED
}
[global::System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
[global::System.Runtime.InteropServices.ComVisibleAttribute(false)]
public enum IfcElectricDistributionPointFunctionEnum2X3
{
    ALARMPANEL,
    CONSUMERUNIT,
    CONTROLPANEL,
    DISTRIBUTIONBOARD,
    GASDETECTORPANEL,
    INDICATORPANEL,
    MIMICPANEL,
    MOTORCONTROLCENTRE,
    SWITCHBOARD,
    USERDEFINED,
    NOTDEFINED
}
[global::System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
[global::System.Runtime.InteropServices.ComVisibleAttribute(false)]
public enum IfcElectricFlowStorageDeviceTypeEnum2X3
{
    BATTERY,
    CAPACITORBANK,
    HARMONICFILTER,
    INDUCTORBANK,
    UPS,
    USERDEFINED,
    NOTDEFINED
}
[global::System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
[global::System.Runtime.InteropServices.ComVisibleAttribute(false)]
public enum IfcElectricGeneratorTypeEnum2X3
{
    /// <summary>
    /// As in IfcCurtainWallTypeEnum2X3, USERDEFINED is 0 and is the default, while NOTDEFINED is 1.
    /// </summary>
    USERDEFINED,
    NOTDEFINED
}
[global::System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
[global::System.Runtime.InteropServices.ComVisibleAttribute(false)]
public enum IfcElectricHeaterTypeEnum2X3
{
    ELECTRICPOINTHEATER,
    ELECTRICCABLEHEATER,
    ELECTRICMATHEATER,
    USERDEFINED,
    NOTDEFINED
}
[global::System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
[global::System.Runtime.InteropServices.ComVisibleAttribute(false)]
public enum IfcElectricMotorTypeEnum2X3
{
    /// <summary>
    /// DC is 0, so an unassigned motor type reads as DC. USERDEFINED is 5 and NOTDEFINED is 6.
    /// </summary>
    DC,
    INDUCTION,
    POLYPHASE,
    RELUCTANCESYNCHRONOUS,
    SYNCHRONOUS,
    USERDEFINED,
    NOTDEFINED
}
[global::System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
[global::System.Runtime.InteropServices.ComVisibleAttribute(false)]
public enum IfcElectricTimeControlTypeEnum2X3
{
    TIMECLOCK,
    TIMEDELAY,
    RELAY,
    USERDEFINED,
    NOTDEFINED
}
[global::System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
[global::System.Runtime.InteropServices.ComVisibleAttribute(false)]
public enum IfcElementAssemblyTypeEnum2X3
{
    /// <summary>
    /// There are nine named assemblies, numbered 0 to 8, so USERDEFINED is 9 and NOTDEFINED is 10.
    /// </summary>
    ACCESSORY_ASSEMBLY,
    ARCH,
    BEAM_GRID,
    BRACED_FRAME,
    GIRDER,
    REINFORCEMENT_UNIT,
    RIGID_FRAME,
    SLAB_FIELD,
    TRUSS,
    USERDEFINED,
    NOTDEFINED
}
[global::System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
[global::System.Runtime.InteropServices.ComVisibleAttribute(false)]
public enum IfcElementCompositionEnum2X3
{
    /// <summary>
    /// There is no fallback member. COMPLEX is 0 and is the default, so an unset composition reads
    /// as COMPLEX.
    /// </summary>
    COMPLEX,
    ELEMENT,
    PARTIAL
}
[global::System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
[global::System.Runtime.InteropServices.ComVisibleAttribute(false)]
public enum IfcEnergySequenceEnum2X3
{
    PRIMARY,
    SECONDARY,
    TERTIARY,
    AUXILIARY,
    USERDEFINED,
    NOTDEFINED
}
[global::System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
[global::System.Runtime.InteropServices.ComVisibleAttribute(false)]
public enum IfcEnvironmentalImpactCategoryEnum2X3
{
    COMBINEDVALUE,
    DISPOSAL,
    EXTRACTION,
    INSTALLATION,
    MANUFACTURE,
    TRANSPORTATION,
    USERDEFINED,
    NOTDEFINED
}
[global::System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
[global::System.Runtime.InteropServices.ComVisibleAttribute(false)]
public enum IfcEvaporativeCoolerTypeEnum2X3
{
    DIRECTEVAPORATIVERANDOMMEDIAAIRCOOLER,
    DIRECTEVAPORATIVERIGIDMEDIAAIRCOOLER,
    DIRECTEVAPORATIVESLINGERSPACKAGEDAIRCOOLER,
    DIRECTEVAPORATIVEPACKAGEDROTARYAIRCOOLER,
    DIRECTEVAPORATIVEAIRWASHER,
    INDIRECTEVAPORATIVEPACKAGEAIRCOOLER,
    INDIRECTEVAPORATIVEWETCOIL,
    INDIRECTEVAPORATIVECOOLINGTOWERORCOILCOOLER,
    INJALLARIOIRECTCOMBINATION,
    /// <summary>
    /// Nine named cooler kinds come before this member, so USERDEFINED is 9 and NOTDEFINED is 10.
    /// </summary>
    USERDEFINED,
    NOTDEFINED
}
[global::System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
[global::System.Runtime.InteropServices.ComVisibleAttribute(false)]
public enum IfcEvaporatorTypeEnum2X3
{
    DIRECTEXPANSIONSHELLANDTUBE,
    DIRECTEXPANSIONTUBEINTUBE,
    DIRECTEXPANSIONBRAZEDPLATE,
    FLOODEDSHELLANDTUBE,
    SHELLANDCOIL,
    USERDEFINED,
    NOTDEFINED
}
[global::System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
[global::System.Runtime.InteropServices.ComVisibleAttribute(false)]
public enum IfcFanTypeEnum2X3
{
    /// <summary>
    /// There are seven fan kinds, numbered 0 to 6, so USERDEFINED is 7 and NOTDEFINED is 8.
    /// </summary>
    CENTRIFUGALFORWARDCURVED,
    CENTRIFUGALRADIAL,
    CENTRIFUGALBACKWARDINCLINEDCURVED,
    CENTRIFUGALAIRFOIL,
    TUBEAXIAL,
    VANEAXIAL,
    PROPELLORAXIAL,
    USERDEFINED,
    NOTDEFINED
}
[global::System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
[global::System.Runtime.InteropServices.ComVisibleAttribute(false)]
public enum IfcFilterTypeEnum2X3
{
    AIRPARTICLEFILTER,
    ODORFILTER,
    OILFILTER,
    STRAINER,
    WATERFILTER,
    USERDEFINED,
    NOTDEFINED
}
[global::System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
[global::System.Runtime.InteropServices.ComVisibleAttribute(false)]
public enum IfcFireSuppressionTerminalTypeEnum2X3
{
    BREECHINGINLET,
    FIREHYDRANT,
    HOSEREEL,
    SPRINKLER,
    SPRINKLERDEFLECTOR,
    USERDEFINED,
    NOTDEFINED
}
[global::System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
[global::System.Runtime.InteropServices.ComVisibleAttribute(false)]
public enum IfcFlowDirectionEnum2X3
{
    /// <summary>
    /// The enum has no Flags attribute, and SOURCE is 0 while SINK is 1. SOURCE | SINK therefore
    /// evaluates to 1, which is SINK, so a two-way direction must use SOURCEANDSINK (2) explicitly.
    /// </summary>
    SOURCE,
    SINK,
    SOURCEANDSINK,
    NOTDEFINED
}
[global::System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
[global::System.Runtime.InteropServices.ComVisibleAttribute(false)]
public enum IfcFlowInstrumentTypeEnum2X3
{
    PRESSUREGAUGE,
    THERMOMETER,
    AMMETER,
    FREQUENCYMETER,
    POWERFACTORMETER,
    PHASEANGLEMETER,
    /// <summary>
    /// The two voltmeter names are kept apart by their underscore suffixes. ToString returns
    /// VOLTMETER_PEAK or VOLTMETER_RMS unchanged.
    /// </summary>
    VOLTMETER_PEAK,
    VOLTMETER_RMS,
    USERDEFINED,
    NOTDEFINED
}
[global::System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
[global::System.Runtime.InteropServices.ComVisibleAttribute(false)]
public enum IfcFlowMeterTypeEnum2X3
{
    ELECTRICMETER,
    ENERGYMETER,
    FLOWMETER,
    GASMETER,
    OILMETER,
    WATERMETER,
    USERDEFINED,
    NOTDEFINED
}
[global::System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
[global::System.Runtime.InteropServices.ComVisibleAttribute(false)]
public enum IfcFootingTypeEnum2X3
{
    /// <summary>
    /// FOOTING_BEAM is 0 and is the default. USERDEFINED is 4 and NOTDEFINED is 5.
    /// </summary>
    FOOTING_BEAM,
    PAD_FOOTING,
    PILE_CAP,
    STRIP_FOOTING,
    USERDEFINED,
    NOTDEFINED
}
[global::System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
[global::System.Runtime.InteropServices.ComVisibleAttribute(false)]
public enum IfcGasTerminalTypeEnum2X3
{
    /// <summary>
    /// There are three named terminals, numbered 0 to 2, so USERDEFINED is 3 and NOTDEFINED is 4.
    /// An unassigned value reads as GASAPPLIANCE.
    /// </summary>
    GASAPPLIANCE,
    GASBOOSTER,
    GASBURNER,
    USERDEFINED,
    NOTDEFINED
}
