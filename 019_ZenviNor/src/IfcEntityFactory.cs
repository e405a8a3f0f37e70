/// <summary>
/// Maps IFC entity type names to provider objects and asks the matching provider for an entity. The
/// constructor fills one Hashtable, keyed by IfcTypeCode enum values, with one new provider
/// instance per registered code. FindEntity turns the incoming name into an IfcTypeCode with a
/// case-insensitive Enum.Parse and looks that code up in the table. If the code is registered, it
/// casts the stored object to IEntityProvider2 and returns the result of GetEntity; otherwise it
/// returns null. No shown code writes to the table after the constructor finishes, so later calls
/// only read it.
/// </summary>
internal sealed class IfcEntityFactory : IEntityLookup {
  
    /// <summary>
    /// Keyed by boxed IfcTypeCode values and holding provider objects typed as object. Hashtable
    /// compares boxed enums by both type and value, so an entry is found only by an IfcTypeCode
    /// key, which is what FindEntity builds. Because the values are stored as object, the compiler
    /// does not check whether they are providers; that check happens at the cast in FindEntity. The
    /// field initializer runs before the constructor body, so the table already exists when the
    /// first Add executes.
    /// </summary>
    private System.Collections.Hashtable m_hashtable = new System.Collections.Hashtable();
  
    /// <summary>
    /// Builds the whole registry before the object can be used: each Add below creates one provider
    /// and stores it under one type code. The table belongs to this instance, so every new
    /// IfcEntityFactory builds its own providers rather than sharing them. If any provider
    /// constructor throws, or any Add throws, the exception leaves this constructor and no factory
    /// object is returned.
    /// </summary>
    public IfcEntityFactory() {
  
        // Hashtable.Add throws ArgumentException when the key is already present. Registering the
        // same IfcTypeCode twice anywhere in this list therefore aborts construction rather than
        // letting the second provider silently replace the first. The order of the calls has no
        // effect on lookups, because entries are found by hash rather than by position.
        this.m_hashtable.Add(
            IfcTypeCode.IFC2DCOMPOSITECURVE,
            new CompositeCurve2DEntityFactory());

        // For FindEntity to resolve a name, two things must exist: a member of IfcTypeCode whose
        // name matches, and an Add here under that member. If only the enum member exists,
        // Enum.Parse succeeds and FindEntity returns null. If only this line existed, the enum
        // constant could not be referenced, so this code could not contain the entry.
        this.m_hashtable.Add(
            IfcTypeCode.IFCACTIONREQUEST,
            new ActionRequest2X3Factory());

        // Trace: FindEntity("IfcActor") parses case-insensitively to IfcTypeCode.IFCACTOR.
        // ContainsKey finds this entry, and the ActorFactory2X3 instance created here is cast to
        // IEntityProvider2. Its GetEntity result is what the caller receives.
        this.m_hashtable.Add(
            IfcTypeCode.IFCACTOR,
            new ActorFactory2X3());

        // Names are matched whole, not by prefix. "IFCACTOR" resolves to the entry above, and
        // "IFCACTORROLE" resolves to this one. A name such as "IFCACTORR" matches no enum member,
        // so Enum.Parse throws ArgumentException before the table is consulted.
        this.m_hashtable.Add(
            IfcTypeCode.IFCACTORROLE,
            new IfcActorRoleFactory2X3());

        this.m_hashtable.Add(
            IfcTypeCode.IFCACTUATORTYPE,
            new ActuatorType2X3Factory());

        // IFCAIRTERMINALBOXTYPE and the IFCAIRTERMINALTYPE entry below are separate keys with
        // separate provider instances. A lookup for one never reaches the other's provider, even
        // though one name contains the other.
        this.m_hashtable.Add(
            IfcTypeCode.IFCAIRTERMINALBOXTYPE,
            new AirTerminalBoxTypeFactory2());

        this.m_hashtable.Add(
            IfcTypeCode.IFCAIRTERMINALTYPE,
            new AirTerminalTypeFactory2());

        this.m_hashtable.Add(
            IfcTypeCode.IFCAIRTOAIRHEATRECOVERYTYPE,
            new AirToAirHeatRecoveryFactory());

        this.m_hashtable.Add(
            IfcTypeCode.IFCALARMTYPE,
            new AlarmType2X3Factory());

        this.m_hashtable.Add(
            IfcTypeCode.IFCANGULARDIMENSION,
            new Ifc2x3AngularDimensionFactory());

        // IFCANNOTATION is the shortest of several IFCANNOTATION… codes registered here. Each
        // longer name is its own enum member and its own entry, so editing this line affects only
        // lookups of exactly "IfcAnnotation", in any letter case.
        this.m_hashtable.Add(
            IfcTypeCode.IFCANNOTATION,
            new IfcAnnotationFactory());

        // The provider objects are created once, here in the constructor, and each one is kept for
        // the life of this factory. Every FindEntity call that resolves to
        // IFCANNOTATIONCURVEOCCURRENCE calls GetEntity on this same provider instance. Whether
        // that call returns a fresh entity each time is decided by the provider, not by this
        // class.
        this.m_hashtable.Add(
            IfcTypeCode.IFCANNOTATIONCURVEOCCURRENCE,
            new IfcAnnotationCurveOccurrence2X3Factory());

        this.m_hashtable.Add(
            IfcTypeCode.IFCANNOTATIONFILLAREA,
            new AnnotationFillAreaFactory());

        this.m_hashtable.Add(
            IfcTypeCode.IFCANNOTATIONFILLAREAOCCURRENCE,
            new Ifc2x3AnnotationFillAreaOccurrenceFactory());

        this.m_hashtable.Add(
            IfcTypeCode.IFCANNOTATIONSURFACE,
            new AnnotationSurface2X3Factory());

        this.m_hashtable.Add(
            IfcTypeCode.IFCANNOTATIONSURFACEOCCURRENCE,
            new IfcAnnotationSurfaceOccurrence2X3Factory());

        this.m_hashtable.Add(
            IfcTypeCode.IFCANNOTATIONSYMBOLOCCURRENCE,
            new AnnotationSymbolOccurrenceFactory());

        this.m_hashtable.Add(
            IfcTypeCode.IFCANNOTATIONTEXTOCCURRENCE,
            new AnnotationTextOccurrenceFactory());

        // Example of case-insensitive matching: "ifcapplication", "IfcApplication" and
        // "IFCAPPLICATION" all parse to IfcTypeCode.IFCAPPLICATION and reach this entry, because
        // FindEntity passes ignoreCase true to Enum.Parse.
        this.m_hashtable.Add(
            IfcTypeCode.IFCAPPLICATION,
            new ApplicationFactory());

        this.m_hashtable.Add(
            IfcTypeCode.IFCAPPLIEDVALUERELATIONSHIP,
            new AppliedValueRelationship2X3Factory());

        this.m_hashtable.Add(
            IfcTypeCode.IFCAPPROVAL,
            new ApprovalFactory());

        this.m_hashtable.Add(
            IfcTypeCode.IFCAPPROVALACTORRELATIONSHIP,
            new IfcApprovalActorRelationshipFactory());

        this.m_hashtable.Add(
            IfcTypeCode.IFCAPPROVALPROPERTYRELATIONSHIP,
            new ApprovalPropertyRelationship2X3EntityFactory());

        this.m_hashtable.Add(
            IfcTypeCode.IFCAPPROVALRELATIONSHIP,
            new IfcApprovalRelationshipFactory());

        this.m_hashtable.Add(
            IfcTypeCode.IFCARBITRARYCLOSEDPROFILEDEF,
            new ArbitraryClosedProfileFactory());

        this.m_hashtable.Add(
            IfcTypeCode.IFCARBITRARYOPENPROFILEDEF,
            new IfcArbitraryOpenProfileDef2X3Factory());

        // This value is created with the same new-expression pattern as the others, and Hashtable
        // accepts any object. Whether the object can serve lookups is only tested when FindEntity
        // casts it to IEntityProvider2. If it does not implement that interface,
        // InvalidCastException is raised on the first lookup of IFCARBITRARYPROFILEDEFWITHVOIDS,
        // not during construction.
        this.m_hashtable.Add(
            IfcTypeCode.IFCARBITRARYPROFILEDEFWITHVOIDS,
            new IfcArbitraryProfileDefWithVoids());

        this.m_hashtable.Add(
            IfcTypeCode.IFCASSET,
            new AssetFactory());

        this.m_hashtable.Add(
            IfcTypeCode.IFCASYMMETRICISHAPEPROFILEDEF,
            new AsymmetricIShapeFactory());

        // Codes that differ only in digits are distinct enum members: IFCAXIS1PLACEMENT,
        // IFCAXIS2PLACEMENT2D and IFCAXIS2PLACEMENT3D each get their own entry.
        // "IfcAxis2Placement2D" resolves to the next entry, not to this one.
        this.m_hashtable.Add(
            IfcTypeCode.IFCAXIS1PLACEMENT,
            new Axis1PlacementFactory());

        this.m_hashtable.Add(
            IfcTypeCode.IFCAXIS2PLACEMENT2D,
            new Axis2Placement2D2X3Factory());

        // Trace for the 3D variant: FindEntity("IfcAxis2Placement3D") parses to
        // IFCAXIS2PLACEMENT3D, finds this key, casts the IfcAxis2Placement3DFactory2X3 instance
        // and returns whatever its GetEntity produces.
        this.m_hashtable.Add(
            IfcTypeCode.IFCAXIS2PLACEMENT3D,
            new IfcAxis2Placement3DFactory2X3());

        this.m_hashtable.Add(
            IfcTypeCode.IFCBEAM,
            new Ifc2x3BeamFactory());

        this.m_hashtable.Add(
            IfcTypeCode.IFCBEAMTYPE,
            new BeamTypeEntityFactory());

        this.m_hashtable.Add(
            IfcTypeCode.IFCBEZIERCURVE,
            new BezierCurve2X3Factory());

        this.m_hashtable.Add(
            IfcTypeCode.IFCBLOBTEXTURE,
            new BlobTextureFactory2());

        this.m_hashtable.Add(
            IfcTypeCode.IFCBLOCK,
            new Ifc2X3BlockFactory());

        this.m_hashtable.Add(
            IfcTypeCode.IFCBOILERTYPE,
            new Ifc2X3BoilerTypeFactory());

        // IFCBOOLEANCLIPPINGRESULT and IFCBOOLEANRESULT, the next entry, are independent keys. The
        // provider registered for one is never consulted for the other, so changing how one entity
        // is produced requires editing only its own line.
        this.m_hashtable.Add(
            IfcTypeCode.IFCBOOLEANCLIPPINGRESULT,
            new BooleanClippingResultFactory2());

        this.m_hashtable.Add(
            IfcTypeCode.IFCBOOLEANRESULT,
            new IfcBooleanResult2X3Factory());

        this.m_hashtable.Add(
            IfcTypeCode.IFCBOUNDARYEDGECONDITION,
            new BoundaryEdgeConditionEntityFactory());

        this.m_hashtable.Add(
            IfcTypeCode.IFCBOUNDARYFACECONDITION,
            new BoundaryFaceConditionEntityFactory());

        this.m_hashtable.Add(
            IfcTypeCode.IFCBOUNDARYNODECONDITION,
            new BoundaryNodeConditionFactory());

        this.m_hashtable.Add(
            IfcTypeCode.IFCBOUNDARYNODECONDITIONWARPING,
            new BoundaryNodeWarpingFactory());

        this.m_hashtable.Add(
            IfcTypeCode.IFCBOUNDEDSURFACE,
            new BoundedSurface2X3EntityFactory());

        this.m_hashtable.Add(
            IfcTypeCode.IFCBOUNDINGBOX,
            new BoundingBox2X3EntityFactory());

        this.m_hashtable.Add(
            IfcTypeCode.IFCBOXEDHALFSPACE,
            new IfcBoxedHalfSpaceFactory());

        this.m_hashtable.Add(
            IfcTypeCode.IFCBUILDING,
            new BuildingFactory());

        // This entry's value is created the same way and stored as object. The cast in FindEntity
        // decides whether a lookup of IFCBUILDINGELEMENTPART can call GetEntity on it.
        this.m_hashtable.Add(
            IfcTypeCode.IFCBUILDINGELEMENTPART,
            new IfcBuildingElementPart());

        // IFCBUILDINGELEMENTPROXY and IFCBUILDINGELEMENTPROXYTYPE, below, are separate members. A
        // caller that passes the occurrence name gets this provider's result and never the type
        // provider's result.
        this.m_hashtable.Add(
            IfcTypeCode.IFCBUILDINGELEMENTPROXY,
            new BuildingElementProxyFactory3());

        this.m_hashtable.Add(
            IfcTypeCode.IFCBUILDINGELEMENTPROXYTYPE,
            new BuildingElementProxyType2X3EntityFactory());

        // As with every entry, the stored object must be castable to IEntityProvider2 when
        // FindEntity reaches it. Otherwise a lookup of "IfcBuildingStorey" fails at the cast,
        // after ContainsKey has already returned true.
        this.m_hashtable.Add(
            IfcTypeCode.IFCBUILDINGSTOREY,
            new IfcBuildingStorey());

        this.m_hashtable.Add(
            IfcTypeCode.IFCCSHAPEPROFILEDEF,
            new CShapeProfileDefFactory());

        this.m_hashtable.Add(
            IfcTypeCode.IFCCABLECARRIERFITTINGTYPE,
            new CableCarrierFittingTypeFactory2X3());

        this.m_hashtable.Add(
            IfcTypeCode.IFCCABLECARRIERSEGMENTTYPE,
            new CableCarrierSegmentFactory());

        this.m_hashtable.Add(
            IfcTypeCode.IFCCABLESEGMENTTYPE,
            new CableSegmentTypeFactory2());

        this.m_hashtable.Add(
            IfcTypeCode.IFCCALENDARDATE,
            new Ifc2x3CalendarDateFactory());

        // Constructing this factory instantiates every provider listed here, including those for
        // frequent codes such as IFCCARTESIANPOINT. That happens whether or not a given code is
        // ever looked up, so construction cost grows with the number of entries.
        this.m_hashtable.Add(
            IfcTypeCode.IFCCARTESIANPOINT,
            new Ifc2X3CartesianPointFactory());

        this.m_hashtable.Add(
            IfcTypeCode.IFCCARTESIANTRANSFORMATIONOPERATOR2D,
            new IfcCartesianTransformationOperator2D2X3Factory());

        // Long names are matched like short ones: the full member name
        // IFCCARTESIANTRANSFORMATIONOPERATOR2DNONUNIFORM, in any case, reaches this entry. The
        // shorter IFCCARTESIANTRANSFORMATIONOPERATOR2D reaches the line above.
        this.m_hashtable.Add(
            IfcTypeCode.IFCCARTESIANTRANSFORMATIONOPERATOR2DNONUNIFORM,
            new IfcCartesianTransformationOperator2DnonUniformFactory2X3());

        this.m_hashtable.Add(
            IfcTypeCode.IFCCARTESIANTRANSFORMATIONOPERATOR3D,
            new IfcCartesianTransformationOperator3D2X3Factory());

        // Each of the four cartesian transformation operator codes has its own key. A lookup of
        // the 3D non-uniform code uses only the CartesianTransformOperatorFactory instance created
        // on this line.
        this.m_hashtable.Add(
            IfcTypeCode.IFCCARTESIANTRANSFORMATIONOPERATOR3DNONUNIFORM,
            new CartesianTransformOperatorFactory());

        this.m_hashtable.Add(
            IfcTypeCode.IFCCENTERLINEPROFILEDEF,
            new CenterLineProfileEntityFactory());

        this.m_hashtable.Add(
            IfcTypeCode.IFCCHAMFEREDGEFEATURE,
            new ChamferEdgeFeatureFactory());

        this.m_hashtable.Add(
            IfcTypeCode.IFCCHILLERTYPE,
            new ChillerTypeEntityFactory());

        this.m_hashtable.Add(
            IfcTypeCode.IFCCIRCLE,
            new Ifc2X3CircleFactory());

        this.m_hashtable.Add(
            IfcTypeCode.IFCCIRCLEHOLLOWPROFILEDEF,
            new CircleHollowProfileDefFactory());

        this.m_hashtable.Add(
            IfcTypeCode.IFCCIRCLEPROFILEDEF,
            new CircleProfileFactory());

        // IFCCLASSIFICATION begins a run of IFCCLASSIFICATION… codes registered one after another.
        // Grouping them only helps a reader find them; the hash lookup in FindEntity does not
        // depend on where a line sits.
        this.m_hashtable.Add(
            IfcTypeCode.IFCCLASSIFICATION,
            new ClassificationFactory());

        this.m_hashtable.Add(
            IfcTypeCode.IFCCLASSIFICATIONITEM,
            new ClassificationItemFactory());

        this.m_hashtable.Add(
            IfcTypeCode.IFCCLASSIFICATIONITEMRELATIONSHIP,
            new ClassificationItemRelationshipFactory());

        this.m_hashtable.Add(
            IfcTypeCode.IFCCLASSIFICATIONNOTATION,
            new ClassificationNotation2X3Factory());

        this.m_hashtable.Add(
            IfcTypeCode.IFCCLASSIFICATIONNOTATIONFACET,
            new ClassificationNotationFacetFactory());

        this.m_hashtable.Add(
            IfcTypeCode.IFCCLASSIFICATIONREFERENCE,
            new ClassificationReferenceFactory());

        this.m_hashtable.Add(
            IfcTypeCode.IFCCLOSEDSHELL,
            new Ifc2x3ClosedShellFactory());

        this.m_hashtable.Add(
            IfcTypeCode.IFCCOILTYPE,
            new CoilTypeFactory());

        this.m_hashtable.Add(
            IfcTypeCode.IFCCOLOURRGB,
            new IfcColourRgbFactory());

        this.m_hashtable.Add(
            IfcTypeCode.IFCCOLUMN,
            new ColumnEntityFactory());

        this.m_hashtable.Add(
            IfcTypeCode.IFCCOLUMNTYPE,
            new ColumnTypeFactory());

        this.m_hashtable.Add(
            IfcTypeCode.IFCCOMPLEXPROPERTY,
            new ComplexPropertyEntityFactory());

        // IFCCOMPOSITECURVE is a separate key from IFC2DCOMPOSITECURVE, registered at the top of
        // the constructor. "IfcCompositeCurve" reaches this entry, and "Ifc2DCompositeCurve"
        // reaches the first one.
        this.m_hashtable.Add(
            IfcTypeCode.IFCCOMPOSITECURVE,
            new IfcCompositeCurve2X3Factory());

        // IFCCOMPOSITECURVESEGMENT is matched exactly, so the provider for composite curves above
        // is never used to answer a lookup for segments.
        this.m_hashtable.Add(
            IfcTypeCode.IFCCOMPOSITECURVESEGMENT,
            new CompositeCurveSegmentFactory2());

        this.m_hashtable.Add(
            IfcTypeCode.IFCCOMPOSITEPROFILEDEF,
            new CompositeProfileDef2X3Factory());

        this.m_hashtable.Add(
            IfcTypeCode.IFCCOMPRESSORTYPE,
            new CompressorTypeFactory3());

        this.m_hashtable.Add(
            IfcTypeCode.IFCCONDENSERTYPE,
            new CondenserTypeEntityFactory());

        this.m_hashtable.Add(
            IfcTypeCode.IFCCONDITION,
            new Condition2X3Factory());

        this.m_hashtable.Add(
            IfcTypeCode.IFCCONDITIONCRITERION,
            new ConditionCriterion2X3Factory());

        this.m_hashtable.Add(
            IfcTypeCode.IFCCONNECTEDFACESET,
            new ConnectedFaceSetFactory());

        this.m_hashtable.Add(
            IfcTypeCode.IFCCONNECTIONCURVEGEOMETRY,
            new ConnectionCurveGeometry2X3EntityFactory());

        this.m_hashtable.Add(
            IfcTypeCode.IFCCONNECTIONPOINTECCENTRICITY,
            new ConnectionPointEccentricity2X3Factory());

        this.m_hashtable.Add(
            IfcTypeCode.IFCCONNECTIONPOINTGEOMETRY,
            new ConnectionPointGeometryFactory());

        this.m_hashtable.Add(
            IfcTypeCode.IFCCONNECTIONPORTGEOMETRY,
            new ConnectionPortGeometryFactory());

        this.m_hashtable.Add(
            IfcTypeCode.IFCCONNECTIONSURFACEGEOMETRY,
            new ConnectionSurfaceGeometryEntityFactory());

        this.m_hashtable.Add(
            IfcTypeCode.IFCCONSTRAINTAGGREGATIONRELATIONSHIP,
            new ConstraintAggregationRelationshipFactory());

        this.m_hashtable.Add(
            IfcTypeCode.IFCCONSTRAINTCLASSIFICATIONRELATIONSHIP,
            new ConstraintClassificationRelationshipEntityFactory());

        this.m_hashtable.Add(
            IfcTypeCode.IFCCONSTRAINTRELATIONSHIP,
            new ConstraintRelationshipEntityFactory());

        this.m_hashtable.Add(
            IfcTypeCode.IFCCONSTRUCTIONEQUIPMENTRESOURCE,
            new ConstructionEquipmentFactory());

        this.m_hashtable.Add(
            IfcTypeCode.IFCCONSTRUCTIONMATERIALRESOURCE,
            new Ifc2X3ConstructionMaterialResourceFactory());

        this.m_hashtable.Add(
            IfcTypeCode.IFCCONSTRUCTIONPRODUCTRESOURCE,
            new Ifc2x3ConstructionProductResourceFactory());

        // An exception thrown by any provider's constructor, such as this one, propagates out of
        // the IfcEntityFactory constructor. No factory object is returned in that case, so none of
        // the codes in this table can be resolved through it.
        this.m_hashtable.Add(
            IfcTypeCode.IFCCONTEXTDEPENDENTUNIT,
            new Ifc2x3ContextDependentUnitFactory());

        this.m_hashtable.Add(
            IfcTypeCode.IFCCONTROLLERTYPE,
            new ControllerTypeFactory2());

        this.m_hashtable.Add(
            IfcTypeCode.IFCCONVERSIONBASEDUNIT,
            new ConversionBasedUnitEntityFactory());

        this.m_hashtable.Add(
            IfcTypeCode.IFCCOOLEDBEAMTYPE,
            new CooledBeamType2X3Factory());

        this.m_hashtable.Add(
            IfcTypeCode.IFCCOOLINGTOWERTYPE,
            new CoolingTowerTypeFactory());

        this.m_hashtable.Add(
            IfcTypeCode.IFCCOORDINATEDUNIVERSALTIMEOFFSET,
            new UniversalTimeOffsetFactory());

        // The object created here is stored as object like every other value. The interface
        // requirement appears only at the cast in FindEntity when IFCCOSTITEM is requested.
        this.m_hashtable.Add(
            IfcTypeCode.IFCCOSTITEM,
            new IfcCostItem());

        this.m_hashtable.Add(
            IfcTypeCode.IFCCOSTSCHEDULE,
            new CostScheduleFactory());

        this.m_hashtable.Add(
            IfcTypeCode.IFCCOSTVALUE,
            new CostValueFactory2());

        this.m_hashtable.Add(
            IfcTypeCode.IFCCOVERING,
            new CoveringFactory());

        this.m_hashtable.Add(
            IfcTypeCode.IFCCOVERINGTYPE,
            new CoveringTypeFactory());

        // IFCCRANERAILASHAPEPROFILEDEF and IFCCRANERAILFSHAPEPROFILEDEF, next, differ by one
        // letter in the enum name. Because they are separate members and separate keys, a lookup
        // of one never resolves to the other.
        this.m_hashtable.Add(
            IfcTypeCode.IFCCRANERAILASHAPEPROFILEDEF,
            new IfcCraneRailAShapeProfileDef());

        this.m_hashtable.Add(
            IfcTypeCode.IFCCRANERAILFSHAPEPROFILEDEF,
            new IfcCraneRailFactory());

        this.m_hashtable.Add(
            IfcTypeCode.IFCCREWRESOURCE,
            new CrewResourceEntityFactory());

        this.m_hashtable.Add(
            IfcTypeCode.IFCCSGSOLID,
            new IfcCsgSolid2X3Factory());

        this.m_hashtable.Add(
            IfcTypeCode.IFCCURRENCYRELATIONSHIP,
            new CurrencyRelationshipEntityFactory());

        this.m_hashtable.Add(
            IfcTypeCode.IFCCURTAINWALL,
            new CurtainWallEntityFactory());

        this.m_hashtable.Add(
            IfcTypeCode.IFCCURTAINWALLTYPE,
            new CurtainWallTypeFactory2());

        this.m_hashtable.Add(
            IfcTypeCode.IFCCURVEBOUNDEDPLANE,
            new CurveBoundedPlane2X3Factory());

        this.m_hashtable.Add(
            IfcTypeCode.IFCCURVESTYLE,
            new CurveStyle2X3Factory());

        this.m_hashtable.Add(
            IfcTypeCode.IFCCURVESTYLEFONT,
            new CurveStyleFontFactory());

        this.m_hashtable.Add(
            IfcTypeCode.IFCCURVESTYLEFONTANDSCALING,
            new CurveStyleFontAndScalingFactory2());

        // The three IFCCURVESTYLEFONT… codes and IFCCURVESTYLE are four distinct keys. Each
        // resolves to the provider instance created on its own line.
        this.m_hashtable.Add(
            IfcTypeCode.IFCCURVESTYLEFONTPATTERN,
            new CurveStyleFontPatternFactory3());

        this.m_hashtable.Add(
            IfcTypeCode.IFCDAMPERTYPE,
            new Ifc2X3DamperTypeFactory());

        this.m_hashtable.Add(
            IfcTypeCode.IFCDATEANDTIME,
            new Ifc2X3DateAndTimeFactory());

        this.m_hashtable.Add(
            IfcTypeCode.IFCDEFINEDSYMBOL,
            new DefinedSymbolEntityFactory());

        this.m_hashtable.Add(
            IfcTypeCode.IFCDERIVEDPROFILEDEF,
            new DerivedProfileFactory());

        this.m_hashtable.Add(
            IfcTypeCode.IFCDERIVEDUNIT,
            new DerivedUnitFactory3());

        this.m_hashtable.Add(
            IfcTypeCode.IFCDERIVEDUNITELEMENT,
            new DerivedUnitElement2X3Factory());

        this.m_hashtable.Add(
            IfcTypeCode.IFCDIAMETERDIMENSION,
            new IfcDiameterDimension2X3Factory());

        this.m_hashtable.Add(
            IfcTypeCode.IFCDIMENSIONCALLOUTRELATIONSHIP,
            new DimensionCalloutRelationshipFactory());

        this.m_hashtable.Add(
            IfcTypeCode.IFCDIMENSIONCURVE,
            new DimensionCurve2X3Factory());

        this.m_hashtable.Add(
            IfcTypeCode.IFCDIMENSIONCURVEDIRECTEDCALLOUT,
            new IfcDimensionCurveDirectedCallout2X3Factory());

        this.m_hashtable.Add(
            IfcTypeCode.IFCDIMENSIONCURVETERMINATOR,
            new DimensionCurveTerminator2X3Factory());

        this.m_hashtable.Add(
            IfcTypeCode.IFCDIMENSIONPAIR,
            new DimensionPairFactory());

        this.m_hashtable.Add(
            IfcTypeCode.IFCDIMENSIONALEXPONENTS,
            new DimensionalExponentsFactory());

        // IFCDIRECTION's value is instantiated here and reached through the same cast as every
        // other entry. If the object does not implement IEntityProvider2, a lookup of
        // "IfcDirection" throws InvalidCastException after the key is found.
        this.m_hashtable.Add(
            IfcTypeCode.IFCDIRECTION,
            new IfcDirection());

        this.m_hashtable.Add(
            IfcTypeCode.IFCDISCRETEACCESSORY,
            new IfcDiscreteAccessory2X3Factory());

        this.m_hashtable.Add(
            IfcTypeCode.IFCDISCRETEACCESSORYTYPE,
            new IfcDiscreteAccessoryType());

        this.m_hashtable.Add(
            IfcTypeCode.IFCDISTRIBUTIONCHAMBERELEMENT,
            new DistributionChamberElement2X3Factory());

        this.m_hashtable.Add(
            IfcTypeCode.IFCDISTRIBUTIONCHAMBERELEMENTTYPE,
            new DistributionChamberElementTypeFactory());

        this.m_hashtable.Add(
            IfcTypeCode.IFCDISTRIBUTIONCONTROLELEMENT,
            new DistributionControlElementFactory());

        // IFCDISTRIBUTIONELEMENT and IFCDISTRIBUTIONELEMENTTYPE, below, are distinct. A name must
        // match one member exactly, apart from letter case, to reach either provider.
        this.m_hashtable.Add(
            IfcTypeCode.IFCDISTRIBUTIONELEMENT,
            new DistributionElementEntityFactory2());

        this.m_hashtable.Add(
            IfcTypeCode.IFCDISTRIBUTIONELEMENTTYPE,
            new Ifc2x3DistributionElementTypeFactory());

        this.m_hashtable.Add(
            IfcTypeCode.IFCDISTRIBUTIONFLOWELEMENT,
            new DistributionFlowElementFactory());

        this.m_hashtable.Add(
            IfcTypeCode.IFCDISTRIBUTIONPORT,
            new DistributionPort2X3Factory());

        this.m_hashtable.Add(
            IfcTypeCode.IFCDOCUMENTELECTRONICFORMAT,
            new Ifc2x3DocumentElectronicFormatFactory());

        this.m_hashtable.Add(
            IfcTypeCode.IFCDOCUMENTINFORMATION,
            new DocumentInformationFactory3());

        this.m_hashtable.Add(
            IfcTypeCode.IFCDOCUMENTINFORMATIONRELATIONSHIP,
            new DocumentRelationshipFactory2());

        this.m_hashtable.Add(
            IfcTypeCode.IFCDOCUMENTREFERENCE,
            new DocumentReferenceFactory());

        // Trace: FindEntity("IfcDoor") parses to IFCDOOR, ContainsKey returns true, and the
        // DoorEntityFactory instance stored here is cast to IEntityProvider2. The GetEntity result
        // is returned directly without further checks; if GetEntity returns null, so does
        // FindEntity.
        this.m_hashtable.Add(
            IfcTypeCode.IFCDOOR,
            new DoorEntityFactory());

        // IFCDOORLININGPROPERTIES, IFCDOORPANELPROPERTIES and IFCDOORSTYLE each have their own
        // entry. None of them falls back to the IFCDOOR provider when looked up.
        this.m_hashtable.Add(
            IfcTypeCode.IFCDOORLININGPROPERTIES,
            new IfcDoorLiningFactory());

        this.m_hashtable.Add(
            IfcTypeCode.IFCDOORPANELPROPERTIES,
            new DoorPanelPropertiesFactory());

        this.m_hashtable.Add(
            IfcTypeCode.IFCDOORSTYLE,
            new DoorStyleEntityFactory());

        this.m_hashtable.Add(
            IfcTypeCode.IFCDRAUGHTINGCALLOUT,
            new IfcDraughtingCalloutEntityFactory());

        this.m_hashtable.Add(
            IfcTypeCode.IFCDRAUGHTINGCALLOUTRELATIONSHIP,
            new DraughtingCalloutRelationshipFactory());

        this.m_hashtable.Add(
            IfcTypeCode.IFCDRAUGHTINGPREDEFINEDCOLOUR,
            new DraughtingPreDefinedColour2X3Factory());

        this.m_hashtable.Add(
            IfcTypeCode.IFCDRAUGHTINGPREDEFINEDCURVEFONT,
            new DraughtingCurveFontFactory2());

        this.m_hashtable.Add(
            IfcTypeCode.IFCDRAUGHTINGPREDEFINEDTEXTFONT,
            new DraughtingFontFactory());

        this.m_hashtable.Add(
            IfcTypeCode.IFCDUCTFITTINGTYPE,
            new DuctFittingTypeEntityFactory());

        this.m_hashtable.Add(
            IfcTypeCode.IFCDUCTSEGMENTTYPE,
            new Ifc2x3DuctSegmentTypeFactory());

        this.m_hashtable.Add(
            IfcTypeCode.IFCDUCTSILENCERTYPE,
            new DuctSilencerType2X3Factory());

        // The value registered for IFCEDGE is cast like the others when looked up. Its constructor
        // runs here during factory construction, so any side effects it has occur once per
        // IfcEntityFactory instance.
        this.m_hashtable.Add(
            IfcTypeCode.IFCEDGE,
            new IfcEdge());

        // IFCEDGE, IFCEDGECURVE and IFCEDGELOOP are three separate keys. "IfcEdgeLoop" reaches the
        // line below, not this one.
        this.m_hashtable.Add(
            IfcTypeCode.IFCEDGECURVE,
            new IfcEdgeCurveFactory());

        this.m_hashtable.Add(
            IfcTypeCode.IFCEDGELOOP,
            new IfcEdgeLoop2X3Factory());

        this.m_hashtable.Add(
            IfcTypeCode.IFCELECTRICAPPLIANCETYPE,
            new IfcElectricApplianceType());

        this.m_hashtable.Add(
            IfcTypeCode.IFCELECTRICDISTRIBUTIONPOINT,
            new ElectricDistributionPointFactory());

        this.m_hashtable.Add(
            IfcTypeCode.IFCELECTRICFLOWSTORAGEDEVICETYPE,
            new ElectricFlowStorageDeviceTypeFactory());

        this.m_hashtable.Add(
            IfcTypeCode.IFCELECTRICGENERATORTYPE,
            new ElectricGeneratorType2X3Factory());

        this.m_hashtable.Add(
            IfcTypeCode.IFCELECTRICHEATERTYPE,
            new ElectricHeaterType2X3Factory());

        this.m_hashtable.Add(
            IfcTypeCode.IFCELECTRICMOTORTYPE,
            new ElectricMotorTypeEntityFactory());

        this.m_hashtable.Add(
            IfcTypeCode.IFCELECTRICTIMECONTROLTYPE,
            new ElectricTimeControlType2X3Factory());

        this.m_hashtable.Add(
            IfcTypeCode.IFCELECTRICALBASEPROPERTIES,
            new ElectricalBasePropertiesFactory());

        this.m_hashtable.Add(
            IfcTypeCode.IFCELECTRICALCIRCUIT,
            new ElectricalCircuitFactory());

        this.m_hashtable.Add(
            IfcTypeCode.IFCELECTRICALELEMENT,
            new ElectricalElementFactory());

        this.m_hashtable.Add(
            IfcTypeCode.IFCELEMENTASSEMBLY,
            new ElementAssemblyFactory());

        this.m_hashtable.Add(
            IfcTypeCode.IFCELEMENTQUANTITY,
            new ElementQuantity2X3Factory());

        this.m_hashtable.Add(
            IfcTypeCode.IFCELEMENTTYPE,
            new ElementTypeFactory2X3());

        // IFCELLIPSE and IFCELLIPSEPROFILEDEF are separate members. The first resolves to the
        // object created on this line, and the second resolves to the next entry.
        this.m_hashtable.Add(
            IfcTypeCode.IFCELLIPSE,
            new IfcEllipse());

        this.m_hashtable.Add(
            IfcTypeCode.IFCELLIPSEPROFILEDEF,
            new EllipseProfileDefFactory());

        this.m_hashtable.Add(
            IfcTypeCode.IFCENERGYCONVERSIONDEVICE,
            new IfcEnergyConversionDevice2X3Factory());

        this.m_hashtable.Add(
            IfcTypeCode.IFCENERGYPROPERTIES,
            new IfcEnergyProperties2X3Factory());

        this.m_hashtable.Add(
            IfcTypeCode.IFCENVIRONMENTALIMPACTVALUE,
            new EnvironmentalImpactValueFactory());

        this.m_hashtable.Add(
            IfcTypeCode.IFCEQUIPMENTELEMENT,
            new EquipmentElementFactory());

        this.m_hashtable.Add(
            IfcTypeCode.IFCEQUIPMENTSTANDARD,
            new Ifc2X3EquipmentStandardFactory());

        this.m_hashtable.Add(
            IfcTypeCode.IFCEVAPORATIVECOOLERTYPE,
            new EvaporativeCoolerType2X3Factory());

        this.m_hashtable.Add(
            IfcTypeCode.IFCEVAPORATORTYPE,
            new EvaporatorType2X3Factory());

        this.m_hashtable.Add(
            IfcTypeCode.IFCEXTENDEDMATERIALPROPERTIES,
            new ExtendedMaterialPropertiesFactory());

        this.m_hashtable.Add(
            IfcTypeCode.IFCEXTERNALLYDEFINEDHATCHSTYLE,
            new ExternallyDefinedHatchStyleFactory());

        this.m_hashtable.Add(
            IfcTypeCode.IFCEXTERNALLYDEFINEDSURFACESTYLE,
            new ExternallyDefinedSurfaceStyleFactory());

        this.m_hashtable.Add(
            IfcTypeCode.IFCEXTERNALLYDEFINEDSYMBOL,
            new ExternallyDefinedSymbolFactory2X3());

        this.m_hashtable.Add(
            IfcTypeCode.IFCEXTERNALLYDEFINEDTEXTFONT,
            new IfcExternallyDefinedTextFontFactory());

        // Trace: "IFCEXTRUDEDAREASOLID" or "IfcExtrudedAreaSolid" both parse to the same member
        // and reach the IfcExtrudedAreaSolid2X3Factory instance created here. A misspelling such
        // as "IfcExtrudedAreaSolids" makes Enum.Parse throw before any lookup.
        this.m_hashtable.Add(
            IfcTypeCode.IFCEXTRUDEDAREASOLID,
            new IfcExtrudedAreaSolid2X3Factory());

        this.m_hashtable.Add(
            IfcTypeCode.IFCFACE,
            new FaceFactory());

        this.m_hashtable.Add(
            IfcTypeCode.IFCFACEBASEDSURFACEMODEL,
            new FaceBasedSurfaceModelFactory3());

        this.m_hashtable.Add(
            IfcTypeCode.IFCFACEBOUND,
            new FaceBoundEntityFactory());

        // IFCFACEOUTERBOUND and IFCFACEBOUND, above, are distinct keys. Code that asks for the
        // outer bound gets this provider's result, not the one for the general face bound.
        this.m_hashtable.Add(
            IfcTypeCode.IFCFACEOUTERBOUND,
            new FaceOuterBoundFactory2());

        this.m_hashtable.Add(
            IfcTypeCode.IFCFACESURFACE,
            new IfcFaceSurface2X3Factory());

        this.m_hashtable.Add(
            IfcTypeCode.IFCFACETEDBREP,
            new FacetedBrep2X3Factory());

        // IFCFACETEDBREPWITHVOIDS is a separate member from IFCFACETEDBREP, on the line above.
        // Each resolves independently to its own provider.
        this.m_hashtable.Add(
            IfcTypeCode.IFCFACETEDBREPWITHVOIDS,
            new FacetedBrepWithVoidsFactory());

        this.m_hashtable.Add(
            IfcTypeCode.IFCFAILURECONNECTIONCONDITION,
            new IfcFailureConnectionCondition2X3Factory());

        this.m_hashtable.Add(
            IfcTypeCode.IFCFANTYPE,
            new IfcFanTypeFactory());

        this.m_hashtable.Add(
            IfcTypeCode.IFCFASTENER,
            new IfcFastener2X3Factory());

        this.m_hashtable.Add(
            IfcTypeCode.IFCFASTENERTYPE,
            new FastenerTypeFactory2X3());

        this.m_hashtable.Add(
            IfcTypeCode.IFCFILLAREASTYLE,
            new FillAreaStyleFactory());

        this.m_hashtable.Add(
            IfcTypeCode.IFCFILLAREASTYLEHATCHING,
            new IfcFillAreaStyleHatching2X3Factory());

        this.m_hashtable.Add(
            IfcTypeCode.IFCFILLAREASTYLETILESYMBOLWITHSTYLE,
            new IfcFillAreaStyleTileSymbolWithStyle2X3Factory());

        this.m_hashtable.Add(
            IfcTypeCode.IFCFILLAREASTYLETILES,
            new FillAreaStyleTilesFactory2());

        this.m_hashtable.Add(
            IfcTypeCode.IFCFILTERTYPE,
            new Ifc2X3FilterTypeFactory());

        this.m_hashtable.Add(
            IfcTypeCode.IFCFIRESUPPRESSIONTERMINALTYPE,
            new FireSuppressionTerminalTypeFactory());

        this.m_hashtable.Add(
            IfcTypeCode.IFCFLOWCONTROLLER,
            new FlowControllerEntityFactory());

        this.m_hashtable.Add(
            IfcTypeCode.IFCFLOWFITTING,
            new IfcFlowFitting2X3Factory());

        this.m_hashtable.Add(
            IfcTypeCode.IFCFLOWINSTRUMENTTYPE,
            new FlowInstrumentTypeFactory3());

        this.m_hashtable.Add(
            IfcTypeCode.IFCFLOWMETERTYPE,
            new Ifc2x3FlowMeterTypeFactory());

        this.m_hashtable.Add(
            IfcTypeCode.IFCFLOWMOVINGDEVICE,
            new FlowMovingDeviceFactory2());

        this.m_hashtable.Add(
            IfcTypeCode.IFCFLOWSEGMENT,
            new FlowSegmentFactory2());

        this.m_hashtable.Add(
            IfcTypeCode.IFCFLOWSTORAGEDEVICE,
            new FlowStorageDevice2X3Factory());

        this.m_hashtable.Add(
            IfcTypeCode.IFCFLOWTERMINAL,
            new FlowTerminal2X3Factory());

        this.m_hashtable.Add(
            IfcTypeCode.IFCFLOWTREATMENTDEVICE,
            new FlowTreatmentDevice2X3Factory());

        this.m_hashtable.Add(
            IfcTypeCode.IFCFLUIDFLOWPROPERTIES,
            new FluidFlowPropertiesFactory());

        this.m_hashtable.Add(
            IfcTypeCode.IFCFOOTING,
            new FootingFactory2X3());

        this.m_hashtable.Add(
            IfcTypeCode.IFCFUELPROPERTIES,
            new FuelProperties2X3Factory());

        this.m_hashtable.Add(
            IfcTypeCode.IFCFURNISHINGELEMENT,
            new IfcFurnishingElementFactory2X3());

        // The value for IFCFURNISHINGELEMENTTYPE is created here and stored as object. Whether it
        // can answer lookups depends on the IEntityProvider2 cast in FindEntity.
        this.m_hashtable.Add(
            IfcTypeCode.IFCFURNISHINGELEMENTTYPE,
            new IfcFurnishingElementType());

        // As with every entry, a lookup of IFCFURNITURESTANDARD calls GetEntity through the
        // IEntityProvider2 cast. This line only decides which object receives that call.
        this.m_hashtable.Add(
            IfcTypeCode.IFCFURNITURESTANDARD,
            new IfcFurnitureStandard());

        this.m_hashtable.Add(
            IfcTypeCode.IFCFURNITURETYPE,
            new FurnitureTypeFactory());

        this.m_hashtable.Add(
            IfcTypeCode.IFCGASTERMINALTYPE,
            new GasTerminalTypeFactory());

        this.m_hashtable.Add(
            IfcTypeCode.IFCGENERALMATERIALPROPERTIES,
            new IfcGeneralMaterialProperties());

        this.m_hashtable.Add(
            IfcTypeCode.IFCGENERALPROFILEPROPERTIES,
            new IfcGeneralProfileProperties());

        this.m_hashtable.Add(
            IfcTypeCode.IFCGEOMETRICCURVESET,
            new GeometricCurveSetFactory());

        // IFCGEOMETRICREPRESENTATIONCONTEXT and IFCGEOMETRICREPRESENTATIONSUBCONTEXT, next, are
        // two keys. The sub-context name does not resolve to the context provider, even though it
        // shares the whole prefix.
        this.m_hashtable.Add(
            IfcTypeCode.IFCGEOMETRICREPRESENTATIONCONTEXT,
            new IfcGeometricRepresentationContext2X3Factory());

        this.m_hashtable.Add(
            IfcTypeCode.IFCGEOMETRICREPRESENTATIONSUBCONTEXT,
            new IfcGeometricRepresentationSubContext2X3Factory());

        this.m_hashtable.Add(
            IfcTypeCode.IFCGEOMETRICSET,
            new GeometricSet2X3Factory());

        this.m_hashtable.Add(
            IfcTypeCode.IFCGRID,
            new Grid2X3EntityFactory());

        this.m_hashtable.Add(
            IfcTypeCode.IFCGRIDAXIS,
            new GridAxisEntityFactory());

        this.m_hashtable.Add(
            IfcTypeCode.IFCGRIDPLACEMENT,
            new GridPlacementFactory());

        this.m_hashtable.Add(
            IfcTypeCode.IFCGROUP,
            new Ifc2X3GroupFactory());

        this.m_hashtable.Add(
            IfcTypeCode.IFCHALFSPACESOLID,
            new IfcHalfSpaceSolidFactory());

        this.m_hashtable.Add(
            IfcTypeCode.IFCHEATEXCHANGERTYPE,
            new HeatExchangerTypeFactory());

        this.m_hashtable.Add(
            IfcTypeCode.IFCHUMIDIFIERTYPE,
            new HumidifierTypeFactory());

        this.m_hashtable.Add(
            IfcTypeCode.IFCHYGROSCOPICMATERIALPROPERTIES,
            new HygroscopicMaterialPropertiesEntityFactory());

        this.m_hashtable.Add(
            IfcTypeCode.IFCISHAPEPROFILEDEF,
            new IShapeProfileFactory2X3());

        this.m_hashtable.Add(
            IfcTypeCode.IFCIMAGETEXTURE,
            new ImageTexture2X3EntityFactory());

        this.m_hashtable.Add(
            IfcTypeCode.IFCINVENTORY,
            new InventoryFactory2());

        this.m_hashtable.Add(
            IfcTypeCode.IFCIRREGULARTIMESERIES,
            new IrregularTimeSeriesFactory());

        // IFCIRREGULARTIMESERIESVALUE is separate from IFCIRREGULARTIMESERIES above. A lookup of
        // the value type reaches only this line's provider.
        this.m_hashtable.Add(
            IfcTypeCode.IFCIRREGULARTIMESERIESVALUE,
            new Ifc2x3IrregularTimeSeriesValueFactory());

        this.m_hashtable.Add(
            IfcTypeCode.IFCJUNCTIONBOXTYPE,
            new JunctionBoxTypeFactory());

        this.m_hashtable.Add(
            IfcTypeCode.IFCLSHAPEPROFILEDEF,
            new LShapeProfileDefEntityFactory());

        this.m_hashtable.Add(
            IfcTypeCode.IFCLABORRESOURCE,
            new LaborResourceFactory2());

        this.m_hashtable.Add(
            IfcTypeCode.IFCLAMPTYPE,
            new LampTypeFactory3());

        this.m_hashtable.Add(
            IfcTypeCode.IFCLIBRARYINFORMATION,
            new IfcLibraryInformation2X3Factory());

        this.m_hashtable.Add(
            IfcTypeCode.IFCLIBRARYREFERENCE,
            new LibraryReference2X3Factory());

        this.m_hashtable.Add(
            IfcTypeCode.IFCLIGHTDISTRIBUTIONDATA,
            new LightDistributionDataFactory());

        this.m_hashtable.Add(
            IfcTypeCode.IFCLIGHTFIXTURETYPE,
            new IfcLightFixtureTypeFactory());

        this.m_hashtable.Add(
            IfcTypeCode.IFCLIGHTINTENSITYDISTRIBUTION,
            new LightIntensityDistributionEntityFactory());

        this.m_hashtable.Add(
            IfcTypeCode.IFCLIGHTSOURCEAMBIENT,
            new Ifc2X3LightSourceAmbientFactory());

        this.m_hashtable.Add(
            IfcTypeCode.IFCLIGHTSOURCEDIRECTIONAL,
            new LightSourceDirectionalEntityFactory());

        this.m_hashtable.Add(
            IfcTypeCode.IFCLIGHTSOURCEGONIOMETRIC,
            new LightSourceGoniometricFactory());

        this.m_hashtable.Add(
            IfcTypeCode.IFCLIGHTSOURCEPOSITIONAL,
            new LightSourcePositionalFactory());

        this.m_hashtable.Add(
            IfcTypeCode.IFCLIGHTSOURCESPOT,
            new LightSourceSpotEntityFactory());

        // IFCLINE and IFCLINEARDIMENSION are separate keys, so adding or removing one of these
        // entries leaves lookups of the other unchanged.
        this.m_hashtable.Add(
            IfcTypeCode.IFCLINE,
            new LineEntityFactory2());

        this.m_hashtable.Add(
            IfcTypeCode.IFCLINEARDIMENSION,
            new LinearDimensionFactory());

        this.m_hashtable.Add(
            IfcTypeCode.IFCLOCALPLACEMENT,
            new IfcLocalPlacement2X3Factory());

        this.m_hashtable.Add(
            IfcTypeCode.IFCLOCALTIME,
            new LocalTime2X3Factory());

        this.m_hashtable.Add(
            IfcTypeCode.IFCLOOP,
            new LoopEntityFactory());

        this.m_hashtable.Add(
            IfcTypeCode.IFCMAPPEDITEM,
            new MappedItemEntityFactory());

        // IFCMATERIAL opens a group of IFCMATERIAL… codes. Each is its own member, so removing
        // this line would make FindEntity("IfcMaterial") return null while lookups of
        // IFCMATERIALLAYER and the related codes keep working.
        this.m_hashtable.Add(
            IfcTypeCode.IFCMATERIAL,
            new MaterialFactory());

        this.m_hashtable.Add(
            IfcTypeCode.IFCMATERIALCLASSIFICATIONRELATIONSHIP,
            new MaterialClassificationFactory());

        this.m_hashtable.Add(
            IfcTypeCode.IFCMATERIALDEFINITIONREPRESENTATION,
            new MaterialDefinitionRepresentation2X3Factory());

        this.m_hashtable.Add(
            IfcTypeCode.IFCMATERIALLAYER,
            new MaterialLayerFactory2());

        this.m_hashtable.Add(
            IfcTypeCode.IFCMATERIALLAYERSET,
            new IfcMaterialLayerSetFactory());

        // IFCMATERIALLAYERSETUSAGE, IFCMATERIALLAYERSET and IFCMATERIALLAYER each have their own
        // key and their own provider instance.
        this.m_hashtable.Add(
            IfcTypeCode.IFCMATERIALLAYERSETUSAGE,
            new MaterialLayerSetUsageFactory3());

        this.m_hashtable.Add(
            IfcTypeCode.IFCMATERIALLIST,
            new MaterialListFactory());

        this.m_hashtable.Add(
            IfcTypeCode.IFCMEASUREWITHUNIT,
            new MeasureWithUnit2X3EntityFactory());

        this.m_hashtable.Add(
            IfcTypeCode.IFCMECHANICALCONCRETEMATERIALPROPERTIES,
            new MechanicalConcreteMaterialFactory());

        this.m_hashtable.Add(
            IfcTypeCode.IFCMECHANICALFASTENER,
            new MechanicalFastenerFactory());

        this.m_hashtable.Add(
            IfcTypeCode.IFCMECHANICALFASTENERTYPE,
            new MechanicalFastenerType2X3Factory());

        this.m_hashtable.Add(
            IfcTypeCode.IFCMECHANICALMATERIALPROPERTIES,
            new MechanicalMaterialPropertiesFactory());

        // Codes for the different mechanical material property kinds are separate keys.
        // IFCMECHANICALSTEELMATERIALPROPERTIES reaches only the provider created here, not the one
        // for IFCMECHANICALMATERIALPROPERTIES.
        this.m_hashtable.Add(
            IfcTypeCode.IFCMECHANICALSTEELMATERIALPROPERTIES,
            new MechanicalSteelPropertiesEntityFactory());

        this.m_hashtable.Add(
            IfcTypeCode.IFCMEMBER,
            new MemberFactory());

        this.m_hashtable.Add(
            IfcTypeCode.IFCMEMBERTYPE,
            new Ifc2x3MemberTypeFactory());

        this.m_hashtable.Add(
            IfcTypeCode.IFCMETRIC,
            new MetricEntityFactory());

        this.m_hashtable.Add(
            IfcTypeCode.IFCMONETARYUNIT,
            new MonetaryUnit2X3Factory());

        this.m_hashtable.Add(
            IfcTypeCode.IFCMOTORCONNECTIONTYPE,
            new MotorConnectionTypeFactory());

        this.m_hashtable.Add(
            IfcTypeCode.IFCMOVE,
            new MoveFactory());

        this.m_hashtable.Add(
            IfcTypeCode.IFCOBJECTIVE,
            new ObjectiveEntityFactory());

        this.m_hashtable.Add(
            IfcTypeCode.IFCOCCUPANT,
            new OccupantFactory2X3());

        this.m_hashtable.Add(
            IfcTypeCode.IFCOFFSETCURVE2D,
            new OffsetCurve2DEntityFactory());

        this.m_hashtable.Add(
            IfcTypeCode.IFCOFFSETCURVE3D,
            new OffsetCurve3D2X3Factory());

        // A name with a word boundary inside, such as "IfcOneDirectionRepeatFactor", still parses
        // as long as its letters match the member IFCONEDIRECTIONREPEATFACTOR ignoring case.
        // Enum.Parse does not split or normalise words, so a name spelled with underscores or
        // spaces would not match.
        this.m_hashtable.Add(
            IfcTypeCode.IFCONEDIRECTIONREPEATFACTOR,
            new Ifc2X3OneDirectionRepeatFactorFactory());

        this.m_hashtable.Add(
            IfcTypeCode.IFCOPENSHELL,
            new OpenShellEntityFactory());

        this.m_hashtable.Add(
            IfcTypeCode.IFCOPENINGELEMENT,
            new OpeningElementEntityFactory());

        this.m_hashtable.Add(
            IfcTypeCode.IFCOPTICALMATERIALPROPERTIES,
            new OpticalMaterialPropertiesFactory());

        this.m_hashtable.Add(
            IfcTypeCode.IFCORDERACTION,
            new OrderAction2X3Factory());

        this.m_hashtable.Add(
            IfcTypeCode.IFCORGANIZATION,
            new OrganizationFactory2());

        this.m_hashtable.Add(
            IfcTypeCode.IFCORGANIZATIONRELATIONSHIP,
            new IfcOrganizationRelationship2X3Factory());

        this.m_hashtable.Add(
            IfcTypeCode.IFCORIENTEDEDGE,
            new OrientedEdgeFactory());

        this.m_hashtable.Add(
            IfcTypeCode.IFCOUTLETTYPE,
            new OutletType2X3Factory());

        // Trace: "IfcOwnerHistory" parses to IFCOWNERHISTORY and returns the GetEntity result of
        // the OwnerHistory2X3Factory created here. Repeated lookups of this name all go to the
        // same provider instance.
        this.m_hashtable.Add(
            IfcTypeCode.IFCOWNERHISTORY,
            new OwnerHistory2X3Factory());

        this.m_hashtable.Add(
            IfcTypeCode.IFCPATH,
            new Ifc2X3PathFactory());

        this.m_hashtable.Add(
            IfcTypeCode.IFCPERFORMANCEHISTORY,
            new PerformanceHistoryEntityFactory());

        this.m_hashtable.Add(
            IfcTypeCode.IFCPERMEABLECOVERINGPROPERTIES,
            new PermeableCoveringPropertiesFactory2());

        this.m_hashtable.Add(
            IfcTypeCode.IFCPERMIT,
            new PermitEntityFactory2());

        this.m_hashtable.Add(
            IfcTypeCode.IFCPERSON,
            new PersonFactory());

        this.m_hashtable.Add(
            IfcTypeCode.IFCPERSONANDORGANIZATION,
            new PersonAndOrganizationFactory());

        this.m_hashtable.Add(
            IfcTypeCode.IFCPHYSICALCOMPLEXQUANTITY,
            new IfcPhysicalComplexQuantityFactory2X3());

        this.m_hashtable.Add(
            IfcTypeCode.IFCPILE,
            new PileEntityFactory2());

        this.m_hashtable.Add(
            IfcTypeCode.IFCPIPEFITTINGTYPE,
            new Ifc2X3PipeFittingTypeFactory());

        this.m_hashtable.Add(
            IfcTypeCode.IFCPIPESEGMENTTYPE,
            new PipeSegmentTypeFactory2());

        this.m_hashtable.Add(
            IfcTypeCode.IFCPIXELTEXTURE,
            new IfcPixelTextureFactory2X3());

        this.m_hashtable.Add(
            IfcTypeCode.IFCPLANARBOX,
            new IfcPlanarBox2X3Factory());

        this.m_hashtable.Add(
            IfcTypeCode.IFCPLANAREXTENT,
            new Ifc2x3PlanarExtentFactory());

        this.m_hashtable.Add(
            IfcTypeCode.IFCPLANE,
            new PlaneFactory());

        this.m_hashtable.Add(
            IfcTypeCode.IFCPLATE,
            new IfcPlate2X3Factory());

        // The object stored for IFCPLATETYPE is reached through the same IEntityProvider2 cast as
        // every other value. The cast, not this Add, decides whether the lookup succeeds.
        this.m_hashtable.Add(
            IfcTypeCode.IFCPLATETYPE,
            new IfcPlateType());

        this.m_hashtable.Add(
            IfcTypeCode.IFCPOINTONCURVE,
            new IfcPointOnCurveFactory());

        this.m_hashtable.Add(
            IfcTypeCode.IFCPOINTONSURFACE,
            new IfcPointOnSurfaceEntityFactory());

        this.m_hashtable.Add(
            IfcTypeCode.IFCPOLYLOOP,
            new PolyLoop2X3EntityFactory());

        this.m_hashtable.Add(
            IfcTypeCode.IFCPOLYGONALBOUNDEDHALFSPACE,
            new PolygonalHalfSpaceFactory());

        this.m_hashtable.Add(
            IfcTypeCode.IFCPOLYLINE,
            new PolylineEntityFactory2());

        this.m_hashtable.Add(
            IfcTypeCode.IFCPOSTALADDRESS,
            new PostalAddressFactory2X3());

        this.m_hashtable.Add(
            IfcTypeCode.IFCPREDEFINEDDIMENSIONSYMBOL,
            new PreDefinedDimensionSymbolEntityFactory());

        this.m_hashtable.Add(
            IfcTypeCode.IFCPREDEFINEDPOINTMARKERSYMBOL,
            new PointMarkerSymbolFactory2X3());

        this.m_hashtable.Add(
            IfcTypeCode.IFCPREDEFINEDTERMINATORSYMBOL,
            new PreDefinedTerminatorSymbolFactory());

        this.m_hashtable.Add(
            IfcTypeCode.IFCPRESENTATIONLAYERASSIGNMENT,
            new IfcPresentationLayerAssignment2X3Factory());

        this.m_hashtable.Add(
            IfcTypeCode.IFCPRESENTATIONLAYERWITHSTYLE,
            new PresentationLayerWithStyle2X3Factory());

        this.m_hashtable.Add(
            IfcTypeCode.IFCPRESENTATIONSTYLEASSIGNMENT,
            new PresentationStyleAssignmentEntityFactory());

        this.m_hashtable.Add(
            IfcTypeCode.IFCPROCEDURE,
            new IfcProcedureFactory());

        this.m_hashtable.Add(
            IfcTypeCode.IFCPRODUCTDEFINITIONSHAPE,
            new ProductDefinitionShape2X3Factory());

        this.m_hashtable.Add(
            IfcTypeCode.IFCPRODUCTREPRESENTATION,
            new Ifc2x3ProductRepresentationFactory());

        this.m_hashtable.Add(
            IfcTypeCode.IFCPRODUCTSOFCOMBUSTIONPROPERTIES,
            new ProductsOfCombustionPropertiesEntityFactory());

        // IFCPROJECT, IFCPROJECTORDER and IFCPROJECTORDERRECORD are three separate keys.
        // "IfcProjectOrder" does not reach the IFCPROJECT provider.
        this.m_hashtable.Add(
            IfcTypeCode.IFCPROJECT,
            new IfcProjectFactory2X3());

        this.m_hashtable.Add(
            IfcTypeCode.IFCPROJECTORDER,
            new IfcProjectOrderFactory2X3());

        this.m_hashtable.Add(
            IfcTypeCode.IFCPROJECTORDERRECORD,
            new ProjectOrderRecordFactory());

        this.m_hashtable.Add(
            IfcTypeCode.IFCPROJECTIONCURVE,
            new ProjectionCurveFactory());

        this.m_hashtable.Add(
            IfcTypeCode.IFCPROJECTIONELEMENT,
            new ProjectionElementFactory());

        this.m_hashtable.Add(
            IfcTypeCode.IFCPROPERTYBOUNDEDVALUE,
            new PropertyBoundedValue2X3Factory());

        this.m_hashtable.Add(
            IfcTypeCode.IFCPROPERTYCONSTRAINTRELATIONSHIP,
            new IfcPropertyConstraintRelationshipFactory());

        this.m_hashtable.Add(
            IfcTypeCode.IFCPROPERTYDEPENDENCYRELATIONSHIP,
            new PropertyDependencyRelationshipFactory());

        this.m_hashtable.Add(
            IfcTypeCode.IFCPROPERTYENUMERATEDVALUE,
            new PropertyEnumeratedValue2X3Factory());

        this.m_hashtable.Add(
            IfcTypeCode.IFCPROPERTYENUMERATION,
            new IfcPropertyEnumeration2X3Factory());

        this.m_hashtable.Add(
            IfcTypeCode.IFCPROPERTYLISTVALUE,
            new PropertyListValueFactory2());

        // The value for IFCPROPERTYREFERENCEVALUE is instantiated here and looked up through the
        // cast in FindEntity, like every other entry.
        this.m_hashtable.Add(
            IfcTypeCode.IFCPROPERTYREFERENCEVALUE,
            new IfcPropertyReferenceValue());

        // IFCPROPERTYSET and IFCPROPERTYSINGLEVALUE, next, are the two neighbouring keys here.
        // Each resolves to the provider created on its own line.
        this.m_hashtable.Add(
            IfcTypeCode.IFCPROPERTYSET,
            new PropertySet2X3Factory());

        this.m_hashtable.Add(
            IfcTypeCode.IFCPROPERTYSINGLEVALUE,
            new PropertySingleValue2X3Factory());

        this.m_hashtable.Add(
            IfcTypeCode.IFCPROPERTYTABLEVALUE,
            new PropertyTableValueFactory2X3());

        this.m_hashtable.Add(
            IfcTypeCode.IFCPROTECTIVEDEVICETYPE,
            new ProtectiveDeviceTypeFactory());

        this.m_hashtable.Add(
            IfcTypeCode.IFCPROXY,
            new ProxyEntityFactory());

        this.m_hashtable.Add(
            IfcTypeCode.IFCPUMPTYPE,
            new IfcPumpTypeFactory2X3());

        this.m_hashtable.Add(
            IfcTypeCode.IFCQUANTITYAREA,
            new QuantityAreaFactory2());

        this.m_hashtable.Add(
            IfcTypeCode.IFCQUANTITYCOUNT,
            new QuantityCountFactory());

        this.m_hashtable.Add(
            IfcTypeCode.IFCQUANTITYLENGTH,
            new QuantityLengthEntityFactory());

        this.m_hashtable.Add(
            IfcTypeCode.IFCQUANTITYTIME,
            new QuantityTimeFactory3());

        this.m_hashtable.Add(
            IfcTypeCode.IFCQUANTITYVOLUME,
            new QuantityVolume2X3Factory());

        this.m_hashtable.Add(
            IfcTypeCode.IFCQUANTITYWEIGHT,
            new IfcQuantityWeight2X3Factory());

        this.m_hashtable.Add(
            IfcTypeCode.IFCRADIUSDIMENSION,
            new RadiusDimensionFactory());

        // The object created for IFCRAILING must support the IEntityProvider2 cast when FindEntity
        // reaches it. IFCRAILINGTYPE, on the next line, has its own separate entry.
        this.m_hashtable.Add(
            IfcTypeCode.IFCRAILING,
            new IfcRailing());

        this.m_hashtable.Add(
            IfcTypeCode.IFCRAILINGTYPE,
            new RailingType2X3Factory());

        this.m_hashtable.Add(
            IfcTypeCode.IFCRAMP,
            new RampFactory3());

        this.m_hashtable.Add(
            IfcTypeCode.IFCRAMPFLIGHT,
            new RampFlightFactory2());

        this.m_hashtable.Add(
            IfcTypeCode.IFCRAMPFLIGHTTYPE,
            new RampFlightTypeFactory3());

        // This provider class is named …Creator rather than …Factory. The table places no
        // requirement on class names; only the IEntityProvider2 cast at lookup matters.
        this.m_hashtable.Add(
            IfcTypeCode.IFCRATIONALBEZIERCURVE,
            new RationalBezierCurve2X3Creator());

        this.m_hashtable.Add(
            IfcTypeCode.IFCRECTANGLEHOLLOWPROFILEDEF,
            new IfcRectangleHollowProfileFactory());

        this.m_hashtable.Add(
            IfcTypeCode.IFCRECTANGLEPROFILEDEF,
            new RectangleProfileFactory());

        this.m_hashtable.Add(
            IfcTypeCode.IFCRECTANGULARPYRAMID,
            new RectangularPyramid2X3Factory());

        this.m_hashtable.Add(
            IfcTypeCode.IFCRECTANGULARTRIMMEDSURFACE,
            new IfcRectangularTrimmedSurface2X3Factory());

        this.m_hashtable.Add(
            IfcTypeCode.IFCREFERENCESVALUEDOCUMENT,
            new ReferencesValueDocument2X3Factory());

        this.m_hashtable.Add(
            IfcTypeCode.IFCREGULARTIMESERIES,
            new IfcRegularTimeSeriesFactory());

        this.m_hashtable.Add(
            IfcTypeCode.IFCREINFORCEMENTBARPROPERTIES,
            new Ifc2x3ReinforcementBarPropertiesFactory());

        this.m_hashtable.Add(
            IfcTypeCode.IFCREINFORCEMENTDEFINITIONPROPERTIES,
            new ReinforcementDefinitionProperties2X3Factory());

        this.m_hashtable.Add(
            IfcTypeCode.IFCREINFORCINGBAR,
            new IfcReinforcingBar());

        this.m_hashtable.Add(
            IfcTypeCode.IFCREINFORCINGMESH,
            new ReinforcingMesh2X3Factory());

        // IFCRELAGGREGATES begins a long run of IFCREL… relationship codes. Each needs its own
        // line, because the table cannot match by pattern or prefix.
        this.m_hashtable.Add(
            IfcTypeCode.IFCRELAGGREGATES,
            new RelAggregatesFactory());

        this.m_hashtable.Add(
            IfcTypeCode.IFCRELASSIGNSTASKS,
            new Ifc2X3RelAssignsTasksFactory());

        this.m_hashtable.Add(
            IfcTypeCode.IFCRELASSIGNSTOACTOR,
            new IfcRelAssignsToActor2X3Factory());

        this.m_hashtable.Add(
            IfcTypeCode.IFCRELASSIGNSTOCONTROL,
            new RelAssignsToControlFactory2());

        this.m_hashtable.Add(
            IfcTypeCode.IFCRELASSIGNSTOGROUP,
            new RelAssignsToGroupFactory2());

        this.m_hashtable.Add(
            IfcTypeCode.IFCRELASSIGNSTOPROCESS,
            new RelAssignsToProcessFactory());

        this.m_hashtable.Add(
            IfcTypeCode.IFCRELASSIGNSTOPRODUCT,
            new RelAssignsToProductFactory());

        this.m_hashtable.Add(
            IfcTypeCode.IFCRELASSIGNSTOPROJECTORDER,
            new RelAssignsToProjectOrderFactory());

        this.m_hashtable.Add(
            IfcTypeCode.IFCRELASSIGNSTORESOURCE,
            new RelAssignsToResource2X3Factory());

        // IFCRELASSOCIATES and the IFCRELASSOCIATES… codes that follow are all distinct members. A
        // lookup of, for example, "IfcRelAssociatesMaterial" reaches its own entry and never this
        // general one.
        this.m_hashtable.Add(
            IfcTypeCode.IFCRELASSOCIATES,
            new RelAssociatesFactory());

        this.m_hashtable.Add(
            IfcTypeCode.IFCRELASSOCIATESAPPLIEDVALUE,
            new RelAssociatesAppliedValue2X3Factory());

        this.m_hashtable.Add(
            IfcTypeCode.IFCRELASSOCIATESAPPROVAL,
            new RelAssociatesApprovalFactory());

        this.m_hashtable.Add(
            IfcTypeCode.IFCRELASSOCIATESCLASSIFICATION,
            new IfcRelAssociatesClassificationFactory2X3());

        this.m_hashtable.Add(
            IfcTypeCode.IFCRELASSOCIATESCONSTRAINT,
            new RelAssociatesConstraintEntityFactory());

        this.m_hashtable.Add(
            IfcTypeCode.IFCRELASSOCIATESDOCUMENT,
            new IfcRelAssociatesDocumentFactory2X3());

        this.m_hashtable.Add(
            IfcTypeCode.IFCRELASSOCIATESLIBRARY,
            new RelAssociatesLibraryFactory());

        this.m_hashtable.Add(
            IfcTypeCode.IFCRELASSOCIATESMATERIAL,
            new RelAssociatesMaterialEntityFactory());

        this.m_hashtable.Add(
            IfcTypeCode.IFCRELASSOCIATESPROFILEPROPERTIES,
            new RelAssociatesProfilePropertiesFactory());

        this.m_hashtable.Add(
            IfcTypeCode.IFCRELCONNECTSELEMENTS,
            new RelConnectsElementsFactory());

        this.m_hashtable.Add(
            IfcTypeCode.IFCRELCONNECTSPATHELEMENTS,
            new RelConnectsPathElementsFactory());

        this.m_hashtable.Add(
            IfcTypeCode.IFCRELCONNECTSPORTTOELEMENT,
            new RelConnectsPortToElementFactory());

        this.m_hashtable.Add(
            IfcTypeCode.IFCRELCONNECTSPORTS,
            new Ifc2x3RelConnectsPortsFactory());

        this.m_hashtable.Add(
            IfcTypeCode.IFCRELCONNECTSSTRUCTURALACTIVITY,
            new IfcRelConnectsStructuralActivity2X3Factory());

        this.m_hashtable.Add(
            IfcTypeCode.IFCRELCONNECTSSTRUCTURALELEMENT,
            new RelConnectsStructuralElement2X3Factory());

        this.m_hashtable.Add(
            IfcTypeCode.IFCRELCONNECTSSTRUCTURALMEMBER,
            new RelConnectsStructuralMemberFactory());

        this.m_hashtable.Add(
            IfcTypeCode.IFCRELCONNECTSWITHECCENTRICITY,
            new IfcRelConnectsWithEccentricityFactory2X3());

        this.m_hashtable.Add(
            IfcTypeCode.IFCRELCONNECTSWITHREALIZINGELEMENTS,
            new RelConnectsRealizingEntityFactory());

        // Trace: "IfcRelContainedInSpatialStructure" parses ignoring case to
        // IFCRELCONTAINEDINSPATIALSTRUCTURE and returns the RelContainedInSpatialStructureFactory
        // instance's GetEntity result.
        this.m_hashtable.Add(
            IfcTypeCode.IFCRELCONTAINEDINSPATIALSTRUCTURE,
            new RelContainedInSpatialStructureFactory());

        this.m_hashtable.Add(
            IfcTypeCode.IFCRELCOVERSBLDGELEMENTS,
            new IfcRelCoversBldgElements2X3Factory());

        this.m_hashtable.Add(
            IfcTypeCode.IFCRELCOVERSSPACES,
            new RelCoversSpaces2X3Factory());

        this.m_hashtable.Add(
            IfcTypeCode.IFCRELDEFINESBYPROPERTIES,
            new IfcRelDefinesByPropertiesFactory());

        this.m_hashtable.Add(
            IfcTypeCode.IFCRELDEFINESBYTYPE,
            new RelDefinesByTypeFactory2());

        this.m_hashtable.Add(
            IfcTypeCode.IFCRELFILLSELEMENT,
            new IfcRelFillsElement2X3Factory());

        this.m_hashtable.Add(
            IfcTypeCode.IFCRELFLOWCONTROLELEMENTS,
            new RelFlowControlElements2X3Factory());

        this.m_hashtable.Add(
            IfcTypeCode.IFCRELINTERACTIONREQUIREMENTS,
            new RelInteractionRequirements2X3Factory());

        this.m_hashtable.Add(
            IfcTypeCode.IFCRELNESTS,
            new RelNestsEntityFactory());

        this.m_hashtable.Add(
            IfcTypeCode.IFCRELOCCUPIESSPACES,
            new Ifc2x3RelOccupiesSpacesFactory());

        this.m_hashtable.Add(
            IfcTypeCode.IFCRELOVERRIDESPROPERTIES,
            new Ifc2X3RelOverridesPropertiesFactory());

        this.m_hashtable.Add(
            IfcTypeCode.IFCRELPROJECTSELEMENT,
            new IfcRelProjectsElement2X3Factory());

        this.m_hashtable.Add(
            IfcTypeCode.IFCRELREFERENCEDINSPATIALSTRUCTURE,
            new RelReferencedInSpatialStructureFactory());

        this.m_hashtable.Add(
            IfcTypeCode.IFCRELSCHEDULESCOSTITEMS,
            new RelSchedulesCostItemsEntityFactory());

        this.m_hashtable.Add(
            IfcTypeCode.IFCRELSEQUENCE,
            new RelSequenceFactory());

        this.m_hashtable.Add(
            IfcTypeCode.IFCRELSERVICESBUILDINGS,
            new RelServicesBuildings2X3Factory());

        this.m_hashtable.Add(
            IfcTypeCode.IFCRELSPACEBOUNDARY,
            new RelSpaceBoundaryFactory());

        this.m_hashtable.Add(
            IfcTypeCode.IFCRELVOIDSELEMENT,
            new IfcRelVoidsElementFactory());

        // IFCRELAXATION is registered after the IFCREL… relationship codes even though its name is
        // not a relationship. Position in this list has no effect on the hash lookup, so it is
        // found like any other entry.
        this.m_hashtable.Add(
            IfcTypeCode.IFCRELAXATION,
            new RelaxationFactory());

        this.m_hashtable.Add(
            IfcTypeCode.IFCREPRESENTATION,
            new RepresentationEntityFactory());

        this.m_hashtable.Add(
            IfcTypeCode.IFCREPRESENTATIONCONTEXT,
            new RepresentationContextFactory());

        this.m_hashtable.Add(
            IfcTypeCode.IFCREPRESENTATIONMAP,
            new RepresentationMap2X3EntityFactory());

        this.m_hashtable.Add(
            IfcTypeCode.IFCREVOLVEDAREASOLID,
            new RevolvedAreaSolid2X3Factory());

        this.m_hashtable.Add(
            IfcTypeCode.IFCRIBPLATEPROFILEPROPERTIES,
            new RibPlateProfileProperties2X3Factory());

        // The object for IFCRIGHTCIRCULARCONE is created here and stored as object. The
        // IEntityProvider2 cast decides at lookup time whether GetEntity can be called on it.
        this.m_hashtable.Add(
            IfcTypeCode.IFCRIGHTCIRCULARCONE,
            new IfcRightCircularCone());

        this.m_hashtable.Add(
            IfcTypeCode.IFCRIGHTCIRCULARCYLINDER,
            new RightCircularCylinderFactory2());

        this.m_hashtable.Add(
            IfcTypeCode.IFCROOF,
            new IfcRoofFactory());

        this.m_hashtable.Add(
            IfcTypeCode.IFCROUNDEDEDGEFEATURE,
            new RoundedEdgeFeatureFactory());

        this.m_hashtable.Add(
            IfcTypeCode.IFCROUNDEDRECTANGLEPROFILEDEF,
            new RoundedRectangleProfileFactory());

        // The enum member is written IFCSIUNIT, so "IfcSIUnit" and "IfcSiUnit" both parse to it
        // because the match ignores case.
        this.m_hashtable.Add(
            IfcTypeCode.IFCSIUNIT,
            new SiUnitFactory());

        // Like the …Creator provider registered earlier, this value only needs to pass the
        // IEntityProvider2 cast in FindEntity.
        this.m_hashtable.Add(
            IfcTypeCode.IFCSANITARYTERMINALTYPE,
            new SanitaryTerminalType2X3Creator());

        this.m_hashtable.Add(
            IfcTypeCode.IFCSCHEDULETIMECONTROL,
            new IfcScheduleTimeControlFactory());

        this.m_hashtable.Add(
            IfcTypeCode.IFCSECTIONPROPERTIES,
            new SectionProperties2X3Factory());

        this.m_hashtable.Add(
            IfcTypeCode.IFCSECTIONREINFORCEMENTPROPERTIES,
            new SectionReinforcementPropertiesFactory());

        this.m_hashtable.Add(
            IfcTypeCode.IFCSECTIONEDSPINE,
            new IfcSectionedSpine2X3Factory());

        this.m_hashtable.Add(
            IfcTypeCode.IFCSENSORTYPE,
            new SensorType2X3Factory());

        this.m_hashtable.Add(
            IfcTypeCode.IFCSERVICELIFE,
            new IfcServiceLifeFactory());

        this.m_hashtable.Add(
            IfcTypeCode.IFCSERVICELIFEFACTOR,
            new ServiceLifeFactor2X3Factory());

        this.m_hashtable.Add(
            IfcTypeCode.IFCSHAPEASPECT,
            new IfcShapeAspectFactory2X3());

        this.m_hashtable.Add(
            IfcTypeCode.IFCSHAPEREPRESENTATION,
            new ShapeRepresentation2X3Factory());

        this.m_hashtable.Add(
            IfcTypeCode.IFCSHELLBASEDSURFACEMODEL,
            new ShellBasedSurfaceModelFactory());

        this.m_hashtable.Add(
            IfcTypeCode.IFCSITE,
            new SiteFactory());

        this.m_hashtable.Add(
            IfcTypeCode.IFCSLAB,
            new SlabFactory());

        this.m_hashtable.Add(
            IfcTypeCode.IFCSLABTYPE,
            new IfcSlabType2X3Factory());

        this.m_hashtable.Add(
            IfcTypeCode.IFCSLIPPAGECONNECTIONCONDITION,
            new SlippageConditionFactory2());

        this.m_hashtable.Add(
            IfcTypeCode.IFCSOUNDPROPERTIES,
            new SoundPropertiesFactory());

        this.m_hashtable.Add(
            IfcTypeCode.IFCSOUNDVALUE,
            new SoundValue2X3Factory());

        this.m_hashtable.Add(
            IfcTypeCode.IFCSPACE,
            new Space2X3Factory());

        this.m_hashtable.Add(
            IfcTypeCode.IFCSPACEHEATERTYPE,
            new SpaceHeaterTypeFactory());

        this.m_hashtable.Add(
            IfcTypeCode.IFCSPACEPROGRAM,
            new SpaceProgramFactory());

        this.m_hashtable.Add(
            IfcTypeCode.IFCSPACETHERMALLOADPROPERTIES,
            new SpaceThermalLoadPropertiesEntityFactory());

        this.m_hashtable.Add(
            IfcTypeCode.IFCSPACETYPE,
            new SpaceTypeFactory3());

        this.m_hashtable.Add(
            IfcTypeCode.IFCSPHERE,
            new SphereFactory());

        this.m_hashtable.Add(
            IfcTypeCode.IFCSTACKTERMINALTYPE,
            new StackTerminalTypeFactory());

        this.m_hashtable.Add(
            IfcTypeCode.IFCSTAIR,
            new StairFactory2());

        this.m_hashtable.Add(
            IfcTypeCode.IFCSTAIRFLIGHT,
            new StairFlightEntityFactory());

        this.m_hashtable.Add(
            IfcTypeCode.IFCSTAIRFLIGHTTYPE,
            new StairFlightType2X3Factory());

        this.m_hashtable.Add(
            IfcTypeCode.IFCSTRUCTURALANALYSISMODEL,
            new StructuralAnalysisModelFactory2());

        this.m_hashtable.Add(
            IfcTypeCode.IFCSTRUCTURALCURVECONNECTION,
            new IfcStructuralCurveConnectionEntityFactory());

        this.m_hashtable.Add(
            IfcTypeCode.IFCSTRUCTURALCURVEMEMBER,
            new StructuralCurveMemberEntityFactory());

        this.m_hashtable.Add(
            IfcTypeCode.IFCSTRUCTURALCURVEMEMBERVARYING,
            new StructuralCurveMemberVarying2X3Factory());

        this.m_hashtable.Add(
            IfcTypeCode.IFCSTRUCTURALLINEARACTION,
            new StructuralLinearActionFactory());

        this.m_hashtable.Add(
            IfcTypeCode.IFCSTRUCTURALLINEARACTIONVARYING,
            new StructuralLinearActionVaryingFactory());

        this.m_hashtable.Add(
            IfcTypeCode.IFCSTRUCTURALLOADGROUP,
            new IfcStructuralLoadGroupFactory());

        this.m_hashtable.Add(
            IfcTypeCode.IFCSTRUCTURALLOADLINEARFORCE,
            new StructuralLoadLinearForceFactory());

        this.m_hashtable.Add(
            IfcTypeCode.IFCSTRUCTURALLOADPLANARFORCE,
            new StructuralLoadPlanarForceFactory2());

        this.m_hashtable.Add(
            IfcTypeCode.IFCSTRUCTURALLOADSINGLEDISPLACEMENT,
            new StructuralLoadDisplacementFactory());

        // IFCSTRUCTURALLOADSINGLEDISPLACEMENTDISTORTION has its own provider instance, separate
        // from the one for IFCSTRUCTURALLOADSINGLEDISPLACEMENT above. Changing either line does
        // not affect lookups of the other code.
        this.m_hashtable.Add(
            IfcTypeCode.IFCSTRUCTURALLOADSINGLEDISPLACEMENTDISTORTION,
            new StructuralLoadDisplacementFactory2());

        this.m_hashtable.Add(
            IfcTypeCode.IFCSTRUCTURALLOADSINGLEFORCE,
            new StructuralLoadSingleForceEntityFactory());

        // IFCSTRUCTURALLOADSINGLEFORCEWARPING is distinct from IFCSTRUCTURALLOADSINGLEFORCE above.
        // The object created here is reached through the same cast as every other entry.
        this.m_hashtable.Add(
            IfcTypeCode.IFCSTRUCTURALLOADSINGLEFORCEWARPING,
            new IfcStructuralLoadSingleForceWarping());

        this.m_hashtable.Add(
            IfcTypeCode.IFCSTRUCTURALLOADTEMPERATURE,
            new StructuralLoadTemperature2X3Factory());

        this.m_hashtable.Add(
            IfcTypeCode.IFCSTRUCTURALPLANARACTION,
            new StructuralPlanarActionFactory());

        this.m_hashtable.Add(
            IfcTypeCode.IFCSTRUCTURALPLANARACTIONVARYING,
            new IfcStructuralPlanarActionVaryingFactory());

        this.m_hashtable.Add(
            IfcTypeCode.IFCSTRUCTURALPOINTACTION,
            new StructuralPointActionFactory2());

        this.m_hashtable.Add(
            IfcTypeCode.IFCSTRUCTURALPOINTCONNECTION,
            new StructuralPointConnection2X3Factory());

        this.m_hashtable.Add(
            IfcTypeCode.IFCSTRUCTURALPOINTREACTION,
            new StructuralPointReactionFactory());

        // The value for IFCSTRUCTURALPROFILEPROPERTIES and the one for
        // IFCSTRUCTURALSTEELPROFILEPROPERTIES, further down, are independent entries.
        this.m_hashtable.Add(
            IfcTypeCode.IFCSTRUCTURALPROFILEPROPERTIES,
            new IfcStructuralProfileProperties());

        this.m_hashtable.Add(
            IfcTypeCode.IFCSTRUCTURALRESULTGROUP,
            new StructuralResultGroupEntityFactory());

        this.m_hashtable.Add(
            IfcTypeCode.IFCSTRUCTURALSTEELPROFILEPROPERTIES,
            new StructuralSteelProfileProperties2X3Factory());

        this.m_hashtable.Add(
            IfcTypeCode.IFCSTRUCTURALSURFACECONNECTION,
            new StructuralSurfaceConnection2X3Factory());

        this.m_hashtable.Add(
            IfcTypeCode.IFCSTRUCTURALSURFACEMEMBER,
            new StructuralSurfaceMemberFactory3());

        this.m_hashtable.Add(
            IfcTypeCode.IFCSTRUCTURALSURFACEMEMBERVARYING,
            new StructuralSurfaceMemberVarying2X3Factory());

        this.m_hashtable.Add(
            IfcTypeCode.IFCSTRUCTUREDDIMENSIONCALLOUT,
            new IfcStructuredDimensionCalloutFactory());

        this.m_hashtable.Add(
            IfcTypeCode.IFCSTYLEDITEM,
            new StyledItemEntityFactory());

        this.m_hashtable.Add(
            IfcTypeCode.IFCSTYLEDREPRESENTATION,
            new IfcStyledRepresentation2X3Factory());

        this.m_hashtable.Add(
            IfcTypeCode.IFCSUBCONTRACTRESOURCE,
            new SubContractResourceFactory());

        this.m_hashtable.Add(
            IfcTypeCode.IFCSUBEDGE,
            new SubedgeFactory2X3());

        this.m_hashtable.Add(
            IfcTypeCode.IFCSURFACECURVESWEPTAREASOLID,
            new SweptAreaSolidFactory());

        this.m_hashtable.Add(
            IfcTypeCode.IFCSURFACEOFLINEAREXTRUSION,
            new IfcSurfaceOfLinearExtrusionFactory());

        this.m_hashtable.Add(
            IfcTypeCode.IFCSURFACEOFREVOLUTION,
            new IfcSurfaceOfRevolutionFactory());

        // IFCSURFACESTYLE and the IFCSURFACESTYLE… codes that follow each have their own key.
        // "IfcSurfaceStyleShading" does not reach the object created here.
        this.m_hashtable.Add(
            IfcTypeCode.IFCSURFACESTYLE,
            new IfcSurfaceStyle());

        this.m_hashtable.Add(
            IfcTypeCode.IFCSURFACESTYLELIGHTING,
            new SurfaceStyleLightingFactory());

        this.m_hashtable.Add(
            IfcTypeCode.IFCSURFACESTYLEREFRACTION,
            new SurfaceStyleRefractionFactory());

        this.m_hashtable.Add(
            IfcTypeCode.IFCSURFACESTYLERENDERING,
            new SurfaceStyleRenderingFactory2());

        this.m_hashtable.Add(
            IfcTypeCode.IFCSURFACESTYLESHADING,
            new SurfaceStyleShading2X3Factory());

        this.m_hashtable.Add(
            IfcTypeCode.IFCSURFACESTYLEWITHTEXTURES,
            new SurfaceStyleWithTexturesFactory3());

        this.m_hashtable.Add(
            IfcTypeCode.IFCSWEPTDISKSOLID,
            new SweptDiskSolidFactory());

        this.m_hashtable.Add(
            IfcTypeCode.IFCSWITCHINGDEVICETYPE,
            new SwitchingDeviceTypeFactory2());

        this.m_hashtable.Add(
            IfcTypeCode.IFCSYMBOLSTYLE,
            new SymbolStyleFactory());

        this.m_hashtable.Add(
            IfcTypeCode.IFCSYSTEM,
            new Ifc2X3SystemFactory());

        this.m_hashtable.Add(
            IfcTypeCode.IFCSYSTEMFURNITUREELEMENTTYPE,
            new SystemFurnitureElementTypeFactory3());

        this.m_hashtable.Add(
            IfcTypeCode.IFCTSHAPEPROFILEDEF,
            new TShapeProfileFactory());

        this.m_hashtable.Add(
            IfcTypeCode.IFCTABLE,
            new Table2X3Creator());

        // The object for IFCTABLEROW is separate from the provider for IFCTABLE on the line above.
        // Each code reaches only its own object.
        this.m_hashtable.Add(
            IfcTypeCode.IFCTABLEROW,
            new IfcTableRow());

        this.m_hashtable.Add(
            IfcTypeCode.IFCTANKTYPE,
            new Ifc2X3TankTypeFactory());

        this.m_hashtable.Add(
            IfcTypeCode.IFCTASK,
            new IfcTask2X3Factory());

        this.m_hashtable.Add(
            IfcTypeCode.IFCTELECOMADDRESS,
            new TelecomAddressFactory());

        this.m_hashtable.Add(
            IfcTypeCode.IFCTENDON,
            new IfcTendonFactory());

        this.m_hashtable.Add(
            IfcTypeCode.IFCTENDONANCHOR,
            new IfcTendonAnchor2X3Factory());

        this.m_hashtable.Add(
            IfcTypeCode.IFCTERMINATORSYMBOL,
            new IfcTerminatorSymbol2X3Factory());

        this.m_hashtable.Add(
            IfcTypeCode.IFCTEXTLITERAL,
            new Ifc2X3TextLiteralFactory());

        this.m_hashtable.Add(
            IfcTypeCode.IFCTEXTLITERALWITHEXTENT,
            new Ifc2X3TextLiteralWithExtentFactory());

        this.m_hashtable.Add(
            IfcTypeCode.IFCTEXTSTYLE,
            new TextStyle2X3Factory());

        this.m_hashtable.Add(
            IfcTypeCode.IFCTEXTSTYLEFONTMODEL,
            new TextStyleFontModel2X3Factory());

        this.m_hashtable.Add(
            IfcTypeCode.IFCTEXTSTYLEFORDEFINEDFONT,
            new IfcTextStyleForDefinedFont2X3Factory());

        this.m_hashtable.Add(
            IfcTypeCode.IFCTEXTSTYLETEXTMODEL,
            new IfcTextStyleTextModel2X3Factory());

        this.m_hashtable.Add(
            IfcTypeCode.IFCTEXTSTYLEWITHBOXCHARACTERISTICS,
            new TextStyleBoxFactory());

        this.m_hashtable.Add(
            IfcTypeCode.IFCTEXTURECOORDINATEGENERATOR,
            new IfcTextureCoordinateGeneratorFactory());

        this.m_hashtable.Add(
            IfcTypeCode.IFCTEXTUREMAP,
            new TextureMapFactory3());

        this.m_hashtable.Add(
            IfcTypeCode.IFCTEXTUREVERTEX,
            new TextureVertexFactory());

        this.m_hashtable.Add(
            IfcTypeCode.IFCTHERMALMATERIALPROPERTIES,
            new ThermalMaterialPropertiesFactory());

        this.m_hashtable.Add(
            IfcTypeCode.IFCTIMESERIESREFERENCERELATIONSHIP,
            new TimeSeriesReferenceRelationship2X3Factory());

        this.m_hashtable.Add(
            IfcTypeCode.IFCTIMESERIESSCHEDULE,
            new IfcTimeSeriesSchedule2X3Factory());

        this.m_hashtable.Add(
            IfcTypeCode.IFCTIMESERIESVALUE,
            new TimeSeriesValueFactory());

        this.m_hashtable.Add(
            IfcTypeCode.IFCTOPOLOGYREPRESENTATION,
            new IfcTopologyRepresentation2X3Factory());

        this.m_hashtable.Add(
            IfcTypeCode.IFCTRANSFORMERTYPE,
            new IfcTransformerType2X3Factory());

        this.m_hashtable.Add(
            IfcTypeCode.IFCTRANSPORTELEMENT,
            new IfcTransportElement2X3Factory());

        this.m_hashtable.Add(
            IfcTypeCode.IFCTRANSPORTELEMENTTYPE,
            new IfcTransportElementType2X3Factory());

        this.m_hashtable.Add(
            IfcTypeCode.IFCTRAPEZIUMPROFILEDEF,
            new TrapeziumProfileDefFactory());

        this.m_hashtable.Add(
            IfcTypeCode.IFCTRIMMEDCURVE,
            new TrimmedCurveFactory());

        this.m_hashtable.Add(
            IfcTypeCode.IFCTUBEBUNDLETYPE,
            new TubeBundleTypeFactory());

        this.m_hashtable.Add(
            IfcTypeCode.IFCTWODIRECTIONREPEATFACTOR,
            new IfcTwoDirectionRepeatFactorFactory2X3());

        // IFCTYPEOBJECT and IFCTYPEPRODUCT, next, are separate keys.
        this.m_hashtable.Add(
            IfcTypeCode.IFCTYPEOBJECT,
            new IfcTypeObjectFactory());

        this.m_hashtable.Add(
            IfcTypeCode.IFCTYPEPRODUCT,
            new TypeProductFactory2());

        this.m_hashtable.Add(
            IfcTypeCode.IFCUSHAPEPROFILEDEF,
            new UShapeProfileDefFactory());

        this.m_hashtable.Add(
            IfcTypeCode.IFCUNITASSIGNMENT,
            new IfcUnitAssignmentFactory());

        this.m_hashtable.Add(
            IfcTypeCode.IFCUNITARYEQUIPMENTTYPE,
            new Ifc2X3UnitaryEquipmentTypeFactory());

        this.m_hashtable.Add(
            IfcTypeCode.IFCVALVETYPE,
            new IfcValveType2X3Factory());

        this.m_hashtable.Add(
            IfcTypeCode.IFCVECTOR,
            new IfcVector2X3Factory());

        this.m_hashtable.Add(
            IfcTypeCode.IFCVERTEX,
            new Vertex2X3Factory());

        this.m_hashtable.Add(
            IfcTypeCode.IFCVERTEXBASEDTEXTUREMAP,
            new VertexTextureMapFactory());

        this.m_hashtable.Add(
            IfcTypeCode.IFCVERTEXLOOP,
            new Ifc2X3VertexLoopFactory());

        this.m_hashtable.Add(
            IfcTypeCode.IFCVERTEXPOINT,
            new IfcVertexPointFactory2());

        this.m_hashtable.Add(
            IfcTypeCode.IFCVIBRATIONISOLATORTYPE,
            new VibrationIsolatorTypeFactory());

        this.m_hashtable.Add(
            IfcTypeCode.IFCVIRTUALELEMENT,
            new VirtualElementFactory3());

        this.m_hashtable.Add(
            IfcTypeCode.IFCVIRTUALGRIDINTERSECTION,
            new IfcVirtualGridIntersection2X3Factory());

        this.m_hashtable.Add(
            IfcTypeCode.IFCWALL,
            new WallFactory2X3());

        // IFCWALLSTANDARDCASE and IFCWALL are distinct members. "IfcWall" resolves only to
        // WallFactory2X3 above and "IfcWallStandardCase" only to this line.
        this.m_hashtable.Add(
            IfcTypeCode.IFCWALLSTANDARDCASE,
            new Ifc2x3WallStandardCaseFactory());

        this.m_hashtable.Add(
            IfcTypeCode.IFCWALLTYPE,
            new IfcWallType2X3Factory());

        this.m_hashtable.Add(
            IfcTypeCode.IFCWASTETERMINALTYPE,
            new WasteTerminalTypeFactory());

        this.m_hashtable.Add(
            IfcTypeCode.IFCWATERPROPERTIES,
            new WaterPropertiesFactory());

        this.m_hashtable.Add(
            IfcTypeCode.IFCWINDOW,
            new WindowEntityFactory());

        this.m_hashtable.Add(
            IfcTypeCode.IFCWINDOWLININGPROPERTIES,
            new Ifc2X3WindowLiningFactory());

        this.m_hashtable.Add(
            IfcTypeCode.IFCWINDOWPANELPROPERTIES,
            new WindowPanelPropertiesFactory());

        this.m_hashtable.Add(
            IfcTypeCode.IFCWINDOWSTYLE,
            new IfcWindowStyleFactory());

        // The object stored for IFCWORKPLAN is reached through the same IEntityProvider2 cast as
        // every other value.
        this.m_hashtable.Add(
            IfcTypeCode.IFCWORKPLAN,
            new IfcWorkPlan());

        this.m_hashtable.Add(
            IfcTypeCode.IFCWORKSCHEDULE,
            new WorkScheduleFactory2());

        this.m_hashtable.Add(
            IfcTypeCode.IFCZSHAPEPROFILEDEF,
            new ZShapeEntityFactory());

        // This is the last registration. Once the constructor returns, the contents of the table
        // are fixed as far as the shown code goes, because FindEntity only reads from it.
        this.m_hashtable.Add(
            IfcTypeCode.IFCZONE,
            new Zone2X3Factory());
    }
  
    /// <summary>
    /// Resolves a name in two stages: Enum.Parse turns the text into an IfcTypeCode, then the table
    /// maps that code to a provider whose GetEntity result is returned. Parse failures surface as
    /// exceptions, while a valid code that was never registered yields null. Callers therefore have
    /// to handle both outcomes.
    /// </summary>
    public ZenviNor.FileFormats.Ifc.IIfcEntity FindEntity(string entityName) {
  
        // Enum.Parse with ignoreCase true matches member names regardless of letter case. A null
        // name throws ArgumentNullException, and text matching no member throws ArgumentException.
        // A numeric string such as "5" parses to (IfcTypeCode)5 even if no member has that value,
        // and comma-separated names combine their values. Such results are looked up like any
        // other code.
        IfcTypeCode typeCode=(IfcTypeCode)System.Enum.Parse(typeof(IfcTypeCode), entityName, true);
        // Checking ContainsKey first means a parsed code with no entry returns null below instead
        // of going through the cast and call. Without this check, the indexer would return null
        // for a missing key, and calling GetEntity on it would throw NullReferenceException.
        if (this.m_hashtable.ContainsKey(typeCode)) {
            // The indexer returns object, so the cast is what links each stored value to
            // GetEntity. A stored value that does not implement IEntityProvider2 throws
            // InvalidCastException here. The provider's result, including null, is passed back to
            // the caller unchanged.
            return ((IEntityProvider2)this.m_hashtable[typeCode]).GetEntity();
        }
        // This path is reached only when the name is a valid IfcTypeCode with no registered entry,
        // for example an undefined numeric value. Names that do not parse never get here, because
        // Enum.Parse has already thrown.
        return null;
    }
}
