/*
 * Keeps static lookup tables that map CAD entity types, non-entity object types, record kinds and
 * name strings to factory objects, and returns what the matching factory produces. The static
 * constructor fills all five Hashtables through FillMaps before any lookup runs. Each lookup
 * checks ContainsKey and returns null on a miss. On a hit it casts the stored value to
 * IHasTransformer, IBuilderProvider or ICodecProvider and calls that interface's single getter.
 * The by-name variants first turn a string into an enum key, and any exception along the way
 * becomes a null result.
 */
using System;
using System.Collections;

[Tag]
internal sealed class ClassRegistry
{
	/// <summary>
	/// Keyed mostly by DxfEntityType values, plus string keys that FindEntityByName can match;
	/// every value is cast to IHasTransformer on lookup. Hashtable compares keys with Equals, so a
	/// boxed enum key never matches a string key with the same text.
	/// </summary>
	private static Hashtable typeToClassMap = new Hashtable();

	/// <summary>
	/// Keyed by ObjectType; FindObject casts the values to IBuilderProvider.
	/// </summary>
	private static Hashtable typeToNonEntityClassMap = new Hashtable();

	/// <summary>
	/// Keyed by strings produced by StringDecoder; FindNamedEntity casts the values to
	/// IHasTransformer, and HasNamedHandler only tests them for null.
	/// </summary>
	private static Hashtable classNameToClassMap = new Hashtable();

	/// <summary>
	/// Keyed by AcdsRecordKind; FindSchema casts the values to ICodecProvider.
	/// </summary>
	private static Hashtable typeToDataClassMap = new Hashtable();

	/// <summary>
	/// Holds both string keys and ObjectType keys, but FindNamedObject and HasNamedHandler look it
	/// up by string only; values are cast to IBuilderProvider.
	/// </summary>
	private static Hashtable dxfNameToClassMap = new Hashtable();

	/// <summary>
	/// Runs once, before the first use of any static member, so every lookup sees filled tables. If
	/// any Add inside the Fill methods throws, the type fails to initialize, and every later access
	/// to the class throws TypeInitializationException.
	/// </summary>
	static ClassRegistry()
	{
		FillMaps();
	}

	public static StyledElement FindEntity(DxfEntityType type)
	{
		if (!typeToClassMap.ContainsKey(type))
			return null;
		// The stored factory produces the result on each call, so whether callers get a new or a
		// shared object depends on that factory. A value that does not implement IHasTransformer
		// would throw InvalidCastException here.
		StyledElement result = ((IHasTransformer)typeToClassMap[type]).GetTransformer();
		return result;
	}

	public static StyledElement ResolveEntity(DxfEntityType type)
	{
		// EntityTypes.CreateEntity gets the first chance, and the registry is consulted only when
		// it returns null. A type that CreateEntity builds therefore never reaches its
		// typeToClassMap factory through this method.
		StyledElement result = EntityTypes.CreateEntity(type);
		if (result != null)
			return result;
		return FindEntity(type);
	}

	public static EntityWithChildren FindObject(ObjectType type)
	{
		if (!typeToNonEntityClassMap.ContainsKey(type))
			return null;
		// Works like FindEntity: a miss gives null, and a hit asks the stored IBuilderProvider for
		// its builder.
		EntityWithChildren result = ((IBuilderProvider)typeToNonEntityClassMap[type]).GetBuilder();
		return result;
	}

	public static EntityWithChildren FindNamedObject(string name)
	{
		if (!dxfNameToClassMap.ContainsKey(name))
			return null;
		// Because name is a string, only the string keys of this table can match.
		EntityWithChildren result = ((IBuilderProvider)dxfNameToClassMap[name]).GetBuilder();
		return result;
	}

	public static ObjectContainer FindSchema(AcdsRecordKind type)
	{
		if (!typeToDataClassMap.ContainsKey(type))
			return null;
		// Only the three record kinds added by FillTypeToDataMap can succeed; any other kind
		// yields null.
		ObjectContainer result = ((ICodecProvider)typeToDataClassMap[type]).GetCodec();
		return result;
	}

	public static StyledElement FindEntityByTypeName(string typeName)
	{
		try
		{
			// Three input names are rewritten to DxfEntityType member names, so they can be parsed
			// into enum members whose identifiers they do not match. The comparisons are exact and
			// case-sensitive.
			if (typeName == StringDecoder.DecodeString(312960305))
				typeName = DxfEntityType.FACE3D.ToString();
			else if (typeName == StringDecoder.DecodeString(312960195))
				typeName = DxfEntityType.SOLID3D.ToString();
			else if (typeName == StringDecoder.DecodeString(312960212))
				typeName = DxfEntityType.MULTILEADER.ToString();
			// Enum.Parse here is case-sensitive and also accepts numeric strings, so "1" parses to
			// value 1 even if that type was never registered, and FindEntity then returns null. A
			// null, empty or unknown name throws inside Parse.
			return FindEntity((DxfEntityType)Enum.Parse(typeof(DxfEntityType), typeName));
		}
		catch (Exception)
		{
			// Every exception becomes null, including one thrown by a factory's GetTransformer, so
			// callers cannot tell a bad name from a missing registration.
			return null;
		}
	}

	public static EntityWithChildren FindObjectByTypeName(string typeName)
	{
		try
		{
			// Parses the name straight into ObjectType with no rewriting; a case mismatch, a null
			// or an unknown name is caught below and gives null.
			return FindObject((ObjectType)Enum.Parse(typeof(ObjectType), typeName));
		}
		catch (Exception)
		{
			return null;
		}
	}

	public static StyledElement FindEntityByName(DxfEntityType type, string name)
	{
		// The table is refilled only when it is empty, which the static constructor normally
		// prevents.
		if (typeToClassMap.Count == 0)
			FillTypeToClassMap();
		// Example: type INSERT with name "A" gives the key "INSERTA". Only string keys in
		// typeToClassMap can match it, never the enum keys.
		string key = type.ToString() + name;
		if (!typeToClassMap.ContainsKey(key))
			return null;
		StyledElement result = ((IHasTransformer)typeToClassMap[key]).GetTransformer();
		return result;
	}

	public static CadDocumentInfo CreateHeader()
	{
		// When typeToClassMap is empty, this calls FillMaps, which rebuilds every table, not just
		// typeToClassMap.
		if (typeToClassMap.Count == 0)
			FillMaps();
		// Returns a fresh CadDocumentInfo only when typeToClassMap holds a DwgSection.HEADER key,
		// otherwise null. The factory stored under that key is not used.
		if (typeToClassMap.ContainsKey(DwgSection.HEADER))
			return new CadDocumentInfo();
		return null;
	}

	public static StyledElement FindNamedEntity(string name)
	{
		if (classNameToClassMap.Count == 0)
			FillTypeToClassMap();
		// The match is an exact string comparison through Hashtable's default Equals, so a name
		// that differs only in case is a miss.
		if (!classNameToClassMap.ContainsKey(name))
			return null;
		StyledElement result = ((IHasTransformer)classNameToClassMap[name]).GetTransformer();
		return result;
	}

	public static bool HasNamedHandler(string name)
	{
		bool result = false;
		// classNameToClassMap wins: if it holds the name at all, dxfNameToClassMap is never
		// checked. A null value there therefore yields false even when the dxf table has a
		// handler. True needs a non-null stored value.
		if (classNameToClassMap.ContainsKey(name))
		{
			if (classNameToClassMap[name] != null)
				result = true;
		}
		else if (dxfNameToClassMap.ContainsKey(name) && dxfNameToClassMap[name] != null)
		{
			result = true;
		}
		return result;
	}

	private static void FillMaps()
	{
		// Order matters: FillTypeToClassMap clears typeToClassMap, and FillClassNameToClassMap
		// then adds one string-keyed entry to it. Running them the other way round would erase
		// that entry.
		FillTypeToClassMap();
		FillClassNameToClassMap();
		FillTypeToNonEntityMap();
		FillDxfToClassMap();
		FillTypeToDataMap();
	}

	/// <summary>
	/// Fill map with standard CAD types
	/// </summary>
	static void FillTypeToClassMap()
	{
		// Clearing first means a refill replaces the contents instead of adding to them.
		// Hashtable.Add throws on a duplicate key, so each DxfEntityType can appear only once
		// below.
		typeToClassMap.Clear();
		typeToClassMap.Add(DxfEntityType.LINE, new EntityFactory());
		typeToClassMap.Add(DxfEntityType.CIRCLE, new GkbEntityFactory());
		typeToClassMap.Add(DxfEntityType.ARC, new FactoryProvider());
		typeToClassMap.Add(DxfEntityType.BODY, new RecordFactory5());
		typeToClassMap.Add(DxfEntityType.ACAD_PROXY_ENTITY, new BlurFactory());
		typeToClassMap.Add(DxfEntityType.REGION, new HoqFactory());
		typeToClassMap.Add(DxfEntityType.MLEADERSTYLE, new DefaultHandlerFactory());
		// One factory class serves the three underlay kinds, which are told apart by the type
		// passed to its constructor.
		typeToClassMap.Add(DxfEntityType.DGNUNDERLAY, new UnderlayFactory(DxfEntityType.DGNUNDERLAY));
		typeToClassMap.Add(DxfEntityType.DWFUNDERLAY, new UnderlayFactory(DxfEntityType.DWFUNDERLAY));
		typeToClassMap.Add(DxfEntityType.PDFUNDERLAY, new UnderlayFactory(DxfEntityType.PDFUNDERLAY));
		typeToClassMap.Add(DxfEntityType.WIPEOUT, new ObjectRecordFactory());
		typeToClassMap.Add(DxfEntityType.SUN, new EyjFactory());
		typeToClassMap.Add(DxfEntityType.POLYLINE, new DecoderFactory());
		typeToClassMap.Add(DxfEntityType.VERTEX, new CwwFactory());
		typeToClassMap.Add(DxfEntityType.ELLIPSE, new BxgFactory());
		typeToClassMap.Add(DxfEntityType.TEXT, new ResourceFactory());
		typeToClassMap.Add(DxfEntityType.MTEXT, new AmtFactory());
		typeToClassMap.Add(DxfEntityType.RAY, new TypedInstanceFactory());
		typeToClassMap.Add(DxfEntityType.SECTION, new ElementFactory3());
		typeToClassMap.Add(DxfEntityType.POINT, new HluProviderFactory());
		typeToClassMap.Add(DxfEntityType.OLE2FRAME, new DefaultStateProvider());
		typeToClassMap.Add(DxfEntityType.XLINE, new DefaultMetadataFactory());
		typeToClassMap.Add(DxfEntityType.SEQEND, new ObjectFactory13());
		typeToClassMap.Add(DxfEntityType.LWPOLYLINE, new KpzFactory());
		typeToClassMap.Add(DxfEntityType.LIGHT, new AlternateProductProvider());
		typeToClassMap.Add(DxfEntityType.HELIX, new IaiFactory());
		typeToClassMap.Add(DxfEntityType.SPLINE, new FmuFactory());
		typeToClassMap.Add(DxfEntityType.SOLID3D, new DefaultFactoryProvider());
		typeToClassMap.Add(DxfEntityType.COORDINATIONMODEL, new DefaultCreatorFactory());
		typeToClassMap.Add(DxfEntityType.MESH, new CekHandlerFactory());
		typeToClassMap.Add(DxfEntityType.DIMENSION, new SecondaryFactory());
		typeToClassMap.Add(DxfEntityType.HATCH, new ObjectFactory3());
		typeToClassMap.Add(DxfEntityType.INSERT, new ExporterFactory());
		typeToClassMap.Add(DxfEntityType.MLINE, new PrimaryFactory());
		typeToClassMap.Add(DxfEntityType.ATTDEF, new AttDefFactory());
		typeToClassMap.Add(DxfEntityType.OLEFRAME, new CsrHandlerFactory());
		typeToClassMap.Add(DxfEntityType.ATTRIB, new DefaultObjectFactory3());
		typeToClassMap.Add(DxfEntityType.ACAD_TABLE, new RecordFactoryProvider());
		typeToClassMap.Add(DxfEntityType.VIEWPORT, new ZuFactory());
		typeToClassMap.Add(DxfEntityType.FACE3D, new DefaultProductProvider());
		typeToClassMap.Add(DxfEntityType.LEADER, new ProviderFactory2());
		typeToClassMap.Add(DxfEntityType.MULTILEADER, new MultiLeaderFactory());
		typeToClassMap.Add(DxfEntityType.PLANESURFACE, new DefaultFactory6());
		typeToClassMap.Add(DxfEntityType.REVOLVEDSURFACE, new RevolvedSurfaceFactory());
		typeToClassMap.Add(DxfEntityType.EXTRUDEDSURFACE, new DefaultProviderFactory());
		typeToClassMap.Add(DxfEntityType.LOFTEDSURFACE, new FoxFactory());
		typeToClassMap.Add(DxfEntityType.SWEPTSURFACE, new JlFactory());
		typeToClassMap.Add(DxfEntityType.IMAGE, new EntityFactory2());
		typeToClassMap.Add(DxfEntityType.SOLID, new JijObjectFactory());
		typeToClassMap.Add(DxfEntityType.TRACE, new KhoFactory());
		typeToClassMap.Add(DxfEntityType.TOLERANCE, new DefaultFactory2());
	}

	/// <summary>
	/// Fill map with standard CAD types
	/// </summary>
	static void FillClassNameToClassMap()
	{
		classNameToClassMap.Clear();
		// The keys are produced by StringDecoder at fill time; two equal decoded strings would
		// make Add throw.
		classNameToClassMap.Add(StringDecoder.DecodeString(312960230), new MkoCreator());
		classNameToClassMap.Add(StringDecoder.DecodeString(312960134), new LvtProvider());
		classNameToClassMap.Add(StringDecoder.DecodeString(312960173), new NyFactory());
		classNameToClassMap.Add(StringDecoder.DecodeString(312960176), new NamedHandlerFactory());
		classNameToClassMap.Add(StringDecoder.DecodeString(312960086), new CreateHandlerFirst());
		classNameToClassMap.Add(StringDecoder.DecodeString(312960123), new PrimaryFactory2());
		classNameToClassMap.Add(StringDecoder.DecodeString(312960031), new DefaultStyleFactory());
		// This entry goes into typeToClassMap under a string key, so FindNamedEntity cannot reach
		// it. FindEntityByName reaches it when the enum name plus the suffix equals this key.
		typeToClassMap.Add(StringDecoder.DecodeString(312960060), new CwwFactory());
		classNameToClassMap.Add(StringDecoder.DecodeString(312960973), new ShadowFactory());
		classNameToClassMap.Add(StringDecoder.DecodeString(312960984), new ProviderFactory());
		classNameToClassMap.Add(StringDecoder.DecodeString(312961023), new ModelFactory());
		classNameToClassMap.Add(StringDecoder.DecodeString(312960896), new DefaultObjectFactory2());
		classNameToClassMap.Add(StringDecoder.DecodeString(312960941), new IojFactory());
		classNameToClassMap.Add(StringDecoder.DecodeString(312960945), new ResourceFactory2());
		classNameToClassMap.Add(StringDecoder.DecodeString(312960858), new RecordFactory4());
		classNameToClassMap.Add(StringDecoder.DecodeString(312960871), new ObjectFactory10());
		classNameToClassMap.Add(StringDecoder.DecodeString(312960782), new EffectHandlerFactory());
		classNameToClassMap.Add(StringDecoder.DecodeString(312960792), new EmfPlusObjectRecordFactory());
		classNameToClassMap.Add(StringDecoder.DecodeString(312960806), new DefaultRendererFactory());
	}

	/// <summary>
	/// Fill map with standard CAD types
	/// </summary>
	static void FillDxfToClassMap()
	{
		dxfNameToClassMap.Clear();
		dxfNameToClassMap.Add(StringDecoder.DecodeString(312960816), new ConfiguredCodecFactory());
		dxfNameToClassMap.Add(StringDecoder.DecodeString(312960731), new FgtFactory());
		// These two ObjectType-keyed entries are separate instances from the ones registered for
		// the same types in typeToNonEntityClassMap.
		dxfNameToClassMap.Add(ObjectType.DICTIONARYVAR, new AlternateInstanceFactory());
		dxfNameToClassMap.Add(ObjectType.DICTIONARY, new PhFactory());
	}		

	/// <summary>
	/// Fill map with standard CAD types
	/// </summary>
	static void FillTypeToNonEntityMap()
	{
		typeToNonEntityClassMap.Clear();
		// ConfiguredCodecFactory receives the object type, so one class covers LAYOUT and
		// PLOTSETTINGS. FillDxfToClassMap also registers it with no argument.
		typeToNonEntityClassMap.Add(ObjectType.LAYOUT, new ConfiguredCodecFactory(ObjectType.LAYOUT));
		typeToNonEntityClassMap.Add(ObjectType.PLOTSETTINGS, new ConfiguredCodecFactory(ObjectType.PLOTSETTINGS));
		typeToNonEntityClassMap.Add(ObjectType.MLEADERSTYLE, new AgmCreator());
		typeToNonEntityClassMap.Add(ObjectType.IMAGEDEF, new EngineFactory());
		typeToNonEntityClassMap.Add(ObjectType.IMAGEDEF_REACTOR, new ItemFactory3());
		typeToNonEntityClassMap.Add(ObjectType.DICTIONARYVAR, new AlternateInstanceFactory());
		typeToNonEntityClassMap.Add(ObjectType.DICTIONARY, new PhFactory());
		typeToNonEntityClassMap.Add(ObjectType.ACMDATADICTIONARY, new EsnProviderFactory());
		typeToNonEntityClassMap.Add(ObjectType.SORTENTSTABLE, new RasterDecoderFactory());
		typeToNonEntityClassMap.Add(ObjectType.RASTERVARIABLES, new NodeFactory());
		typeToNonEntityClassMap.Add(ObjectType.XRECORD, new NodeFactory4());
		typeToNonEntityClassMap.Add(ObjectType.ACDBDICTIONARYWDFLT, new FpxFactory());
		typeToNonEntityClassMap.Add(ObjectType.ACDBDETAILVIEWSTYLE, new CadObjectFactory());
		typeToNonEntityClassMap.Add(ObjectType.MATERIAL, new ProviderFactory3());
		typeToNonEntityClassMap.Add(ObjectType.ACDBNAVISWORKSMODELDEF, new ObjectFactory5());
		typeToNonEntityClassMap.Add(ObjectType.RAPIDRTRENDERENVIRONMENT, new RenderEnvironmentFactory());
		typeToNonEntityClassMap.Add(ObjectType.MLINESTYLE, new AebObjectFactory());
		typeToNonEntityClassMap.Add(ObjectType.ACDBPLACEHOLDER, new TableObjectFactory());
		typeToNonEntityClassMap.Add(ObjectType.SCALE, new ShapeFactory3());
		typeToNonEntityClassMap.Add(ObjectType.ACDBSECTIONVIEWSTYLE, new IziFactory());
		typeToNonEntityClassMap.Add(ObjectType.TABLESTYLE, new DefaultBuilder());
		typeToNonEntityClassMap.Add(ObjectType.VISUALSTYLE, new ElementFactory2());
		typeToNonEntityClassMap.Add(ObjectType.CELLSTYLEMAP, new DefaultFactory());
		typeToNonEntityClassMap.Add(ObjectType.ACAD_PROXY_OBJECT, new ProxyObjectFactory());
		typeToNonEntityClassMap.Add(ObjectType.DATATABLE, new DataTableFactory());
		typeToNonEntityClassMap.Add(ObjectType.RAPIDRTRENDERSETTINGS, new DefaultFactory7());
		typeToNonEntityClassMap.Add(ObjectType.RENDERGLOBAL, new HujProvider());
		typeToNonEntityClassMap.Add(ObjectType.RENDERENVIRONMENT, new CjrFactory());
		typeToNonEntityClassMap.Add(ObjectType.MENTALRAYRENDERSETTINGS, new ObjectFactory());
		typeToNonEntityClassMap.Add(ObjectType.TABLEGEOMETRY, new DefaultObjectFactory());
		typeToNonEntityClassMap.Add(ObjectType.TABLECONTENT, new ProductFactory());
		typeToNonEntityClassMap.Add(ObjectType.SUN, new PngLoaderFactory());
		typeToNonEntityClassMap.Add(ObjectType.ACMDATAENTRYBLOCK, new DefaultFactory10());
		typeToNonEntityClassMap.Add(ObjectType.SPATIAL_FILTER, new ComponentFactory());
		typeToNonEntityClassMap.Add(ObjectType.GEODATA, new LigFactory());
		typeToNonEntityClassMap.Add(ObjectType.SECTIONSETTINGS, new PolygonFactory());
		typeToNonEntityClassMap.Add(ObjectType.SECTIONMANAGER, new ItemFactory4());
		typeToNonEntityClassMap.Add(ObjectType.SUNSTUDY, new MnyFactory());
		typeToNonEntityClassMap.Add(ObjectType.VBA_PROJECT, new AlternateBuilder());
		// DefinitionFactory likewise covers the four definition kinds through its constructor
		// argument.
		typeToNonEntityClassMap.Add(ObjectType.UNDERLAYDEFINITION, new DefinitionFactory(ObjectType.UNDERLAYDEFINITION));
		typeToNonEntityClassMap.Add(ObjectType.DGNDEFINITION, new DefinitionFactory(ObjectType.DGNDEFINITION));
		typeToNonEntityClassMap.Add(ObjectType.DWFDEFINITION, new DefinitionFactory(ObjectType.DWFDEFINITION));
		typeToNonEntityClassMap.Add(ObjectType.PDFDEFINITION, new DefinitionFactory(ObjectType.PDFDEFINITION));
		typeToNonEntityClassMap.Add(ObjectType.WIPEOUTVARIABLES, new SessionFactory());
		typeToNonEntityClassMap.Add(ObjectType.ACDB_ALDIMOBJECTCONTEXTDATA_CLASS, new AlDimContextDataFactory());
		typeToNonEntityClassMap.Add(ObjectType.ACSH_HISTORY_CLASS, new DefaultFactory8());
		typeToNonEntityClassMap.Add(ObjectType.ACSH_PYRAMID_CLASS, new LoaderFactory2());
		typeToNonEntityClassMap.Add(ObjectType.SKYLIGHT_BACKGROUND, new ItemFactory2());
		typeToNonEntityClassMap.Add(ObjectType.ACDB_MTEXTOBJECTCONTEXTDATA_CLASS, new DbObjectFactory());
		typeToNonEntityClassMap.Add(ObjectType.ACDB_MLEADEROBJECTCONTEXTDATA_CLASS, new EeiLoaderFactory());
		typeToNonEntityClassMap.Add(ObjectType.FIELD, new ContextFactory());
		typeToNonEntityClassMap.Add(ObjectType.BLOCKSTRETCHACTION, new AvkFactory());
		typeToNonEntityClassMap.Add(ObjectType.BLOCKMOVEACTION, new BlockMoveActionFactory());
		typeToNonEntityClassMap.Add(ObjectType.BLOCKLINEARGRIP, new BlockLinearGripFactory());
		typeToNonEntityClassMap.Add(ObjectType.BLOCKFLIPPARAMETER, new VectorDecoderFactory());
		typeToNonEntityClassMap.Add(ObjectType.BLOCKLINEARPARAMETER, new BhmObjectFactory());
		typeToNonEntityClassMap.Add(ObjectType.BLOCKPOINTPARAMETER, new LoaderFactory());
		typeToNonEntityClassMap.Add(ObjectType.BLOCKALIGNMENTPARAMETER, new HhkFactory());
		typeToNonEntityClassMap.Add(ObjectType.BLOCKROTATIONPARAMETER, new FimFactory());
		typeToNonEntityClassMap.Add(ObjectType.BLOCKROTATIONGRIP, new JpegCodecFactory());
		typeToNonEntityClassMap.Add(ObjectType.BLOCKFLIPACTION, new BlockFlipActionFactory());
		typeToNonEntityClassMap.Add(ObjectType.SPATIAL_INDEX, new BuilderFactory());
		typeToNonEntityClassMap.Add(ObjectType.OBJECT_PTR, new ObjectPointerFactory());
		typeToNonEntityClassMap.Add(ObjectType.LIGHTLIST, new DefaultInstanceFactory());
		typeToNonEntityClassMap.Add(ObjectType.LAYER_FILTER, new DefaultItemFactory());
		typeToNonEntityClassMap.Add(ObjectType.GROUP, new ReaderFactory2());
		typeToNonEntityClassMap.Add(ObjectType.ACDB_BLOCKREPRESENTATION_DATA, new CreateHandlerSecond());
		typeToNonEntityClassMap.Add(ObjectType.BLOCKGRIPLOCATIONCOMPONENT, new GripLocationComponentFactory());
		typeToNonEntityClassMap.Add(ObjectType.BLOCKXYGRIP, new ComponentFactory2());
		typeToNonEntityClassMap.Add(ObjectType.BLOCKFLIPGRIP, new NodeFactory2());
		typeToNonEntityClassMap.Add(ObjectType.BLOCKBASEPOINTPARAMETER, new ObjectFactory4());
		typeToNonEntityClassMap.Add(ObjectType.BLOCKSCALEACTION, new EmjProviderFactory());
		typeToNonEntityClassMap.Add(ObjectType.BLOCKROTATEACTION, new ShapeFactory5());
		typeToNonEntityClassMap.Add(ObjectType.BLOCKVISIBILITYPARAMETER, new EntLoaderFactory());
		typeToNonEntityClassMap.Add(ObjectType.BLOCKVISIBILITYGRIP, new ImkObjectFactory());
		typeToNonEntityClassMap.Add(ObjectType.BLOCKALIGNMENTGRIP, new AlternateFactory());
		typeToNonEntityClassMap.Add(ObjectType.DIMASSOC, new HandlerFactory2());
		typeToNonEntityClassMap.Add(ObjectType.BREAKDATA, new EqqFactory());
		typeToNonEntityClassMap.Add(ObjectType.ACAD_EVALUATION_GRAPH, new StandardFactory());
		typeToNonEntityClassMap.Add(ObjectType.ACDBASSOCNETWORK, new DwgSerializerFactory());
		typeToNonEntityClassMap.Add(ObjectType.ACAMGFILTERDAT, new DefaultCodecFactory());
		typeToNonEntityClassMap.Add(ObjectType.ACDBASSOCPERSSUBENTMANAGER, new DefaultFactory3());
		typeToNonEntityClassMap.Add(ObjectType.ACDBPERSSUBENTMANAGER, new GbcFactory());
		typeToNonEntityClassMap.Add(ObjectType.DBCOLOR, new DefaultFactory9());
		typeToNonEntityClassMap.Add(ObjectType.ACDB_DYNAMICBLOCKPURGEPREVENTER_VERSION, new NodeFactory3());
		typeToNonEntityClassMap.Add(ObjectType.FIELDLIST, new ExtraFactory());
		typeToNonEntityClassMap.Add(ObjectType.LAYER_INDEX, new ColorSetFactory());
		typeToNonEntityClassMap.Add(ObjectType.IDBUFFER, new FallbackEffectFactory());
	}

	static void FillTypeToDataMap(){
        typeToDataClassMap.Clear();
        // Only these three record kinds are registered; FindSchema returns null for any other
        // kind.
        typeToDataClassMap.Add(AcdsRecordKind.ACDSDATA, new ObjectFactory12());
        typeToDataClassMap.Add(AcdsRecordKind.ACDSSCHEMA, new DefaultFactory5());
        typeToDataClassMap.Add(AcdsRecordKind.ACDSRECORD, new KwnFactory());
	}		
}
