/*
 * Converts a loaded CAD document image (eldeTix) into a ConvertedObjectList and hands each result
 * to a registry. Convert runs five stages in a fixed order: collecting converted objects from
 * symbol table headers, block definitions, owned objects and block entities; linking each item
 * against the full list; one list-wide cgyg call; per-item initialization; and registration.
 * Before joining the list, every converted object gets its source handle, parsed from hexadecimal
 * into a 64-bit number, through dcwg. Failures in the owned-object, block-entity, link, initialize
 * and register loops skip only that item, while symbol table and block conversion run without such
 * guards.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ZenviNor.FileFormats.Cad;
using ZenviNor.FileFormats.Cad.CadObjects;
using ZenviNor.FileFormats.Cad.CadObjects.Dictionary;
using ZenviNor.FileFormats.Cad.CadTables;

/// <summary>
/// Stage methods are virtual, and the protected accessors let a subclass replace the shared fields
/// between or before stages.
/// </summary>
internal class CadDocumentConverter
{
    /// <summary>
    /// Receives every converted object in RegisterObjects, the last stage of Convert.
    /// </summary>
    private ObjectRegistry registry;
    /// <summary>
    /// Source document: supplies the symbol tables, block entities, objects and entity list that
    /// the stages read.
    /// </summary>
    private EldeTix eldeTix;
    private TableFactory tableFactory;
    /// <summary>
    /// Passed to every factory conversion call and used to build the factory itself in
    /// CreateConverter.
    /// </summary>
    private DocumentScope scope;

    /// <summary>
    /// Registry and table factory are pulled from the context once here, so later changes to the
    /// context do not reach this instance.
    /// </summary>
    public CadDocumentConverter(ConversionContext context, EldeTix image, DocumentScope documentScope)
    {
        eldeTix = image;
        registry = context.cpzj();
        tableFactory = context.cpzk();
        scope = documentScope;
    }

    /// <summary>
    /// Leaves every field null; Convert dereferences eldeTix, scope and registry, so a subclass
    /// using this constructor must set them through the setters first.
    /// </summary>
    protected CadDocumentConverter()
    {
    }

    protected ObjectRegistry GetRegistry()
    {
        return registry;
    }

    protected void SetRegistry(ObjectRegistry value)
    {
        this.registry = value;
    }

    protected EldeTix GetEldeTix()
    {
        return eldeTix;
    }

    protected void SetEldeTix(EldeTix value)
    {
        this.eldeTix = value;
    }

    protected TableFactory GetTableFactory()
    {
        return tableFactory;
    }

    protected void SetTableFactory(TableFactory value)
    {
        this.tableFactory = value;
    }

    /// <summary>
    /// Despite its name, returns the DocumentScope field, not a ConversionContext.
    /// </summary>
    protected DocumentScope GetContext()
    {
        return scope;
    }

    protected void SetContext(DocumentScope value)
    {
        this.scope = value;
    }

    /// <summary>
    /// Order matters: LinkObjects hands each item the complete list, so all objects must already be
    /// added, and registration comes last, after linking, cgyg and initialization have run.
    /// </summary>
    public ConvertedObjectList Convert()
    {
        ConvertedObjectList result = new ConvertedObjectList();
        this.AddCoreObjects(result);
        this.LinkObjects(result);
        this.PrepareObjects(result);
        this.InitializeObjects(result);
        this.RegisterObjects(result);
        return result;
    }

    /// <summary>
    /// Symbol table headers go in first, then block definitions, then owned objects, and block
    /// entities last, which fixes their order in the list.
    /// </summary>
    protected virtual void AddCoreObjects(ConvertedObjectList objects)
    {
        // One factory instance serves all four collection passes.
        ObjectConverterFactory factory = this.CreateConverter();
        this.AddSymbolTables(objects, factory);
        this.AddBlocks(objects, factory);
        foreach (CadOwnedObjectBase item in this.GetOwnedObjects())
        {
            try
            {
                // Each object gets a fresh ConversionState, so no state carries between items.
                ConvertedObject converted = factory.apbe(item.__n8e8d4ec827a6a962c3620f16(), item, new ConversionState(), scope);
                // A null result means the factory produced nothing for this object, and it is left
                // out of the list.
                if (converted == null)
                {
                    continue;
                }

                // The handle is read as base 16, so "1F" becomes 31; a handle that is not valid
                // hex throws, and the catch below skips the item.
                converted.dcwg(System.Convert.ToInt64(item.ObjectHandle, 16));
                objects.cgyc(converted);
            }
            catch (Exception ex)
            {
            }
        }

        this.AddBlockEntities(objects, factory);
    }

    /// <summary>
    /// Adds one converted object per block entity, plus one for its end-block entity when present.
    /// </summary>
    private void AddBlocks(ConvertedObjectList objects, ObjectConverterFactory factory)
    {
        CadBlockEntity block;
        foreach (System.Collections.DictionaryEntry entry in eldeTix.BlockEntities)
        {
            // Values that are not CadBlockEntity become null under the cast and are passed over.
            block = entry.Value as CadBlockEntity;
            if (block != null)
            {
                ConvertedObject converted = factory.__n00ff91ff6bf795a856c183e0(new ConversionState(), block, scope);
                // Unlike the owned-object loop, nothing here is inside a try, so a bad handle or a
                // conversion error ends Convert with that exception.
                converted.dcwg(System.Convert.ToInt64(block.BlockHandle, 16));
                objects.cgyc(converted);
                if (block.CadEndBlockNameEntity != null)
                {
                    ConvertedObject endBlock = factory.__n420996c1230ab3f2f5df9f15(new ConversionState(), (CadBlockNameEntity)block.CadEndBlockNameEntity, scope);
                    endBlock.dcwg(System.Convert.ToInt64(block.CadEndBlockNameEntity.ObjectHandle, 16));
                    objects.cgyc(endBlock);
                }
            }
        }
    }

    /// <summary>
    /// Converts the entities held inside each block definition, after the owned objects have been
    /// added.
    /// </summary>
    private void AddBlockEntities(ConvertedObjectList objects, ObjectConverterFactory factory)
    {
        CadBlockEntity block;
        foreach (System.Collections.DictionaryEntry entry in eldeTix.BlockEntities)
        {
            block = entry.Value as CadBlockEntity;
            if (block != null)
            {
                // Blocks are skipped when their lower-cased name ends with the first decoded
                // string or contains the second.
                string excludedSuffix = StringDecoder.diwi(-943678673);
                string excludedPart = StringDecoder.diwi(-943678691);
                // A block with a null Name throws here, outside the per-entity try, so the
                // exception leaves Convert.
                string blockName = block.Name.ToLower();
                if (!blockName.EndsWith(excludedSuffix) && !blockName.Contains(excludedPart))
                {
                    // Each entity is guarded on its own, so one failing entity does not stop the
                    // rest of the block.
                    foreach (CadEntityBase entity in block.Entities)
                    {
                        try
                        {
                            ConvertedObject converted = factory.apbe(entity.__n8e8d4ec827a6a962c3620f16(), entity, new ConversionState(), scope);
                            if (converted == null)
                            {
                                continue;
                            }

                            converted.dcwg(System.Convert.ToInt64(entity.ObjectHandle, 16));
                            objects.cgyc(converted);
                        }
                        catch (Exception ex)
                        {
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// For each of nine table collections whose group-code header is marked IsInit, builds a fresh
    /// table object carrying only the header's handle and converts it through that table type's own
    /// factory method.
    /// </summary>
    private void AddSymbolTables(ConvertedObjectList objects, ObjectConverterFactory factory)
    {
        if (eldeTix.BlocksTables.CadSymbolTableGroupCodes.IsInit)
        {
            CadBlockTableObject blockTable = new CadBlockTableObject();
            blockTable.ObjectHandle = eldeTix.BlocksTables.CadSymbolTableGroupCodes.ObjectHandle;
            ConvertedObject convertedBlockTable = factory.__n5be4ff355e802b5fa4d86c33(new ConversionState(), blockTable, scope);
            convertedBlockTable.dcwg(System.Convert.ToInt64(blockTable.ObjectHandle, 16));
            objects.cgyc(convertedBlockTable);
        }

        if (eldeTix.Layers.CadSymbolTableGroupCodes.IsInit)
        {
            CadLayerTable layerTable = new CadLayerTable();
            layerTable.ObjectHandle = eldeTix.Layers.CadSymbolTableGroupCodes.ObjectHandle;
            // The layer table is the only one that also copies the header's hard and soft owners.
            layerTable.HardOwner = eldeTix.Layers.CadSymbolTableGroupCodes.HardOwner;
            layerTable.SoftOwner = eldeTix.Layers.CadSymbolTableGroupCodes.SoftOwner;
            ConvertedObject convertedLayerTable = factory.__nf93005ad11479ca3b94bd7d7(new ConversionState(), layerTable, scope);
            convertedLayerTable.dcwg(System.Convert.ToInt64(layerTable.ObjectHandle, 16));
            objects.cgyc(convertedLayerTable);
        }

        if (eldeTix.Styles.CadSymbolTableGroupCodes.IsInit)
        {
            CadStyleTableObject styleTable = new CadStyleTableObject();
            styleTable.ObjectHandle = eldeTix.Styles.CadSymbolTableGroupCodes.ObjectHandle;
            ConvertedObject convertedStyleTable = factory.__n39a80934b9be71c209c1347d(new ConversionState(), styleTable, scope);
            convertedStyleTable.dcwg(System.Convert.ToInt64(styleTable.ObjectHandle, 16));
            objects.cgyc(convertedStyleTable);
        }

        if (eldeTix.LineTypes.CadSymbolTableGroupCodes.IsInit)
        {
            CadLineTypeTableObject lineTypeTable = new CadLineTypeTableObject();
            lineTypeTable.ObjectHandle = eldeTix.LineTypes.CadSymbolTableGroupCodes.ObjectHandle;
            ConvertedObject convertedLineTypeTable = factory.__n1cb1031706dcc43ff280a065(new ConversionState(), lineTypeTable, scope);
            convertedLineTypeTable.dcwg(System.Convert.ToInt64(lineTypeTable.ObjectHandle, 16));
            objects.cgyc(convertedLineTypeTable);
        }

        if (eldeTix.Views.CadSymbolTableGroupCodes.IsInit)
        {
            CadViewTableObject viewTable = new CadViewTableObject();
            viewTable.ObjectHandle = eldeTix.Views.CadSymbolTableGroupCodes.ObjectHandle;
            ConvertedObject convertedViewTable = factory.__ncade3f7039062254728d63d1(new ConversionState(), viewTable, scope);
            convertedViewTable.dcwg(System.Convert.ToInt64(viewTable.ObjectHandle, 16));
            objects.cgyc(convertedViewTable);
        }

        if (eldeTix.UCSs.CadSymbolTableGroupCodes.IsInit)
        {
            CadUcsTableObject ucsTable = new CadUcsTableObject();
            ucsTable.ObjectHandle = eldeTix.UCSs.CadSymbolTableGroupCodes.ObjectHandle;
            ConvertedObject convertedUcsTable = factory.__n3568a30da10d246a874f1527(new ConversionState(), ucsTable, scope);
            convertedUcsTable.dcwg(System.Convert.ToInt64(ucsTable.ObjectHandle, 16));
            objects.cgyc(convertedUcsTable);
        }

        if (eldeTix.ViewPorts.CadSymbolTableGroupCodes.IsInit)
        {
            CadVportTableObject viewportTable = new CadVportTableObject();
            viewportTable.ObjectHandle = eldeTix.ViewPorts.CadSymbolTableGroupCodes.ObjectHandle;
            ConvertedObject convertedViewportTable = factory.__nff1fbee047c37dc3476d8744(new ConversionState(), viewportTable, scope);
            convertedViewportTable.dcwg(System.Convert.ToInt64(viewportTable.ObjectHandle, 16));
            objects.cgyc(convertedViewportTable);
        }

        if (eldeTix.AppIdTables.CadSymbolTableGroupCodes.IsInit)
        {
            CadAppIdTableObject appIdTable = new CadAppIdTableObject();
            appIdTable.ObjectHandle = eldeTix.AppIdTables.CadSymbolTableGroupCodes.ObjectHandle;
            ConvertedObject convertedAppIdTable = factory.__n1bbf1b1f1b4a6afa4a627c50(new ConversionState(), appIdTable, scope);
            convertedAppIdTable.dcwg(System.Convert.ToInt64(appIdTable.ObjectHandle, 16));
            objects.cgyc(convertedAppIdTable);
        }

        if (eldeTix.DimensionStyles.CadSymbolTableGroupCodes.IsInit)
        {
            CadDimensionStyleTable dimensionStyleTable = new CadDimensionStyleTable();
            dimensionStyleTable.ObjectHandle = eldeTix.DimensionStyles.CadSymbolTableGroupCodes.ObjectHandle;
            ConvertedObject convertedDimensionStyleTable = factory.__n7680bfc9d1b41f8073c77f98(new ConversionState(), dimensionStyleTable, scope);
            convertedDimensionStyleTable.dcwg(System.Convert.ToInt64(dimensionStyleTable.ObjectHandle, 16));
            objects.cgyc(convertedDimensionStyleTable);
        }
    }

    /// <summary>
    /// Exceptions from one item are caught so the remaining items are still linked.
    /// </summary>
    protected virtual void LinkObjects(ConvertedObjectList objects)
    {
        foreach (ConvertedObject item in objects)
        {
            try
            {
                item.__n6ed7361fbbb09ae9b0c4d438(objects);
            }
            catch (Exception ex)
            {
            }
        }
    }

    /// <summary>
    /// dcwg values and links are already set when an item reaches this point; an item whose call
    /// throws is not passed to the registry.
    /// </summary>
    protected virtual void RegisterObjects(ConvertedObjectList objects)
    {
        foreach (ConvertedObject item in objects)
        {
            try
            {
                // Runs before edqe, so an exception here keeps the item out of the registry.
                item.__ne94d09e47b998632b4202811();
                registry.edqe(item);
            }
            catch (Exception ex)
            {
            }
        }
    }

    /// <summary>
    /// A single call on the whole list, between linking and per-item initialization.
    /// </summary>
    protected virtual void PrepareObjects(ConvertedObjectList objects)
    {
        objects.cgyg();
    }

    protected virtual void InitializeObjects(ConvertedObjectList objects)
    {
        foreach (ConvertedObject item in objects)
        {
            try
            {
                item.__n6967c9c7672ab2c72897c234();
            }
            catch (Exception ex)
            {
            }
        }
    }

    /// <summary>
    /// Overridable; the default factory is built from what scope.dkqn returns.
    /// </summary>
    protected virtual ObjectConverterFactory CreateConverter()
    {
        return ObjectConverterFactory.apbc(scope.dkqn());
    }

    /// <summary>
    /// Lazily yields, in order: all document objects, children of CadDictionary objects, app-id
    /// tables, entities from ejph with their children, then the block, viewport, layer, style,
    /// dimension style, UCS, line type and view tables.
    /// </summary>
    private IEnumerable<CadOwnedObjectBase> GetOwnedObjects()
    {
        foreach (CadBaseObject item in eldeTix.Objects)
        {
            yield return item;
        }

        foreach (CadBaseObject item in eldeTix.Objects)
        {
            // Only dictionaries with at least one child contribute in this pass; other objects
            // were already yielded above.
            if (item is CadDictionary && item.ChildObjects.Count > 0)
            {
                foreach (CadBaseObject child in item.ChildObjects)
                {
                    yield return child;
                }
            }
        }

        // App-id, dimension style and line type collections enumerate as DictionaryEntry, so their
        // values are cast; a value of another type yields null, which then throws inside the try
        // in AddCoreObjects and is skipped.
        foreach (System.Collections.DictionaryEntry entry in eldeTix.AppIdTables)
        {
            yield return entry.Value as CadAppIdTableObject;
        }

        foreach (CadEntityBase item in eldeTix.ejph)
        {
            yield return item;
        }

        // Second pass over ejph yields only the direct children of entities that have any.
        foreach (CadEntityBase item in eldeTix.ejph)
        {
            if (item.ChildObjects.Count > 0)
            {
                foreach (CadEntityBase child in item.ChildObjects)
                {
                    yield return child;
                }
            }
        }

        foreach (CadBlockTableObject item in eldeTix.BlocksTables)
        {
            yield return item;
        }

        foreach (CadVportTableObject item in eldeTix.ViewPorts)
        {
            yield return item;
        }

        foreach (CadLayerTable item in eldeTix.Layers)
        {
            yield return item;
        }

        foreach (CadStyleTableObject item in eldeTix.Styles)
        {
            yield return item;
        }

        foreach (System.Collections.DictionaryEntry entry in eldeTix.DimensionStyles)
        {
            yield return entry.Value as CadDimensionStyleTable;
        }

        foreach (CadUcsTableObject item in eldeTix.UCSs)
        {
            yield return item;
        }

        foreach (System.Collections.DictionaryEntry entry in eldeTix.LineTypes)
        {
            yield return entry.Value as CadLineTypeTableObject;
        }

        foreach (CadViewTableObject item in eldeTix.Views)
        {
            yield return item;
        }
    }

    /// <summary>
    /// Hands the document scope to an initializer through btse; overridable to configure it
    /// differently.
    /// </summary>
    protected virtual void ConfigureInitializer(ObjectInitializer initializer)
    {
        initializer.btse(scope);
    }

    /// <summary>
    /// Default returns the same object unchanged; a subclass can override it to substitute another
    /// ConvertedObject.
    /// </summary>
    protected virtual ConvertedObject WrapObject(ConvertedObject item)
    {
        return item;
    }
}
