using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.StepParser;

namespace ZenviNor.FileFormats.Ifc.IFC4.Types {
    /// <summary>
    /// Enumeration: IfcFlowDirectionEnum4
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    [System.Runtime.InteropServices.ComVisibleAttribute(false)]
    public enum IfcFlowDirectionEnum4 {
        SOURCE,
        SINK,
        SOURCEANDSINK,
        NOTDEFINED,
    }

    /// <summary>
    /// Enumeration: IfcFlowInstrumentTypeEnum4
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    [System.Runtime.InteropServices.ComVisibleAttribute(false)]
    public enum IfcFlowInstrumentTypeEnum4 {
        PRESSUREGAUGE,
        THERMOMETER,
        AMMETER,
        FREQUENCYMETER,
        POWERFACTORMETER,
        PHASEANGLEMETER,
        VOLTMETER_PEAK,
        VOLTMETER_RMS,
        USERDEFINED,
        NOTDEFINED,
    }

    /// <summary>
    /// Enumeration: IfcFlowMeterTypeEnum4
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    [System.Runtime.InteropServices.ComVisibleAttribute(false)]
    public enum IfcFlowMeterTypeEnum4 {
        ENERGYMETER,
        GASMETER,
        OILMETER,
        WATERMETER,
        USERDEFINED,
        NOTDEFINED,
    }

    /// <summary>
    /// Enumeration: IfcFootingTypeEnum4
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    [System.Runtime.InteropServices.ComVisibleAttribute(false)]
    public enum IfcFootingTypeEnum4 {
        CAISSON_FOUNDATION,
        FOOTING_BEAM,
        PAD_FOOTING,
        PILE_CAP,
        STRIP_FOOTING,
        USERDEFINED,
        NOTDEFINED,
    }

    /// <summary>
    /// Enumeration: IfcFurnitureTypeEnum4
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    [System.Runtime.InteropServices.ComVisibleAttribute(false)]
    public enum IfcFurnitureTypeEnum4 {
        CHAIR,
        TABLE,
        DESK,
        BED,
        FILECABINET,
        SHELF,
        SOFA,
        USERDEFINED,
        NOTDEFINED,
    }

    /// <summary>
    /// Enumeration: IfcGeographicElementTypeEnum4
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    [System.Runtime.InteropServices.ComVisibleAttribute(false)]
    public enum IfcGeographicElementTypeEnum4 {
        TERRAIN,
        USERDEFINED,
        NOTDEFINED,
    }

    /// <summary>
    /// Enumeration: IfcGeometricProjectionEnum4
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    [System.Runtime.InteropServices.ComVisibleAttribute(false)]
    public enum IfcGeometricProjectionEnum4 {
        GRAPH_VIEW,
        SKETCH_VIEW,
        MODEL_VIEW,
        PLAN_VIEW,
        REFLECTED_PLAN_VIEW,
        SECTION_VIEW,
        ELEVATION_VIEW,
        USERDEFINED,
        NOTDEFINED,
    }

    /// <summary>
    /// Enumeration: IfcGlobalOrLocalEnum4
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    [System.Runtime.InteropServices.ComVisibleAttribute(false)]
    public enum IfcGlobalOrLocalEnum4 {
        GLOBAL_COORDS,
        LOCAL_COORDS,
    }

    /// <summary>
    /// Enumeration: IfcGridTypeEnum4
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    [System.Runtime.InteropServices.ComVisibleAttribute(false)]
    public enum IfcGridTypeEnum4 {
        RECTANGULAR,
        RADIAL,
        TRIANGULAR,
        IRREGULAR,
        USERDEFINED,
        NOTDEFINED,
    }

    /// <summary>
    /// Enumeration: IfcHeatExchangerTypeEnum4
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    [System.Runtime.InteropServices.ComVisibleAttribute(false)]
    public enum IfcHeatExchangerTypeEnum4 {
        PLATE,
        SHELLANDTUBE,
        USERDEFINED,
        NOTDEFINED,
    }

    /// <summary>
    /// Enumeration: IfcHumidifierTypeEnum4
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    [System.Runtime.InteropServices.ComVisibleAttribute(false)]
    public enum IfcHumidifierTypeEnum4 {
        STEAMINJECTION,
        ADIABATICAIRWASHER,
        ADIABATICPAN,
        ADIABATICWETTEDELEMENT,
        ADIABATICATOMIZING,
        ADIABATICULTRASONIC,
        ADIABATICRIGIDMEDIA,
        ADIABATICCOMPRESSEDAIRNOZZLE,
        ASSISTEDELECTRIC,
        ASSISTEDNATURALGAS,
        ASSISTEDPROPANE,
        ASSISTEDBUTANE,
        ASSISTEDSTEAM,
        USERDEFINED,
        NOTDEFINED,
    }

    /// <summary>
    /// Enumeration: IfcInterceptorTypeEnum4
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    [System.Runtime.InteropServices.ComVisibleAttribute(false)]
    public enum IfcInterceptorTypeEnum4 {
        CYCLONIC,
        GREASE,
        OIL,
        PETROL,
        USERDEFINED,
        NOTDEFINED,
    }

    /// <summary>
    /// Enumeration: IfcInternalOrExternalEnum4
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    [System.Runtime.InteropServices.ComVisibleAttribute(false)]
    public enum IfcInternalOrExternalEnum4 {
        INTERNAL,
        EXTERNAL,
        EXTERNAL_EARTH,
        EXTERNAL_WATER,
        EXTERNAL_FIRE,
        NOTDEFINED,
    }

    /// <summary>
    /// Enumeration: IfcInventoryTypeEnum4
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    [System.Runtime.InteropServices.ComVisibleAttribute(false)]
    public enum IfcInventoryTypeEnum4 {
        ASSETINVENTORY,
        SPACEINVENTORY,
        FURNITUREINVENTORY,
        USERDEFINED,
        NOTDEFINED,
    }

    /// <summary>
    /// Enumeration: IfcJunctionBoxTypeEnum4
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    [System.Runtime.InteropServices.ComVisibleAttribute(false)]
    public enum IfcJunctionBoxTypeEnum4 {
        DATA,
        POWER,
        USERDEFINED,
        NOTDEFINED,
    }

    /// <summary>
    /// Enumeration: IfcKnotType4
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    [System.Runtime.InteropServices.ComVisibleAttribute(false)]
    public enum IfcKnotType4 {
        UNIFORM_KNOTS,
        QUASI_UNIFORM_KNOTS,
        PIECEWISE_BEZIER_KNOTS,
        UNSPECIFIED,
    }

    /// <summary>
    /// Enumeration: IfcLaborResourceTypeEnum4
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    [System.Runtime.InteropServices.ComVisibleAttribute(false)]
    public enum IfcLaborResourceTypeEnum4 {
        ADMINISTRATION,
        CARPENTRY,
        CLEANING,
        CONCRETE,
        DRYWALL,
        ELECTRIC,
        FINISHING,
        FLOORING,
        GENERAL,
        HVAC,
        LANDSCAPING,
        MASONRY,
        PAINTING,
        PAVING,
        PLUMBING,
        ROOFING,
        SITEGRADING,
        STEELWORK,
        SURVEYING,
        USERDEFINED,
        NOTDEFINED,
    }

    /// <summary>
    /// Enumeration: IfcLampTypeEnum4
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    [System.Runtime.InteropServices.ComVisibleAttribute(false)]
    public enum IfcLampTypeEnum4 {
        COMPACTFLUORESCENT,
        FLUORESCENT,
        HALOGEN,
        HIGHPRESSUREMERCURY,
        HIGHPRESSURESODIUM,
        LED,
        METALHALIDE,
        OLED,
        TUNGSTENFILAMENT,
        USERDEFINED,
        NOTDEFINED,
    }

    /// <summary>
    /// Enumeration: IfcLayerSetDirectionEnum4
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    [System.Runtime.InteropServices.ComVisibleAttribute(false)]
    public enum IfcLayerSetDirectionEnum4 {
        AXIS1,
        AXIS2,
        AXIS3,
    }

    /// <summary>
    /// Enumeration: IfcLightDistributionCurveEnum4
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    [System.Runtime.InteropServices.ComVisibleAttribute(false)]
    public enum IfcLightDistributionCurveEnum4 {
        TYPE_A,
        TYPE_B,
        TYPE_C,
        NOTDEFINED,
    }

    /// <summary>
    /// Enumeration: IfcLightEmissionSourceEnum4
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    [System.Runtime.InteropServices.ComVisibleAttribute(false)]
    public enum IfcLightEmissionSourceEnum4 {
        COMPACTFLUORESCENT,
        FLUORESCENT,
        HIGHPRESSUREMERCURY,
        HIGHPRESSURESODIUM,
        LIGHTEMITTINGDIODE,
        LOWPRESSURESODIUM,
        LOWVOLTAGEHALOGEN,
        MAINVOLTAGEHALOGEN,
        METALHALIDE,
        TUNGSTENFILAMENT,
        NOTDEFINED,
    }

    /// <summary>
    /// Enumeration: IfcLightFixtureTypeEnum4
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    [System.Runtime.InteropServices.ComVisibleAttribute(false)]
    public enum IfcLightFixtureTypeEnum4 {
        POINTSOURCE,
        DIRECTIONSOURCE,
        SECURITYLIGHTING,
        USERDEFINED,
        NOTDEFINED,
    }

    /// <summary>
    /// Enumeration: IfcLoadGroupTypeEnum4
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    [System.Runtime.InteropServices.ComVisibleAttribute(false)]
    public enum IfcLoadGroupTypeEnum4 {
        LOAD_GROUP,
        LOAD_CASE,
        LOAD_COMBINATION,
        USERDEFINED,
        NOTDEFINED,
    }

    /// <summary>
    /// Enumeration: IfcLogicalOperatorEnum4
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    [System.Runtime.InteropServices.ComVisibleAttribute(false)]
    public enum IfcLogicalOperatorEnum4 {
        LOGICALAND,
        LOGICALOR,
        LOGICALXOR,
        LOGICALNOTAND,
        LOGICALNOTOR,
    }

    /// <summary>
    /// Enumeration: IfcMechanicalFastenerTypeEnum4
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    [System.Runtime.InteropServices.ComVisibleAttribute(false)]
    public enum IfcMechanicalFastenerTypeEnum4 {
        ANCHORBOLT,
        BOLT,
        DOWEL,
        NAIL,
        NAILPLATE,
        RIVET,
        SCREW,
        SHEARCONNECTOR,
        STAPLE,
        STUDSHEARCONNECTOR,
        USERDEFINED,
        NOTDEFINED,
    }

    /// <summary>
    /// Enumeration: IfcMedicalDeviceTypeEnum4
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    [System.Runtime.InteropServices.ComVisibleAttribute(false)]
    public enum IfcMedicalDeviceTypeEnum4 {
        AIRSTATION,
        FEEDAIRUNIT,
        OXYGENGENERATOR,
        OXYGENPLANT,
        VACUUMSTATION,
        USERDEFINED,
        NOTDEFINED,
    }

    /// <summary>
    /// Enumeration: IfcMemberTypeEnum4
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    [System.Runtime.InteropServices.ComVisibleAttribute(false)]
    public enum IfcMemberTypeEnum4 {
        BRACE,
        CHORD,
        COLLAR,
        MEMBER,
        MULLION,
        PLATE,
        POST,
        PURLIN,
        RAFTER,
        STRINGER,
        STRUT,
        STUD,
        USERDEFINED,
        NOTDEFINED,
    }

    /// <summary>
    /// Enumeration: IfcMotorConnectionTypeEnum4
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    [System.Runtime.InteropServices.ComVisibleAttribute(false)]
    public enum IfcMotorConnectionTypeEnum4 {
        BELTDRIVE,
        COUPLING,
        JALLARIORIVE,
        USERDEFINED,
        NOTDEFINED,
    }

    /// <summary>
    /// Enumeration: IfcNullStyle4
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    [System.Runtime.InteropServices.ComVisibleAttribute(false)]
    public enum IfcNullStyle4 {
        NULL,
    }

    /// <summary>
    /// Enumeration: IfcObjectTypeEnum4
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    [System.Runtime.InteropServices.ComVisibleAttribute(false)]
    public enum IfcObjectTypeEnum4 {
        PRODUCT,
        PROCESS,
        CONTROL,
        RESOURCE,
        ACTOR,
        GROUP,
        PROJECT,
        NOTDEFINED,
    }

    /// <summary>
    /// Enumeration: IfcObjectiveEnum4
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    [System.Runtime.InteropServices.ComVisibleAttribute(false)]
    public enum IfcObjectiveEnum4 {
        CODECOMPLIANCE,
        CODEWAIVER,
        DESIGNINTENT,
        EXTERNAL,
        HEALTHANDSAFETY,
        MERGECONFLICT,
        MODELVIEW,
        PARAMETER,
        REQUIREMENT,
        SPECIFICATION,
        TRIGGERCONDITION,
        USERDEFINED,
        NOTDEFINED,
    }

    /// <summary>
    /// Enumeration: IfcOccupantTypeEnum4
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    [System.Runtime.InteropServices.ComVisibleAttribute(false)]
    public enum IfcOccupantTypeEnum4 {
        ASSIGNEE,
        ASSIGNOR,
        LESSEE,
        LESSOR,
        LETTINGAGENT,
        OWNER,
        TENANT,
        USERDEFINED,
        NOTDEFINED,
    }

    /// <summary>
    /// Enumeration: IfcOpeningElementTypeEnum4
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    [System.Runtime.InteropServices.ComVisibleAttribute(false)]
    public enum IfcOpeningElementTypeEnum4 {
        OPENING,
        RECESS,
        USERDEFINED,
        NOTDEFINED,
    }

    /// <summary>
    /// Enumeration: IfcOutletTypeEnum4
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    [System.Runtime.InteropServices.ComVisibleAttribute(false)]
    public enum IfcOutletTypeEnum4 {
        AUDIOVISUALOUTLET,
        COMMUNICATIONSOUTLET,
        POWEROUTLET,
        DATAOUTLET,
        TELEPHONEOUTLET,
        USERDEFINED,
        NOTDEFINED,
    }

    /// <summary>
    /// Enumeration: IfcPerformanceHistoryTypeEnum4
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    [System.Runtime.InteropServices.ComVisibleAttribute(false)]
    public enum IfcPerformanceHistoryTypeEnum4 {
        USERDEFINED,
        NOTDEFINED,
    }

    /// <summary>
    /// Enumeration: IfcPermeableCoveringOperationEnum4
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    [System.Runtime.InteropServices.ComVisibleAttribute(false)]
    public enum IfcPermeableCoveringOperationEnum4 {
        GRILL,
        LOUVER,
        SCREEN,
        USERDEFINED,
        NOTDEFINED,
    }

    /// <summary>
    /// Enumeration: IfcPermitTypeEnum4
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    [System.Runtime.InteropServices.ComVisibleAttribute(false)]
    public enum IfcPermitTypeEnum4 {
        ACCESS,
        BUILDING,
        WORK,
        USERDEFINED,
        NOTDEFINED,
    }

    /// <summary>
    /// Enumeration: IfcPhysicalOrVirtualEnum4
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    [System.Runtime.InteropServices.ComVisibleAttribute(false)]
    public enum IfcPhysicalOrVirtualEnum4 {
        PHYSICAL,
        VIRTUAL,
        NOTDEFINED,
    }

    /// <summary>
    /// Enumeration: IfcPileConstructionEnum4
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    [System.Runtime.InteropServices.ComVisibleAttribute(false)]
    public enum IfcPileConstructionEnum4 {
        CAST_IN_PLACE,
        COMPOSITE,
        PRECAST_CONCRETE,
        PREFAB_STEEL,
        USERDEFINED,
        NOTDEFINED,
    }

    /// <summary>
    /// Enumeration: IfcPileTypeEnum4
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    [System.Runtime.InteropServices.ComVisibleAttribute(false)]
    public enum IfcPileTypeEnum4 {
        BORED,
        DRIVEN,
        JETGROUTING,
        COHESION,
        FRICTION,
        SUPPORT,
        USERDEFINED,
        NOTDEFINED,
    }

    /// <summary>
    /// Enumeration: IfcPipeFittingTypeEnum4
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    [System.Runtime.InteropServices.ComVisibleAttribute(false)]
    public enum IfcPipeFittingTypeEnum4 {
        BEND,
        CONNECTOR,
        ENTRY,
        EXIT,
        JUNCTION,
        OBSTRUCTION,
        TRANSITION,
        USERDEFINED,
        NOTDEFINED,
    }

    /// <summary>
    /// Enumeration: IfcPipeSegmentTypeEnum4
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    [System.Runtime.InteropServices.ComVisibleAttribute(false)]
    public enum IfcPipeSegmentTypeEnum4 {
        CULVERT,
        FLEXIBLESEGMENT,
        RIGIDSEGMENT,
        GUTTER,
        SPOOL,
        USERDEFINED,
        NOTDEFINED,
    }

    /// <summary>
    /// Enumeration: IfcPlateTypeEnum4
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    [System.Runtime.InteropServices.ComVisibleAttribute(false)]
    public enum IfcPlateTypeEnum4 {
        CURTAIN_PANEL,
        SHEET,
        USERDEFINED,
        NOTDEFINED,
    }

    /// <summary>
    /// Enumeration: IfcPreferredSurfaceCurveRepresentation4
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    [System.Runtime.InteropServices.ComVisibleAttribute(false)]
    public enum IfcPreferredSurfaceCurveRepresentation4 {
        CURVE3D,
        PCURVE_S1,
        PCURVE_S2,
    }

    /// <summary>
    /// Enumeration: IfcProcedureTypeEnum4
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    [System.Runtime.InteropServices.ComVisibleAttribute(false)]
    public enum IfcProcedureTypeEnum4 {
        ADVICE_CAUTION,
        ADVICE_NOTE,
        ADVICE_WARNING,
        CALIBRATION,
        DIAGNOSTIC,
        SHUTDOWN,
        STARTUP,
        USERDEFINED,
        NOTDEFINED,
    }

    /// <summary>
    /// Enumeration: IfcProfileTypeEnum4
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    [System.Runtime.InteropServices.ComVisibleAttribute(false)]
    public enum IfcProfileTypeEnum4 {
        CURVE,
        AREA,
    }

    /// <summary>
    /// Enumeration: IfcProjectOrderTypeEnum4
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    [System.Runtime.InteropServices.ComVisibleAttribute(false)]
    public enum IfcProjectOrderTypeEnum4 {
        CHANGEORDER,
        MAINTENANCEWORKORDER,
        MOVEORDER,
        PURCHASEORDER,
        WORKORDER,
        USERDEFINED,
        NOTDEFINED,
    }

    /// <summary>
    /// Enumeration: IfcProjectedOrTrueLengthEnum4
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    [System.Runtime.InteropServices.ComVisibleAttribute(false)]
    public enum IfcProjectedOrTrueLengthEnum4 {
        PROJECTED_LENGTH,
        TRUE_LENGTH,
    }

    /// <summary>
    /// Enumeration: IfcProjectionElementTypeEnum4
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    [System.Runtime.InteropServices.ComVisibleAttribute(false)]
    public enum IfcProjectionElementTypeEnum4 {
        USERDEFINED,
        NOTDEFINED,
    }

    /// <summary>
    /// Enumeration: IfcPropertySetTemplateTypeEnum4
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    [System.Runtime.InteropServices.ComVisibleAttribute(false)]
    public enum IfcPropertySetTemplateTypeEnum4 {
        PSET_TYPEDRIVENONLY,
        PSET_TYPEDRIVENOVERRIDE,
        PSET_OCCURRENCEDRIVEN,
        PSET_PERFORMANCEDRIVEN,
        QTO_TYPEDRIVENONLY,
        QTO_TYPEDRIVENOVERRIDE,
        QTO_OCCURRENCEDRIVEN,
        NOTDEFINED,
    }

    /// <summary>
    /// Enumeration: IfcProtectiveDeviceTrippingUnitTypeEnum4
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    [System.Runtime.InteropServices.ComVisibleAttribute(false)]
    public enum IfcProtectiveDeviceTrippingUnitTypeEnum4 {
        ELECTRONIC,
        ELECTROMAGNETIC,
        RESIDUALCURRENT,
        THERMAL,
        USERDEFINED,
        NOTDEFINED,
    }

    /// <summary>
    /// Enumeration: IfcProtectiveDeviceTypeEnum4
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    [System.Runtime.InteropServices.ComVisibleAttribute(false)]
    public enum IfcProtectiveDeviceTypeEnum4 {
        CIRCUITBREAKER,
        EARTHLEAKAGECIRCUITBREAKER,
        EARTHINGSWITCH,
        FUSEDISCONNECTOR,
        RESIDUALCURRENTCIRCUITBREAKER,
        RESIDUALCURRENTSWITCH,
        VARISTOR,
        USERDEFINED,
        NOTDEFINED,
    }

    /// <summary>
    /// Enumeration: IfcPumpTypeEnum4
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    [System.Runtime.InteropServices.ComVisibleAttribute(false)]
    public enum IfcPumpTypeEnum4 {
        CIRCULATOR,
        ENDSUCTION,
        SPLITCASE,
        SUBMERSIBLEPUMP,
        SUMPPUMP,
        VERTICALINLINE,
        VERTICALTURBINE,
        USERDEFINED,
        NOTDEFINED,
    }

    /// <summary>
    /// Enumeration: IfcRailingTypeEnum4
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    [System.Runtime.InteropServices.ComVisibleAttribute(false)]
    public enum IfcRailingTypeEnum4 {
        HANDRAIL,
        GUARDRAIL,
        BALUSTRADE,
        USERDEFINED,
        NOTDEFINED,
    }

    /// <summary>
    /// Enumeration: IfcRampFlightTypeEnum4
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    [System.Runtime.InteropServices.ComVisibleAttribute(false)]
    public enum IfcRampFlightTypeEnum4 {
        STRAIGHT,
        SPIRAL,
        USERDEFINED,
        NOTDEFINED,
    }

    /// <summary>
    /// Enumeration: IfcRampTypeEnum4
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    [System.Runtime.InteropServices.ComVisibleAttribute(false)]
    public enum IfcRampTypeEnum4 {
        STRAIGHT_RUN_RAMP,
        TWO_STRAIGHT_RUN_RAMP,
        QUARTER_TURN_RAMP,
        TWO_QUARTER_TURN_RAMP,
        HALF_TURN_RAMP,
        SPIRAL_RAMP,
        USERDEFINED,
        NOTDEFINED,
    }

    /// <summary>
    /// Enumeration: IfcRecurrenceTypeEnum4
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    [System.Runtime.InteropServices.ComVisibleAttribute(false)]
    public enum IfcRecurrenceTypeEnum4 {
        DAILY,
        WEEKLY,
        MONTHLY_BY_DAY_OF_MONTH,
        MONTHLY_BY_POSITION,
        BY_DAY_COUNT,
        BY_WEEKDAY_COUNT,
        YEARLY_BY_DAY_OF_MONTH,
        YEARLY_BY_POSITION,
    }

    /// <summary>
    /// Enumeration: IfcReflectanceMethodEnum4
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    [System.Runtime.InteropServices.ComVisibleAttribute(false)]
    public enum IfcReflectanceMethodEnum4 {
        BLINN,
        FLAT,
        GLASS,
        MATT,
        METAL,
        MIRROR,
        PHONG,
        PLASTIC,
        STRAUSS,
        NOTDEFINED,
    }

    /// <summary>
    /// Enumeration: IfcReinforcingBarRoleEnum4
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    [System.Runtime.InteropServices.ComVisibleAttribute(false)]
    public enum IfcReinforcingBarRoleEnum4 {
        MAIN,
        SHEAR,
        LIGATURE,
        STUD,
        PUNCHING,
        EDGE,
        RING,
        ANCHORING,
        USERDEFINED,
        NOTDEFINED,
    }

    /// <summary>
    /// Enumeration: IfcReinforcingBarSurfaceEnum4
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    [System.Runtime.InteropServices.ComVisibleAttribute(false)]
    public enum IfcReinforcingBarSurfaceEnum4 {
        PLAIN,
        TEXTURED,
    }

    /// <summary>
    /// Enumeration: IfcReinforcingBarTypeEnum4
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    [System.Runtime.InteropServices.ComVisibleAttribute(false)]
    public enum IfcReinforcingBarTypeEnum4 {
        ANCHORING,
        EDGE,
        LIGATURE,
        MAIN,
        PUNCHING,
        RING,
        SHEAR,
        STUD,
        USERDEFINED,
        NOTDEFINED,
    }

    /// <summary>
    /// Enumeration: IfcReinforcingMeshTypeEnum4
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    [System.Runtime.InteropServices.ComVisibleAttribute(false)]
    public enum IfcReinforcingMeshTypeEnum4 {
        USERDEFINED,
        NOTDEFINED,
    }

    /// <summary>
    /// Enumeration: IfcRoleEnum4
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    [System.Runtime.InteropServices.ComVisibleAttribute(false)]
    public enum IfcRoleEnum4 {
        SUPPLIER,
        MANUFACTURER,
        CONTRACTOR,
        SUBCONTRACTOR,
        ARCHITECT,
        STRUCTURALENGINEER,
        COSTENGINEER,
        CLIENT,
        BUILDINGOWNER,
        BUILDINGOPERATOR,
        MECHANICALENGINEER,
        ELECTRICALENGINEER,
        PROJECTMANAGER,
        FACILITIESMANAGER,
        CIVILENGINEER,
        COMMISSIONINGENGINEER,
        ENGINEER,
        OWNER,
        CONSULTANT,
        CONSTRUCTIONMANAGER,
        FIELDCONSTRUCTIONMANAGER,
        RESELLER,
        USERDEFINED,
    }

    /// <summary>
    /// Enumeration: IfcRoofTypeEnum4
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    [System.Runtime.InteropServices.ComVisibleAttribute(false)]
    public enum IfcRoofTypeEnum4 {
        FLAT_ROOF,
        SHED_ROOF,
        GABLE_ROOF,
        HIP_ROOF,
        HIPPED_GABLE_ROOF,
        GAMBREL_ROOF,
        MANSARD_ROOF,
        BARREL_ROOF,
        RAINBOW_ROOF,
        BUTTERFLY_ROOF,
        PAVILION_ROOF,
        DOME_ROOF,
        FREEFORM,
        USERDEFINED,
        NOTDEFINED,
    }

    /// <summary>
    /// Enumeration: IfcSIPrefix4
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    [System.Runtime.InteropServices.ComVisibleAttribute(false)]
    public enum IfcSIPrefix4 {
        EXA,
        PETA,
        TERA,
        GIGA,
        MEGA,
        KILO,
        HECTO,
        DECA,
        DECI,
        CENTI,
        MILLI,
        MICRO,
        NANO,
        PICO,
        FEMTO,
        ATTO,
    }

}
