/*
 * Maps CAD entity, object and ACDS type names to registered factory objects and hands back what
 * each factory's GetPage produces. Five static Hashtables are built once by the static constructor
 * through RegisterAll, and every public method is a lookup into one of them. Typed lookups key on
 * the CadConsts enum values, while the named lookups key on strings taken from StringTable. The
 * Parse methods turn a type name string into an enum value and then reuse the typed lookups, and
 * callers get null whenever a name or key is not registered.
 */
using System;
using System.Collections;
using SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad;

[Label]
internal sealed class CadTypeRegistry
{
    /// <summary>
    /// Keyed mostly by boxed CadEntityTypeName values; values are cast to IPageProvider on lookup.
    /// RegisterNamedEntities also puts one string key in here, and GetEntityHandler(typeName,
    /// suffix) looks up string keys in this table. Hashtable compares keys with Equals, so the enum
    /// value LINE and the string "LINE" are different keys.
    /// </summary>
    private static Hashtable entityHandlers;
    /// <summary>
    /// Keyed by CadObjectTypeName values; values are cast to IPageSource when looked up.
    /// </summary>
    private static Hashtable objectHandlers;
    /// <summary>
    /// Keyed by strings from StringTable, compared with the default case-sensitive string equality.
    /// </summary>
    private static Hashtable namedEntityHandlers;
    /// <summary>
    /// Holds two string keys plus the enum values DICTIONARYVAR and DICTIONARY.
    /// GetNamedObjectHandler looks up by string, so it cannot reach the enum-keyed entries.
    /// </summary>
    private static Hashtable namedObjectHandlers;
    /// <summary>
    /// Keyed by CadAcdsTypeName; values are cast to ObjectFactory3 when looked up.
    /// </summary>
    private static Hashtable acdsHandlers;

    /// <summary>
    /// Runs once, before any static member is first used. Every table must exist before
    /// RegisterAll, because each Register method calls Clear and Add on its table.
    /// </summary>
    static CadTypeRegistry()
    {
        entityHandlers = new Hashtable();
        objectHandlers = new Hashtable();
        namedEntityHandlers = new Hashtable();
        namedObjectHandlers = new Hashtable();
        acdsHandlers = new Hashtable();
        RegisterAll();
    }

    /// <summary>
    /// Holds no state; everything the class uses is static.
    /// </summary>
    public CadTypeRegistry()
    {
    }

    /// <summary>
    /// Returns null for any enum value that has no registered factory. A found entry is not
    /// returned itself; its GetPage result is.
    /// </summary>
    public static CadEntity5 GetEntityHandler(CadConsts.CadEntityTypeName typeName)
    {
        if (entityHandlers.ContainsKey(typeName))
        {
            return ((IPageProvider)entityHandlers[typeName]).GetPage();
        }
        return null;
    }

    /// <summary>
    /// Asks CadEntityFactory5 first and consults the registry only when that call returns null. If
    /// both know a type, the factory's result wins.
    /// </summary>
    public static CadEntity5 ResolveEntityHandler(CadConsts.CadEntityTypeName typeName)
    {
        CadEntity5 result = CadEntityFactory5.CreateEntity(typeName);
        if (result != null)
        {
            return result;
        }
        return GetEntityHandler(typeName);
    }

    /// <summary>
    /// Same pattern as GetEntityHandler, but against the object table and through IPageSource.
    /// </summary>
    public static CadEntity8 GetObjectHandler(CadConsts.CadObjectTypeName typeName)
    {
        if (objectHandlers.ContainsKey(typeName))
        {
            return ((IPageSource)objectHandlers[typeName]).GetPage();
        }
        return null;
    }

    /// <summary>
    /// Only the three ACDS names registered in RegisterAcds can produce a non-null result.
    /// </summary>
    public static CadNamedObjectBase GetAcdsHandler(CadConsts.CadAcdsTypeName typeName)
    {
        if (acdsHandlers.ContainsKey(typeName))
        {
            return ((ObjectFactory3)acdsHandlers[typeName]).GetPage();
        }
        return null;
    }

    /// <summary>
    /// Turns a type name string into an entity result, or null on any failure. Any exception,
    /// including the ones Enum.Parse throws for unknown names, is swallowed here.
    /// </summary>
    public static CadEntity5 ParseEntityHandler(string name)
    {
        try
        {
            // Three alternative spellings from the string table are rewritten to enum member names
            // before parsing. The chain is if/else, so at most one rewrite happens.
            if (name == StringTable.GetString(1522678413))
            {
                name = CadConsts.CadEntityTypeName.SOLID3D.ToString();
            }
            else if (name == StringTable.GetString(1522677107))
            {
                name = CadConsts.CadEntityTypeName.FACE3D.ToString();
            }
            else if (name == StringTable.GetString(1522677094))
            {
                name = CadConsts.CadEntityTypeName.MULTILEADER.ToString();
            }
            // Enum.Parse is case-sensitive here, so "line" throws and yields null. It also accepts
            // digit strings: "99999" parses to an undefined value, misses the table, and also
            // yields null.
            return GetEntityHandler((CadConsts.CadEntityTypeName)Enum.Parse(typeof(CadConsts.CadEntityTypeName), name));
        }
        catch (Exception)
        {
            return null;
        }
    }

    /// <summary>
    /// Has no alias rewriting. An unknown or null name makes Enum.Parse throw, and the catch turns
    /// that into null.
    /// </summary>
    public static CadEntity8 ParseObjectHandler(string name)
    {
        try
        {
            return GetObjectHandler((CadConsts.CadObjectTypeName)Enum.Parse(typeof(CadConsts.CadObjectTypeName), name));
        }
        catch (Exception)
        {
            return null;
        }
    }

    /// <summary>
    /// Looks up a composite string key made from the enum name plus a suffix. For example, LINE
    /// with suffix "X" looks up "LINEX", not the enum key LINE. It rebuilds the entity table if
    /// something has emptied it.
    /// </summary>
    public static CadEntity5 GetEntityHandler(CadConsts.CadEntityTypeName typeName, string suffix)
    {
        // Count is zero only if the table was cleared after static construction, because the
        // static constructor already filled it.
        if (entityHandlers.Count == 0)
        {
            RegisterEntities();
        }
        if (entityHandlers.ContainsKey(typeName.ToString() + suffix))
        {
            return ((IPageProvider)entityHandlers[typeName.ToString() + suffix]).GetPage();
        }
        return null;
    }

    /// <summary>
    /// Returns a new CadHeader when the entity table has entries and null otherwise. The header is
    /// not taken from any table; the table count only gates the result.
    /// </summary>
    public static CadHeader GetHeaderSection()
    {
        if (entityHandlers.Count == 0)
        {
            // RegisterAll rebuilds all five tables, not just the entity table.
            RegisterAll();
        }
        if (entityHandlers.Count > 0)
        {
            return new CadHeader();
        }
        return null;
    }

    /// <summary>
    /// Looks up a string key in the named entity table. When the key is absent, it returns null
    /// rather than throwing.
    /// </summary>
    public static CadEntity5 GetNamedEntityHandler(string name)
    {
        // Triggers a rebuild only when the named table is empty. The static constructor has
        // already filled it once.
        if (namedEntityHandlers.Count == 0)
        {
            RegisterEntities();
        }
        if (namedEntityHandlers.ContainsKey(name))
        {
            return ((IPageProvider)namedEntityHandlers[name]).GetPage();
        }
        return null;
    }

    /// <summary>
    /// Unlike GetNamedEntityHandler, this never re-registers, so an emptied named object table just
    /// gives null.
    /// </summary>
    public static CadEntity8 GetNamedObjectHandler(string name)
    {
        if (namedObjectHandlers.ContainsKey(name))
        {
            return ((IPageSource)namedObjectHandlers[name]).GetPage();
        }
        return null;
    }

    /// <summary>
    /// Reports whether a string key maps to a non-null factory in either named table. The entity
    /// table is checked first.
    /// </summary>
    public static bool HasNamedHandler(string name)
    {
        bool result = false;
        // If the entity table holds the key but its value is null, the result stays false and the
        // object table is not checked. Only a key absent from the entity table falls through to
        // the object table.
        if (namedEntityHandlers.ContainsKey(name))
        {
            if (namedEntityHandlers[name] != null)
            {
                result = true;
            }
        }
        else if (namedObjectHandlers.ContainsKey(name) && namedObjectHandlers[name] != null)
        {
            result = true;
        }
        return result;
    }

    /// <summary>
    /// The order matters: RegisterEntities clears entityHandlers, and RegisterNamedEntities then
    /// adds a string-keyed entry to that same table. Swapping the two would wipe that entry.
    /// </summary>
    private static void RegisterAll()
    {
        RegisterEntities();
        RegisterNamedEntities();
        RegisterObjects();
        RegisterNamedObjects();
        RegisterAcds();
    }

    /// <summary>
    /// Clearing first lets a rerun avoid the ArgumentException that Hashtable.Add throws for a
    /// duplicate key. Each entity type name appears once in this method.
    /// </summary>
    private static void RegisterEntities()
    {
        entityHandlers.Clear();
        entityHandlers.Add(CadConsts.CadEntityTypeName.LINE, new GkyObjectFactory());
        entityHandlers.Add(CadConsts.CadEntityTypeName.CIRCLE, new DefaultFactory2());
        entityHandlers.Add(CadConsts.CadEntityTypeName.ARC, new ImageFilterFactory());
        entityHandlers.Add(CadConsts.CadEntityTypeName.BODY, new ObjectFactoryOne());
        entityHandlers.Add(CadConsts.CadEntityTypeName.ACAD_PROXY_ENTITY, new DefaultCadObjectFactory());
        entityHandlers.Add(CadConsts.CadEntityTypeName.REGION, new DecoderFactory());
        entityHandlers.Add(CadConsts.CadEntityTypeName.MLEADERSTYLE, new MbpObjectFactory());
        // One CadUnderlayFactory class serves all three underlay kinds. Each instance is given the
        // type name it stands for.
        entityHandlers.Add(CadConsts.CadEntityTypeName.DGNUNDERLAY, new CadUnderlayFactory(CadConsts.CadEntityTypeName.DGNUNDERLAY));
        entityHandlers.Add(CadConsts.CadEntityTypeName.DWFUNDERLAY, new CadUnderlayFactory(CadConsts.CadEntityTypeName.DWFUNDERLAY));
        entityHandlers.Add(CadConsts.CadEntityTypeName.PDFUNDERLAY, new CadUnderlayFactory(CadConsts.CadEntityTypeName.PDFUNDERLAY));
        entityHandlers.Add(CadConsts.CadEntityTypeName.WIPEOUT, new WipeoutFactory());
        entityHandlers.Add(CadConsts.CadEntityTypeName.SUN, new CadEntityFactory4());
        entityHandlers.Add(CadConsts.CadEntityTypeName.POLYLINE, new CadEntityFactory2());
        entityHandlers.Add(CadConsts.CadEntityTypeName.VERTEX, new DefaultObjectFactory4());
        entityHandlers.Add(CadConsts.CadEntityTypeName.ELLIPSE, new EllipseFactory());
        entityHandlers.Add(CadConsts.CadEntityTypeName.TEXT, new TextFactory());
        entityHandlers.Add(CadConsts.CadEntityTypeName.MTEXT, new AlternateObjectFactory());
        entityHandlers.Add(CadConsts.CadEntityTypeName.RAY, new FhtObjectFactory());
        entityHandlers.Add(CadConsts.CadEntityTypeName.SECTION, new EmptyRecordFactory());
        entityHandlers.Add(CadConsts.CadEntityTypeName.POINT, new MimFactory());
        entityHandlers.Add(CadConsts.CadEntityTypeName.OLE2FRAME, new SecondaryFactory());
        entityHandlers.Add(CadConsts.CadEntityTypeName.XLINE, new PrimitiveFactory());
        entityHandlers.Add(CadConsts.CadEntityTypeName.SEQEND, new DecoderFactory2());
        entityHandlers.Add(CadConsts.CadEntityTypeName.LWPOLYLINE, new LwPolylineFactory());
        entityHandlers.Add(CadConsts.CadEntityTypeName.LIGHT, new DefaultItemFactory2());
        entityHandlers.Add(CadConsts.CadEntityTypeName.HELIX, new CdrReaderFactory());
        entityHandlers.Add(CadConsts.CadEntityTypeName.SPLINE, new CwtEntityFactory());
        entityHandlers.Add(CadConsts.CadEntityTypeName.SOLID3D, new StreamFactoryProvider());
        entityHandlers.Add(CadConsts.CadEntityTypeName.COORDINATIONMODEL, new RendererFactory());
        entityHandlers.Add(CadConsts.CadEntityTypeName.MESH, new MeshFactory());
        entityHandlers.Add(CadConsts.CadEntityTypeName.DIMENSION, new LusFactory());
        entityHandlers.Add(CadConsts.CadEntityTypeName.HATCH, new FecProvider());
        entityHandlers.Add(CadConsts.CadEntityTypeName.INSERT, new ShapeFactoryProvider());
        entityHandlers.Add(CadConsts.CadEntityTypeName.MLINE, new CdrObjectFactory());
        entityHandlers.Add(CadConsts.CadEntityTypeName.ATTDEF, new ProfileFactory());
        entityHandlers.Add(CadConsts.CadEntityTypeName.OLEFRAME, new DefaultFactory5());
        entityHandlers.Add(CadConsts.CadEntityTypeName.ATTRIB, new ObjectFactory8());
        entityHandlers.Add(CadConsts.CadEntityTypeName.ACAD_TABLE, new DefaultFactory7());
        entityHandlers.Add(CadConsts.CadEntityTypeName.VIEWPORT, new SeqendEntityFactory());
        entityHandlers.Add(CadConsts.CadEntityTypeName.FACE3D, new ObjectFactory14());
        entityHandlers.Add(CadConsts.CadEntityTypeName.LEADER, new DefaultHandlerFactory2());
        entityHandlers.Add(CadConsts.CadEntityTypeName.MULTILEADER, new DefaultHandlerFactory3());
        entityHandlers.Add(CadConsts.CadEntityTypeName.PLANESURFACE, new EntryFactory());
        entityHandlers.Add(CadConsts.CadEntityTypeName.REVOLVEDSURFACE, new SecondaryContextFactory());
        entityHandlers.Add(CadConsts.CadEntityTypeName.EXTRUDEDSURFACE, new EntityFactory6());
        entityHandlers.Add(CadConsts.CadEntityTypeName.LOFTEDSURFACE, new FactoryProvider());
        entityHandlers.Add(CadConsts.CadEntityTypeName.SWEPTSURFACE, new EntityFactory3());
        entityHandlers.Add(CadConsts.CadEntityTypeName.IMAGE, new ItemFactory());
        entityHandlers.Add(CadConsts.CadEntityTypeName.SOLID, new CadEntityFactory());
        entityHandlers.Add(CadConsts.CadEntityTypeName.TRACE, new DefaultTagFactory());
        entityHandlers.Add(CadConsts.CadEntityTypeName.TOLERANCE, new Jpeg2000HandlerFactory());
    }

    /// <summary>
    /// Fills the string-keyed entity table from StringTable entries. Add throws if two of those
    /// strings turn out equal.
    /// </summary>
    private static void RegisterNamedEntities()
    {
        namedEntityHandlers.Clear();
        namedEntityHandlers.Add(StringTable.GetString(1522677076), new MpeFactory());
        namedEntityHandlers.Add(StringTable.GetString(1522677044), new DefaultFormatFactory());
        namedEntityHandlers.Add(StringTable.GetString(1522677033), new DefaultFactoryProvider2());
        namedEntityHandlers.Add(StringTable.GetString(1522676994), new HtxFactory());
        namedEntityHandlers.Add(StringTable.GetString(1522677220), new ObjectFactory7());
        namedEntityHandlers.Add(StringTable.GetString(1522677211), new DefaultRecordFactory());
        namedEntityHandlers.Add(StringTable.GetString(1522677183), new ZendadorProviderFactory());
        // This entry goes into entityHandlers under a string key, not into namedEntityHandlers.
        // GetNamedEntityHandler therefore cannot find it, while GetEntityHandler(typeName, suffix)
        // can when the composite key matches.
        entityHandlers.Add(StringTable.GetString(1522677150), new DefaultObjectFactory4());
        namedEntityHandlers.Add(StringTable.GetString(1522677129), new NamedEntityFactory());
        namedEntityHandlers.Add(StringTable.GetString(1522676858), new DefaultFactory12());
        namedEntityHandlers.Add(StringTable.GetString(1522676831), new ProviderFactory());
        namedEntityHandlers.Add(StringTable.GetString(1522676786), new PrimaryFactory());
        namedEntityHandlers.Add(StringTable.GetString(1522676777), new ObjectFactoryProvider());
        namedEntityHandlers.Add(StringTable.GetString(1522676749), new GenericObjectFactory());
        namedEntityHandlers.Add(StringTable.GetString(1522676984), new DefaultObjectFactory2());
        namedEntityHandlers.Add(StringTable.GetString(1522676951), new ModelFactory());
        namedEntityHandlers.Add(StringTable.GetString(1522676940), new DefaultFactory9());
        namedEntityHandlers.Add(StringTable.GetString(1522676922), new ProcessorFactory());
        namedEntityHandlers.Add(StringTable.GetString(1522676884), new FendeviaProviderFactory());
    }

    /// <summary>
    /// Each object type name appears once, so Add never meets a duplicate after Clear.
    /// </summary>
    private static void RegisterObjects()
    {
        objectHandlers.Clear();
        // CadObjectTypeResolver is parametrized by the type it resolves; LAYOUT and PLOTSETTINGS
        // each get their own instance.
        objectHandlers.Add(CadConsts.CadObjectTypeName.LAYOUT, new CadObjectTypeResolver(CadConsts.CadObjectTypeName.LAYOUT));
        objectHandlers.Add(CadConsts.CadObjectTypeName.PLOTSETTINGS, new CadObjectTypeResolver(CadConsts.CadObjectTypeName.PLOTSETTINGS));
        objectHandlers.Add(CadConsts.CadObjectTypeName.MLEADERSTYLE, new PartFactory());
        objectHandlers.Add(CadConsts.CadObjectTypeName.IMAGEDEF, new ElementFactory());
        objectHandlers.Add(CadConsts.CadObjectTypeName.IMAGEDEF_REACTOR, new EntityFactory());
        objectHandlers.Add(CadConsts.CadObjectTypeName.DICTIONARYVAR, new ContextFactory());
        objectHandlers.Add(CadConsts.CadObjectTypeName.DICTIONARY, new FrfEntityFactory());
        objectHandlers.Add(CadConsts.CadObjectTypeName.ACMDATADICTIONARY, new CadEntityFactory3());
        objectHandlers.Add(CadConsts.CadObjectTypeName.SORTENTSTABLE, new GxtFactory());
        objectHandlers.Add(CadConsts.CadObjectTypeName.RASTERVARIABLES, new HjgEntityFactory());
        objectHandlers.Add(CadConsts.CadObjectTypeName.XRECORD, new XRecordFactory());
        objectHandlers.Add(CadConsts.CadObjectTypeName.ACDBDICTIONARYWDFLT, new MvbProviderFactory());
        objectHandlers.Add(CadConsts.CadObjectTypeName.ACDBDETAILVIEWSTYLE, new DefaultFactoryProvider());
        objectHandlers.Add(CadConsts.CadObjectTypeName.MATERIAL, new DefaultRenderFactory());
        objectHandlers.Add(CadConsts.CadObjectTypeName.ACDBNAVISWORKSMODELDEF, new NavisworksModelDefFactory());
        objectHandlers.Add(CadConsts.CadObjectTypeName.RAPIDRTRENDERENVIRONMENT, new ProviderFactory2());
        objectHandlers.Add(CadConsts.CadObjectTypeName.MLINESTYLE, new ObjectFactoryTwo());
        objectHandlers.Add(CadConsts.CadObjectTypeName.ACDBPLACEHOLDER, new PlaceholderFactory());
        objectHandlers.Add(CadConsts.CadObjectTypeName.SCALE, new HandlerFactory());
        objectHandlers.Add(CadConsts.CadObjectTypeName.ACDBSECTIONVIEWSTYLE, new KezProvider());
        objectHandlers.Add(CadConsts.CadObjectTypeName.TABLESTYLE, new TableStyleFactory());
        objectHandlers.Add(CadConsts.CadObjectTypeName.VISUALSTYLE, new VisualStyleFactory());
        objectHandlers.Add(CadConsts.CadObjectTypeName.CELLSTYLEMAP, new DefaultFactory11());
        objectHandlers.Add(CadConsts.CadObjectTypeName.ACAD_PROXY_OBJECT, new DefaultLayerFactory());
        objectHandlers.Add(CadConsts.CadObjectTypeName.DATATABLE, new ObjectFactory4());
        objectHandlers.Add(CadConsts.CadObjectTypeName.RAPIDRTRENDERSETTINGS, new GobObjectFactory());
        objectHandlers.Add(CadConsts.CadObjectTypeName.RENDERGLOBAL, new TrFactory());
        objectHandlers.Add(CadConsts.CadObjectTypeName.RENDERENVIRONMENT, new SecondaryLuhFactory());
        objectHandlers.Add(CadConsts.CadObjectTypeName.MENTALRAYRENDERSETTINGS, new MTextEntityCreator());
        objectHandlers.Add(CadConsts.CadObjectTypeName.TABLEGEOMETRY, new DefaultFactory4());
        objectHandlers.Add(CadConsts.CadObjectTypeName.TABLECONTENT, new EntityFactory2());
        objectHandlers.Add(CadConsts.CadObjectTypeName.SUN, new CacheFactory());
        objectHandlers.Add(CadConsts.CadObjectTypeName.ACMDATAENTRYBLOCK, new LbkFactory());
        objectHandlers.Add(CadConsts.CadObjectTypeName.SPATIAL_FILTER, new SpatialFilterFactory());
        objectHandlers.Add(CadConsts.CadObjectTypeName.GEODATA, new GeoDataFactory());
        objectHandlers.Add(CadConsts.CadObjectTypeName.SECTIONSETTINGS, new DefaultStyleProvider());
        objectHandlers.Add(CadConsts.CadObjectTypeName.SECTIONMANAGER, new EntityFactory8());
        objectHandlers.Add(CadConsts.CadObjectTypeName.SUNSTUDY, new SecondaryItemFactory());
        objectHandlers.Add(CadConsts.CadObjectTypeName.VBA_PROJECT, new ObjectFactory2());
        // The four definition types share CadDefinitionFactory, each instance carrying its own
        // type name.
        objectHandlers.Add(CadConsts.CadObjectTypeName.UNDERLAYDEFINITION, new CadDefinitionFactory(CadConsts.CadObjectTypeName.UNDERLAYDEFINITION));
        objectHandlers.Add(CadConsts.CadObjectTypeName.DGNDEFINITION, new CadDefinitionFactory(CadConsts.CadObjectTypeName.DGNDEFINITION));
        objectHandlers.Add(CadConsts.CadObjectTypeName.DWFDEFINITION, new CadDefinitionFactory(CadConsts.CadObjectTypeName.DWFDEFINITION));
        objectHandlers.Add(CadConsts.CadObjectTypeName.PDFDEFINITION, new CadDefinitionFactory(CadConsts.CadObjectTypeName.PDFDEFINITION));
        objectHandlers.Add(CadConsts.CadObjectTypeName.WIPEOUTVARIABLES, new PrimaryItemFactory());
        objectHandlers.Add(CadConsts.CadObjectTypeName.ACDB_ALDIMOBJECTCONTEXTDATA_CLASS, new AlDimContextDataFactory());
        objectHandlers.Add(CadConsts.CadObjectTypeName.ACSH_HISTORY_CLASS, new DefaultHandlerFactory());
        objectHandlers.Add(CadConsts.CadObjectTypeName.ACSH_PYRAMID_CLASS, new ObjectFactory5());
        objectHandlers.Add(CadConsts.CadObjectTypeName.SKYLIGHT_BACKGROUND, new LayerFactoryProvider());
        objectHandlers.Add(CadConsts.CadObjectTypeName.ACDB_MTEXTOBJECTCONTEXTDATA_CLASS, new DefaultObjectFactory3());
        objectHandlers.Add(CadConsts.CadObjectTypeName.ACDB_MLEADEROBJECTCONTEXTDATA_CLASS, new PrimaryLuhFactory());
        objectHandlers.Add(CadConsts.CadObjectTypeName.FIELD, new CuyFactory());
        objectHandlers.Add(CadConsts.CadObjectTypeName.BLOCKSTRETCHACTION, new DrawingFactory());
        objectHandlers.Add(CadConsts.CadObjectTypeName.BLOCKMOVEACTION, new BlockMoveActionFactory());
        objectHandlers.Add(CadConsts.CadObjectTypeName.BLOCKLINEARGRIP, new EntityFactory9());
        objectHandlers.Add(CadConsts.CadObjectTypeName.BLOCKFLIPPARAMETER, new BlockFlipParameterFactory());
        objectHandlers.Add(CadConsts.CadObjectTypeName.BLOCKLINEARPARAMETER, new DefaultFactory6());
        objectHandlers.Add(CadConsts.CadObjectTypeName.BLOCKPOINTPARAMETER, new DefaultNodeFactory());
        objectHandlers.Add(CadConsts.CadObjectTypeName.BLOCKALIGNMENTPARAMETER, new DefaultFactory10());
        objectHandlers.Add(CadConsts.CadObjectTypeName.BLOCKROTATIONPARAMETER, new DefaultObjectFactory());
        objectHandlers.Add(CadConsts.CadObjectTypeName.BLOCKROTATIONGRIP, new ObjectFactoryFour());
        objectHandlers.Add(CadConsts.CadObjectTypeName.BLOCKFLIPACTION, new ObjectFactory12());
        objectHandlers.Add(CadConsts.CadObjectTypeName.SPATIAL_INDEX, new LwoNodeFactory());
        objectHandlers.Add(CadConsts.CadObjectTypeName.OBJECT_PTR, new CodecFactory());
        objectHandlers.Add(CadConsts.CadObjectTypeName.LIGHTLIST, new DefaultFactory());
        objectHandlers.Add(CadConsts.CadObjectTypeName.LAYER_FILTER, new GmsNodeFactory());
        objectHandlers.Add(CadConsts.CadObjectTypeName.GROUP, new EntityFactory5());
        objectHandlers.Add(CadConsts.CadObjectTypeName.ACDB_BLOCKREPRESENTATION_DATA, new BlockRepresentationDataFactory());
        objectHandlers.Add(CadConsts.CadObjectTypeName.BLOCKGRIPLOCATIONCOMPONENT, new ExifLoaderDescriptor());
        objectHandlers.Add(CadConsts.CadObjectTypeName.BLOCKXYGRIP, new ProxyObjectFactory());
        objectHandlers.Add(CadConsts.CadObjectTypeName.BLOCKFLIPGRIP, new DefaultFactory3());
        objectHandlers.Add(CadConsts.CadObjectTypeName.BLOCKBASEPOINTPARAMETER, new AlternateFactoryProvider());
        objectHandlers.Add(CadConsts.CadObjectTypeName.BLOCKSCALEACTION, new DefaultCodecFactory());
        objectHandlers.Add(CadConsts.CadObjectTypeName.BLOCKROTATEACTION, new CadHatchFactory());
        objectHandlers.Add(CadConsts.CadObjectTypeName.BLOCKVISIBILITYPARAMETER, new UnderlayObjectFactory());
        objectHandlers.Add(CadConsts.CadObjectTypeName.BLOCKVISIBILITYGRIP, new FcsFactory());
        objectHandlers.Add(CadConsts.CadObjectTypeName.BLOCKALIGNMENTGRIP, new DefaultElementFactory());
        objectHandlers.Add(CadConsts.CadObjectTypeName.DIMASSOC, new ObjectFactoryThree());
        objectHandlers.Add(CadConsts.CadObjectTypeName.BREAKDATA, new CadLineFactory());
        objectHandlers.Add(CadConsts.CadObjectTypeName.ACAD_EVALUATION_GRAPH, new DefaultRecordFactory2());
        objectHandlers.Add(CadConsts.CadObjectTypeName.ACDBASSOCNETWORK, new ObjectFactory11());
        objectHandlers.Add(CadConsts.CadObjectTypeName.ACAMGFILTERDAT, new EntityFactory4());
        objectHandlers.Add(CadConsts.CadObjectTypeName.ACDBASSOCPERSSUBENTMANAGER, new InePrimitiveFactory());
        objectHandlers.Add(CadConsts.CadObjectTypeName.ACDBPERSSUBENTMANAGER, new DefaultFactory8());
        objectHandlers.Add(CadConsts.CadObjectTypeName.DBCOLOR, new DefaultObjectFactory6());
        objectHandlers.Add(CadConsts.CadObjectTypeName.ACDB_DYNAMICBLOCKPURGEPREVENTER_VERSION, new PurgePreventerFactory());
        objectHandlers.Add(CadConsts.CadObjectTypeName.FIELDLIST, new CadObjectFactory2());
        objectHandlers.Add(CadConsts.CadObjectTypeName.LAYER_INDEX, new DefaultSourceFactory());
        objectHandlers.Add(CadConsts.CadObjectTypeName.IDBUFFER, new IdBufferFactory());
    }

    /// <summary>
    /// Mixes key types. The first two keys are strings from StringTable; the last two are enum
    /// values with separate ContextFactory and FrfEntityFactory instances, distinct from those in
    /// objectHandlers.
    /// </summary>
    private static void RegisterNamedObjects()
    {
        namedObjectHandlers.Clear();
        // Built with the parameterless constructor, unlike the typed LAYOUT and PLOTSETTINGS
        // entries.
        namedObjectHandlers.Add(StringTable.GetString(1522676866), new CadObjectTypeResolver());
        namedObjectHandlers.Add(StringTable.GetString(1522677627), new CadObjectFactory());
        namedObjectHandlers.Add(CadConsts.CadObjectTypeName.DICTIONARYVAR, new ContextFactory());
        namedObjectHandlers.Add(CadConsts.CadObjectTypeName.DICTIONARY, new FrfEntityFactory());
    }

    /// <summary>
    /// Exactly three ACDS entries; GetAcdsHandler casts each of them to ObjectFactory3.
    /// </summary>
    private static void RegisterAcds()
    {
        acdsHandlers.Clear();
        acdsHandlers.Add(CadConsts.CadAcdsTypeName.ACDSDATA, new ItemFactory2());
        acdsHandlers.Add(CadConsts.CadAcdsTypeName.ACDSSCHEMA, new ObjectFactory6());
        acdsHandlers.Add(CadConsts.CadAcdsTypeName.ACDSRECORD, new DefaultObjectFactory5());
    }
}
