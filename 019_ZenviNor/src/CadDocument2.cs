/// <summary>
/// Holds one CAD drawing in memory. The constructor creates empty tables for blocks, dimensions,
/// app IDs, entities, layers, styles, line types, the header, objects, block records, viewports,
/// UCS entries and views. The document context, app info, VBA project, revision history, thumbnail
/// and the eleven byte sections stay null until their setters run. Getters return the live
/// instances, so callers fill and edit the document through them. Both FindEntities overloads build
/// an EntityPredicate and pass it to the predicate overload, which scans the entity list;
/// FindEntityByHandle scans the same list for a single entity.
/// </summary>
internal sealed class CadDocument2
{
    private ZenviNor.FileFormats.Cad.CadBlockDictionary blocks;
    private ZenviNor.FileFormats.Cad.CadDimensionDictionary dimensions;
    private CadEntityList2 entities;
    private ZenviNor.FileFormats.Cad.CadLayersList layers;
    private ZenviNor.FileFormats.Cad.CadStylesList styles;
    private ZenviNor.FileFormats.Cad.CadLineTypesDictionary lineTypes;
    private ZenviNor.FileFormats.Cad.CadObjects.CadHeader header;
    private CadObjectList objectTable;
    private ZenviNor.FileFormats.Cad.CadBlockRecordList blockRecords;
    private ZenviNor.FileFormats.Cad.CadVportList vports;
    private ZenviNor.FileFormats.Cad.CadAppIdDictionary appIds;
    private ZenviNor.FileFormats.Cad.CadUcsList ucsList;
    private ZenviNor.FileFormats.Cad.CadViewList views;
    private ZenviNor.FileFormats.Cad.Dwg.AppInfo.AppInfoData appInfo;
    private ZenviNor.FileFormats.Cad.Dwg.VbaProject.VbaProjectData vbaProject;
    private ZenviNor.FileFormats.Cad.Dwg.RevHistory.RevHistoryData revHistory;
    private ZenviNor.FileFormats.Cad.CadObjects.CadThumbnailImage thumbnail;
    /// <summary>
    /// Starts null and is only assigned through SetDocumentContext, so readers must allow for a
    /// missing context.
    /// </summary>
    private DwgObjectList documentContext;
    /// <summary>
    /// These eleven slots start null and each is set independently of the others. Nothing here ties
    /// them to entries in sectionsByNumber.
    /// </summary>
    private byte[] sectionData1;
    private byte[] sectionData2;
    private byte[] sectionData3;
    private byte[] sectionData4;
    private byte[] sectionData5;
    private byte[] sectionData6;
    private byte[] sectionData7;
    private byte[] sectionData8;
    private byte[] sectionData9;
    private byte[] sectionData10;
    private byte[] sectionData11;
    /// <summary>
    /// Maps a section number to its raw bytes. It is separate from the numbered sectionData fields,
    /// and a later write to the same number replaces the earlier bytes.
    /// </summary>
    private System.Collections.Generic.Dictionary<int, byte[]> sectionsByNumber;
    public CadDocument2()
    {
        blocks = new ZenviNor.FileFormats.Cad.CadBlockDictionary();
        dimensions = new ZenviNor.FileFormats.Cad.CadDimensionDictionary();
        appIds = new ZenviNor.FileFormats.Cad.CadAppIdDictionary();
        entities = new CadEntityList2();
        layers = new ZenviNor.FileFormats.Cad.CadLayersList();
        styles = new ZenviNor.FileFormats.Cad.CadStylesList();
        lineTypes = new ZenviNor.FileFormats.Cad.CadLineTypesDictionary();
        header = new ZenviNor.FileFormats.Cad.CadObjects.CadHeader();
        objectTable = new CadObjectList();
        blockRecords = new ZenviNor.FileFormats.Cad.CadBlockRecordList();
        vports = new ZenviNor.FileFormats.Cad.CadVportList();
        ucsList = new ZenviNor.FileFormats.Cad.CadUcsList();
        views = new ZenviNor.FileFormats.Cad.CadViewList();
        // Goes through the setter so the map starts empty rather than null. SetSectionsByNumber
        // can still replace it with null, or with a dictionary that other code also holds.
        SetSectionsByNumber(new System.Collections.Generic.Dictionary<int, byte[]>());
    }
    /// <summary>
    /// This getter and the ones below return the stored object itself, not a copy. Adding to the
    /// returned list changes this document.
    /// </summary>
    public ZenviNor.FileFormats.Cad.CadViewList GetViews()
    {
        return views;
    }
    public ZenviNor.FileFormats.Cad.CadUcsList GetUcsList()
    {
        return ucsList;
    }
    public ZenviNor.FileFormats.Cad.CadAppIdDictionary GetAppIds()
    {
        return appIds;
    }
    public ZenviNor.FileFormats.Cad.CadDimensionDictionary GetDimensions()
    {
        return dimensions;
    }
    public CadEntityList2 GetEntities()
    {
        return entities;
    }
    public ZenviNor.FileFormats.Cad.CadLayersList GetLayers()
    {
        return layers;
    }
    public ZenviNor.FileFormats.Cad.CadStylesList GetStyles()
    {
        return styles;
    }
    public ZenviNor.FileFormats.Cad.CadBlockDictionary GetBlocks()
    {
        return blocks;
    }
    public ZenviNor.FileFormats.Cad.CadLineTypesDictionary GetLineTypes()
    {
        return lineTypes;
    }
    public ZenviNor.FileFormats.Cad.CadObjects.CadHeader GetHeader()
    {
        return header;
    }
    public DwgObjectList GetDocumentContext()
    {
        return documentContext;
    }
    /// <summary>
    /// Stores the reference as given, and null is accepted. GetDocumentContext returns exactly this
    /// value.
    /// </summary>
    public void SetDocumentContext(DwgObjectList a) => documentContext = a;
    public CadObjectList GetObjectTable()
    {
        return objectTable;
    }
    public ZenviNor.FileFormats.Cad.CadBlockRecordList GetBlockRecords()
    {
        return blockRecords;
    }
    public ZenviNor.FileFormats.Cad.CadVportList GetVports()
    {
        return vports;
    }
    public ZenviNor.FileFormats.Cad.Dwg.AppInfo.AppInfoData GetAppInfo()
    {
        return appInfo;
    }
    public void SetAppInfo(ZenviNor.FileFormats.Cad.Dwg.AppInfo.AppInfoData a) => appInfo = a;
    public ZenviNor.FileFormats.Cad.Dwg.RevHistory.RevHistoryData GetRevHistory()
    {
        return revHistory;
    }
    public void SetRevHistory(ZenviNor.FileFormats.Cad.Dwg.RevHistory.RevHistoryData a) => revHistory = a;
    public ZenviNor.FileFormats.Cad.Dwg.VbaProject.VbaProjectData GetVbaProject()
    {
        return vbaProject;
    }
    public void SetVbaProject(ZenviNor.FileFormats.Cad.Dwg.VbaProject.VbaProjectData a) => vbaProject = a;
    public ZenviNor.FileFormats.Cad.CadObjects.CadThumbnailImage GetThumbnail()
    {
        return thumbnail;
    }
    public void SetThumbnail(ZenviNor.FileFormats.Cad.CadObjects.CadThumbnailImage a) => thumbnail = a;
    public byte[] GetSectionData1()
    {
        return sectionData1;
    }
    public void SetSectionData1(byte[] a) => sectionData1 = a;
    public byte[] GetSectionData2()
    {
        return sectionData2;
    }
    public void SetSectionData2(byte[] a) => sectionData2 = a;
    public byte[] GetSectionData3()
    {
        return sectionData3;
    }
    public void SetSectionData3(byte[] a) => sectionData3 = a;
    public byte[] GetSectionData4()
    {
        return sectionData4;
    }
    public void SetSectionData4(byte[] a) => sectionData4 = a;
    public byte[] GetSectionData5()
    {
        return sectionData5;
    }
    public void SetSectionData5(byte[] a) => sectionData5 = a;
    public byte[] GetSectionData6()
    {
        return sectionData6;
    }
    public void SetSectionData6(byte[] a) => sectionData6 = a;
    public byte[] GetSectionData7()
    {
        return sectionData7;
    }
    public void SetSectionData7(byte[] a) => sectionData7 = a;
    public byte[] GetSectionData8()
    {
        return sectionData8;
    }
    public void SetSectionData8(byte[] a) => sectionData8 = a;
    public byte[] GetSectionData9()
    {
        return sectionData9;
    }
    public void SetSectionData9(byte[] a) => sectionData9 = a;
    public byte[] GetSectionData10()
    {
        return sectionData10;
    }
    public void SetSectionData10(byte[] a) => sectionData10 = a;
    public byte[] GetSectionData11()
    {
        return sectionData11;
    }
    public void SetSectionData11(byte[] a) => sectionData11 = a;
    public System.Collections.Generic.Dictionary<int, byte[]> GetSectionsByNumber()
    {
        return sectionsByNumber;
    }
    public void SetSectionsByNumber(System.Collections.Generic.Dictionary<int, byte[]> a) => sectionsByNumber = a;
    /// <summary>
    /// Matches on the entity's TypeName value rather than its CLR type. A TypeNameFilter instance
    /// holds the requested name so that its Matches method can serve as the delegate. A new filter
    /// is created on every call.
    /// </summary>
    public System.Collections.Generic.List<ZenviNor.FileFormats.Cad.CadObjects.CadEntityBase> FindEntities(ZenviNor.FileFormats.Cad.CadConsts.CadEntityTypeName a)
    {
        CadDocument2.TypeNameFilter filter = new CadDocument2.TypeNameFilter { TypeName = a };
        return FindEntities(new CadDocument2.EntityPredicate(filter.Matches));
    }
    /// <summary>
    /// Returns the first entity, in list order, whose ObjectHandle equals the handle. If no entity
    /// matches or the list is empty, it returns null. When handles repeat, later duplicates are
    /// never returned.
    /// </summary>
    public ZenviNor.FileFormats.Cad.CadObjects.CadEntityBase FindEntityByHandle(string handle)
    {
        foreach (ZenviNor.FileFormats.Cad.CadObjects.CadEntityBase entity in entities)
        {
            if (entity.ObjectHandle != handle)
            {
                continue;
            }
            return entity;
        }
        return null;
    }
    /// <summary>
    /// Matches by runtime type, so subclasses of T are included. For example,
    /// FindEntities&lt;X&gt;() also returns entities of a type derived from X.
    /// </summary>
    internal System.Collections.Generic.List<ZenviNor.FileFormats.Cad.CadObjects.CadEntityBase> FindEntities<T>()
        where T : ZenviNor.FileFormats.Cad.CadObjects.CadEntityBase
    {
        // CachedPredicate is static per closed generic type, so each T builds its delegate once
        // and reuses it on later calls.
        var predicate = PredicateCache<T>.CachedPredicate;
        if (predicate != null)
        {
            return FindEntities(predicate);
        }
        // Binds to the per-T singleton Instance, which makes the cached delegate usable on any
        // CadDocument2.
        predicate = new CadDocument2.EntityPredicate(PredicateCache<T>.Instance.IsOfType);
        PredicateCache<T>.CachedPredicate = predicate;
        return FindEntities(predicate);
    }
    /// <summary>
    /// Returns a new list on every call, in the entity list's enumeration order. An empty list
    /// means nothing matched. The delegate runs once per entity.
    /// </summary>
    internal System.Collections.Generic.List<ZenviNor.FileFormats.Cad.CadObjects.CadEntityBase> FindEntities(CadDocument2.EntityPredicate predicate)
    {
        var result = new System.Collections.Generic.List<ZenviNor.FileFormats.Cad.CadObjects.CadEntityBase>();
        foreach (ZenviNor.FileFormats.Cad.CadObjects.CadEntityBase entity in entities)
        {
            if (predicate(entity))
            {
                result.Add(entity);
            }
        }
        return result;
    }
    /// <summary>
    /// Holds the type name as state so an instance method can be used as an EntityPredicate.
    /// </summary>
    private sealed class TypeNameFilter
    {
        public ZenviNor.FileFormats.Cad.CadConsts.CadEntityTypeName TypeName;
        internal bool Matches(ZenviNor.FileFormats.Cad.CadObjects.CadEntityBase entity)
        {
            return entity.TypeName == TypeName;
        }
    }
    /// <summary>
    /// One static CachedPredicate and one Instance exist for each T0. Nothing resets the cache once
    /// it is set.
    /// </summary>
    [System.Serializable]
    private sealed class PredicateCache<T0>
        where T0 : ZenviNor.FileFormats.Cad.CadObjects.CadEntityBase
    {
        public static CadDocument2.EntityPredicate CachedPredicate;
        public static readonly CadDocument2.PredicateCache<T0> Instance = new CadDocument2.PredicateCache<T0>();
        internal bool IsOfType(ZenviNor.FileFormats.Cad.CadObjects.CadEntityBase entity)
        {
            return entity is T0;
        }
    }
    /// <summary>
    /// The shared test used by every FindEntities overload. It returns true for each entity to
    /// keep.
    /// </summary>
    internal delegate bool EntityPredicate(ZenviNor.FileFormats.Cad.CadObjects.CadEntityBase p0);
}
