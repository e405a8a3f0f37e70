/*
 * Keeps an in-memory CAD object hierarchy consistent as entities and non-graphic objects are added
 * or removed. Simple geometric entities go straight into or out of Entities. Images and image
 * definitions are linked through reactor objects, dictionary entries and per-kind counter
 * containers. The four public entry points check the argument, give a handle from NextHandle to
 * any object that lacks one, and dispatch on the entity or object type; any other type throws
 * NotSupportedException. Handles come from the HANDSEED header variable, a hexadecimal counter.
 * The image dictionary must be set through SetImageDictionary before image definitions are
 * handled, because ObjectDictionary dereferences it without a null check.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// Provides caching and adapting of CAD object hierarchy. Interlinks CAD objects with object links and soft pointers.
/// </summary>
[Tag]
internal sealed class ImageManager : EldeTix
{
    /// <summary>
    /// Root dictionary under which the "ObjectDictionary" entry is looked up and, on first use,
    /// created. It is assigned only through SetImageDictionary.
    /// </summary>
    private DictionaryObject imageDictionary;

    private readonly StringKeyedDictionary handleTable;

    public ImageManager()
    {
        handleTable = new StringKeyedDictionary();
    }

    private string ReadHandleFromHandseed()
    {
        // The HANDSEED header variable holds a list of values; the first one is cast to
        // StringProperty, and its Value is the hexadecimal text that NextHandle parses.
        return ((StringProperty)GetHeaderVariables().bota()[DwgHeaderVariable.HANDSEED][0]).Value;
    }

    /// <summary>
    /// Writes into the same StringProperty instance that ReadHandleFromHandseed reads, so the next
    /// read sees the advanced seed.
    /// </summary>
    private void WriteHandleToHandseed(string value)
    {
        ((StringProperty)GetHeaderVariables().bota()[DwgHeaderVariable.HANDSEED][0]).Value = value;
    }

    /// <summary>
    /// Gets the image dictionary of CAD object.
    /// </summary>
    internal DictionaryObject GetImageDictionary()
    {
        return imageDictionary;
    }

    /// <summary>
    /// Sets the image dictionary of CAD object.
    /// </summary>
    /// <param name="imageDictionary">Image dictionary.</param>
    internal void SetImageDictionary(DictionaryObject imageDictionary)
    {
        // No null check is made here; ObjectDictionary and AddHandledImageDef depend on this value
        // being set first.
        this.imageDictionary = imageDictionary;
    }

    /// <summary>
    /// Gets default Object Dictionary, creating it when it is missing.
    /// </summary>
    private DictionaryObject ObjectDictionary()
    {
        StringProperty entry;
        // If the image dictionary already has a name "ObjectDictionary", the entry's value is a
        // handle, and the dictionary object carrying that handle is fetched from Objects.
        if (GetImageDictionary().TryGetEntry("ObjectDictionary", out entry))
        {
            return (DictionaryObject)Objects.Find(@object => @object.ObjectHandle == entry.Value);
        }

        // Otherwise a new dictionary is built. It has one named code list "ACAD_GROUP" holding a
        // hard pointer (group code 330) back to the image dictionary's handle.
        List<NamedCodeList> dictionaryElements = new List<NamedCodeList>();
        NamedCodeList dictionaryEntryObject = new NamedCodeList("ACAD_GROUP");

        CadAttribute reactorCodes = new CadAttribute(AttributeKind.OtherHardPointerId, 330, GetImageDictionary().ObjectHandle);
        dictionaryEntryObject.CodesList.Add(reactorCodes);

        dictionaryElements.Add(dictionaryEntryObject);

        // One handle is drawn and reused for both the object and the 350 entry below, so the entry
        // points at this object. Calling NextHandle twice would give two different values, because
        // each call advances HANDSEED.
        string handleString = NextHandle();
        DictionaryObject dictionaryObject = new DictionaryObject();
        dictionaryObject.ObjectHandle = handleString;
        dictionaryObject.SetSecondaryValue(1);
        // The soft owner is the image dictionary, which also receives the name entry below. Owner
        // and registration therefore point at each other.
        dictionaryObject.SoftOwner = GetImageDictionary().ObjectHandle;
        dictionaryObject.ApplicationCodesContainer.Codes.Add(string.Empty, dictionaryElements);

        // The dictionary is added to Objects before it is registered by name. The next call then
        // finds it through the lookup above instead of creating a second one.
        Objects.Add(dictionaryObject);

        // The name and its 350 entry are appended as a pair, keeping the names and entries lists
        // in step with each other.
        StringProperty dictionaryEntry = (StringProperty)ColumnFactory.CreateColumn(CadGroupCode.Cad350);
        dictionaryEntry.cdsf(handleString);
        GetImageDictionary().GetNames().Add("ObjectDictionary");
        GetImageDictionary().GetEntries().Add(dictionaryEntry);
        return dictionaryObject;
    }

    /// <summary>
    /// Gets container of CAD objects of given kind from cached hierarchy, creating it when it is missing.
    /// </summary>
    /// <param name="objectKind">Kind of objects.</param>
    /// <returns>Container of CAD objects.</returns>
    private ObjectRecord4 GetObjectContainer(DwgObjectKind objectKind)
    {
        // Returns the first StyleTable container whose resolved kind matches. The caller uses the
        // Value of its owner handle as a counter of objects of that kind.
        ObjectRecord4 container = StyleTable.Find(@object => @object.ResolveKind() == objectKind);

        if (container != null)
        {
            return container;
        }

        // When no container of this kind exists, a new one is created and stored in StyleTable.
        // Later calls for the same kind then return this same instance, and its counter keeps
        // accumulating.
        container = ObjectRecord4.CreateForKind(objectKind);
        StyleTable.Add(container);

        return container;
    }

    /// <summary>
    /// Gets image entities which refer to given image definition object.
    /// </summary>
    /// <param name="imageDefinition">Image definition object.</param>
    /// <returns>Collection of entities.</returns>
    private List<ITextStyleNode> GetDependEntities(ImageSettings2 imageDefinition)
    {
        // An image depends on a definition when its GetColorHex value equals the definition's
        // handle. Only entities of type DropShadowEffect are examined.
        return Entities.FindAll(entity => entity is DropShadowEffect image && image.GetColorHex() == imageDefinition.ObjectHandle);
    }

    /// <summary>
    /// Adds CAD image definition object into cached CAD hierarchy.
    /// <para>
    /// Updates soft references on buiding CAD object hierarchy.
    /// </para>
    /// </summary>
    /// <param name="imageDefenition">Image definition object.</param>
    private void AddHandledImageDef(ImageSettings2 imageDefenition)
    {
        // On the first call this creates the default dictionary and consumes a handle.
        // AddNonGraphicObject has already assigned the definition's handle at that point, so with
        // HANDSEED "1F" the definition gets 1F and the new dictionary gets 20, leaving the seed at
        // 21.
        var defaultDictionary = ObjectDictionary();
        // The definition is owned by the default dictionary, and the dictionary lists it under its
        // label with an entry holding the definition's handle.
        imageDefenition.SoftOwner = defaultDictionary.ObjectHandle;
        StringProperty entryObject = (StringProperty)ColumnFactory.CreateColumn(CadGroupCode.Cad350);
        entryObject.cdsf(imageDefenition.ObjectHandle);
        // The name comes from GetLabel and is paired with the handle entry, so
        // RemoveHandledImageDef can later remove the pair by matching the handle.
        defaultDictionary.GetNames().Add(imageDefenition.GetLabel());
        defaultDictionary.GetEntries().Add(entryObject);
        imageDefenition.RegisterObject(defaultDictionary);
        // Increments the IMAGEDEF counter. For example, a Value of 2 is read into index,
        // pre-incremented to 3 and written back as 3.
        var container = this.GetObjectContainer(DwgObjectKind.IMAGEDEF).GetOwnerHandle();

        int index = container.Value;
        container.Value = ++index;
        Objects.Add(imageDefenition);
    }

    /// <summary>
    /// Dependent images are removed first, while the definition is still in Objects.
    /// RemoveHandledImage finds the definition through Objects.Find, and once the definition has
    /// left Objects that lookup would return null.
    /// </summary>
    private void RemoveHandledImageDef(ImageSettings2 imageDefenition)
    {
        // Removes all model entities which have handle to image definition object.
        List<ITextStyleNode> dependEntities = GetDependEntities(imageDefenition);

        foreach (ITextStyleNode entity in dependEntities)
        {
            // Each removal also deletes the image's reactor and decrements both the IMAGE and
            // IMAGEDEF_REACTOR counters.
            RemoveHandledImage((DropShadowEffect)entity);
        }

        // Removes image definition object from default dictionary
        ObjectDictionary().RemoveByValue(imageDefenition.ObjectHandle);

        // Decreases image definition object container counter value
        ObjectRecord4 objectContainer = GetObjectContainer(DwgObjectKind.IMAGEDEF);
        // Mirrors the increment in AddHandledImageDef, so adding and then removing a definition
        // returns the counter to its earlier value.
        objectContainer.GetOwnerHandle().Value--;

        // Removes image definition object from CAD objects cached hierarchy
        Objects.Remove(imageDefenition);
    }

    private void AddHandledImage(DropShadowEffect imageModel)
    {
        // An image must name its definition through the handle returned by GetColorHex. If that
        // value is null or empty, an ArgumentException is thrown and nothing is changed.
        if (string.IsNullOrEmpty(imageModel.GetColorHex()))
        {
            throw new ArgumentException(StringDecoder.DecodeString(312967121), StringDecoder.DecodeString(312967054));
        }

        // search image definition object the image refers to
        ImageSettings2 imageDefinition = (ImageSettings2)Objects.Find(@object => @object.ObjectHandle == imageModel.GetColorHex());
        // The definition has to be in Objects already, so definitions must be added before the
        // images that use them. If the found object is not an ImageSettings2, the cast throws
        // InvalidCastException instead.
        if (imageDefinition == null)
        {
            throw new ArgumentException(StringDecoder.DecodeString(312967081), StringDecoder.DecodeString(312967054));
        }

        // mounts CAD image reactor object.
        DocumentSettings2 bindReactor = new DocumentSettings2();
        // The reactor gets a fresh handle. Its title and soft owner are both the image's handle,
        // which AddEntity has assigned before this runs. The definition then receives the reactor
        // through EnsureObjectCode.
        bindReactor.ObjectHandle = NextHandle();
        bindReactor.SetTitle(imageModel.ObjectHandle);
        bindReactor.SoftOwner = imageModel.ObjectHandle;
        imageDefinition.EnsureObjectCode(bindReactor);

        // The image's label stores the reactor's handle. RemoveHandledImage uses this label to
        // find the reactor again.
        imageModel.SetLabel(bindReactor.ObjectHandle);
        ObjectRecord4 reactorContainer = GetObjectContainer(DwgObjectKind.IMAGEDEF_REACTOR);
        // One reactor per image, so the IMAGEDEF_REACTOR counter rises together with the IMAGE
        // counter below.
        reactorContainer.GetOwnerHandle().Value++;
        Objects.Add(bindReactor);

        // Updates image object container counter value.
        ObjectRecord4 imagesContainer = GetObjectContainer(DwgObjectKind.IMAGE);
        imagesContainer.GetOwnerHandle().Value++;
        // The image enters Entities only after its reactor and counters are in place, because the
        // checks that throw all run first.
        Entities.Add(imageModel);
    }

    private void RemoveHandledImage(DropShadowEffect imageModel)
    {
        // The definition is located the same way AddHandledImage found it, through the handle in
        // GetColorHex.
        ImageSettings2 model = (ImageSettings2)Objects.Find(@object => @object.ObjectHandle == imageModel.GetColorHex());

        // if image defined removes image reactor object.
        if (string.IsNullOrEmpty(imageModel.GetLabel()) == false)
        {
            // The label holds the reactor handle written by AddHandledImage. The reactor is
            // detached from the definition, its counter is decremented, and it is dropped from
            // Objects.
            DocumentSettings2 imageReactorObject = (DocumentSettings2)Objects.Find(@object => @object.ObjectHandle == imageModel.GetLabel());
            model.RemoveObjectCode(imageReactorObject);
            ObjectRecord4 reactorContainer = GetObjectContainer(DwgObjectKind.IMAGEDEF_REACTOR);
            reactorContainer.GetOwnerHandle().Value--;
            Objects.Remove(imageReactorObject);
        }

        // Updates image object container counter value.
        ObjectRecord4 objectsIContainer = GetObjectContainer(DwgObjectKind.IMAGE);
        // The IMAGE counter is decremented whether or not a reactor was found, matching the single
        // increment made when the image was added.
        objectsIContainer.GetOwnerHandle().Value--;
        Entities.Remove(imageModel);
    }

    /// <summary>
    /// Associates CAD object handling on initializing CAD import/export operation.
    /// </summary>
    /// <param name="handleOwner">Object handling owner.</param>
    public void AssignHandle(DatabaseObject handleOwner)
    {
        if (handleOwner == null)
        {
            throw new ArgumentNullException(nameof(handleOwner));
        }

        // Any existing handle on the owner is overwritten, and HANDSEED advances by one.
        handleOwner.ObjectHandle = NextHandle();
    }

    /// <summary>
    /// Gets new CAD object handler value and advances the handle seed.
    /// </summary>
    /// <returns>New handle.</returns>
    public string NextHandle()
    {
        // Returns the current seed and stores seed plus one. For example, "1F" is returned and
        // "20" is written, and "FF" becomes "100". ToString("X") gives uppercase hexadecimal
        // without padding. Text that is not hexadecimal makes Convert.ToInt64 throw
        // FormatException, and values beyond the range of long throw OverflowException.
        string handle = ReadHandleFromHandseed();
        long number = Convert.ToInt64(ReadHandleFromHandseed(), 16) + 1;
        string newHandle = number.ToString("X");
        WriteHandleToHandseed(newHandle);

        return handle;
    }

    /// <summary>
    /// Removes CAD generic entity object from cached CAD hierarchy model.
    /// </summary>
    /// <param name="cadObject">CAD generic entity object.</param>
    public override void RemoveEntity(ITextStyleNode cadObject)
    {
        if (cadObject == null)
        {
            throw new ArgumentNullException(nameof(cadObject));
        }
        // The method returns silently only when the object has no handle and is not in Entities.
        // An object that has a handle goes through the type switch even if it is not contained.
        if (string.IsNullOrEmpty(cadObject.ObjectHandle) && Entities.Contains(cadObject) == false)
        {
            return;
        }

        // The argument must also be a StyledElement. Otherwise the as-cast gives null and the Mode
        // call throws.
        switch ((cadObject as StyledElement).Mode())
        {
            // Each of these listed types is rejected explicitly, in the same way as unlisted types
            // in the default branch.
            case DxfEntityType.NONE:
            case DxfEntityType.SOLID3D:
            case DxfEntityType.ACAD_PROXY_ENTITY:
            case DxfEntityType.ATTDEF:
            case DxfEntityType.ATTRIB:
            case DxfEntityType.BODY:
            case DxfEntityType.COORDINATIONMODEL:
            case DxfEntityType.DIMENSION:
            case DxfEntityType.HATCH:
            case DxfEntityType.HELIX:
            case DxfEntityType.HEADER:
            case DxfEntityType.INSERT:
            case DxfEntityType.CadCalloutLine:
            case DxfEntityType.CadCalloutData:
            case DxfEntityType.LEADER:
            case DxfEntityType.LIGHT:
            case DxfEntityType.LWPOLYLINE:
            case DxfEntityType.MESH:
            case DxfEntityType.MLINE:
            case DxfEntityType.CadCallOutStyle:
            case DxfEntityType.MLEADERSTYLE:
            case DxfEntityType.MULTILEADER:
            case DxfEntityType.MTEXT:
            case DxfEntityType.OLEFRAME:
            case DxfEntityType.OLE2FRAME:
            case DxfEntityType.POINT:
            case DxfEntityType.POLYLINE:
            case DxfEntityType.REGION:
            case DxfEntityType.SECTION:
            case DxfEntityType.SEQEND:
            case DxfEntityType.SHAPE:
            case DxfEntityType.SOLID:
            case DxfEntityType.SPLINE:
            case DxfEntityType.SUN:
            case DxfEntityType.SURFACE:
            case DxfEntityType.ACAD_TABLE:
            case DxfEntityType.TEXT:
            case DxfEntityType.UNDERLAY:
            case DxfEntityType.PDFUNDERLAY:
            case DxfEntityType.DWFUNDERLAY:
            case DxfEntityType.DGNUNDERLAY:
            case DxfEntityType.VERTEX:
            case DxfEntityType.VIEWPORT:
            case DxfEntityType.WIPEOUT:
            case DxfEntityType.TRACE:
            case DxfEntityType.TOLERANCE:
            case DxfEntityType.PLANESURFACE:
            case DxfEntityType.REVOLVEDSURFACE:
            case DxfEntityType.EXTRUDEDSURFACE:
            case DxfEntityType.SWEPTSURFACE:
            case DxfEntityType.LOFTEDSURFACE:
            case DxfEntityType.GRAPHICSDATACONTAINER:
                throw new NotSupportedException();

            // Plain geometric types have no linked objects or counters, so removing them from
            // Entities is enough.
            case DxfEntityType.FACE3D:
            case DxfEntityType.ARC:
            case DxfEntityType.ELLIPSE:
            case DxfEntityType.RAY:
            case DxfEntityType.LINE:
            case DxfEntityType.XLINE:
            case DxfEntityType.CIRCLE:
                Entities.Remove(cadObject);
                return;
            // Images need the reactor removal and the counter updates handled in
            // RemoveHandledImage.
            case DxfEntityType.IMAGE:
                RemoveHandledImage((DropShadowEffect)cadObject);
                return;

            default:
                throw new NotSupportedException();
        }
    }

    /// <summary>
    /// Adds hierarchy-orientated CAD entity object into CAD adapter cache. 
    /// </summary>
    /// <param name="cadObject">CAD generic entity object.</param>
    public void AddEntity(ITextStyleNode cadObject)
    {
        if (cadObject == null)
        {
            throw new ArgumentNullException(nameof(cadObject));
        }

        // The handle, and below the soft owner, are assigned before the duplicate and type checks.
        // An entity later rejected with NotSupportedException therefore still advances HANDSEED
        // and keeps the values written to it.
        if (string.IsNullOrEmpty(cadObject.ObjectHandle))
        {
            AssignHandle(cadObject);
        }

        // The same instance cannot be added twice. Contains is checked only after a handle has
        // been assigned.
        if (Entities.Contains(cadObject))
        {
            throw new InvalidOperationException("Entity object already mounted to CAD object adapter.");
        }

        if (string.IsNullOrEmpty(cadObject.SoftOwner))
        {
            // The default owner is the block header found by the handle of the layout record
            // stored under "ObjectDictionary" in GetPlacements. The entity's soft owner becomes
            // that block header's handle.
            DwgLayoutRecord layoutRecord = GetPlacements()["ObjectDictionary"];
            BlockHeaderObject blockHeader = GetSections().bpxs(layoutRecord.ObjectHandle);
            cadObject.SoftOwner = blockHeader.ObjectHandle;
        }

        // The same type split as in RemoveEntity, so every type accepted here can also be removed
        // there.
        switch ((cadObject as StyledElement).Mode())
        {
            case DxfEntityType.NONE:
            case DxfEntityType.SOLID3D:
            case DxfEntityType.ACAD_PROXY_ENTITY:
            case DxfEntityType.ATTDEF:
            case DxfEntityType.ATTRIB:
            case DxfEntityType.BODY:
            case DxfEntityType.COORDINATIONMODEL:
            case DxfEntityType.DIMENSION:
            case DxfEntityType.HATCH:
            case DxfEntityType.HELIX:
            case DxfEntityType.HEADER:
            case DxfEntityType.INSERT:
            case DxfEntityType.CadCalloutLine:
            case DxfEntityType.CadCalloutData:
            case DxfEntityType.LEADER:
            case DxfEntityType.LIGHT:
            case DxfEntityType.LWPOLYLINE:
            case DxfEntityType.MESH:
            case DxfEntityType.MLINE:
            case DxfEntityType.CadCallOutStyle:
            case DxfEntityType.MLEADERSTYLE:
            case DxfEntityType.MULTILEADER:
            case DxfEntityType.MTEXT:
            case DxfEntityType.OLEFRAME:
            case DxfEntityType.OLE2FRAME:
            case DxfEntityType.POINT:
            case DxfEntityType.POLYLINE:
            case DxfEntityType.REGION:
            case DxfEntityType.SECTION:
            case DxfEntityType.SEQEND:
            case DxfEntityType.SHAPE:
            case DxfEntityType.SOLID:
            case DxfEntityType.SPLINE:
            case DxfEntityType.SUN:
            case DxfEntityType.SURFACE:
            case DxfEntityType.ACAD_TABLE:
            case DxfEntityType.TEXT:
            case DxfEntityType.UNDERLAY:
            case DxfEntityType.PDFUNDERLAY:
            case DxfEntityType.DWFUNDERLAY:
            case DxfEntityType.DGNUNDERLAY:
            case DxfEntityType.VERTEX:
            case DxfEntityType.VIEWPORT:
            case DxfEntityType.WIPEOUT:
            case DxfEntityType.TRACE:
            case DxfEntityType.TOLERANCE:
            case DxfEntityType.PLANESURFACE:
            case DxfEntityType.REVOLVEDSURFACE:
            case DxfEntityType.EXTRUDEDSURFACE:
            case DxfEntityType.SWEPTSURFACE:
            case DxfEntityType.LOFTEDSURFACE:
            case DxfEntityType.GRAPHICSDATACONTAINER:
                throw new NotSupportedException();

            case DxfEntityType.FACE3D:
            case DxfEntityType.ARC:
            case DxfEntityType.ELLIPSE:
            case DxfEntityType.RAY:
            case DxfEntityType.LINE:
            case DxfEntityType.XLINE:
            case DxfEntityType.CIRCLE:
                Entities.Add(cadObject);
                return;
            case DxfEntityType.IMAGE:
                // AddHandledImage adds the image to Entities itself, after building its reactor,
                // so this branch adds nothing directly.
                AddHandledImage((DropShadowEffect)cadObject);
                return;

            default:
                throw new NotSupportedException();
        }
    }

    /// <summary>
    /// Adds hierarchy-orientated CAD object into CAD adapter cache.  
    /// </summary>
    /// <param name="cadObject">CAD object.</param>
    public void AddNonGraphicObject(EntityWithChildren cadObject)
    {
        if (cadObject == null)
        {
            throw new ArgumentNullException(nameof(cadObject));
        }

        // As in AddEntity, a handle is assigned before the duplicate and type checks.
        if (string.IsNullOrEmpty(cadObject.ObjectHandle))
        {
            AssignHandle(cadObject);
        }

        if (Objects.Contains(cadObject))
        {
            throw new InvalidOperationException("Object already mounted to CAD object adapter.");
        }

        switch (cadObject.GetStyleRef())
        {
            case ObjectType.NONE:
            case ObjectType.ACSH_HISTORY_CLASS:
            case ObjectType.ACSH_PYRAMID_CLASS:
            case ObjectType.ACAD_PROXY_OBJECT:
            case ObjectType.ACDBNAVISWORKSMODELDEF:
            case ObjectType.ACMDATAENTRYBLOCK:
            case ObjectType.ACDB_BLOCKREPRESENTATION_DATA:
            case ObjectType.ACDB_ALDIMOBJECTCONTEXTDATA_CLASS:
            case ObjectType.ACDB_MTEXTOBJECTCONTEXTDATA_CLASS:
            case ObjectType.ACDB_MLEADEROBJECTCONTEXTDATA_CLASS:
            case ObjectType.ACDB_DYNAMICBLOCKPURGEPREVENTER_VERSION:
            case ObjectType.ACAD_EVALUATION_GRAPH:
            case ObjectType.BLOCKVISIBILITYGRIP:
            case ObjectType.BLOCKFLIPGRIP:
            case ObjectType.BLOCKLINEARGRIP:
            case ObjectType.BLOCKXYGRIP:
            case ObjectType.BLOCKALIGNMENTGRIP:
            case ObjectType.BLOCKSTRETCHACTION:
            case ObjectType.BLOCKSCALEACTION:
            case ObjectType.BLOCKFLIPACTION:
            case ObjectType.BLOCKMOVEACTION:
            case ObjectType.BLOCKGRIPLOCATIONCOMPONENT:
            case ObjectType.BLOCKROTATIONGRIP:
            case ObjectType.BLOCKPOINTPARAMETER:
            case ObjectType.ACAMGFILTERDAT:
            case ObjectType.ACDBASSOCPERSSUBENTMANAGER:
            case ObjectType.ACDBPERSSUBENTMANAGER:
            case ObjectType.ACDBDICTIONARYWDFLT:
            case ObjectType.ACDBASSOCNETWORK:
            case ObjectType.ACDBPLACEHOLDER:
            case ObjectType.BREAKDATA:
            case ObjectType.BLOCKVISIBILITYPARAMETER:
            case ObjectType.BLOCKBASEPOINTPARAMETER:
            case ObjectType.BLOCKALIGNMENTPARAMETER:
            case ObjectType.BLOCKROTATIONPARAMETER:
            case ObjectType.BLOCKROTATEACTION:
            case ObjectType.BLOCKLINEARPARAMETER:
            case ObjectType.BLOCKFLIPPARAMETER:
            case ObjectType.DATATABLE:
            case ObjectType.DBCOLOR:
            case ObjectType.DGNDEFINITION:
            case ObjectType.DWFDEFINITION:
            case ObjectType.PDFDEFINITION:
            case ObjectType.DICTIONARY:
            case ObjectType.ACMDATADICTIONARY:
            case ObjectType.DICTIONARYVAR:
            case ObjectType.DIMASSOC:
            case ObjectType.FIELD:
            case ObjectType.FIELDLIST:
            case ObjectType.GEODATA:
            case ObjectType.GROUP:
            case ObjectType.IDBUFFER:
            case ObjectType.LAYER_INDEX:
            case ObjectType.LAYER_FILTER:
            case ObjectType.LAYOUT:
            case ObjectType.LIGHTLIST:
            case ObjectType.MATERIAL:
            case ObjectType.MLINESTYLE:
            case ObjectType.OBJECT_PTR:
            case ObjectType.PLOTSETTINGS:
            case ObjectType.RASTERVARIABLES:
            case ObjectType.RENDERENVIRONMENT:
            case ObjectType.RENDERGLOBAL:
            case ObjectType.MENTALRAYRENDERSETTINGS:
            case ObjectType.RAPIDRTRENDERENVIRONMENT:
            case ObjectType.RAPIDRTRENDERSETTINGS:
            case ObjectType.SECTIONMANAGER:
            case ObjectType.SECTIONSETTINGS:
            case ObjectType.SECTION:
            case ObjectType.SPATIAL_INDEX:
            case ObjectType.SPATIAL_FILTER:
            case ObjectType.SORTENTSTABLE:
            case ObjectType.SKYLIGHT_BACKGROUND:
            case ObjectType.TABLESTYLE:
            case ObjectType.UNDERLAYDEFINITION:
            case ObjectType.VISUALSTYLE:
            case ObjectType.ACDBDETAILVIEWSTYLE:
            case ObjectType.VBA_PROJECT:
            case ObjectType.WIPEOUTVARIABLES:
            case ObjectType.SUNSTUDY:
            case ObjectType.TABLECONTENT:
            case ObjectType.TABLEGEOMETRY:
            case ObjectType.SUN:
            case ObjectType.XRECORD:
            case ObjectType.CELLSTYLEMAP:
            case ObjectType.TABLEFORMAT:
            case ObjectType.CONTENTFORMAT:
            case ObjectType.MARGIN:
            case ObjectType.GRIDFORMAT:
            case ObjectType.CELLMARGIN:
            case ObjectType.CELLSTYLE:
            case ObjectType.MLEADERSTYLE:
            case ObjectType.SCALE:
            case ObjectType.ACDBSECTIONVIEWSTYLE:
                throw new NotSupportedException();

            // A reactor added this way only enters Objects. It does not change the
            // IMAGEDEF_REACTOR counter and is not linked to a definition, unlike the reactors that
            // AddHandledImage creates.
            case ObjectType.IMAGEDEF_REACTOR:
                Objects.Add(cadObject);
                return;
            case ObjectType.IMAGEDEF:
                // AddHandledImageDef also adds the definition to Objects, at the end, after
                // registering it in the default dictionary.
                AddHandledImageDef((ImageSettings2)cadObject);
                return;

            default:
                throw new NotSupportedException();
        }
    }

    /// <summary>
    /// Remove hierarchy-orientated CAD object from CAD adapter cache. 
    /// </summary>
    /// <param name="cadObject">CAD object.</param>
    public void EraseNonGraphicObject(EntityWithChildren cadObject)
    {
        if (cadObject == null)
        {
            throw new ArgumentNullException("handle");
        }

        // This matches the guard in RemoveEntity: only an object with no handle that is also
        // absent from Objects is ignored silently.
        if (string.IsNullOrEmpty(cadObject.ObjectHandle) && Objects.Contains(cadObject) == false)
        {
            return;
        }

        switch (cadObject.GetStyleRef())
        {
            case ObjectType.NONE:
            case ObjectType.ACSH_HISTORY_CLASS:
            case ObjectType.ACSH_PYRAMID_CLASS:
            case ObjectType.ACAD_PROXY_OBJECT:
            case ObjectType.ACDBNAVISWORKSMODELDEF:
            case ObjectType.ACMDATAENTRYBLOCK:
            case ObjectType.ACDB_BLOCKREPRESENTATION_DATA:
            case ObjectType.ACDB_ALDIMOBJECTCONTEXTDATA_CLASS:
            case ObjectType.ACDB_MTEXTOBJECTCONTEXTDATA_CLASS:
            case ObjectType.ACDB_MLEADEROBJECTCONTEXTDATA_CLASS:
            case ObjectType.ACDB_DYNAMICBLOCKPURGEPREVENTER_VERSION:
            case ObjectType.ACAD_EVALUATION_GRAPH:
            case ObjectType.BLOCKVISIBILITYGRIP:
            case ObjectType.BLOCKFLIPGRIP:
            case ObjectType.BLOCKLINEARGRIP:
            case ObjectType.BLOCKXYGRIP:
            case ObjectType.BLOCKALIGNMENTGRIP:
            case ObjectType.BLOCKSTRETCHACTION:
            case ObjectType.BLOCKSCALEACTION:
            case ObjectType.BLOCKFLIPACTION:
            case ObjectType.BLOCKMOVEACTION:
            case ObjectType.BLOCKGRIPLOCATIONCOMPONENT:
            case ObjectType.BLOCKROTATIONGRIP:
            case ObjectType.BLOCKPOINTPARAMETER:
            case ObjectType.ACAMGFILTERDAT:
            case ObjectType.ACDBASSOCPERSSUBENTMANAGER:
            case ObjectType.ACDBPERSSUBENTMANAGER:
            case ObjectType.ACDBDICTIONARYWDFLT:
            case ObjectType.ACDBASSOCNETWORK:
            case ObjectType.ACDBPLACEHOLDER:
            case ObjectType.BREAKDATA:
            case ObjectType.BLOCKVISIBILITYPARAMETER:
            case ObjectType.BLOCKBASEPOINTPARAMETER:
            case ObjectType.BLOCKALIGNMENTPARAMETER:
            case ObjectType.BLOCKROTATIONPARAMETER:
            case ObjectType.BLOCKROTATEACTION:
            case ObjectType.BLOCKLINEARPARAMETER:
            case ObjectType.BLOCKFLIPPARAMETER:
            case ObjectType.DATATABLE:
            case ObjectType.DBCOLOR:
            case ObjectType.DGNDEFINITION:
            case ObjectType.DWFDEFINITION:
            case ObjectType.PDFDEFINITION:
            case ObjectType.DICTIONARY:
            case ObjectType.ACMDATADICTIONARY:
            case ObjectType.DICTIONARYVAR:
            case ObjectType.DIMASSOC:
            case ObjectType.FIELD:
            case ObjectType.FIELDLIST:
            case ObjectType.GEODATA:
            case ObjectType.GROUP:
            case ObjectType.IDBUFFER:
            // Reactors are rejected here. The removal path shown for them is RemoveHandledImage,
            // which finds a reactor through an image's label.
            case ObjectType.IMAGEDEF_REACTOR:
            case ObjectType.LAYER_INDEX:
            case ObjectType.LAYER_FILTER:
            case ObjectType.LAYOUT:
            case ObjectType.LIGHTLIST:
            case ObjectType.MATERIAL:
            case ObjectType.MLINESTYLE:
            case ObjectType.OBJECT_PTR:
            case ObjectType.PLOTSETTINGS:
            case ObjectType.RASTERVARIABLES:
            case ObjectType.RENDERENVIRONMENT:
            case ObjectType.RENDERGLOBAL:
            case ObjectType.MENTALRAYRENDERSETTINGS:
            case ObjectType.RAPIDRTRENDERENVIRONMENT:
            case ObjectType.RAPIDRTRENDERSETTINGS:
            case ObjectType.SECTIONMANAGER:
            case ObjectType.SECTIONSETTINGS:
            case ObjectType.SECTION:
            case ObjectType.SPATIAL_INDEX:
            case ObjectType.SPATIAL_FILTER:
            case ObjectType.SORTENTSTABLE:
            case ObjectType.SKYLIGHT_BACKGROUND:
            case ObjectType.TABLESTYLE:
            case ObjectType.UNDERLAYDEFINITION:
            case ObjectType.VISUALSTYLE:
            case ObjectType.ACDBDETAILVIEWSTYLE:
            case ObjectType.VBA_PROJECT:
            case ObjectType.WIPEOUTVARIABLES:
            case ObjectType.SUNSTUDY:
            case ObjectType.TABLECONTENT:
            case ObjectType.TABLEGEOMETRY:
            case ObjectType.SUN:
            case ObjectType.XRECORD:
            case ObjectType.CELLSTYLEMAP:
            case ObjectType.TABLEFORMAT:
            case ObjectType.CONTENTFORMAT:
            case ObjectType.MARGIN:
            case ObjectType.GRIDFORMAT:
            case ObjectType.CELLMARGIN:
            case ObjectType.CELLSTYLE:
            case ObjectType.MLEADERSTYLE:
            case ObjectType.SCALE:
            case ObjectType.ACDBSECTIONVIEWSTYLE:
                throw new NotSupportedException();

            case ObjectType.IMAGEDEF:
                // Removing a definition cascades: every image that references it, and each image's
                // reactor, is removed before the definition itself.
                RemoveHandledImageDef((ImageSettings2)cadObject);
                return;

            default:
                throw new NotSupportedException();
        }
    }
}
