/*
 * Converts a parsed CAD source image into a list of output objects and registers each one with a
 * database taken from the supplied context. BuildObjects runs a fixed pipeline. AddOwnedObjects
 * fills a fresh uap with converted symbol tables, blocks, owned objects and block entities, and
 * ResolveObjects, CompleteList, PostProcessObjects and FinalizeObjects then work on that same list
 * in turn. Every conversion goes through one zps factory from CreateFactory, and each result takes
 * its handle from the source object's hexadecimal handle string. Apart from AddOwnedObjects, the
 * four later steps are virtual, so a subclass can replace any of them while BuildObjects keeps
 * their order.
 */
using System;
using System.Collections.Generic;
using ZenviNor.FileFormats.Cad;
using ZenviNor.FileFormats.Cad.CadObjects;
using ZenviNor.FileFormats.Cad.CadObjects.Dictionary;
using ZenviNor.FileFormats.Cad.CadTables;

class CadDocumentBuilder
{
    /// <summary>
    /// Receives every finalized object through blkj in FinalizeObjects; it is set from
    /// context.croy() in the constructor.
    /// </summary>
    private gzm database;
    /// <summary>
    /// The parsed source that the Add methods and GetOwnedObjects read from; only the constructor
    /// and SetSourceImage assign it.
    /// </summary>
    private EldeTix sourceImage;
    /// <summary>
    /// Taken from context.croz() at construction and reached only through the protected accessors
    /// below.
    /// </summary>
    private iiq session;
    /// <summary>
    /// Passed unchanged into every factory call and also used by CreateFactory to choose the
    /// factory, so replacing it through SetOptions before BuildObjects affects the whole run.
    /// </summary>
    private zvv options;
    /// <summary>
    /// These protected accessors let a subclass that overrides a virtual step read or replace the
    /// shared state; a replacement applies to any later step that reads the field.
    /// </summary>
    protected gzm GetDatabase()
    {
return this.database;
    }

    protected void SetDatabase(gzm value)
    {
this.database = value;
    }

    protected EldeTix GetSourceImage()
    {
return sourceImage;
    }

    protected void SetSourceImage(EldeTix value)
    {
sourceImage = value;
    }

    protected iiq GetSession()
    {
return session;
    }

    protected void SetSession(iiq value)
    {
this.session = value;
    }

    protected zvv GetOptions()
    {
return options;
    }

    protected void SetOptions(zvv value)
    {
options = value;
    }

    public CadDocumentBuilder(opf context, EldeTix image, zvv builderOptions)
    {
        this.sourceImage = image;
        this.database = context.croy();
        this.session = context.croz();
        this.options = builderOptions;
    }

    public uap BuildObjects()
    {
        // A fresh list is made on each call, so calling BuildObjects twice converts the source
        // twice and passes a second set of objects to the database.
        uap dwgObjects = new uap();
        this.AddOwnedObjects(dwgObjects);
        // Resolution runs only after every Add step, because each item receives the whole list and
        // may need objects that were added after it.
        this.ResolveObjects(dwgObjects);
        this.CompleteList(dwgObjects);
        this.PostProcessObjects(dwgObjects);
        // Finalization comes last, and each item is passed to the database only after its own
        // finishing call, so the database sees objects that were already resolved and
        // post-processed.
        FinalizeObjects(dwgObjects);
        return dwgObjects;
    }

    protected virtual void AddOwnedObjects(uap objects)
    {
        // One factory serves the whole pass, and its kind is chosen once from the options.
        zps factory = this.CreateFactory();
        // Insertion order is table headers, then block headers, then owned objects, then block
        // contents, and the later passes iterate the list in this order.
        AddSymbolTables(objects, factory);
        AddBlocks(objects, factory);
        foreach (CadOwnedObjectBase owned in GetOwnedObjects())
        {
            try
            {
                // The factory gets the conversion type from the source object itself. A null
                // result means nothing was produced, and the object is dropped without notice.
                ioi converted = factory.epph(owned.__n873fc34b3f20072aa001425a(), owned, new gsk(), this.options);
                if (converted != null)
                {
                    // Handles are hexadecimal text, so "1A" becomes 26. A string that is not valid
                    // hex throws here, and because this is inside the try, only this object is
                    // skipped.
                    converted.btgw(System.Convert.ToInt64(owned.ObjectHandle, 16));
                    objects.drda(converted);
                }
            }
            catch
            {
            }
        }

        AddBlockEntities(objects, factory);
    }

    private void AddBlocks(uap objects, zps factory)
    {
        CadBlockEntity block = null;
        foreach (System.Collections.DictionaryEntry blocksTable in this.sourceImage.BlockEntities)
        {
            block = blocksTable.Value as CadBlockEntity;
            // Each block adds a block object and, when an end entity is present, a matching end
            // object right after it. This method has no try, so a bad handle here propagates out
            // of BuildObjects.
            if (block != null)
            {
                ioi blockObject = factory.__n9437efce4a018f53f2450405(new gsk(), block, this.options);
                blockObject.btgw(System.Convert.ToInt64(block.BlockHandle, 16));
                objects.drda(blockObject);
                if (block.CadEndBlockNameEntity != null)
                {
                    ioi endBlockObject = factory.__ncfe9bb5d5ac90eedd2a3c1b7(new gsk(), block.CadEndBlockNameEntity, this.options);
                    endBlockObject.btgw(System.Convert.ToInt64(block.CadEndBlockNameEntity.ObjectHandle, 16));
                    objects.drda(endBlockObject);
                }
            }
        }
    }

    private void AddBlockEntities(uap objects, zps factory)
    {
        CadBlockEntity block = null;
        foreach (System.Collections.DictionaryEntry entry in this.sourceImage.BlockEntities)
        {
            block = entry.Value as CadBlockEntity;
            if (block != null)
            {
                // A block whose lower-cased name ends with the first ojl.cqsv string, or contains
                // the second, is skipped together with all its entities.
                string name = block.Name.ToLower();
                if (name.EndsWith(ojl.cqsv(602021778)) || name.Contains(ojl.cqsv(602021856)))
                    continue;
                foreach (CadEntityBase entity in block.Entities)
                {
                    try
                    {
                        ioi converted = factory.epph(entity.__n873fc34b3f20072aa001425a(), entity, new gsk(), this.options);
                        if (converted != null)
                        {
                            converted.btgw(System.Convert.ToInt64(entity.ObjectHandle, 16));
                            objects.drda(converted);
                            // Children are added only when their parent converted, and directly
                            // after it. Only one level is added, because AddChildEntities does not
                            // recurse.
                            this.AddChildEntities(entity, objects, factory);
                        }
                    }
                    catch
                    {
                    }
                }
            }
        }
    }

    private void AddSymbolTables(uap objects, zps factory)
    {
        // A table header is added only when its group codes were initialised in the source. The
        // new table object carries just the header's handle, and that is all the factory is given.
        if (this.sourceImage.BlocksTables.CadSymbolTableGroupCodes.IsInit)
        {
            var cadBlockTableObject = new CadBlockTableObject { ObjectHandle = this.sourceImage.BlocksTables.CadSymbolTableGroupCodes.ObjectHandle };
            ioi blockTable = factory.__n1a994f7d5df76b53e131c4d8(new gsk(), cadBlockTableObject, this.options);
            blockTable.btgw(System.Convert.ToInt64(cadBlockTableObject.ObjectHandle, 16));
            objects.drda(blockTable);
        }
        if (this.sourceImage.Layers.CadSymbolTableGroupCodes.IsInit)
        {
            // The layer table is the only header that also copies the hard and soft owners from
            // the source.
            var cadLayerTable = new CadLayerTable
            {
                ObjectHandle = this.sourceImage.Layers.CadSymbolTableGroupCodes.ObjectHandle,
                HardOwner = this.sourceImage.Layers.CadSymbolTableGroupCodes.HardOwner,
                SoftOwner = this.sourceImage.Layers.CadSymbolTableGroupCodes.SoftOwner,
            };
            ioi layerTable = factory.__n6171a48d00163baade98e0cb(new gsk(), cadLayerTable, this.options);
            layerTable.btgw(System.Convert.ToInt64(cadLayerTable.ObjectHandle, 16));
            objects.drda(layerTable);
        }

        if (this.sourceImage.Styles.CadSymbolTableGroupCodes.IsInit)
        {
            var cadStyleTableObject = new CadStyleTableObject { ObjectHandle = this.sourceImage.Styles.CadSymbolTableGroupCodes.ObjectHandle };
            ioi styleTable = factory.__n7a05cbd5a311973ad5af8abc(new gsk(), cadStyleTableObject, this.options);
            styleTable.btgw(System.Convert.ToInt64(cadStyleTableObject.ObjectHandle, 16));
            objects.drda(styleTable);
        }

        if (this.sourceImage.LineTypes.CadSymbolTableGroupCodes.IsInit)
        {
            var cadLineTypeTableObject = new CadLineTypeTableObject { ObjectHandle = this.sourceImage.LineTypes.CadSymbolTableGroupCodes.ObjectHandle };
            ioi lineTypeTable = factory.__nd2ca7672c91570be8585afd7(new gsk(), cadLineTypeTableObject, this.options);
            lineTypeTable.btgw(System.Convert.ToInt64(cadLineTypeTableObject.ObjectHandle, 16));
            objects.drda(lineTypeTable);
        }

        if (this.sourceImage.Views.CadSymbolTableGroupCodes.IsInit)
        {
            var cadViewTableObject = new CadViewTableObject { ObjectHandle = this.sourceImage.Views.CadSymbolTableGroupCodes.ObjectHandle };
            ioi viewTable = factory.__nd332d4cf49f04809a247e592(new gsk(), cadViewTableObject, this.options);
            viewTable.btgw(System.Convert.ToInt64(cadViewTableObject.ObjectHandle, 16));
            objects.drda(viewTable);
        }

        if (this.sourceImage.UCSs.CadSymbolTableGroupCodes.IsInit)
        {
            var cadUcsTableObject = new CadUcsTableObject
            {
                ObjectHandle = this.sourceImage.UCSs.CadSymbolTableGroupCodes.ObjectHandle
            };
            ioi ucsTable = factory.__nc5d7ed0f4337e9453036e696(new gsk(), cadUcsTableObject, this.options);
            ucsTable.btgw(System.Convert.ToInt64(cadUcsTableObject.ObjectHandle, 16));
            objects.drda(ucsTable);
        }

        if (this.sourceImage.ViewPorts.CadSymbolTableGroupCodes.IsInit)
        {
            var cadVportTableObject = new CadVportTableObject { ObjectHandle = this.sourceImage.ViewPorts.CadSymbolTableGroupCodes.ObjectHandle };
            ioi vportTable = factory.__n95c862565eb883fe3dfb8d52(new gsk(), cadVportTableObject, this.options);
            vportTable.btgw(System.Convert.ToInt64(cadVportTableObject.ObjectHandle, 16));
            objects.drda(vportTable);
        }

        if (this.sourceImage.AppIdTables.CadSymbolTableGroupCodes.IsInit)
        {
            var cadAppIdTableObject = new CadAppIdTableObject { ObjectHandle = this.sourceImage.AppIdTables.CadSymbolTableGroupCodes.ObjectHandle };
            ioi appIdTable = factory.__n845e20bc3eb54989a70427a1(new gsk(), cadAppIdTableObject, this.options);
            appIdTable.btgw(System.Convert.ToInt64(cadAppIdTableObject.ObjectHandle, 16));
            objects.drda(appIdTable);
        }

        if (this.sourceImage.DimensionStyles.CadSymbolTableGroupCodes.IsInit)
        {
            var cadDimensionStyleTable = new CadDimensionStyleTable { ObjectHandle = this.sourceImage.DimensionStyles.CadSymbolTableGroupCodes.ObjectHandle };
            ioi dimensionStyleTable = factory.__nbc2d106471a055b3ce6d3dc4(new gsk(), cadDimensionStyleTable, this.options);
            dimensionStyleTable.btgw(System.Convert.ToInt64(cadDimensionStyleTable.ObjectHandle, 16));
            objects.drda(dimensionStyleTable);
        }
    }

    private void AddChildEntities(CadEntityBase parent, uap objects, zps factory)
    {
        // There is no try here, so an exception from one child reaches the try in
        // AddBlockEntities. That try then skips the remaining children of this entity, while the
        // parent stays in the list.
        foreach (CadEntityBase child in parent.ChildObjects)
        {
            ioi converted = factory.epph(child.__n873fc34b3f20072aa001425a(), child, new gsk(), this.options);
            if (converted != null)
            {
                converted.btgw(System.Convert.ToInt64(child.ObjectHandle, 16));
                objects.drda(converted);
            }
        }
    }

    protected virtual void ResolveObjects(uap objects)
    {
        // Each item gets the complete list to resolve its references. A failure on one item is
        // swallowed, and the loop carries on with the next.
        foreach (ioi item in objects)
        {
            try
            {
                item.__n3c8522a95aeb4058209b65b9(objects);
            }
            catch { }
        }
    }

    protected virtual void FinalizeObjects(uap objects)
    {
        foreach (ioi item in objects)
        {
            try
            {
                item.__n24835b1ad355d7a7fccd735b();
                this.database.blkj(item);
            }
            catch { }
        }
    }

    protected virtual void CompleteList(uap objects)
    {
        // Runs once, on the whole list, between resolving and post-processing.
        objects.drde();
    }

    protected virtual void PostProcessObjects(uap objects)
    {
        // Works per item, like the resolve pass, and an exception from one item does not stop the
        // others.
        foreach (ioi item in objects)
        {
            try
            {
                item.__ncbcbc97aca47e985bcb44311();
            }
            catch { }
        }
    }

    protected virtual zps CreateFactory()
    {
// The factory is chosen from options.eqvz(); overriding this method changes how every object in
// the build is converted.
return zps.eppf(this.options.eqvz());
    }

    /// <summary>
    /// Lazily yields, in a fixed order, the top-level objects, the children of non-empty
    /// dictionaries, the app ids, the entities in eshv and their direct children, and then the
    /// entries of each symbol table. Entries read through DictionaryEntry values use as, so a value
    /// of another type comes out as null, and the caller's try drops it when it calls into that
    /// null.
    /// </summary>
    private System.Collections.Generic.IEnumerable<CadOwnedObjectBase> GetOwnedObjects()
    {
        foreach (CadBaseObject obj in this.sourceImage.Objects)
        {
            yield return obj;
        }

        // This is a second pass over Objects, so every dictionary's children come after all
        // top-level objects rather than next to their parent.
        foreach (CadBaseObject dictionary in this.sourceImage.Objects)
            if (dictionary is CadDictionary && dictionary.ChildObjects.Count > 0)
                foreach (CadBaseObject child in dictionary.ChildObjects)
        {
            yield return child;
        }

        foreach (System.Collections.DictionaryEntry appId in this.sourceImage.AppIdTables)
        {
            yield return appId.Value as CadAppIdTableObject;
        }

        foreach (CadEntityBase entity in this.sourceImage.eshv)
        {
            yield return entity;
        }

        // As with dictionaries, entity children are gathered in a separate pass and follow all
        // top-level entities.
        foreach (CadEntityBase parent in this.sourceImage.eshv)
            if (parent.ChildObjects.Count > 0)
                foreach (CadEntityBase child in parent.ChildObjects)
        {
            yield return child;
        }

        foreach (CadBlockTableObject blockTable in this.sourceImage.BlocksTables)
        {
            yield return blockTable;
        }

        foreach (CadVportTableObject viewport in this.sourceImage.ViewPorts)
        {
            yield return viewport;
        }

        foreach (CadLayerTable layer in this.sourceImage.Layers)
        {
            yield return layer;
        }

        foreach (CadStyleTableObject style in this.sourceImage.Styles)
        {
            yield return style;
        }

        foreach (System.Collections.DictionaryEntry dimensionStyle in this.sourceImage.DimensionStyles)
        {
            yield return dimensionStyle.Value as CadDimensionStyleTable;
        }

        foreach (CadUcsTableObject ucs in this.sourceImage.UCSs)
        {
            yield return ucs;
        }

        foreach (System.Collections.DictionaryEntry lineType in this.sourceImage.LineTypes)
        {
            yield return lineType.Value as CadLineTypeTableObject;
        }

        foreach (CadViewTableObject view in this.sourceImage.Views)
        {
            yield return view;
        }
    }

    protected virtual void ApplyOptions(jrx target)
    {
        // Hands the shared options to target through byfk.
        target.byfk(this.options);
    }

    protected virtual ioi PassThrough(ioi item)
    {
        // Returns its argument as is; a subclass can override it to substitute an item.
        return item;
    }
}
