/*
 * Turns parsed drawing data in DxfData into a collection of DWG object records, and writes graphic
 * entities through a shared writer. Build runs a fixed pipeline on one ItemCollection12: records
 * are added, references are collected, the collection is sealed, deferred links are resolved, and
 * then the final Build overload runs. Every record is made by one CadEntityFactory, which is
 * picked from the database label on first use and then cached. Each record's start position comes
 * from its object handle read as hexadecimal. Creation of owned objects, block contents and
 * graphic entities runs inside empty catch blocks, so a failing object is left out and the rest
 * carry on.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using ZenviNor.FileFormats.Cad;
using ZenviNor.FileFormats.Cad.CadObjects;
using ZenviNor.FileFormats.Cad.CadObjects.Dictionary;
using ZenviNor.FileFormats.Cad.CadTables;

/// <summary>
/// The main class for DWG Object Tree construction.
/// Symbol tables are constructed first, then blocks,
/// owned objects and block entities.
/// </summary>
internal partial class CadTreeBuilder
{
    /// <summary>
    /// Settings taken from the document state; WriteGraphObject uses it to wrap each finished
    /// record before it reaches writer.
    /// </summary>
    private AcDbObjectList context;

    /// <summary>
    /// Property to hold DxfData.
    /// </summary>
    private EldeTix DxfData { get; set; }

    /// <summary>
    /// Passed to every factory call; its label also chooses the factory in GetTableReader.
    /// </summary>
    private DimensionData database;

    /// <summary>
    /// Created on the first GetTableReader call and kept afterwards, even if SetDatabase later
    /// replaces database.
    /// </summary>
    private CadEntityFactory factory;

    /// <summary>
    /// Built by the factory in the constructor; WriteGraphObject sends each finished graphic record
    /// here.
    /// </summary>
    private PolylineWriter writer;

    /// <summary>
    /// Constructor to create CadTreeBuilder instance.
    /// </summary>
    /// <param name="data">Cad image.</param>
    /// <param name="bitWriter">Bit writer.</param>
    /// <param name="state">Document state.</param>
    /// <param name="objectList">Object list.</param>
    /// <param name="database">Database.</param>
    public CadTreeBuilder(EldeTix data, BitWriter5 bitWriter, DwgDocumentState state, DwgObjectList objectList, DimensionData database)
    {
        DxfData = data;
        context = state.GetSettings();
        // database has to be assigned before the next line, because GetTableReader picks the
        // factory by calling database.GetLabel().
        this.database = database;
        // The writer gets the database, the caller's bit writer, the settings, the view table and
        // the object list.
        writer = GetTableReader().CreateContext(database, bitWriter, state.GetSettings(), state.GetViewTable(), objectList);
    }

    protected AcDbObjectList GetContext()
    {
        return context;
    }

    protected void SetContext(AcDbObjectList value)
    {
        context = value;
    }

    protected EldeTix GetEldeTix()
    {
        return DxfData;
    }

    protected void SetEldeTix(EldeTix dxfData)
    {
        DxfData = dxfData;
    }

    protected DimensionData GetDatabase()
    {
        return database;
    }

    /// <summary>
    /// Only the field changes; the cached factory and the writer made from the earlier database
    /// stay as they were.
    /// </summary>
    protected void SetDatabase(DimensionData value)
    {
        database = value;
    }

    /// <summary>
    /// Method to generate the object tree.
    /// </summary>
    public void Build()
    {
        // All steps share this one collection, and their order matters: references are collected
        // only once every record is in, Seal runs Resolve before deferred links are settled, and
        // the last overload works on the sealed, resolved set.
        var generatedObjects = new ItemCollection12();

        AddOwnedObjects(generatedObjects);

        CollectReferences(generatedObjects);

        Seal(generatedObjects);

        ResolveDeferred(generatedObjects);

        Build(generatedObjects);
    }

    /// <summary>
    /// Adds records in four groups: symbol table controls, then block headers with their end
    /// markers, then owned objects and table records from GenerateObjects, then the entities inside
    /// blocks.
    /// </summary>
    protected virtual void AddOwnedObjects(ItemCollection12 generatedObjects)
    {
        var reader = GetTableReader();
        WriteObjects(generatedObjects, reader);

        WriteBlockEntitiesEntities(generatedObjects, reader);

        foreach (CadOwnedObjectBase ownedObject in GenerateObjects())
        {
            try
            {
                // Each record is made with a new BitWriter5 and the shared database.
                var dwgObject = reader.CreateEntity(
                    ownedObject.GetDwgObjectType(),
                    ownedObject,
                    new BitWriter5(),
                    database);

                // A null result from the factory adds nothing, and the loop moves on.
                if (dwgObject == null)
                {
                    continue;
                }

                // Handles are hex strings, so "1F" gives start position 31. A handle that isn't
                // valid hex throws, and the empty catch drops just this object.
                dwgObject.SetStartPosition(Convert.ToInt64(ownedObject.ObjectHandle, 16));
                generatedObjects.Upsert(dwgObject);
            }
            catch
            {
            }
        }

        WriteBlockEntitiesObjects(generatedObjects, reader);
    }

    /// <summary>
    /// Adds a header record for each CadBlockEntity in BlockEntities and, where one exists, a
    /// record for its end marker; values of any other type are skipped. There is no try block here,
    /// so a bad handle or a factory error leaves Build.
    /// </summary>
    private void WriteBlockEntitiesEntities(ItemCollection12 generatedObjects, CadEntityFactory reader)
    {
        foreach (DictionaryEntry blockEntity in DxfData.BlockEntities)
        {
            var block = blockEntity.Value as CadBlockEntity;
            if (block == null)
            {
                continue;
            }

            var blockObject = reader
                .CreateBlockEntity(
                    new BitWriter5(),
                    block,
                    database);
            blockObject.SetStartPosition(Convert.ToInt64(block.BlockHandle, 16));
            generatedObjects.Upsert(blockObject);
            // The end marker is cast to CadBlockNameEntity and gets its own handle as its start
            // position.
            if (block.CadEndBlockNameEntity != null)
            {
                var headerObject = reader
                    .CreateBlockName(
                        new BitWriter5(),
                        (CadBlockNameEntity)block.CadEndBlockNameEntity,
                        database);
                headerObject.SetStartPosition(Convert.ToInt64(block.CadEndBlockNameEntity.ObjectHandle, 16));
                generatedObjects.Upsert(headerObject);
            }
        }
    }

    /// <summary>
    /// Adds each block's entities and their direct children, except in blocks whose lowercased name
    /// ends with one resource string or contains another.
    /// </summary>
    private void WriteBlockEntitiesObjects(ItemCollection12 generatedObjects, CadEntityFactory reader)
    {
        foreach (DictionaryEntry blockEntity in DxfData.BlockEntities)
        {
            var block = blockEntity.Value as CadBlockEntity;
            if (block == null)
            {
                continue;
            }

            // The name is lowercased once before both tests.
            string name = block.Name.ToLower();
            string endS = ResourceStrings2.GetString(-923302041);
            string contains = ResourceStrings2.GetString(-923302027);
            if (name.EndsWith(endS) || name.Contains(contains))
            {
                continue;
            }

            foreach (CadEntityBase entity in block.Entities)
            {
                try
                {
                    var blockEntityObject = reader
                        .CreateEntity(
                            entity.GetDwgObjectType(),
                            entity,
                            new BitWriter5(),
                            database);

                    if (blockEntityObject == null)
                    {
                        continue;
                    }

                    blockEntityObject.SetStartPosition(Convert.ToInt64(entity.ObjectHandle, 16));
                    generatedObjects.Upsert(blockEntityObject);
                    // Children are added only after the parent is in the collection. If a child
                    // throws, the remaining children of this entity are skipped, but the parent
                    // stays.
                    WriteBlockEntityChildObjects(entity, generatedObjects, reader);
                }
                catch
                {
                }
            }
        }
    }

    /// <summary>
    /// Adds one control record for each symbol table whose group codes are initialised, in this
    /// order: blocks, layers, styles, line types, views, UCS, viewports, app IDs and dimension
    /// styles. Each control takes the table's handle, and only the layer control also takes the
    /// hard and soft owners. Failures are not caught here.
    /// </summary>
    private void WriteObjects(ItemCollection12 generatedObjects, CadEntityFactory reader)
    {
        if (DxfData.BlocksTables.CadSymbolTableGroupCodes.IsInit)
        {
            var blocksSymbolTableObject = new CadBlockTableObject
            {
                ObjectHandle = DxfData.BlocksTables.CadSymbolTableGroupCodes.ObjectHandle
            };

            var blocksObject = reader.CreateBlockControl(
                new BitWriter5(),
                blocksSymbolTableObject,
                database);
            blocksObject.SetStartPosition(Convert.ToInt64(blocksSymbolTableObject.ObjectHandle, 16));

            generatedObjects.Upsert(blocksObject);
        }

        if (DxfData.Layers.CadSymbolTableGroupCodes.IsInit)
        {
            var layersSymbolTableObject = new CadLayerTable
            {
                ObjectHandle = DxfData.Layers.CadSymbolTableGroupCodes.ObjectHandle,
                HardOwner = DxfData.Layers.CadSymbolTableGroupCodes.HardOwner,
                SoftOwner = DxfData.Layers.CadSymbolTableGroupCodes.SoftOwner
            };

            var layersObject = reader
                .CreateLayerControl(
                    new BitWriter5(),
                    layersSymbolTableObject,
                    database);
            layersObject.SetStartPosition(Convert.ToInt64(layersSymbolTableObject.ObjectHandle, 16));
            generatedObjects.Upsert(layersObject);
        }

        if (DxfData.Styles.CadSymbolTableGroupCodes.IsInit)
        {
            var stylesSymbolTableObject = new CadStyleTableObject
            {
                ObjectHandle = DxfData.Styles.CadSymbolTableGroupCodes.ObjectHandle
            };

            var stylesObject = reader.CreateStyleControl(
                new BitWriter5(),
                stylesSymbolTableObject,
                database);
            stylesObject.SetStartPosition(Convert.ToInt64(stylesSymbolTableObject.ObjectHandle, 16));
            generatedObjects.Upsert(stylesObject);
        }

        if (DxfData.LineTypes.CadSymbolTableGroupCodes.IsInit)
        {
            var LineTypeSymbolTableObject = new CadLineTypeTableObject
            {
                ObjectHandle = DxfData.LineTypes.CadSymbolTableGroupCodes.ObjectHandle
            };

            var lineTypeObject = reader.CreateLineTypeControl(
                new BitWriter5(),
                LineTypeSymbolTableObject,
                database);
            lineTypeObject.SetStartPosition(Convert.ToInt64(LineTypeSymbolTableObject.ObjectHandle, 16));

            generatedObjects.Upsert(lineTypeObject);
        }

        if (DxfData.Views.CadSymbolTableGroupCodes.IsInit)
        {
            var viewsSymbolTableObject = new CadViewTableObject
            {
                ObjectHandle = DxfData.Views.CadSymbolTableGroupCodes.ObjectHandle
            };

            var viewsObject = reader.CreateViewControl(
                new BitWriter5(),
                viewsSymbolTableObject,
                database);
            viewsObject.SetStartPosition(Convert.ToInt64(viewsSymbolTableObject.ObjectHandle, 16));
            generatedObjects.Upsert(viewsObject);
        }

        if (DxfData.UCSs.CadSymbolTableGroupCodes.IsInit)
        {
            var ucsSymbolTableObject = new CadUcsTableObject
            {
                ObjectHandle = DxfData.UCSs.CadSymbolTableGroupCodes.ObjectHandle
            };

            var ucsObject = reader
                .CreateUcsControl(
                    new BitWriter5(),
                    ucsSymbolTableObject,
                    database);
            ucsObject.SetStartPosition(Convert.ToInt64(ucsSymbolTableObject.ObjectHandle, 16));
            generatedObjects.Upsert(ucsObject);
        }

        if (DxfData.ViewPorts.CadSymbolTableGroupCodes.IsInit)
        {
            var viewportSymbolTableObject = new CadVportTableObject
            {
                ObjectHandle = DxfData.ViewPorts.CadSymbolTableGroupCodes.ObjectHandle
            };

            var viewportObject = reader.CreateVportControl(
                new BitWriter5(),
                viewportSymbolTableObject,
                database);
            viewportObject.SetStartPosition(Convert.ToInt64(viewportSymbolTableObject.ObjectHandle, 16));
            generatedObjects.Upsert(viewportObject);
        }

        if (DxfData.AppIdTables.CadSymbolTableGroupCodes.IsInit)
        {
            var appIdSymbolTableObject = new CadAppIdTableObject
            {
                ObjectHandle = DxfData.AppIdTables.CadSymbolTableGroupCodes.ObjectHandle
            };

            var appIdObject = reader.CreateAppIdBlock(
                new BitWriter5(),
                appIdSymbolTableObject,
                database);
            appIdObject.SetStartPosition(Convert.ToInt64(appIdSymbolTableObject.ObjectHandle, 16));
            generatedObjects.Upsert(appIdObject);
        }

        if (DxfData.DimensionStyles.CadSymbolTableGroupCodes.IsInit)
        {
            var dimStyleSymbolTableObject = new CadDimensionStyleTable
            {
                ObjectHandle = DxfData.DimensionStyles.CadSymbolTableGroupCodes.ObjectHandle
            };

            var dimStyleObject = reader.CreateDimStyleBlockTable(
                new BitWriter5(),
                dimStyleSymbolTableObject,
                database);
            dimStyleObject.SetStartPosition(Convert.ToInt64(dimStyleSymbolTableObject.ObjectHandle, 16));
            generatedObjects.Upsert(dimStyleObject);
        }
    }

    /// <summary>
    /// Adds direct children only, not their children, and skips null results. It has no try block
    /// of its own, so an exception goes to the caller's catch.
    /// </summary>
    private void WriteBlockEntityChildObjects(
        CadEntityBase current,
        ItemCollection12 generatedObjects,
        CadEntityFactory reader)
    {
        foreach (CadEntityBase childObj in current.ChildObjects)
        {
            var obj = childObj;
            var dwgObj = reader.CreateEntity(
                    obj.GetDwgObjectType(),
                    obj,
                    new BitWriter5(),
                    database);
            if (dwgObj == null)
            {
                continue;
            }

            dwgObj.SetStartPosition(Convert.ToInt64(obj.ObjectHandle, 16));
            generatedObjects.Upsert(dwgObj);
        }
    }

    /// <summary>
    /// Override point between reference collection and deferred resolution; by default it only
    /// calls Resolve on the collection.
    /// </summary>
    protected virtual void Seal(ItemCollection12 generatedObjects)
    {
        generatedObjects.Resolve();
    }

    /// <summary>
    /// Each record resolves its deferred links against the whole collection. A record that throws
    /// is left as it is, and the loop goes on.
    /// </summary>
    protected virtual void ResolveDeferred(ItemCollection12 obj)
    {
        foreach (CadObjectRecord3 o in obj)
        {
            CadObjectRecord3 current = o;
            try
            {
                current.ResolveDeferred(obj);
            }
            catch
            {
            }
        }
    }

    /// <summary>
    /// Lazy and cached: the first call picks the factory by the database label, and later calls
    /// return the same instance.
    /// </summary>
    private CadEntityFactory GetTableReader()
    {
        if (factory == null)
        {
            factory = CadEntityFactory.CreateByName(database.GetLabel());
        }

        return factory;
    }

    /// <summary>
    /// Yields owned objects in a fixed order: all of Objects, then the children of each non-empty
    /// dictionary among them, then the records of the app ID, block, viewport, layer, style,
    /// dimension style, UCS, line type and view tables. Dictionaries are yielded in the first loop
    /// and their children again in the second. The iterator is lazy, so DxfData is read while
    /// AddOwnedObjects loops.
    /// </summary>
    private IEnumerable<CadOwnedObjectBase> GenerateObjects()
    {
        foreach (CadBaseObject obj in DxfData.Objects)
        {
            yield return obj;
        }

        foreach (CadBaseObject obj in DxfData.Objects)
        {
            if (obj is CadDictionary && obj.ChildObjects.Count > 0)
            {
                foreach (CadBaseObject childObj in obj.ChildObjects)
                {
                    yield return childObj;
                }
            }
        }

        foreach (DictionaryEntry entry in DxfData.AppIdTables)
        {
            // Keyed tables yield their entry values through an as cast, so a value of another type
            // comes out as null. The caller's try/catch then skips it.
            yield return entry.Value as CadAppIdTableObject;
        }

        foreach (CadBlockTableObject node in DxfData.BlocksTables)
        {
            yield return node;
        }

        foreach (CadVportTableObject node in DxfData.ViewPorts)
        {
            yield return node;
        }

        foreach (CadLayerTable node in DxfData.Layers)
        {
            yield return node;
        }

        foreach (CadStyleTableObject node in DxfData.Styles)
        {
            yield return node;
        }

        foreach (DictionaryEntry entry in DxfData.DimensionStyles)
        {
            yield return entry.Value as CadDimensionStyleTable;
        }

        foreach (CadUcsTableObject node in DxfData.UCSs)
        {
            yield return node;
        }

        foreach (DictionaryEntry entry in DxfData.LineTypes)
        {
            yield return entry.Value as CadLineTypeTableObject;
        }

        foreach (CadViewTableObject node in DxfData.Views)
        {
            yield return node;
        }
    }

    /// <summary>
    /// Gives the object writer the database as its document.
    /// </summary>
    protected virtual void PrepareWriter(CadObjectWriter objectWriter)
    {
        objectWriter.SetDocument(database);
    }

    /// <summary>
    /// By default the record is returned unchanged; an override can return a different record.
    /// </summary>
    protected virtual CadObjectRecord3 PassThrough(CadObjectRecord3 generatedObject)
    {
        return generatedObject;
    }

    /// <summary>
    /// Writes one entity and then, depth first, its whole child tree, always parent before
    /// children. Unlike AddOwnedObjects, each record here collects references, resolves deferred
    /// links and is closed on its own against the given collection, then is wrapped by context and
    /// written. An exception skips this entity and its children. A failing child doesn't stop its
    /// siblings, because each recursive call has its own catch.
    /// </summary>
    private void WriteGraphObject(ItemCollection12 generatedObjects, CadEntityBase entity)
    {
        var reader = GetTableReader();
        try
        {
            var graphObj = reader.CreateEntity(
                entity.GetDwgObjectType(),
                entity,
                new BitWriter5(),
                database);

            if (graphObj == null)
            {
                return;
            }

            graphObj.SetStartPosition(Convert.ToInt64(entity.ObjectHandle, 16));
            graphObj.CollectReferences(generatedObjects);
            graphObj.ResolveDeferred(generatedObjects);
            // Close follows both reference steps and comes before the record is wrapped and
            // written.
            graphObj.Close();
            writer.WriteEntry(context.CreateObject(graphObj));

            foreach (CadEntityBase childObject in entity.ChildObjects)
            {
                WriteGraphObject(generatedObjects, childObject);
            }
        }
        catch
        {
        }
    }

    /// <summary>
    /// Takes the entity that EldeTixHelpers.AppendEntities returns for DxfData and the document,
    /// and writes it and its children through WriteGraphObject.
    /// </summary>
    private void WriteDocumentEntities(ItemCollection12 generatedObjects, ICadDocument document)
    {
        CadEntityBase entity = EldeTixHelpers.AppendEntities(DxfData, document);
        WriteGraphObject(generatedObjects, entity);
    }
}
