/*
 * Edits an in-memory CAD document. It hands out new object handles from the header's HANDSEED hex
 * counter, and adds or removes a small set of entities and objects in the inherited lists
 * cachedObjects (entities) and viewportObjects (objects). Simple geometry is only appended to or
 * removed from cachedObjects. Images and image definitions go through paired write/delete helpers
 * that also keep an image dictionary, per-image reactors and per-type counters in blockTable in
 * step. The image dictionary hangs off the model-space dictionary, so SetModelSpace must run
 * before any image call. A definition must be added before any image that points at it, and
 * removing a definition first removes its images.
 */
using System;
using System.Collections.Generic;
using SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad;
using SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadConsts;

/// <summary>
/// cachedObjects, viewportObjects and blockTable are not declared in this sealed class, so they
/// come from EldeTix. Image helpers below change all three together, while simple geometry touches
/// only cachedObjects.
/// </summary>
[Label]
internal sealed class CadDocumentEditor : EldeTix
{
    /// <summary>
    /// Holds the model-space dictionary that stores the image dictionary's entry. It stays null
    /// until SetModelSpace runs, and findOrCreateImageDictionary reads it without a null check.
    /// </summary>
    private DictionaryObject m_modelSpace;
    private NamedItemDictionary m_namedItems;

    public CadDocumentEditor()
        : base()
    {
        m_namedItems = new NamedItemDictionary();
    }

    /// <summary>
    /// Must run before AddObject with an IMAGEDEF or AddEntity with an IMAGE, because both reach
    /// findOrCreateImageDictionary, which calls methods on GetModelSpace's result.
    /// </summary>
    internal void SetModelSpace(DictionaryObject modelSpace)
    {
        m_modelSpace = modelSpace;
    }

    /// <summary>
    /// Reads the first value stored under HANDSEED in the header entries. The cast requires that
    /// value to be a CadStringEntry holding the seed as hexadecimal text.
    /// </summary>
    private string getSeed()
    {
        return ((CadStringEntry)GetHeaderData().GetEntries()[CadHeaderAttribute.HANDSEED][0]).GetValue52();
    }

    /// <summary>
    /// Overwrites the same header value that getSeed reads, so both always refer to one seed.
    /// </summary>
    private void setSeed(string value)
    {
        ((CadStringEntry)GetHeaderData().GetEntries()[CadHeaderAttribute.HANDSEED][0]).SetValue(value);
    }

    internal DictionaryObject GetModelSpace()
    {
        return m_modelSpace;
    }

    /// <summary>
    /// Returns the image dictionary, creating it and registering it in model space on first use.
    /// Each later call finds the same dictionary through the model-space entry added at the end of
    /// the creation path.
    /// </summary>
    private DictionaryObject findOrCreateImageDictionary()
    {
        DictionaryObject asoNameDict;
        CadStringEntry imageDictEntry = null;
        // The delegate reads imageDictEntry when it runs, not when it is built. So it sees the
        // entry that TryGetValue writes into that captured variable just below.
        Predicate<CadEntity8> findDicByName = delegate(CadEntity8 x)
        {
            return x.GetLayerName() == imageDictEntry.GetValue52();
        };

        // When model space already has the named entry, its value is the dictionary's handle, and
        // the dictionary is found in viewportObjects by matching layer names. The cast assumes the
        // match is a DictionaryObject.
        if (GetModelSpace().TryGetValue(StringTable.GetString(1522687095), out imageDictEntry))
        {
            return (DictionaryObject) viewportObjects.Find(findDicByName);
        }

        List<NamedLayerSet> cadObjs = new List<NamedLayerSet>();

        // Not found, so a new dictionary is built. Its single reactor group holds one code-330
        // value carrying model space's handle.
        NamedLayerSet dictReactor = new NamedLayerSet(StringTable.GetString(1522674475));
        dictReactor.GetLayers().Add(new CadEntityValue(CadDxfCode.Handle, 330, this.GetModelSpace().GetLayerName()));
        cadObjs.Add(dictReactor);

        // The new dictionary takes a fresh seed handle and records model space's handle as its
        // media.
        string handle = NextHandle();
        asoNameDict = new DictionaryObject();
        asoNameDict.SetLayerName(handle);
        asoNameDict.SetLineWeightIndex(1);
        asoNameDict.SetMedia(this.GetModelSpace().GetLayerName());

        asoNameDict.GetViewport().GetObjectDictionary().Add(string.Empty, cadObjs);

        // The dictionary joins viewportObjects before model space gets its entry, so the lookup
        // path above can find it once the entry exists.
        viewportObjects.Add(asoNameDict);

        // Registers the dictionary in model space as a name plus a code-350 entry holding its
        // handle. Names and values are separate lists matched by position, so each name must be
        // added together with its value. With 3 existing pairs, for example, the new pair lands at
        // index 3 in both lists.
        CadStringEntry newDictEntry = (CadStringEntry)CadAttributeFactory.CreateAttribute(CadEntityAttribute.Cad350);
        newDictEntry.SetObjectValue(handle);
        GetModelSpace().GetNames().Add(StringTable.GetString(1522687095));
        GetModelSpace().GetValues().Add(newDictEntry);
        return asoNameDict;
    }

    /// <summary>
    /// Finds all cad images, that references to specified image definition
    /// </summary>
    /// <param name="dxfImageDefinition">Referenced image definition</param>
    private List<INodeBase> findEldeTixs(EldeTixDefEntity dxfImageDefinition)
    {
        // The as-cast skips entities that are not images. A match means the image's definition
        // handle equals the definition's own handle, its layer name.
        Predicate<INodeBase> findImageDef = delegate(INodeBase x)
        {
            EldeTixEntity image = x as EldeTixEntity;
            return image != null && image.GetImageDefinitionHandle() == dxfImageDefinition.GetLayerName();
        };

        return cachedObjects.FindAll(findImageDef);
    }

    /// <summary>
    /// Attaches an image definition. It takes the image dictionary's handle as media, is listed in
    /// that dictionary under its image file name with a code-350 value holding its handle, records
    /// the dictionary, raises the IMAGEDEF counter and joins viewportObjects. AddObject assigns the
    /// handle beforehand, so GetLayerName is already set here.
    /// </summary>
    private void writeEldeTixDefObject(EldeTixDefEntity dxfImageDefinition)
    {
        DictionaryObject imageDictionary = findOrCreateImageDictionary();
        dxfImageDefinition.SetMedia(imageDictionary.GetLayerName());

        CadStringEntry image = (CadStringEntry)CadAttributeFactory.CreateAttribute(CadEntityAttribute.Cad350);
        image.SetObjectValue(dxfImageDefinition.GetLayerName());

        // Name and value are added as a pair so the dictionary's position-matched lists stay
        // aligned.
        imageDictionary.GetNames().Add(dxfImageDefinition.GetImageFileName());
        imageDictionary.GetValues().Add(image);

        dxfImageDefinition.AppendRecord(imageDictionary);
        // The IMAGEDEF counter tracks how many definitions are attached. deleteEldeTixDefObject
        // lowers it again.
        CadInt32EntityProperty gxdHandle = findOrCreateImageVariableObj(EntityType.IMAGEDEF).GetList();
        gxdHandle.SetValue(gxdHandle.GetValue52() + 1);

        viewportObjects.Add(dxfImageDefinition);
    }

    /// <summary>
    /// Detaches an image definition by undoing writeEldeTixDefObject, after first deleting each
    /// image that refers to it.
    /// </summary>
    private void deleteEldeTixDefObject(EldeTixDefEntity dxfImageDefinition)
    {
        // Images are deleted while the definition is still in viewportObjects. deleteEldeTixObject
        // looks the definition up there to drop each image's reactor, and would get null if the
        // definition were already removed.
        List<INodeBase> imageObjects = findEldeTixs(dxfImageDefinition);
        
        foreach (INodeBase image in imageObjects)
        {
            deleteEldeTixObject((EldeTixEntity)image);
        }
        
        // The dictionary entry is removed by the definition's layer name.
        // findOrCreateImageDictionary creates the dictionary if model space lacks one.
        findOrCreateImageDictionary().RemoveByName(dxfImageDefinition.GetLayerName());
        
        // This mirrors the increment in writeEldeTixDefObject.
        CadInt32EntityProperty gxdHandle = findOrCreateImageVariableObj(EntityType.IMAGEDEF).GetList();

        gxdHandle.SetValue(gxdHandle.GetValue52() - 1);
        viewportObjects.Remove(dxfImageDefinition);
    }


    /// <summary>
    /// Attaches an image entity. The image must already carry the handle of a definition present in
    /// viewportObjects. Otherwise an ArgumentException is thrown before anything changes.
    /// </summary>
    private void writeEldeTixObject(EldeTixEntity eldeTixObject)
    {
        if (String.IsNullOrEmpty(eldeTixObject.GetImageDefinitionHandle()))
            throw new ArgumentException(StringTable.GetString(1522687085), StringTable.GetString(1522687052));

        // The lookup matches by handle, and the cast assumes the object with that handle is an
        // image definition.
        EldeTixDefEntity dxfImageDefinition = (EldeTixDefEntity) viewportObjects.Find(x => x.GetLayerName() == eldeTixObject.GetImageDefinitionHandle());

        if (dxfImageDefinition == null) throw new ArgumentException(StringTable.GetString(1522686997), StringTable.GetString(1522687052));

        // Each attached image gets its own reactor with a fresh handle, owned by the image. The
        // definition records the reactor, and the image stores the reactor's handle.
        // deleteEldeTixObject follows that handle back to the reactor.
        ImageDefReactor imageDictionaryReactor = new ImageDefReactor();
        imageDictionaryReactor.SetLayerName(NextHandle());
        imageDictionaryReactor.SetOwnerHandle(eldeTixObject.GetLayerName());
        imageDictionaryReactor.SetMedia(eldeTixObject.GetLayerName());
        dxfImageDefinition.EnsureRecord(imageDictionaryReactor);

        eldeTixObject.SetImageDictionaryHandle(imageDictionaryReactor.GetLayerName());

        // The IMAGEDEF_REACTOR and IMAGE counters each rise by one per attached image.
        // deleteEldeTixObject lowers the same counters, so the two methods must stay paired.
        CadInt32EntityProperty gxdIReHandle = findOrCreateImageVariableObj(EntityType.IMAGEDEF_REACTOR).GetList();
        gxdIReHandle.SetValue(gxdIReHandle.GetValue52() + 1);

        viewportObjects.Add(imageDictionaryReactor);

        CadInt32EntityProperty gxdcHandle = findOrCreateImageVariableObj(EntityType.IMAGE).GetList();
        gxdcHandle.SetValue(gxdcHandle.GetValue52() + 1);

        // The image joins cachedObjects only after its reactor and both counters are in place, so
        // a throw above leaves it out of the list.
        cachedObjects.Add(eldeTixObject);
    }

    /// <summary>
    /// Undoes writeEldeTixObject. The definition is looked up first, and when the image has a
    /// reactor handle, that definition must still be in viewportObjects, or RemoveRecord is called
    /// on null.
    /// </summary>
    private void deleteEldeTixObject(EldeTixEntity eldeTixObject)
    {
        EldeTixDefEntity imageDefObject = (EldeTixDefEntity)viewportObjects.Find(x => x.GetLayerName() == eldeTixObject.GetImageDefinitionHandle());

        // A reactor exists only if the image was attached through writeEldeTixObject, which sets
        // the dictionary handle. Without that handle, only the IMAGE counter and the entity list
        // change.
        if (!String.IsNullOrEmpty(eldeTixObject.GetImageDictionaryHandle()))
        {
            ImageDefReactor imageDictionaryReactor = (ImageDefReactor)viewportObjects.Find(x => x.GetLayerName() == eldeTixObject.GetImageDictionaryHandle());
            imageDefObject.RemoveRecord(imageDictionaryReactor);

            CadInt32EntityProperty gxdIReHandle = findOrCreateImageVariableObj(EntityType.IMAGEDEF_REACTOR).GetList();
            gxdIReHandle.SetValue(gxdIReHandle.GetValue52() - 1);

            viewportObjects.Remove(imageDictionaryReactor);
        }

        // The IMAGE counter drops once for each image passed in, whether or not it had a reactor.
        CadInt32EntityProperty gxdHandle = findOrCreateImageVariableObj(EntityType.IMAGE).GetList();
        gxdHandle.SetValue(gxdHandle.GetValue52() - 1);

        cachedObjects.Remove(eldeTixObject);
    }

    /// <summary>
    /// Returns the blockTable entry that counts objects of one type. On first use it creates the
    /// entry through CreateFromType and adds it, so later calls for that type reuse the same entry.
    /// Callers read its list value and write it back plus or minus one, so a count of 2 becomes 3
    /// after one more attach.
    /// </summary>
    private CadObjectTypeInfo findOrCreateImageVariableObj(EntityType objectName)
    {
        Predicate<CadObjectTypeInfo> findByType = delegate(CadObjectTypeInfo x)
        {
            return x.GetObjectType() == objectName;
        };

        CadObjectTypeInfo iVObj = blockTable.Find(findByType);
        if (iVObj != null)
            return iVObj;

        iVObj = CadObjectTypeInfo.CreateFromType(objectName);
        blockTable.Add(iVObj);
        return iVObj;
    }

    /// <summary>
    /// Gives the item the next seed handle and replaces any handle it had. AddEntity and AddObject
    /// call it only when the item has no handle.
    /// </summary>
    public void AssignHandle(CadNamedObject item)
    {
        if (item == null)
            throw new ArgumentNullException(StringTable.GetString(1522687189));

        item.SetLayerName(NextHandle());
    }

    /// <summary>
    /// Returns the current seed and advances the stored seed by one. The stored text is parsed as
    /// base 16, incremented, and written back using a format string from StringTable. A seed of 1F,
    /// for example, is returned unchanged, and the stored seed becomes the formatted form of 32.
    /// Each call uses up a value, even when the add that asked for it later throws.
    /// </summary>
    public string NextHandle()
    {
        string retValue = getSeed();
        setSeed((Convert.ToInt64(getSeed(), 16) + 1).ToString(StringTable.GetString(1523047358)));
        return retValue;
    }

    /// <summary>
    /// Removes an entity. Only seven geometric types (FACE3D, ARC, ELLIPSE, RAY, LINE, XLINE,
    /// CIRCLE) and IMAGE are handled. The seven are simply taken out of cachedObjects, IMAGE goes
    /// through deleteEldeTixObject, and every other type, listed or not, throws
    /// NotSupportedException.
    /// </summary>
    public override void RemoveCachedObject(INodeBase item)
    {
        if (item == null)
            throw new ArgumentNullException(StringTable.GetString(1522687198));

        // Returns quietly only when the item has no handle and is also not in cachedObjects. An
        // item that meets just one of these conditions goes on to the switch.
        if (String.IsNullOrEmpty(item.GetLayerName()) && !cachedObjects.Contains(item))
            return;

        // The item must be a CadEntity5. For any other type the as-cast yields null and the method
        // call on it throws.
        switch ((item as CadEntity5).GetEntityType())
        {
            case CadEntityTypeName.NONE:
            case CadEntityTypeName.SOLID3D:
            case CadEntityTypeName.ACAD_PROXY_ENTITY:
            case CadEntityTypeName.ATTDEF:
            case CadEntityTypeName.ATTRIB:
            case CadEntityTypeName.BODY:
            case CadEntityTypeName.COORDINATIONMODEL:
            case CadEntityTypeName.DIMENSION:
            case CadEntityTypeName.HATCH:
            case CadEntityTypeName.HELIX:
            case CadEntityTypeName.HEADER:
            case CadEntityTypeName.INSERT:
            case CadEntityTypeName.CadCalloutLine:
            case CadEntityTypeName.CadCalloutData:
            case CadEntityTypeName.LEADER:
            case CadEntityTypeName.LIGHT:
            case CadEntityTypeName.LWPOLYLINE:
            case CadEntityTypeName.MESH:
            case CadEntityTypeName.MLINE:
            case CadEntityTypeName.CadCallOutStyle:
            case CadEntityTypeName.MLEADERSTYLE:
            case CadEntityTypeName.MULTILEADER:
            case CadEntityTypeName.MTEXT:
            case CadEntityTypeName.OLEFRAME:
            case CadEntityTypeName.OLE2FRAME:
            case CadEntityTypeName.POINT:
            case CadEntityTypeName.POLYLINE:
            case CadEntityTypeName.REGION:
            case CadEntityTypeName.SECTION:
            case CadEntityTypeName.SEQEND:
            case CadEntityTypeName.SHAPE:
            case CadEntityTypeName.SOLID:
            case CadEntityTypeName.SPLINE:
            case CadEntityTypeName.SUN:
            case CadEntityTypeName.SURFACE:
            case CadEntityTypeName.ACAD_TABLE:
            case CadEntityTypeName.TEXT:
            case CadEntityTypeName.UNDERLAY:
            case CadEntityTypeName.PDFUNDERLAY:
            case CadEntityTypeName.DWFUNDERLAY:
            case CadEntityTypeName.DGNUNDERLAY:
            case CadEntityTypeName.VERTEX:
            case CadEntityTypeName.VIEWPORT:
            case CadEntityTypeName.WIPEOUT:
            case CadEntityTypeName.TRACE:
            case CadEntityTypeName.TOLERANCE:
            case CadEntityTypeName.PLANESURFACE:
            case CadEntityTypeName.REVOLVEDSURFACE:
            case CadEntityTypeName.EXTRUDEDSURFACE:
            case CadEntityTypeName.SWEPTSURFACE:
            case CadEntityTypeName.LOFTEDSURFACE:
            case CadEntityTypeName.GRAPHICSDATACONTAINER:
                {
                    throw new NotSupportedException();
                }

            // These types carry no reactor or counter, so removal is a plain list remove.
            case CadEntityTypeName.FACE3D:
            case CadEntityTypeName.ARC:
            case CadEntityTypeName.ELLIPSE:
            case CadEntityTypeName.RAY:
            case CadEntityTypeName.LINE:
            case CadEntityTypeName.XLINE:
            case CadEntityTypeName.CIRCLE:
            {
                cachedObjects.Remove(item);
                return;
                }

            // Images need their reactor and counters undone, so they go through
            // deleteEldeTixObject instead of a plain Remove.
            case CadEntityTypeName.IMAGE:
                this.deleteEldeTixObject((EldeTixEntity)item);
                return;

            default:
                throw new NotSupportedException();
        }
    }

    /// <summary>
    /// Adds an entity. Handle assignment, the duplicate check and the default media all run before
    /// the type switch. So an unsupported item has already taken a handle, and may have had its
    /// media set, by the time NotSupportedException is thrown.
    /// </summary>
    public void AddEntity(INodeBase item)
    {
        if (item == null)
            throw new ArgumentNullException(StringTable.GetString(1522687171));

        // The handle is assigned before the Contains check, so an item with no handle uses up a
        // seed value even if it turns out to be a duplicate.
        if (String.IsNullOrEmpty(item.GetLayerName()))
        {
            AssignHandle(item);
        }

        // Duplicates are detected with Contains on cachedObjects and rejected with
        // InvalidOperationException.
        if (cachedObjects.Contains(item))
            throw new InvalidOperationException(StringTable.GetString(1522687156));

        // With no media given, the entity is placed on a layout's block record. The layout comes
        // from BuildHeaderMap under a StringTable key, its layer name selects the record in the
        // style table, and that record's layer name becomes the entity's media.
        if (string.IsNullOrEmpty(item.GetMedia()))
        {
            Layout modelLayout = BuildHeaderMap()[StringTable.GetString(1522676029)];
            TableRecord blockRecord = GetStyleTable().FindRecord(modelLayout.GetLayerName());
            item.SetMedia(blockRecord.GetLayerName());
        }

        switch ((item as CadEntity5).GetEntityType())
        {
            case CadEntityTypeName.NONE:
            case CadEntityTypeName.SOLID3D:
            case CadEntityTypeName.ACAD_PROXY_ENTITY:
            case CadEntityTypeName.ATTDEF:
            case CadEntityTypeName.ATTRIB:
            case CadEntityTypeName.BODY:
            case CadEntityTypeName.COORDINATIONMODEL:
            case CadEntityTypeName.DIMENSION:
            case CadEntityTypeName.HATCH:
            case CadEntityTypeName.HELIX:
            case CadEntityTypeName.HEADER:
            case CadEntityTypeName.INSERT:
            case CadEntityTypeName.CadCalloutLine:
            case CadEntityTypeName.CadCalloutData:
            case CadEntityTypeName.LEADER:
            case CadEntityTypeName.LIGHT:
            case CadEntityTypeName.LWPOLYLINE:
            case CadEntityTypeName.MESH:
            case CadEntityTypeName.MLINE:
            case CadEntityTypeName.CadCallOutStyle:
            case CadEntityTypeName.MLEADERSTYLE:
            case CadEntityTypeName.MULTILEADER:
            case CadEntityTypeName.MTEXT:
            case CadEntityTypeName.OLEFRAME:
            case CadEntityTypeName.OLE2FRAME:
            case CadEntityTypeName.POINT:
            case CadEntityTypeName.POLYLINE:
            case CadEntityTypeName.REGION:
            case CadEntityTypeName.SECTION:
            case CadEntityTypeName.SEQEND:
            case CadEntityTypeName.SHAPE:
            case CadEntityTypeName.SOLID:
            case CadEntityTypeName.SPLINE:
            case CadEntityTypeName.SUN:
            case CadEntityTypeName.SURFACE:
            case CadEntityTypeName.ACAD_TABLE:
            case CadEntityTypeName.TEXT:
            case CadEntityTypeName.UNDERLAY:
            case CadEntityTypeName.PDFUNDERLAY:
            case CadEntityTypeName.DWFUNDERLAY:
            case CadEntityTypeName.DGNUNDERLAY:
            case CadEntityTypeName.VERTEX:
            case CadEntityTypeName.VIEWPORT:
            case CadEntityTypeName.WIPEOUT:
            case CadEntityTypeName.TRACE:
            case CadEntityTypeName.TOLERANCE:
            case CadEntityTypeName.PLANESURFACE:
            case CadEntityTypeName.REVOLVEDSURFACE:
            case CadEntityTypeName.EXTRUDEDSURFACE:
            case CadEntityTypeName.SWEPTSURFACE:
            case CadEntityTypeName.LOFTEDSURFACE:
            case CadEntityTypeName.GRAPHICSDATACONTAINER:
            {
                throw new NotSupportedException();
                }

            // These seven geometric types need no further bookkeeping and are only appended to
            // cachedObjects.
            case CadEntityTypeName.FACE3D:
            case CadEntityTypeName.ARC:
            case CadEntityTypeName.ELLIPSE:
            case CadEntityTypeName.RAY:
            case CadEntityTypeName.LINE:
            case CadEntityTypeName.XLINE:
            case CadEntityTypeName.CIRCLE:
            {
                cachedObjects.Add(item);
                return;
                }

            // Images go through writeEldeTixObject, which also adds them to the entity list after
            // their reactor is set up.
            case CadEntityTypeName.IMAGE:
                writeEldeTixObject((EldeTixEntity)item);
                return;

            default:
                throw new NotSupportedException();
        }
    }

    /// <summary>
    /// Removes a non-graphical object. Only IMAGEDEF is supported, through deleteEldeTixDefObject,
    /// which also removes its images. IMAGEDEF_REACTOR is in the throwing list here, so reactors
    /// leave viewportObjects only through deleteEldeTixObject.
    /// </summary>
    public void RemoveObject(CadEntity8 item)
    {
        if (item == null)
            throw new ArgumentNullException(StringTable.GetString(1522687833));

        // Uses the same early-return rule as RemoveCachedObject, but tests membership in
        // viewportObjects.
        if (String.IsNullOrEmpty(item.GetLayerName()) && !viewportObjects.Contains(item))
            return;

        switch (item.GetObjectType())
        {
            case CadObjectTypeName.NONE:
            case CadObjectTypeName.ACSH_HISTORY_CLASS:
            case CadObjectTypeName.ACSH_PYRAMID_CLASS:
            case CadObjectTypeName.ACAD_PROXY_OBJECT:
            case CadObjectTypeName.ACDBNAVISWORKSMODELDEF:
            case CadObjectTypeName.ACMDATAENTRYBLOCK:
            case CadObjectTypeName.ACDB_BLOCKREPRESENTATION_DATA:
            case CadObjectTypeName.ACDB_ALDIMOBJECTCONTEXTDATA_CLASS:
            case CadObjectTypeName.ACDB_MTEXTOBJECTCONTEXTDATA_CLASS:
            case CadObjectTypeName.ACDB_MLEADEROBJECTCONTEXTDATA_CLASS:
            case CadObjectTypeName.ACDB_DYNAMICBLOCKPURGEPREVENTER_VERSION:
            case CadObjectTypeName.ACAD_EVALUATION_GRAPH:
            case CadObjectTypeName.BLOCKVISIBILITYGRIP:
            case CadObjectTypeName.BLOCKFLIPGRIP:
            case CadObjectTypeName.BLOCKLINEARGRIP:
            case CadObjectTypeName.BLOCKXYGRIP:
            case CadObjectTypeName.BLOCKALIGNMENTGRIP:
            case CadObjectTypeName.BLOCKSTRETCHACTION:
            case CadObjectTypeName.BLOCKSCALEACTION:
            case CadObjectTypeName.BLOCKFLIPACTION:
            case CadObjectTypeName.BLOCKMOVEACTION:
            case CadObjectTypeName.BLOCKGRIPLOCATIONCOMPONENT:
            case CadObjectTypeName.BLOCKROTATIONGRIP:
            case CadObjectTypeName.BLOCKPOINTPARAMETER:
            case CadObjectTypeName.ACAMGFILTERDAT:
            case CadObjectTypeName.ACDBASSOCPERSSUBENTMANAGER:
            case CadObjectTypeName.ACDBPERSSUBENTMANAGER:
            case CadObjectTypeName.ACDBDICTIONARYWDFLT:
            case CadObjectTypeName.ACDBASSOCNETWORK:
            case CadObjectTypeName.ACDBPLACEHOLDER:
            case CadObjectTypeName.BREAKDATA:
            case CadObjectTypeName.BLOCKVISIBILITYPARAMETER:
            case CadObjectTypeName.BLOCKBASEPOINTPARAMETER:
            case CadObjectTypeName.BLOCKALIGNMENTPARAMETER:
            case CadObjectTypeName.BLOCKROTATIONPARAMETER:
            case CadObjectTypeName.BLOCKROTATEACTION:
            case CadObjectTypeName.BLOCKLINEARPARAMETER:
            case CadObjectTypeName.BLOCKFLIPPARAMETER:
            case CadObjectTypeName.DATATABLE:
            case CadObjectTypeName.DBCOLOR:
            case CadObjectTypeName.DGNDEFINITION:
            case CadObjectTypeName.DWFDEFINITION:
            case CadObjectTypeName.PDFDEFINITION:
            case CadObjectTypeName.DICTIONARY:
            case CadObjectTypeName.ACMDATADICTIONARY:
            case CadObjectTypeName.DICTIONARYVAR:
            case CadObjectTypeName.DIMASSOC:
            case CadObjectTypeName.FIELD:
            case CadObjectTypeName.FIELDLIST:
            case CadObjectTypeName.GEODATA:
            case CadObjectTypeName.GROUP:
            case CadObjectTypeName.IDBUFFER:
            case CadObjectTypeName.IMAGEDEF_REACTOR:
            case CadObjectTypeName.LAYER_INDEX:
            case CadObjectTypeName.LAYER_FILTER:
            case CadObjectTypeName.LAYOUT:
            case CadObjectTypeName.LIGHTLIST:
            case CadObjectTypeName.MATERIAL:
            case CadObjectTypeName.MLINESTYLE:
            case CadObjectTypeName.OBJECT_PTR:
            case CadObjectTypeName.PLOTSETTINGS:
            case CadObjectTypeName.RASTERVARIABLES:
            case CadObjectTypeName.RENDERENVIRONMENT:
            case CadObjectTypeName.RENDERGLOBAL:
            case CadObjectTypeName.MENTALRAYRENDERSETTINGS:
            case CadObjectTypeName.RAPIDRTRENDERENVIRONMENT:
            case CadObjectTypeName.RAPIDRTRENDERSETTINGS:
            case CadObjectTypeName.SECTIONMANAGER:
            case CadObjectTypeName.SECTIONSETTINGS:
            case CadObjectTypeName.SECTION:
            case CadObjectTypeName.SPATIAL_INDEX:
            case CadObjectTypeName.SPATIAL_FILTER:
            case CadObjectTypeName.SORTENTSTABLE:
            case CadObjectTypeName.SKYLIGHT_BACKGROUND:
            case CadObjectTypeName.TABLESTYLE:
            case CadObjectTypeName.UNDERLAYDEFINITION:
            case CadObjectTypeName.VISUALSTYLE:
            case CadObjectTypeName.ACDBDETAILVIEWSTYLE:
            case CadObjectTypeName.VBA_PROJECT:
            case CadObjectTypeName.WIPEOUTVARIABLES:
            case CadObjectTypeName.SUNSTUDY:
            case CadObjectTypeName.TABLECONTENT:
            case CadObjectTypeName.TABLEGEOMETRY:
            case CadObjectTypeName.SUN:
            case CadObjectTypeName.XRECORD:
            case CadObjectTypeName.CELLSTYLEMAP:
            case CadObjectTypeName.TABLEFORMAT:
            case CadObjectTypeName.CONTENTFORMAT:
            case CadObjectTypeName.MARGIN:
            case CadObjectTypeName.GRIDFORMAT:
            case CadObjectTypeName.CELLMARGIN:
            case CadObjectTypeName.CELLSTYLE:
            case CadObjectTypeName.MLEADERSTYLE:
            case CadObjectTypeName.SCALE:
            case CadObjectTypeName.ACDBSECTIONVIEWSTYLE:
            {
                throw new NotSupportedException();
                }

            case CadObjectTypeName.IMAGEDEF:
                this.deleteEldeTixDefObject((EldeTixDefEntity)item);
                return;

            default:
                throw new NotSupportedException();
        }
    }

    /// <summary>
    /// Adds a non-graphical object. As in AddEntity, a missing handle is assigned before the
    /// duplicate check, here against viewportObjects. Only IMAGEDEF_REACTOR and IMAGEDEF are
    /// accepted, and all other types throw NotSupportedException.
    /// </summary>
    public void AddObject(CadEntity8 item)
    {
        if (item == null)
            throw new ArgumentNullException(StringTable.GetString(1522687108));

        if (String.IsNullOrEmpty(item.GetLayerName()))
        {
            AssignHandle(item);
        }

        if (viewportObjects.Contains(item))
            throw new InvalidOperationException(StringTable.GetString(1522687113));

        switch (item.GetObjectType())
        {
            case CadObjectTypeName.NONE:
            case CadObjectTypeName.ACSH_HISTORY_CLASS:
            case CadObjectTypeName.ACSH_PYRAMID_CLASS:
            case CadObjectTypeName.ACAD_PROXY_OBJECT:
            case CadObjectTypeName.ACDBNAVISWORKSMODELDEF:
            case CadObjectTypeName.ACMDATAENTRYBLOCK:
            case CadObjectTypeName.ACDB_BLOCKREPRESENTATION_DATA:
            case CadObjectTypeName.ACDB_ALDIMOBJECTCONTEXTDATA_CLASS:
            case CadObjectTypeName.ACDB_MTEXTOBJECTCONTEXTDATA_CLASS:
            case CadObjectTypeName.ACDB_MLEADEROBJECTCONTEXTDATA_CLASS:
            case CadObjectTypeName.ACDB_DYNAMICBLOCKPURGEPREVENTER_VERSION:
            case CadObjectTypeName.ACAD_EVALUATION_GRAPH:
            case CadObjectTypeName.BLOCKVISIBILITYGRIP:
            case CadObjectTypeName.BLOCKFLIPGRIP:
            case CadObjectTypeName.BLOCKLINEARGRIP:
            case CadObjectTypeName.BLOCKXYGRIP:
            case CadObjectTypeName.BLOCKALIGNMENTGRIP:
            case CadObjectTypeName.BLOCKSTRETCHACTION:
            case CadObjectTypeName.BLOCKSCALEACTION:
            case CadObjectTypeName.BLOCKFLIPACTION:
            case CadObjectTypeName.BLOCKMOVEACTION:
            case CadObjectTypeName.BLOCKGRIPLOCATIONCOMPONENT:
            case CadObjectTypeName.BLOCKROTATIONGRIP:
            case CadObjectTypeName.BLOCKPOINTPARAMETER:
            case CadObjectTypeName.ACAMGFILTERDAT:
            case CadObjectTypeName.ACDBASSOCPERSSUBENTMANAGER:
            case CadObjectTypeName.ACDBPERSSUBENTMANAGER:
            case CadObjectTypeName.ACDBDICTIONARYWDFLT:
            case CadObjectTypeName.ACDBASSOCNETWORK:
            case CadObjectTypeName.ACDBPLACEHOLDER:
            case CadObjectTypeName.BREAKDATA:
            case CadObjectTypeName.BLOCKVISIBILITYPARAMETER:
            case CadObjectTypeName.BLOCKBASEPOINTPARAMETER:
            case CadObjectTypeName.BLOCKALIGNMENTPARAMETER:
            case CadObjectTypeName.BLOCKROTATIONPARAMETER:
            case CadObjectTypeName.BLOCKROTATEACTION:
            case CadObjectTypeName.BLOCKLINEARPARAMETER:
            case CadObjectTypeName.BLOCKFLIPPARAMETER:
            case CadObjectTypeName.DATATABLE:
            case CadObjectTypeName.DBCOLOR:
            case CadObjectTypeName.DGNDEFINITION:
            case CadObjectTypeName.DWFDEFINITION:
            case CadObjectTypeName.PDFDEFINITION:
            case CadObjectTypeName.DICTIONARY:
            case CadObjectTypeName.ACMDATADICTIONARY:
            case CadObjectTypeName.DICTIONARYVAR:
            case CadObjectTypeName.DIMASSOC:
            case CadObjectTypeName.FIELD:
            case CadObjectTypeName.FIELDLIST:
            case CadObjectTypeName.GEODATA:
            case CadObjectTypeName.GROUP:
            case CadObjectTypeName.IDBUFFER:
            case CadObjectTypeName.LAYER_INDEX:
            case CadObjectTypeName.LAYER_FILTER:
            case CadObjectTypeName.LAYOUT:
            case CadObjectTypeName.LIGHTLIST:
            case CadObjectTypeName.MATERIAL:
            case CadObjectTypeName.MLINESTYLE:
            case CadObjectTypeName.OBJECT_PTR:
            case CadObjectTypeName.PLOTSETTINGS:
            case CadObjectTypeName.RASTERVARIABLES:
            case CadObjectTypeName.RENDERENVIRONMENT:
            case CadObjectTypeName.RENDERGLOBAL:
            case CadObjectTypeName.MENTALRAYRENDERSETTINGS:
            case CadObjectTypeName.RAPIDRTRENDERENVIRONMENT:
            case CadObjectTypeName.RAPIDRTRENDERSETTINGS:
            case CadObjectTypeName.SECTIONMANAGER:
            case CadObjectTypeName.SECTIONSETTINGS:
            case CadObjectTypeName.SECTION:
            case CadObjectTypeName.SPATIAL_INDEX:
            case CadObjectTypeName.SPATIAL_FILTER:
            case CadObjectTypeName.SORTENTSTABLE:
            case CadObjectTypeName.SKYLIGHT_BACKGROUND:
            case CadObjectTypeName.TABLESTYLE:
            case CadObjectTypeName.UNDERLAYDEFINITION:
            case CadObjectTypeName.VISUALSTYLE:
            case CadObjectTypeName.ACDBDETAILVIEWSTYLE:
            case CadObjectTypeName.VBA_PROJECT:
            case CadObjectTypeName.WIPEOUTVARIABLES:
            case CadObjectTypeName.SUNSTUDY:
            case CadObjectTypeName.TABLECONTENT:
            case CadObjectTypeName.TABLEGEOMETRY:
            case CadObjectTypeName.SUN:
            case CadObjectTypeName.XRECORD:
            case CadObjectTypeName.CELLSTYLEMAP:
            case CadObjectTypeName.TABLEFORMAT:
            case CadObjectTypeName.CONTENTFORMAT:
            case CadObjectTypeName.MARGIN:
            case CadObjectTypeName.GRIDFORMAT:
            case CadObjectTypeName.CELLMARGIN:
            case CadObjectTypeName.CELLSTYLE:
            case CadObjectTypeName.MLEADERSTYLE:
            case CadObjectTypeName.SCALE:
            case CadObjectTypeName.ACDBSECTIONVIEWSTYLE:
                {
                    throw new NotSupportedException();
                }

            // A reactor added here is only appended to viewportObjects. It is not recorded on any
            // definition and no counter changes, unlike reactors built in writeEldeTixObject.
            case CadObjectTypeName.IMAGEDEF_REACTOR:
                viewportObjects.Add(item);
                return;

            // Definitions get full setup through writeEldeTixDefObject. Each must be added this
            // way before AddEntity is called for an image that refers to it.
            case CadObjectTypeName.IMAGEDEF:
                writeEldeTixDefObject((EldeTixDefEntity)item);
                return;

            default:
                throw new NotSupportedException();
        }
    }
}
