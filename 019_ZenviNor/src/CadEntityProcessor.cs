/*
 * Loads drawing objects into a CadDocument2 in a fixed sequence of passes over one
 * EntityCollection. The collection is filled and prepared, then linked, then each reader's extra
 * data is read. Entries whose block name matches a resource string are then dropped, the rest
 * write their common data into the document, and the object table is refreshed. Dimension blocks
 * and xdata application names are resolved last. An exception from one reader is caught so that
 * object is skipped and the pass continues. Virtual hooks let subclasses filter handles, replace
 * readers and change the parallel options.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using ZenviNor.FileFormats.Cad.CadObjects;
using ZenviNor.FileFormats.Cad.CadTables;
using ZenviNor.FileFormats.Cad.Dwg.AcDBObjects;

internal partial class CadEntityProcessor
{
    private AcDbObjectList content;
    private CadDocument2 builder;
    /// <summary>
    /// When indexed, this limits which handles CanLoadHandle admits. When not indexed, every handle
    /// is admitted.
    /// </summary>
    private IndexedEntityList includedHandleObjects;
    /// <summary>
    /// Passed to the reader factory, to each created reader and to every SetEncoding call.
    /// </summary>
    private DimensionData dpiInfo;

    /// <summary>
    /// Takes the object list and handle index from the state object instead of receiving them
    /// directly.
    /// </summary>
    public CadEntityProcessor(DwgDocumentState state, CadDocument2 document, DimensionData settings)
    {
        builder = document;
        content = state.GetSettings();
        includedHandleObjects = state.GetViewTable();
        dpiInfo = settings;
    }

    public CadEntityProcessor(AcDbObjectList documentContext, IndexedEntityList handles, CadDocument2 document, DimensionData settings)
    {
        builder = document;
        content = documentContext;
        includedHandleObjects = handles;
        dpiInfo = settings;
    }

    protected AcDbObjectList GetDocumentContext()
    {
        return content;
    }

    protected void SetDocumentContext(AcDbObjectList documentContext)
    {
        content = documentContext;
    }

    protected CadDocument2 GetTables()
    {
        return builder;
    }

    protected void SetTables(CadDocument2 document)
    {
        builder = document;
    }

    protected IndexedEntityList GetHandles()
    {
        return includedHandleObjects;
    }

    protected void SetHandles(IndexedEntityList handles)
    {
        includedHandleObjects = handles;
    }

    protected DimensionData GetSettings()
    {
        return dpiInfo;
    }

    protected void SetSettings(DimensionData settings)
    {
        dpiInfo = settings;
    }

    public void Process()
    {
        Process(CancellationToken.None);
    }

    /// <summary>
    /// Removal runs after extra data is read and before common data, so removed records never write
    /// into the document. The refresh runs after all common data is in place and before names are
    /// resolved.
    /// </summary>
    public void Process(CancellationToken cancellationToken)
    {
        EntityCollection entities = new EntityCollection();
        Process(entities, cancellationToken);
        PrepareEntityList(entities);
        ResolveEntities(entities);
        ReadAllExtraData(entities);
        RemoveBlockReferences(entities);
        ReadAllCommonData(entities);
        GetTables().GetObjectTable().Refresh();
        ResolveReferences(entities);
    }

    protected virtual void ResolveEntities(EntityCollection entities)
    {
        LinkEntities(entities);
    }

    /// <summary>
    /// A null or empty block name leaves the dimension without a block. Otherwise the block is
    /// looked up by name in the document's blocks.
    /// </summary>
    private void AssignDimensionBlock(CadDimensionBase dimension)
    {
        if (string.IsNullOrEmpty(dimension.BlockName))
        {
            return;
        }
        dimension.SetBlock(builder.GetBlocks()[dimension.BlockName]);
    }

    private void ResolveDimensionBlock(CadEntityHandler2 handler)
    {
        AcDbObjectType type = handler.GetObjectType();
        // Relies on the dimension types lying contiguously from DimensionOrdinate to
        // DimensionDiameter. Any type in that range is cast to DimensionObject.
        if (type >= AcDbObjectType.DimensionOrdinate && type <= AcDbObjectType.DimensionDiameter)
        {
            CadEntityBase entity = ((DimensionObject)handler).GetEntity();
            AssignDimensionBlock((CadDimensionBase)entity);
        }
    }

    /// <summary>
    /// Each xdata entry with a non-empty data list takes its name from the application id entry its
    /// handle points to. If the handle resolves to another type, the name is left unchanged.
    /// </summary>
    private void ResolveXdataNames(EntityCollection entities, DwgObjectReader reader)
    {
        ICadObjectContainer container = reader.GetContainer();
        if (container == null || container.XdataContainer == null || container.XdataContainer.Xdatas == null)
        {
            return;
        }
        foreach (CadXdata xdata in container.XdataContainer.Xdatas)
        {
            if (xdata == null || xdata.DataList == null || xdata.DataList.Count <= 0)
            {
                continue;
            }
            try
            {
                HandleEntry appIdHandle = xdata.AppIdHandle;
                if (appIdHandle != null)
                {
                    DwgObjectReader appId = entities.FindByHandle(appIdHandle.GetHandle());
                    if (appId is CadAppIdEntry)
                    {
                        xdata.Name = ((CadAppIdEntry)appId).GetTextValue();
                    }
                }
            }
            catch { }
        }
    }

    private void ResolveReferences(EntityCollection entities)
    {
        foreach (DwgObjectReader reader in entities)
        {
            if (reader is CadEntityHandler2)
            {
                ResolveDimensionBlock((CadEntityHandler2)reader);
            }
            ResolveXdataNames(entities, reader);
        }
    }

    /// <summary>
    /// The default carries only the cancellation token; overrides can set further options.
    /// </summary>
    protected virtual ParallelOptions CreateParallelOptions(CancellationToken cancellationToken)
    {
        ParallelOptions options = new ParallelOptions();
        options.CancellationToken = cancellationToken;
        return options;
    }

    protected virtual bool CanLoadHandle(long handle)
    {
        if (!includedHandleObjects.IsIndexed())
        {
            return true;
        }
        return includedHandleObjects.ContainsId(handle);
    }

    /// <summary>
    /// CreateEntity calls this after stream, position, handle and label are set and before
    /// ReadBody. Whatever it returns is the reader that is read and queued.
    /// </summary>
    protected virtual DwgObjectReader TransformEntity(DwgObjectReader entity)
    {
        return entity;
    }

    /// <summary>
    /// Runs before the stream is attached, so encoding is in place before any read.
    /// </summary>
    protected virtual void InitializeEntity(DwgObjectReader entity)
    {
        entity.SetEncoding(dpiInfo);
    }

    protected virtual void PrepareEntityList(EntityCollection entities)
    {
        entities.Prepare();
    }

    protected virtual DwgObjectReaderFactory CreateEntityFactory()
    {
        return DwgObjectReaderFactory.CreateFactory(dpiInfo);
    }

    /// <summary>
    /// Lazily yields object table items, then entities, block records and viewports, in that order.
    /// The cast throws on an object table item that is not a CadOwnedObjectBase.
    /// </summary>
    private IEnumerable<CadOwnedObjectBase> EnumerateOwnedObjects()
    {
        foreach (CadBaseObject item in builder.GetObjectTable())
        {
            yield return (CadOwnedObjectBase)item;
        }

        foreach (CadEntityBase entity in builder.GetEntities())
        {
            yield return entity;
        }

        foreach (CadBlockTableObject blockRecord in builder.GetBlockRecords())
        {
            yield return blockRecord;
        }

        foreach (CadVportTableObject vport in builder.GetVports())
        {
            yield return vport;
        }
    }

    private void ReadAllExtraData(EntityCollection entities)
    {
        // The view is initialized once before the pass, ahead of any ReadExtraData call.
        entities.InitializeView();
        foreach (DwgObjectReader reader in entities)
        {
            try
            {
                reader.ReadExtraData(entities);
            }
            catch { }
        }
    }

    protected virtual void RemoveBlockReferences(EntityCollection entities)
    {
        // Handles are collected first and removed after the loop, so the collection is not changed
        // while it is enumerated.
        List<long> entityForDeleteHandleStorage = new List<long>();
        foreach (DwgObjectReader reader in entities)
        {
            try
            {
                DimensionObject dimension = reader as DimensionObject;
                if (dimension != null)
                {
                    // Case-insensitive ordinal match. A matching dimension is queued and the block
                    // record check is skipped for it.
                    if (string.Equals((dimension.GetEntity() as CadDimensionBase)?.BlockName, ResourceStrings2.GetString(-923302551), StringComparison.OrdinalIgnoreCase))
                    {
                        entityForDeleteHandleStorage.Add(reader.GetHandle2());
                        continue;
                    }
                }
                BlockRecord3 blockRecord = reader as BlockRecord3;
                if (blockRecord != null && string.Equals(blockRecord.GetTableObject().BlockName, ResourceStrings2.GetString(-923302551), StringComparison.OrdinalIgnoreCase))
                {
                    entityForDeleteHandleStorage.Add(reader.GetHandle2());
                }
            }
            catch { }
        }

        foreach (long handle in entityForDeleteHandleStorage)
        {
            entities.Remove(handle);
        }
    }

    private void ReadAllCommonData(EntityCollection entities)
    {
        foreach (DwgObjectReader reader in entities)
        {
            try
            {
                // Each reader writes its shared properties into the document.
                reader.ReadCommonData(builder);
            }
            catch { }
        }
    }

    /// <summary>
    /// The entry's Size value serves as the handle for both the filter and SetHandle. Position
    /// becomes the owner handle and Flags becomes Position2. Results go to a ConcurrentQueue, which
    /// is thread-safe, so calls from parallel workers can enqueue concurrently.
    /// </summary>
    private void CreateEntity(DwgObjectReaderFactory factory, ConcurrentQueue<DwgObjectReader> createdQueue, ObjectEntry entry)
    {
        try
        {
            if (!CanLoadHandle(entry.Size()))
            {
                return;
            }
            DwgObjectReader reader = factory.Create(entry.Type(), dpiInfo);
            // The factory returns null for types it cannot build, and such entries are skipped.
            if (reader == null)
            {
                return;
            }
            InitializeEntity(reader);
            reader.SetStream(entry.Stream());
            reader.SetPosition(entry.Offset());
            reader.SetHandle(entry.Size());
            reader.SetOwnerHandle(entry.Position());
            reader.SetPosition2(entry.Flags());
            reader.SetLabel(entry.Name());
            reader = TransformEntity(reader);
            reader.ReadBody();
            createdQueue.Enqueue(reader);
        }
        catch { }
    }

    /// <summary>
    /// A null or empty name is never anonymous. Otherwise StartsWith(string) compares
    /// culture-sensitively and case-sensitively, unlike the ordinal case-insensitive match in
    /// RemoveBlockReferences.
    /// </summary>
    private static bool HasAnonymousPrefix(CadBlockNameHandler handler)
    {
        if (string.IsNullOrEmpty(handler.GetBlockEntity().Name))
        {
            return false;
        }
        return handler.GetBlockEntity().Name.StartsWith(ResourceStrings2.GetString(-923302551));
    }

    private static string SelectName(CadBlockNameHandler handler)
    {
        return handler.GetBlockEntity().Name;
    }

    /// <summary>
    /// True only when the group holds two or more handlers.
    /// </summary>
    private static bool HasMultipleEntries(IItemSequence<string, CadBlockNameHandler> group)
    {
        return EnumerableIterators.Count<CadBlockNameHandler>(group) > 1;
    }

    private static long SelectHandle(CadBlockNameHandler handler)
    {
        return handler.GetHandle2();
    }

    private static long SelectOwnerHandle(CadBlockNameHandler handler)
    {
        return handler.GetHandle2();
    }

    private static string SelectEntityName(CadBlockNameHandler handler)
    {
        return handler.GetBlockEntity().Name;
    }

    /// <summary>
    /// Every occurrence of the resource string is removed, not only a leading one, before parsing.
    /// If the remainder is "12" the result is 12. A remainder of "A", an empty one or one too large
    /// for int gives 0.
    /// </summary>
    private static int ParseNumericSuffix(string name)
    {
        name = name.Replace(ResourceStrings2.GetString(-923302551), string.Empty);
        int value;
        if (!int.TryParse(name, out value))
        {
            return 0;
        }
        return value;
    }

    private static int Identity(int value)
    {
        return value;
    }

    /// <summary>
    /// Returns the value CreateEntity stored from the entry's Flags.
    /// </summary>
    private static long SelectDataOffset(DwgObjectReader reader)
    {
        return reader.GetPosition2();
    }
}
