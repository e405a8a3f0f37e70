namespace ZenviNor.FileFormats.Ifc.IFC2X3.Types
{
    using System.Runtime.InteropServices;
    using ZenviNor.FileFormats.Ifc.Instance;
    using ZenviNor.FileFormats.Ifc.SPF;
    using ZenviNor.FileSystem.Streams;
    using ZenviNor.FileFormats.Ifc.IFC2X3.Resources;
    using ZenviNor.FileFormats.Ifc.IFC2X3.SelectTypes;
    using ZenviNor.FileFormats.Ifc.IFC2X3.EntityTypes;

    /// <summary>
    /// defined type IfcGlobalOrLocalEnum
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    [ComVisible(false)]
    public enum IfcGlobalOrLocalEnum2X3
    {
        /// <summary>
        /// .GLOBAL_COORDS.
        /// </summary>
        GLOBAL_COORDS,
        /// <summary>
        /// .LOCAL_COORDS.
        /// </summary>
        LOCAL_COORDS,

    }

    /// <summary>
    /// defined type IfcHeatExchangerTypeEnum
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    [ComVisible(false)]
    public enum IfcHeatExchangerTypeEnum2X3
    {
        /// <summary>
        /// .PLATE.
        /// </summary>
        PLATE,
        /// <summary>
        /// .SHELLANDTUBE.
        /// </summary>
        SHELLANDTUBE,
        /// <summary>
        /// .USERDEFINED.
        /// </summary>
        USERDEFINED,
        /// <summary>
        /// .NOTDEFINED.
        /// </summary>
        NOTDEFINED,

    }

    /// <summary>
    /// defined type IfcHumidifierTypeEnum
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    [ComVisible(false)]
    public enum IfcHumidifierTypeEnum2X3
    {
        /// <summary>
        /// .STEAMINJECTION.
        /// </summary>
        STEAMINJECTION,
        /// <summary>
        /// .ADIABATICAIRWASHER.
        /// </summary>
        ADIABATICAIRWASHER,
        /// <summary>
        /// .ADIABATICPAN.
        /// </summary>
        ADIABATICPAN,
        /// <summary>
        /// .ADIABATICWETTEDELEMENT.
        /// </summary>
        ADIABATICWETTEDELEMENT,
        /// <summary>
        /// .ADIABATICATOMIZING.
        /// </summary>
        ADIABATICATOMIZING,
        /// <summary>
        /// .ADIABATICULTRASONIC.
        /// </summary>
        ADIABATICULTRASONIC,
        /// <summary>
        /// .ADIABATICRIGIDMEDIA.
        /// </summary>
        ADIABATICRIGIDMEDIA,
        /// <summary>
        /// .ADIABATICCOMPRESSEDAIRNOZZLE.
        /// </summary>
        ADIABATICCOMPRESSEDAIRNOZZLE,
        /// <summary>
        /// .ASSISTEDELECTRIC.
        /// </summary>
        ASSISTEDELECTRIC,
        /// <summary>
        /// .ASSISTEDNATURALGAS.
        /// </summary>
        ASSISTEDNATURALGAS,
        /// <summary>
        /// .ASSISTEDPROPANE.
        /// </summary>
        ASSISTEDPROPANE,
        /// <summary>
        /// .ASSISTEDBUTANE.
        /// </summary>
        ASSISTEDBUTANE,
        /// <summary>
        /// .ASSISTEDSTEAM.
        /// </summary>
        ASSISTEDSTEAM,
        /// <summary>
        /// .USERDEFINED.
        /// </summary>
        USERDEFINED,
        /// <summary>
        /// .NOTDEFINED.
        /// </summary>
        NOTDEFINED,

    }

    /// <summary>
    /// defined type IfcInternalOrExternalEnum
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    [ComVisible(false)]
    public enum IfcInternalOrExternalEnum2X3
    {
        /// <summary>
        /// .INTERNAL.
        /// </summary>
        INTERNAL,
        /// <summary>
        /// .EXTERNAL.
        /// </summary>
        EXTERNAL,
        /// <summary>
        /// .NOTDEFINED.
        /// </summary>
        NOTDEFINED,

    }

    /// <summary>
    /// defined type IfcInventoryTypeEnum
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    [ComVisible(false)]
    public enum IfcInventoryTypeEnum2X3
    {
        /// <summary>
        /// .ASSETINVENTORY.
        /// </summary>
        ASSETINVENTORY,
        /// <summary>
        /// .SPACEINVENTORY.
        /// </summary>
        SPACEINVENTORY,
        /// <summary>
        /// .FURNITUREINVENTORY.
        /// </summary>
        FURNITUREINVENTORY,
        /// <summary>
        /// .USERDEFINED.
        /// </summary>
        USERDEFINED,
        /// <summary>
        /// .NOTDEFINED.
        /// </summary>
        NOTDEFINED,

    }

    /// <summary>
    /// defined type IfcJunctionBoxTypeEnum
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    [ComVisible(false)]
    public enum IfcJunctionBoxTypeEnum2X3
    {
        /// <summary>
        /// .USERDEFINED.
        /// </summary>
        USERDEFINED,
        /// <summary>
        /// .NOTDEFINED.
        /// </summary>
        NOTDEFINED,

    }

    /// <summary>
    /// defined type IfcLampTypeEnum
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    [ComVisible(false)]
    public enum IfcLampTypeEnum2X3
    {
        /// <summary>
        /// .COMPACTFLUORESCENT.
        /// </summary>
        COMPACTFLUORESCENT,
        /// <summary>
        /// .FLUORESCENT.
        /// </summary>
        FLUORESCENT,
        /// <summary>
        /// .HIGHPRESSUREMERCURY.
        /// </summary>
        HIGHPRESSUREMERCURY,
        /// <summary>
        /// .HIGHPRESSURESODIUM.
        /// </summary>
        HIGHPRESSURESODIUM,
        /// <summary>
        /// .METALHALIDE.
        /// </summary>
        METALHALIDE,
        /// <summary>
        /// .TUNGSTENFILAMENT.
        /// </summary>
        TUNGSTENFILAMENT,
        /// <summary>
        /// .USERDEFINED.
        /// </summary>
        USERDEFINED,
        /// <summary>
        /// .NOTDEFINED.
        /// </summary>
        NOTDEFINED,

    }

    /// <summary>
    /// defined type IfcLayerSetDirectionEnum
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    [ComVisible(false)]
    public enum IfcLayerSetDirectionEnum2X3
    {
        /// <summary>
        /// .AXIS1.
        /// </summary>
        AXIS1,
        /// <summary>
        /// .AXIS2.
        /// </summary>
        AXIS2,
        /// <summary>
        /// .AXIS3.
        /// </summary>
        AXIS3,

    }

    /// <summary>
    /// defined type IfcLightDistributionCurveEnum
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    [ComVisible(false)]
    public enum IfcLightDistributionCurveEnum2X3
    {
        /// <summary>
        /// .TYPE_A.
        /// </summary>
        TYPE_A,
        /// <summary>
        /// .TYPE_B.
        /// </summary>
        TYPE_B,
        /// <summary>
        /// .TYPE_C.
        /// </summary>
        TYPE_C,
        /// <summary>
        /// .NOTDEFINED.
        /// </summary>
        NOTDEFINED,

    }

    /// <summary>
    /// defined type IfcLightEmissionSourceEnum
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    [ComVisible(false)]
    public enum IfcLightEmissionSourceEnum2X3
    {
        /// <summary>
        /// .COMPACTFLUORESCENT.
        /// </summary>
        COMPACTFLUORESCENT,
        /// <summary>
        /// .FLUORESCENT.
        /// </summary>
        FLUORESCENT,
        /// <summary>
        /// .HIGHPRESSUREMERCURY.
        /// </summary>
        HIGHPRESSUREMERCURY,
        /// <summary>
        /// .HIGHPRESSURESODIUM.
        /// </summary>
        HIGHPRESSURESODIUM,
        /// <summary>
        /// .LIGHTEMITTINGDIODE.
        /// </summary>
        LIGHTEMITTINGDIODE,
        /// <summary>
        /// .LOWPRESSURESODIUM.
        /// </summary>
        LOWPRESSURESODIUM,
        /// <summary>
        /// .LOWVOLTAGEHALOGEN.
        /// </summary>
        LOWVOLTAGEHALOGEN,
        /// <summary>
        /// .MAINVOLTAGEHALOGEN.
        /// </summary>
        MAINVOLTAGEHALOGEN,
        /// <summary>
        /// .METALHALIDE.
        /// </summary>
        METALHALIDE,
        /// <summary>
        /// .TUNGSTENFILAMENT.
        /// </summary>
        TUNGSTENFILAMENT,
        /// <summary>
        /// .NOTDEFINED.
        /// </summary>
        NOTDEFINED,

    }

    /// <summary>
    /// defined type IfcLightFixtureTypeEnum
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    [ComVisible(false)]
    public enum IfcLightFixtureTypeEnum2X3
    {
        /// <summary>
        /// .POINTSOURCE.
        /// </summary>
        POINTSOURCE,
        /// <summary>
        /// .DIRECTIONSOURCE.
        /// </summary>
        DIRECTIONSOURCE,
        /// <summary>
        /// .USERDEFINED.
        /// </summary>
        USERDEFINED,
        /// <summary>
        /// .NOTDEFINED.
        /// </summary>
        NOTDEFINED,

    }

    /// <summary>
    /// defined type IfcLoadGroupTypeEnum
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    [ComVisible(false)]
    public enum IfcLoadGroupTypeEnum2X3
    {
        /// <summary>
        /// .LOAD_GROUP.
        /// </summary>
        LOAD_GROUP,
        /// <summary>
        /// .LOAD_CASE.
        /// </summary>
        LOAD_CASE,
        /// <summary>
        /// .LOAD_COMBINATION_GROUP.
        /// </summary>
        LOAD_COMBINATION_GROUP,
        /// <summary>
        /// .LOAD_COMBINATION.
        /// </summary>
        LOAD_COMBINATION,
        /// <summary>
        /// .USERDEFINED.
        /// </summary>
        USERDEFINED,
        /// <summary>
        /// .NOTDEFINED.
        /// </summary>
        NOTDEFINED,

    }

    /// <summary>
    /// defined type IfcLogicalOperatorEnum
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    [ComVisible(false)]
    public enum IfcLogicalOperatorEnum2X3
    {
        /// <summary>
        /// .LOGICALAND.
        /// </summary>
        LOGICALAND,
        /// <summary>
        /// .LOGICALOR.
        /// </summary>
        LOGICALOR,

    }

    /// <summary>
    /// defined type IfcMemberTypeEnum
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    [ComVisible(false)]
    public enum IfcMemberTypeEnum2X3
    {
        /// <summary>
        /// .BRACE.
        /// </summary>
        BRACE,
        /// <summary>
        /// .CHORD.
        /// </summary>
        CHORD,
        /// <summary>
        /// .COLLAR.
        /// </summary>
        COLLAR,
        /// <summary>
        /// .MEMBER.
        /// </summary>
        MEMBER,
        /// <summary>
        /// .MULLION.
        /// </summary>
        MULLION,
        /// <summary>
        /// .PLATE.
        /// </summary>
        PLATE,
        /// <summary>
        /// .POST.
        /// </summary>
        POST,
        /// <summary>
        /// .PURLIN.
        /// </summary>
        PURLIN,
        /// <summary>
        /// .RAFTER.
        /// </summary>
        RAFTER,
        /// <summary>
        /// .STRINGER.
        /// </summary>
        STRINGER,
        /// <summary>
        /// .STRUT.
        /// </summary>
        STRUT,
        /// <summary>
        /// .STUD.
        /// </summary>
        STUD,
        /// <summary>
        /// .USERDEFINED.
        /// </summary>
        USERDEFINED,
        /// <summary>
        /// .NOTDEFINED.
        /// </summary>
        NOTDEFINED,

    }

    /// <summary>
    /// defined type IfcMotorConnectionTypeEnum
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    [ComVisible(false)]
    public enum IfcMotorConnectionTypeEnum2X3
    {
        /// <summary>
        /// .BELTDRIVE.
        /// </summary>
        BELTDRIVE,
        /// <summary>
        /// .COUPLING.
        /// </summary>
        COUPLING,
        /// <summary>
        /// .JALLARIORIVE.
        /// </summary>
        JALLARIORIVE,
        /// <summary>
        /// .USERDEFINED.
        /// </summary>
        USERDEFINED,
        /// <summary>
        /// .NOTDEFINED.
        /// </summary>
        NOTDEFINED,

    }

    /// <summary>
    /// defined type IfcNullStyle
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    [ComVisible(false)]
    public enum IfcNullStyle2X3
    {
        /// <summary>
        /// .NULL.
        /// </summary>
        NULL,

    }

    /// <summary>
    /// defined type IfcObjectTypeEnum
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    [ComVisible(false)]
    public enum IfcObjectTypeEnum2X3
    {
        /// <summary>
        /// .PRODUCT.
        /// </summary>
        PRODUCT,
        /// <summary>
        /// .PROCESS.
        /// </summary>
        PROCESS,
        /// <summary>
        /// .CONTROL.
        /// </summary>
        CONTROL,
        /// <summary>
        /// .RESOURCE.
        /// </summary>
        RESOURCE,
        /// <summary>
        /// .ACTOR.
        /// </summary>
        ACTOR,
        /// <summary>
        /// .GROUP.
        /// </summary>
        GROUP,
        /// <summary>
        /// .PROJECT.
        /// </summary>
        PROJECT,
        /// <summary>
        /// .NOTDEFINED.
        /// </summary>
        NOTDEFINED,

    }

    /// <summary>
    /// defined type IfcObjectiveEnum
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    [ComVisible(false)]
    public enum IfcObjectiveEnum2X3
    {
        /// <summary>
        /// .CODECOMPLIANCE.
        /// </summary>
        CODECOMPLIANCE,
        /// <summary>
        /// .DESIGNINTENT.
        /// </summary>
        DESIGNINTENT,
        /// <summary>
        /// .HEALTHANDSAFETY.
        /// </summary>
        HEALTHANDSAFETY,
        /// <summary>
        /// .REQUIREMENT.
        /// </summary>
        REQUIREMENT,
        /// <summary>
        /// .SPECIFICATION.
        /// </summary>
        SPECIFICATION,
        /// <summary>
        /// .TRIGGERCONDITION.
        /// </summary>
        TRIGGERCONDITION,
        /// <summary>
        /// .USERDEFINED.
        /// </summary>
        USERDEFINED,
        /// <summary>
        /// .NOTDEFINED.
        /// </summary>
        NOTDEFINED,

    }

    /// <summary>
    /// defined type IfcOccupantTypeEnum
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    [ComVisible(false)]
    public enum IfcOccupantTypeEnum2X3
    {
        /// <summary>
        /// .ASSIGNEE.
        /// </summary>
        ASSIGNEE,
        /// <summary>
        /// .ASSIGNOR.
        /// </summary>
        ASSIGNOR,
        /// <summary>
        /// .LESSEE.
        /// </summary>
        LESSEE,
        /// <summary>
        /// .LESSOR.
        /// </summary>
        LESSOR,
        /// <summary>
        /// .LETTINGAGENT.
        /// </summary>
        LETTINGAGENT,
        /// <summary>
        /// .OWNER.
        /// </summary>
        OWNER,
        /// <summary>
        /// .TENANT.
        /// </summary>
        TENANT,
        /// <summary>
        /// .USERDEFINED.
        /// </summary>
        USERDEFINED,
        /// <summary>
        /// .NOTDEFINED.
        /// </summary>
        NOTDEFINED,

    }

    /// <summary>
    /// defined type IfcOutletTypeEnum
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    [ComVisible(false)]
    public enum IfcOutletTypeEnum2X3
    {
        /// <summary>
        /// .AUDIOVISUALOUTLET.
        /// </summary>
        AUDIOVISUALOUTLET,
        /// <summary>
        /// .COMMUNICATIONSOUTLET.
        /// </summary>
        COMMUNICATIONSOUTLET,
        /// <summary>
        /// .POWEROUTLET.
        /// </summary>
        POWEROUTLET,
        /// <summary>
        /// .USERDEFINED.
        /// </summary>
        USERDEFINED,
        /// <summary>
        /// .NOTDEFINED.
        /// </summary>
        NOTDEFINED,

    }

    /// <summary>
    /// defined type IfcPermeableCoveringOperationEnum
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    [ComVisible(false)]
    public enum IfcPermeableCoveringOperationEnum2X3
    {
        /// <summary>
        /// .GRILL.
        /// </summary>
        GRILL,
        /// <summary>
        /// .LOUVER.
        /// </summary>
        LOUVER,
        /// <summary>
        /// .SCREEN.
        /// </summary>
        SCREEN,
        /// <summary>
        /// .USERDEFINED.
        /// </summary>
        USERDEFINED,
        /// <summary>
        /// .NOTDEFINED.
        /// </summary>
        NOTDEFINED,

    }

    /// <summary>
    /// defined type IfcPhysicalOrVirtualEnum
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    [ComVisible(false)]
    public enum IfcPhysicalOrVirtualEnum2X3
    {
        /// <summary>
        /// .PHYSICAL.
        /// </summary>
        PHYSICAL,
        /// <summary>
        /// .VIRTUAL.
        /// </summary>
        VIRTUAL,
        /// <summary>
        /// .NOTDEFINED.
        /// </summary>
        NOTDEFINED,

    }

    /// <summary>
    /// defined type IfcPileConstructionEnum
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    [ComVisible(false)]
    public enum IfcPileConstructionEnum2X3
    {
        /// <summary>
        /// .CAST_IN_PLACE.
        /// </summary>
        CAST_IN_PLACE,
        /// <summary>
        /// .COMPOSITE.
        /// </summary>
        COMPOSITE,
        /// <summary>
        /// .PRECAST_CONCRETE.
        /// </summary>
        PRECAST_CONCRETE,
        /// <summary>
        /// .PREFAB_STEEL.
        /// </summary>
        PREFAB_STEEL,
        /// <summary>
        /// .USERDEFINED.
        /// </summary>
        USERDEFINED,
        /// <summary>
        /// .NOTDEFINED.
        /// </summary>
        NOTDEFINED,

    }

    /// <summary>
    /// defined type IfcPileTypeEnum
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    [ComVisible(false)]
    public enum IfcPileTypeEnum2X3
    {
        /// <summary>
        /// .COHESION.
        /// </summary>
        COHESION,
        /// <summary>
        /// .FRICTION.
        /// </summary>
        FRICTION,
        /// <summary>
        /// .SUPPORT.
        /// </summary>
        SUPPORT,
        /// <summary>
        /// .USERDEFINED.
        /// </summary>
        USERDEFINED,
        /// <summary>
        /// .NOTDEFINED.
        /// </summary>
        NOTDEFINED,

    }

    /// <summary>
    /// defined type IfcPipeFittingTypeEnum
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    [ComVisible(false)]
    public enum IfcPipeFittingTypeEnum2X3
    {
        /// <summary>
        /// .BEND.
        /// </summary>
        BEND,
        /// <summary>
        /// .CONNECTOR.
        /// </summary>
        CONNECTOR,
        /// <summary>
        /// .ENTRY.
        /// </summary>
        ENTRY,
        /// <summary>
        /// .EXIT.
        /// </summary>
        EXIT,
        /// <summary>
        /// .JUNCTION.
        /// </summary>
        JUNCTION,
        /// <summary>
        /// .OBSTRUCTION.
        /// </summary>
        OBSTRUCTION,
        /// <summary>
        /// .TRANSITION.
        /// </summary>
        TRANSITION,
        /// <summary>
        /// .USERDEFINED.
        /// </summary>
        USERDEFINED,
        /// <summary>
        /// .NOTDEFINED.
        /// </summary>
        NOTDEFINED,

    }

    /// <summary>
    /// defined type IfcPipeSegmentTypeEnum
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    [ComVisible(false)]
    public enum IfcPipeSegmentTypeEnum2X3
    {
        /// <summary>
        /// .FLEXIBLESEGMENT.
        /// </summary>
        FLEXIBLESEGMENT,
        /// <summary>
        /// .RIGIDSEGMENT.
        /// </summary>
        RIGIDSEGMENT,
        /// <summary>
        /// .GUTTER.
        /// </summary>
        GUTTER,
        /// <summary>
        /// .SPOOL.
        /// </summary>
        SPOOL,
        /// <summary>
        /// .USERDEFINED.
        /// </summary>
        USERDEFINED,
        /// <summary>
        /// .NOTDEFINED.
        /// </summary>
        NOTDEFINED,

    }

    /// <summary>
    /// defined type IfcPlateTypeEnum
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    [ComVisible(false)]
    public enum IfcPlateTypeEnum2X3
    {
        /// <summary>
        /// .CURTAIN_PANEL.
        /// </summary>
        CURTAIN_PANEL,
        /// <summary>
        /// .SHEET.
        /// </summary>
        SHEET,
        /// <summary>
        /// .USERDEFINED.
        /// </summary>
        USERDEFINED,
        /// <summary>
        /// .NOTDEFINED.
        /// </summary>
        NOTDEFINED,

    }

    /// <summary>
    /// defined type IfcProcedureTypeEnum
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    [ComVisible(false)]
    public enum IfcProcedureTypeEnum2X3
    {
        /// <summary>
        /// .ADVICE_CAUTION.
        /// </summary>
        ADVICE_CAUTION,
        /// <summary>
        /// .ADVICE_NOTE.
        /// </summary>
        ADVICE_NOTE,
        /// <summary>
        /// .ADVICE_WARNING.
        /// </summary>
        ADVICE_WARNING,
        /// <summary>
        /// .CALIBRATION.
        /// </summary>
        CALIBRATION,
        /// <summary>
        /// .DIAGNOSTIC.
        /// </summary>
        DIAGNOSTIC,
        /// <summary>
        /// .SHUTDOWN.
        /// </summary>
        SHUTDOWN,
        /// <summary>
        /// .STARTUP.
        /// </summary>
        STARTUP,
        /// <summary>
        /// .USERDEFINED.
        /// </summary>
        USERDEFINED,
        /// <summary>
        /// .NOTDEFINED.
        /// </summary>
        NOTDEFINED,

    }

    /// <summary>
    /// defined type IfcProfileTypeEnum
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    [ComVisible(false)]
    public enum IfcProfileTypeEnum2X3
    {
        /// <summary>
        /// .CURVE.
        /// </summary>
        CURVE,
        /// <summary>
        /// .AREA.
        /// </summary>
        AREA,

    }

    /// <summary>
    /// defined type IfcProjectOrderRecordTypeEnum
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    [ComVisible(false)]
    public enum IfcProjectOrderRecordTypeEnum2X3
    {
        /// <summary>
        /// .CHANGE.
        /// </summary>
        CHANGE,
        /// <summary>
        /// .MAINTENANCE.
        /// </summary>
        MAINTENANCE,
        /// <summary>
        /// .MOVE.
        /// </summary>
        MOVE,
        /// <summary>
        /// .PURCHASE.
        /// </summary>
        PURCHASE,
        /// <summary>
        /// .WORK.
        /// </summary>
        WORK,
        /// <summary>
        /// .USERDEFINED.
        /// </summary>
        USERDEFINED,
        /// <summary>
        /// .NOTDEFINED.
        /// </summary>
        NOTDEFINED,

    }

    /// <summary>
    /// defined type IfcProjectOrderTypeEnum
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    [ComVisible(false)]
    public enum IfcProjectOrderTypeEnum2X3
    {
        /// <summary>
        /// .CHANGEORDER.
        /// </summary>
        CHANGEORDER,
        /// <summary>
        /// .MAINTENANCEWORKORDER.
        /// </summary>
        MAINTENANCEWORKORDER,
        /// <summary>
        /// .MOVEORDER.
        /// </summary>
        MOVEORDER,
        /// <summary>
        /// .PURCHASEORDER.
        /// </summary>
        PURCHASEORDER,
        /// <summary>
        /// .WORKORDER.
        /// </summary>
        WORKORDER,
        /// <summary>
        /// .USERDEFINED.
        /// </summary>
        USERDEFINED,
        /// <summary>
        /// .NOTDEFINED.
        /// </summary>
        NOTDEFINED,

    }

    /// <summary>
    /// defined type IfcProjectedOrTrueLengthEnum
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    [ComVisible(false)]
    public enum IfcProjectedOrTrueLengthEnum2X3
    {
        /// <summary>
        /// .PROJECTED_LENGTH.
        /// </summary>
        PROJECTED_LENGTH,
        /// <summary>
        /// .TRUE_LENGTH.
        /// </summary>
        TRUE_LENGTH,

    }

    /// <summary>
    /// defined type IfcPropertySourceEnum
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    [ComVisible(false)]
    public enum IfcPropertySourceEnum2X3
    {
        /// <summary>
        /// .DESIGN.
        /// </summary>
        DESIGN,
        /// <summary>
        /// .DESIGNMAXIMUM.
        /// </summary>
        DESIGNMAXIMUM,
        /// <summary>
        /// .DESIGNMINIMUM.
        /// </summary>
        DESIGNMINIMUM,
        /// <summary>
        /// .SIMULATED.
        /// </summary>
        SIMULATED,
        /// <summary>
        /// .ASBUILT.
        /// </summary>
        ASBUILT,
        /// <summary>
        /// .COMMISSIONING.
        /// </summary>
        COMMISSIONING,
        /// <summary>
        /// .MEASURED.
        /// </summary>
        MEASURED,
        /// <summary>
        /// .USERDEFINED.
        /// </summary>
        USERDEFINED,
        /// <summary>
        /// .NOTKNOWN.
        /// </summary>
        NOTKNOWN,

    }

    /// <summary>
    /// defined type IfcProtectiveDeviceTypeEnum
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    [ComVisible(false)]
    public enum IfcProtectiveDeviceTypeEnum2X3
    {
        /// <summary>
        /// .FUSEDISCONNECTOR.
        /// </summary>
        FUSEDISCONNECTOR,
        /// <summary>
        /// .CIRCUITBREAKER.
        /// </summary>
        CIRCUITBREAKER,
        /// <summary>
        /// .EARTHFAILUREDEVICE.
        /// </summary>
        EARTHFAILUREDEVICE,
        /// <summary>
        /// .RESIDUALCURRENTCIRCUITBREAKER.
        /// </summary>
        RESIDUALCURRENTCIRCUITBREAKER,
        /// <summary>
        /// .RESIDUALCURRENTSWITCH.
        /// </summary>
        RESIDUALCURRENTSWITCH,
        /// <summary>
        /// .VARISTOR.
        /// </summary>
        VARISTOR,
        /// <summary>
        /// .USERDEFINED.
        /// </summary>
        USERDEFINED,
        /// <summary>
        /// .NOTDEFINED.
        /// </summary>
        NOTDEFINED,

    }

    /// <summary>
    /// defined type IfcPumpTypeEnum
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    [ComVisible(false)]
    public enum IfcPumpTypeEnum2X3
    {
        /// <summary>
        /// .CIRCULATOR.
        /// </summary>
        CIRCULATOR,
        /// <summary>
        /// .ENDSUCTION.
        /// </summary>
        ENDSUCTION,
        /// <summary>
        /// .SPLITCASE.
        /// </summary>
        SPLITCASE,
        /// <summary>
        /// .VERTICALINLINE.
        /// </summary>
        VERTICALINLINE,
        /// <summary>
        /// .VERTICALTURBINE.
        /// </summary>
        VERTICALTURBINE,
        /// <summary>
        /// .USERDEFINED.
        /// </summary>
        USERDEFINED,
        /// <summary>
        /// .NOTDEFINED.
        /// </summary>
        NOTDEFINED,

    }

    /// <summary>
    /// defined type IfcRailingTypeEnum
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    [ComVisible(false)]
    public enum IfcRailingTypeEnum2X3
    {
        /// <summary>
        /// .HANDRAIL.
        /// </summary>
        HANDRAIL,
        /// <summary>
        /// .GUARDRAIL.
        /// </summary>
        GUARDRAIL,
        /// <summary>
        /// .BALUSTRADE.
        /// </summary>
        BALUSTRADE,
        /// <summary>
        /// .USERDEFINED.
        /// </summary>
        USERDEFINED,
        /// <summary>
        /// .NOTDEFINED.
        /// </summary>
        NOTDEFINED,

    }

    /// <summary>
    /// defined type IfcRampFlightTypeEnum
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    [ComVisible(false)]
    public enum IfcRampFlightTypeEnum2X3
    {
        /// <summary>
        /// .STRAIGHT.
        /// </summary>
        STRAIGHT,
        /// <summary>
        /// .SPIRAL.
        /// </summary>
        SPIRAL,
        /// <summary>
        /// .USERDEFINED.
        /// </summary>
        USERDEFINED,
        /// <summary>
        /// .NOTDEFINED.
        /// </summary>
        NOTDEFINED,

    }

    /// <summary>
    /// defined type IfcRampTypeEnum
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    [ComVisible(false)]
    public enum IfcRampTypeEnum2X3
    {
        /// <summary>
        /// .STRAIGHT_RUN_RAMP.
        /// </summary>
        STRAIGHT_RUN_RAMP,
        /// <summary>
        /// .TWO_STRAIGHT_RUN_RAMP.
        /// </summary>
        TWO_STRAIGHT_RUN_RAMP,
        /// <summary>
        /// .QUARTER_TURN_RAMP.
        /// </summary>
        QUARTER_TURN_RAMP,
        /// <summary>
        /// .TWO_QUARTER_TURN_RAMP.
        /// </summary>
        TWO_QUARTER_TURN_RAMP,
        /// <summary>
        /// .HALF_TURN_RAMP.
        /// </summary>
        HALF_TURN_RAMP,
        /// <summary>
        /// .SPIRAL_RAMP.
        /// </summary>
        SPIRAL_RAMP,
        /// <summary>
        /// .USERDEFINED.
        /// </summary>
        USERDEFINED,
        /// <summary>
        /// .NOTDEFINED.
        /// </summary>
        NOTDEFINED,

    }

    /// <summary>
    /// defined type IfcReflectanceMethodEnum
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    [ComVisible(false)]
    public enum IfcReflectanceMethodEnum2X3
    {
        /// <summary>
        /// .BLINN.
        /// </summary>
        BLINN,
        /// <summary>
        /// .FLAT.
        /// </summary>
        FLAT,
        /// <summary>
        /// .GLASS.
        /// </summary>
        GLASS,
        /// <summary>
        /// .MATT.
        /// </summary>
        MATT,
        /// <summary>
        /// .METAL.
        /// </summary>
        METAL,
        /// <summary>
        /// .MIRROR.
        /// </summary>
        MIRROR,
        /// <summary>
        /// .PHONG.
        /// </summary>
        PHONG,
        /// <summary>
        /// .PLASTIC.
        /// </summary>
        PLASTIC,
        /// <summary>
        /// .STRAUSS.
        /// </summary>
        STRAUSS,
        /// <summary>
        /// .NOTDEFINED.
        /// </summary>
        NOTDEFINED,

    }

    /// <summary>
    /// defined type IfcReinforcingBarRoleEnum
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    [ComVisible(false)]
    public enum IfcReinforcingBarRoleEnum2X3
    {
        /// <summary>
        /// .MAIN.
        /// </summary>
        MAIN,
        /// <summary>
        /// .SHEAR.
        /// </summary>
        SHEAR,
        /// <summary>
        /// .LIGATURE.
        /// </summary>
        LIGATURE,
        /// <summary>
        /// .STUD.
        /// </summary>
        STUD,
        /// <summary>
        /// .PUNCHING.
        /// </summary>
        PUNCHING,
        /// <summary>
        /// .EDGE.
        /// </summary>
        EDGE,
        /// <summary>
        /// .RING.
        /// </summary>
        RING,
        /// <summary>
        /// .USERDEFINED.
        /// </summary>
        USERDEFINED,
        /// <summary>
        /// .NOTDEFINED.
        /// </summary>
        NOTDEFINED,

    }

    /// <summary>
    /// defined type IfcReinforcingBarSurfaceEnum
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    [ComVisible(false)]
    public enum IfcReinforcingBarSurfaceEnum2X3
    {
        /// <summary>
        /// .PLAIN.
        /// </summary>
        PLAIN,
        /// <summary>
        /// .TEXTURED.
        /// </summary>
        TEXTURED,

    }

    /// <summary>
    /// defined type IfcResourceConsumptionEnum
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    [ComVisible(false)]
    public enum IfcResourceConsumptionEnum2X3
    {
        /// <summary>
        /// .CONSUMED.
        /// </summary>
        CONSUMED,
        ///<summary>.PARTIALLYCONSUMED.</summary>
        PARTIALLYCONSUMED,
        ///<summary>.NOTCONSUMED.</summary>
        NOTCONSUMED,
        ///<summary>.OCCUPIED.</summary>
        OCCUPIED,
        ///<summary>.PARTIALLYOCCUPIED.</summary>
        PARTIALLYOCCUPIED,
        ///<summary>.NOTOCCUPIED.</summary>
        NOTOCCUPIED,
        ///<summary>.USERDEFINED.</summary>
        USERDEFINED,
        ///<summary>.NOTDEFINED.</summary>
        NOTDEFINED,

    }

    /// <summary>
    /// defined type IfcRibPlateDirectionEnum
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    [ComVisible(false)]
    public enum IfcRibPlateDirectionEnum2X3
    {
        /// <summary>
        /// .DIRECTION_X.
        /// </summary>
        DIRECTION_X,
        /// <summary>
        /// .DIRECTION_Y.
        /// </summary>
        DIRECTION_Y,

    }

    /// <summary>
    /// defined type IfcRoleEnum
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    [ComVisible(false)]
    public enum IfcRoleEnum2X3
    {
        /// <summary>
        /// .SUPPLIER.
        /// </summary>
        SUPPLIER,
        /// <summary>
        /// .MANUFACTURER.
        /// </summary>
        MANUFACTURER,
        /// <summary>
        /// .CONTRACTOR.
        /// </summary>
        CONTRACTOR,
        /// <summary>
        /// .SUBCONTRACTOR.
        /// </summary>
        SUBCONTRACTOR,
        /// <summary>
        /// .ARCHITECT.
        /// </summary>
        ARCHITECT,
        /// <summary>
        /// .STRUCTURALENGINEER.
        /// </summary>
        STRUCTURALENGINEER,
        /// <summary>
        /// .COSTENGINEER.
        /// </summary>
        COSTENGINEER,
        /// <summary>
        /// .CLIENT.
        /// </summary>
        CLIENT,
        /// <summary>
        /// .BUILDINGOWNER.
        /// </summary>
        BUILDINGOWNER,
        /// <summary>
        /// .BUILDINGOPERATOR.
        /// </summary>
        BUILDINGOPERATOR,
        /// <summary>
        /// .MECHANICALENGINEER.
        /// </summary>
        MECHANICALENGINEER,
        /// <summary>
        /// .ELECTRICALENGINEER.
        /// </summary>
        ELECTRICALENGINEER,
        /// <summary>
        /// .PROJECTMANAGER.
        /// </summary>
        PROJECTMANAGER,
        /// <summary>
        /// .FACILITIESMANAGER.
        /// </summary>
        FACILITIESMANAGER,
        /// <summary>
        /// .CIVILENGINEER.
        /// </summary>
        CIVILENGINEER,
        /// <summary>
        /// .COMISSIONINGENGINEER.
        /// </summary>
        COMISSIONINGENGINEER,
        /// <summary>
        /// .ENGINEER.
        /// </summary>
        ENGINEER,
        /// <summary>
        /// .OWNER.
        /// </summary>
        OWNER,
        /// <summary>
        /// .CONSULTANT.
        /// </summary>
        CONSULTANT,
        /// <summary>
        /// .CONSTRUCTIONMANAGER.
        /// </summary>
        CONSTRUCTIONMANAGER,
        /// <summary>
        /// .FIELDCONSTRUCTIONMANAGER.
        /// </summary>
        FIELDCONSTRUCTIONMANAGER,
        /// <summary>
        /// .RESELLER.
        /// </summary>
        RESELLER,
        /// <summary>
        /// .USERDEFINED.
        /// </summary>
        USERDEFINED,

    }

    /// <summary>
    /// defined type IfcRoofTypeEnum
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    [ComVisible(false)]
    public enum IfcRoofTypeEnum2X3
    {
        /// <summary>
        /// .FLAT_ROOF.
        /// </summary>
        FLAT_ROOF,
        /// <summary>
        /// .SHED_ROOF.
        /// </summary>
        SHED_ROOF,
        /// <summary>
        /// .GABLE_ROOF.
        /// </summary>
        GABLE_ROOF,
        /// <summary>
        /// .HIP_ROOF.
        /// </summary>
        HIP_ROOF,
        /// <summary>
        /// .HIPPED_GABLE_ROOF.
        /// </summary>
        HIPPED_GABLE_ROOF,
        /// <summary>
        /// .GAMBREL_ROOF.
        /// </summary>
        GAMBREL_ROOF,
        /// <summary>
        /// .MANSARD_ROOF.
        /// </summary>
        MANSARD_ROOF,
        /// <summary>
        /// .BARREL_ROOF.
        /// </summary>
        BARREL_ROOF,
        /// <summary>
        /// .RAINBOW_ROOF.
        /// </summary>
        RAINBOW_ROOF,
        /// <summary>
        /// .BUTTERFLY_ROOF.
        /// </summary>
        BUTTERFLY_ROOF,
        /// <summary>
        /// .PAVILION_ROOF.
        /// </summary>
        PAVILION_ROOF,
        /// <summary>
        /// .DOME_ROOF.
        /// </summary>
        DOME_ROOF,
        /// <summary>
        /// .FREEFORM.
        /// </summary>
        FREEFORM,
        /// <summary>
        /// .NOTDEFINED.
        /// </summary>
        NOTDEFINED,

    }

    /// <summary>
    /// defined type IfcSIPrefix
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    [ComVisible(false)]
    public enum IfcSIPrefix2X3
    {
        /// <summary>
        /// .EXA.
        /// </summary>
        EXA,
        /// <summary>
        /// .PETA.
        /// </summary>
        PETA,
        /// <summary>
        /// .TERA.
        /// </summary>
        TERA,
        /// <summary>
        /// .GIGA.
        /// </summary>
        GIGA,
        /// <summary>
        /// .MEGA.
        /// </summary>
        MEGA,
        /// <summary>
        /// .KILO.
        /// </summary>
        KILO,
        /// <summary>
        /// .HECTO.
        /// </summary>
        HECTO,
        /// <summary>
        /// .DECA.
        /// </summary>
        DECA,
        /// <summary>
        /// .DECI.
        /// </summary>
        DECI,
        /// <summary>
        /// .CENTI.
        /// </summary>
        CENTI,
        /// <summary>
        /// .MILLI.
        /// </summary>
        MILLI,
        /// <summary>
        /// .MICRO.
        /// </summary>
        MICRO,
        /// <summary>
        /// .NANO.
        /// </summary>
        NANO,
        /// <summary>
        /// .PICO.
        /// </summary>
        PICO,
        /// <summary>
        /// .FEMTO.
        /// </summary>
        FEMTO,
        /// <summary>
        /// .ATTO.
        /// </summary>
        ATTO,

    }

    /// <summary>
    /// defined type IfcSIUnitName
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    [ComVisible(false)]
    public enum IfcSIUnitName2X3
    {
        /// <summary>
        /// .AMPERE.
        /// </summary>
        AMPERE,
        /// <summary>
        /// .BECQUEREL.
        /// </summary>
        BECQUEREL,
        /// <summary>
        /// .CANDELA.
        /// </summary>
        CANDELA,
        /// <summary>
        /// .COULOMB.
        /// </summary>
        COULOMB,
        /// <summary>
        /// .CUBIC_METRE.
        /// </summary>
        CUBIC_METRE,
        /// <summary>
        /// .DEGREE_CELSIUS.
        /// </summary>
        DEGREE_CELSIUS,
        /// <summary>
        /// .FARAD.
        /// </summary>
        FARAD,
        /// <summary>
        /// .GRAM.
        /// </summary>
        GRAM,
        /// <summary>
        /// .GRAY.
        /// </summary>
        GRAY,
        /// <summary>
        /// .HENRY.
        /// </summary>
        HENRY,
        /// <summary>
        /// .HERTZ.
        /// </summary>
        HERTZ,
        /// <summary>
        /// .JOULE.
        /// </summary>
        JOULE,
        /// <summary>
        /// .KELVIN.
        /// </summary>
        KELVIN,
        /// <summary>
        /// .LUMEN.
        /// </summary>
        LUMEN,
        /// <summary>
        /// .LUX.
        /// </summary>
        LUX,
        /// <summary>
        /// .METRE.
        /// </summary>
        METRE,
        /// <summary>
        /// .MOLE.
        /// </summary>
        MOLE,
        /// <summary>
        /// .NEWTON.
        /// </summary>
        NEWTON,
        /// <summary>
        /// .OHM.
        /// </summary>
        OHM,
        /// <summary>
        /// .PASCAL.
        /// </summary>
        PASCAL,
        /// <summary>
        /// .RADIAN.
        /// </summary>
        RADIAN,
        /// <summary>
        /// .SECOND.
        /// </summary>
        SECOND,
        /// <summary>
        /// .SIEMENS.
        /// </summary>
        SIEMENS,
        /// <summary>
        /// .SIEVERT.
        /// </summary>
        SIEVERT,
        /// <summary>
        /// .SQUARE_METRE.
        /// </summary>
        SQUARE_METRE,
        /// <summary>
        /// .STERADIAN.
        /// </summary>
        STERADIAN,
        /// <summary>
        /// .TESLA.
        /// </summary>
        TESLA,
        /// <summary>
        /// .VOLT.
        /// </summary>
        VOLT,
        /// <summary>
        /// .WATT.
        /// </summary>
        WATT,
        /// <summary>
        /// .WEBER.
        /// </summary>
        WEBER,

    }

    /// <summary>
    /// defined type IfcSanitaryTerminalTypeEnum
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    [ComVisible(false)]
    public enum IfcSanitaryTerminalTypeEnum2X3
    {
        /// <summary>
        /// .BATH.
        /// </summary>
        BATH,
        /// <summary>
        /// .BIDET.
        /// </summary>
        BIDET,
        /// <summary>
        /// .CISTERN.
        /// </summary>
        CISTERN,
        /// <summary>
        /// .SHOWER.
        /// </summary>
        SHOWER,
        /// <summary>
        /// .SINK.
        /// </summary>
        SINK,
        /// <summary>
        /// .SANITARYFOUNTAIN.
        /// </summary>
        SANITARYFOUNTAIN,
        /// <summary>
        /// .TOILETPAN.
        /// </summary>
        TOILETPAN,
        /// <summary>
        /// .URINAL.
        /// </summary>
        URINAL,
        /// <summary>
        /// .WASHHANDBASIN.
        /// </summary>
        WASHHANDBASIN,
        /// <summary>
        /// .WCSEAT.
        /// </summary>
        WCSEAT,
        /// <summary>
        /// .USERDEFINED.
        /// </summary>
        USERDEFINED,
        /// <summary>
        /// .NOTDEFINED.
        /// </summary>
        NOTDEFINED,

    }

    /// <summary>
    /// defined type IfcSectionTypeEnum
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    [ComVisible(false)]
    public enum IfcSectionTypeEnum2X3
    {
        /// <summary>
        /// .UNIFORM.
        /// </summary>
        UNIFORM,
        /// <summary>
        /// .TAPERED.
        /// </summary>
        TAPERED,

    }

    /// <summary>
    /// defined type IfcSensorTypeEnum
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    [ComVisible(false)]
    public enum IfcSensorTypeEnum2X3
    {
        /// <summary>
        /// .CO2SENSOR.
        /// </summary>
        CO2SENSOR,
        /// <summary>
        /// .FIRESENSOR.
        /// </summary>
        FIRESENSOR,
        /// <summary>
        /// .FLOWSENSOR.
        /// </summary>
        FLOWSENSOR,
        /// <summary>
        /// .GASSENSOR.
        /// </summary>
        GASSENSOR,
        /// <summary>
        /// .HEATSENSOR.
        /// </summary>
        HEATSENSOR,
        /// <summary>
        /// .HUMIDITYSENSOR.
        /// </summary>
        HUMIDITYSENSOR,
        /// <summary>
        /// .LIGHTSENSOR.
        /// </summary>
        LIGHTSENSOR,
        /// <summary>
        /// .MOISTURESENSOR.
        /// </summary>
        MOISTURESENSOR,
        /// <summary>
        /// .MOVEMENTSENSOR.
        /// </summary>
        MOVEMENTSENSOR,
        /// <summary>
        /// .PRESSURESENSOR.
        /// </summary>
        PRESSURESENSOR,
        /// <summary>
        /// .SMOKESENSOR.
        /// </summary>
        SMOKESENSOR,
        /// <summary>
        /// .SOUNDSENSOR.
        /// </summary>
        SOUNDSENSOR,
        /// <summary>
        /// .TEMPERATURESENSOR.
        /// </summary>
        TEMPERATURESENSOR,
        /// <summary>
        /// .USERDEFINED.
        /// </summary>
        USERDEFINED,
        /// <summary>
        /// .NOTDEFINED.
        /// </summary>
        NOTDEFINED,

    }

    /// <summary>
    /// defined type IfcSequenceEnum
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    [ComVisible(false)]
    public enum IfcSequenceEnum2X3
    {
        /// <summary>
        /// .START_START.
        /// </summary>
        START_START,
        /// <summary>
        /// .START_FINISH.
        /// </summary>
        START_FINISH,
        /// <summary>
        /// .FINISH_START.
        /// </summary>
        FINISH_START,
        /// <summary>
        /// .FINISH_FINISH.
        /// </summary>
        FINISH_FINISH,
        /// <summary>
        /// .NOTDEFINED.
        /// </summary>
        NOTDEFINED,

    }

    /// <summary>
    /// defined type IfcServiceLifeFactorTypeEnum
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    [ComVisible(false)]
    public enum IfcServiceLifeFactorTypeEnum2X3
    {
        /// <summary>
        /// .A_QUALITYOFCOMPONENTS.
        /// </summary>
        A_QUALITYOFCOMPONENTS,
        /// <summary>
        /// .B_DESIGNLEVEL.
        /// </summary>
        B_DESIGNLEVEL,
        /// <summary>
        /// .C_WORKEXECUTIONLEVEL.
        /// </summary>
        C_WORKEXECUTIONLEVEL,
        /// <summary>
        /// .D_INDOORENVIRONMENT.
        /// </summary>
        D_INDOORENVIRONMENT,
        /// <summary>
        /// .E_OUTDOORENVIRONMENT.
        /// </summary>
        E_OUTDOORENVIRONMENT,
        /// <summary>
        /// .F_INUSECONDITIONS.
        /// </summary>
        F_INUSECONDITIONS,
        /// <summary>
        /// .G_MAINTENANCELEVEL.
        /// </summary>
        G_MAINTENANCELEVEL,
        /// <summary>
        /// .USERDEFINED.
        /// </summary>
        USERDEFINED,
        /// <summary>
        /// .NOTDEFINED.
        /// </summary>
        NOTDEFINED,

    }

    /// <summary>
    /// defined type IfcServiceLifeTypeEnum
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    [ComVisible(false)]
    public enum IfcServiceLifeTypeEnum2X3
    {
        /// <summary>
        /// .ACTUALSERVICELIFE.
        /// </summary>
        ACTUALSERVICELIFE,
        /// <summary>
        /// .EXPECTEDSERVICELIFE.
        /// </summary>
        EXPECTEDSERVICELIFE,
        /// <summary>
        /// .OPTIMISTICREFERENCESERVICELIFE.
        /// </summary>
        OPTIMISTICREFERENCESERVICELIFE,
        /// <summary>
        /// .PESSIMISTICREFERENCESERVICELIFE.
        /// </summary>
        PESSIMISTICREFERENCESERVICELIFE,
        /// <summary>
        /// .REFERENCESERVICELIFE.
        /// </summary>
        REFERENCESERVICELIFE,

    }

    /// <summary>
    /// defined type IfcSlabTypeEnum
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    [ComVisible(false)]
    public enum IfcSlabTypeEnum2X3
    {
        /// <summary>
        /// .FLOOR.
        /// </summary>
        FLOOR,
        /// <summary>
        /// .ROOF.
        /// </summary>
        ROOF,
        /// <summary>
        /// .LANDING.
        /// </summary>
        LANDING,
        /// <summary>
        /// .BASESLAB.
        /// </summary>
        BASESLAB,
        /// <summary>
        /// .USERDEFINED.
        /// </summary>
        USERDEFINED,
        /// <summary>
        /// .NOTDEFINED.
        /// </summary>
        NOTDEFINED,

    }

    /// <summary>
    /// defined type IfcSoundScaleEnum
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    [ComVisible(false)]
    public enum IfcSoundScaleEnum2X3
    {
        /// <summary>
        /// .DBA.
        /// </summary>
        DBA,
        /// <summary>
        /// .DBB.
        /// </summary>
        DBB,
        /// <summary>
        /// .DBC.
        /// </summary>
        DBC,
        /// <summary>
        /// .NC.
        /// </summary>
        NC,
        /// <summary>
        /// .NR.
        /// </summary>
        NR,
        /// <summary>
        /// .USERDEFINED.
        /// </summary>
        USERDEFINED,
        /// <summary>
        /// .NOTDEFINED.
        /// </summary>
        NOTDEFINED,

    }

    /// <summary>
    /// defined type IfcSpaceHeaterTypeEnum
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    [ComVisible(false)]
    public enum IfcSpaceHeaterTypeEnum2X3
    {
        /// <summary>
        /// .SECTIONALRADIATOR.
        /// </summary>
        SECTIONALRADIATOR,
        /// <summary>
        /// .PANELRADIATOR.
        /// </summary>
        PANELRADIATOR,
        /// <summary>
        /// .TUBULARRADIATOR.
        /// </summary>
        TUBULARRADIATOR,
        /// <summary>
        /// .CONVECTOR.
        /// </summary>
        CONVECTOR,
        /// <summary>
        /// .BASEBOARDHEATER.
        /// </summary>
        BASEBOARDHEATER,
        /// <summary>
        /// .FINNEDTUBEUNIT.
        /// </summary>
        FINNEDTUBEUNIT,
        /// <summary>
        /// .UNITHEATER.
        /// </summary>
        UNITHEATER,
        /// <summary>
        /// .USERDEFINED.
        /// </summary>
        USERDEFINED,
        /// <summary>
        /// .NOTDEFINED.
        /// </summary>
        NOTDEFINED,

    }

    /// <summary>
    /// defined type IfcSpaceTypeEnum
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    [ComVisible(false)]
    public enum IfcSpaceTypeEnum2X3
    {
        /// <summary>
        /// .USERDEFINED.
        /// </summary>
        USERDEFINED,
        /// <summary>
        /// .NOTDEFINED.
        /// </summary>
        NOTDEFINED,

    }

    /// <summary>
    /// defined type IfcStackTerminalTypeEnum
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    [ComVisible(false)]
    public enum IfcStackTerminalTypeEnum2X3
    {
        /// <summary>
        /// .BIRDCAGE.
        /// </summary>
        BIRDCAGE,
        /// <summary>
        /// .COWL.
        /// </summary>
        COWL,
        /// <summary>
        /// .RAINWATERHOPPER.
        /// </summary>
        RAINWATERHOPPER,
        /// <summary>
        /// .USERDEFINED.
        /// </summary>
        USERDEFINED,
        /// <summary>
        /// .NOTDEFINED.
        /// </summary>
        NOTDEFINED,

    }

    /// <summary>
    /// defined type IfcStairFlightTypeEnum
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    [ComVisible(false)]
    public enum IfcStairFlightTypeEnum2X3
    {
        /// <summary>
        /// .STRAIGHT.
        /// </summary>
        STRAIGHT,
        /// <summary>
        /// .WINDER.
        /// </summary>
        WINDER,
        /// <summary>
        /// .SPIRAL.
        /// </summary>
        SPIRAL,
        /// <summary>
        /// .CURVED.
        /// </summary>
        CURVED,
        /// <summary>
        /// .FREEFORM.
        /// </summary>
        FREEFORM,
        /// <summary>
        /// .USERDEFINED.
        /// </summary>
        USERDEFINED,
        /// <summary>
        /// .NOTDEFINED.
        /// </summary>
        NOTDEFINED,

    }

    /// <summary>
    /// defined type IfcStairTypeEnum
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    [ComVisible(false)]
    public enum IfcStairTypeEnum2X3
    {
        /// <summary>
        /// .STRAIGHT_RUN_STAIR.
        /// </summary>
        STRAIGHT_RUN_STAIR,
        /// <summary>
        /// .TWO_STRAIGHT_RUN_STAIR.
        /// </summary>
        TWO_STRAIGHT_RUN_STAIR,
        /// <summary>
        /// .QUARTER_WINDING_STAIR.
        /// </summary>
        QUARTER_WINDING_STAIR,
        /// <summary>
        /// .QUARTER_TURN_STAIR.
        /// </summary>
        QUARTER_TURN_STAIR,
        /// <summary>
        /// .HALF_WINDING_STAIR.
        /// </summary>
        HALF_WINDING_STAIR,
        /// <summary>
        /// .HALF_TURN_STAIR.
        /// </summary>
        HALF_TURN_STAIR,
        /// <summary>
        /// .TWO_QUARTER_WINDING_STAIR.
        /// </summary>
        TWO_QUARTER_WINDING_STAIR,
        /// <summary>
        /// .TWO_QUARTER_TURN_STAIR.
        /// </summary>
        TWO_QUARTER_TURN_STAIR,
        /// <summary>
        /// .THREE_QUARTER_WINDING_STAIR.
        /// </summary>
        THREE_QUARTER_WINDING_STAIR,
        /// <summary>
        /// .THREE_QUARTER_TURN_STAIR.
        /// </summary>
        THREE_QUARTER_TURN_STAIR,
        /// <summary>
        /// .SPIRAL_STAIR.
        /// </summary>
        SPIRAL_STAIR,
        /// <summary>
        /// .DOUBLE_RETURN_STAIR.
        /// </summary>
        DOUBLE_RETURN_STAIR,
        /// <summary>
        /// .CURVED_RUN_STAIR.
        /// </summary>
        CURVED_RUN_STAIR,
        /// <summary>
        /// .TWO_CURVED_RUN_STAIR.
        /// </summary>
        TWO_CURVED_RUN_STAIR,
        /// <summary>
        /// .USERDEFINED.
        /// </summary>
        USERDEFINED,
        /// <summary>
        /// .NOTDEFINED.
        /// </summary>
        NOTDEFINED,

    }

    /// <summary>
    /// defined type IfcStateEnum
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    [ComVisible(false)]
    public enum IfcStateEnum2X3
    {
        /// <summary>
        /// .READWRITE.
        /// </summary>
        READWRITE,
        /// <summary>
        /// .READONLY.
        /// </summary>
        READONLY,
        /// <summary>
        /// .LOCKED.
        /// </summary>
        LOCKED,
        /// <summary>
        /// .READWRITELOCKED.
        /// </summary>
        READWRITELOCKED,
        /// <summary>
        /// .READONLYLOCKED.
        /// </summary>
        READONLYLOCKED,

    }

    /// <summary>
    /// defined type IfcStructuralCurveTypeEnum
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    [ComVisible(false)]
    public enum IfcStructuralCurveTypeEnum2X3
    {
        /// <summary>
        /// .RIGID_JOINED_MEMBER.
        /// </summary>
        RIGID_JOINED_MEMBER,
        /// <summary>
        /// .PIN_JOINED_MEMBER.
        /// </summary>
        PIN_JOINED_MEMBER,
        /// <summary>
        /// .CABLE.
        /// </summary>
        CABLE,
        /// <summary>
        /// .TENSION_MEMBER.
        /// </summary>
        TENSION_MEMBER,
        /// <summary>
        /// .COMPRESSION_MEMBER.
        /// </summary>
        COMPRESSION_MEMBER,
        /// <summary>
        /// .USERDEFINED.
        /// </summary>
        USERDEFINED,
        /// <summary>
        /// .NOTDEFINED.
        /// </summary>
        NOTDEFINED,

    }

}
