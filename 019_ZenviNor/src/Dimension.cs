/*
 * Turns a set of CAD entity records into drawable objects, which Build then post-processes in a
 * fixed order. CreateObjects filters the records by id and makes an object from each through a
 * factory. It copies layer, colour, id, line weight and owner onto each object, then collects
 * them. The collection then gets its handles adjusted and each object fills in nested entities and
 * post-processes against the document. After that the document's objects are refreshed, dimension
 * blocks are attached and xdata names are set. The four fields are shared by every step and come
 * from a constructor or the protected setters.
 */
using System;
using System.Threading;
using ZenviNor.FileFormats.Cad.CadObjects;

internal class Dimension
{
    private CadEntityCollection _entities;
    private CadDocument _document;
    private CadEntityFilter _entityFilter;
    private CadOwnerReference _owner;

    /// <summary>
    /// Takes the entity records and the id filter from the load context rather than as arguments.
    /// </summary>
    public Dimension(CadLoadContext loadContext, CadDocument document, CadOwnerReference owner)
    {
        this._document = document;
        _entities = loadContext.GetEntities();
        _entityFilter = loadContext.GetEntityFilter();
        this._owner = owner;
    }

    public Dimension(CadEntityCollection entities, CadEntityFilter entityFilter, CadDocument document, CadOwnerReference owner)
    {
        this._document = document;
        _entities = entities;
        _entityFilter = entityFilter;
        this._owner = owner;
    }

    /// <summary>
    /// Leaves all four fields null, so a derived class must set them through the setters before
    /// Build. With a null entity collection, the foreach in CreateObjects throws outside its try
    /// block.
    /// </summary>
    protected Dimension()
    {
    }

    protected CadEntityCollection GetEntities()
    {
        CadEntityCollection result = _entities;
        return result;
    }

    protected void SetEntities(CadEntityCollection entities)
    {
        _entities = entities;
    }

    protected CadDocument GetDocument()
    {
        CadDocument result = _document;
        return result;
    }

    protected void SetDocument(CadDocument document)
    {
        _document = document;
    }

    protected CadEntityFilter GetEntityFilter()
    {
        CadEntityFilter result = _entityFilter;
        return result;
    }

    protected void SetEntityFilter(CadEntityFilter entityFilter)
    {
        _entityFilter = entityFilter;
    }

    protected CadOwnerReference GetOwner()
    {
        CadOwnerReference result = _owner;
        return result;
    }

    protected void SetOwner(CadOwnerReference owner)
    {
        _owner = owner;
    }

    /// <summary>
    /// Builds the drawable objects from the entities
    /// </summary>
    public void Build()
    {
        Build(CancellationToken.None);
    }

    /// <summary>
    /// Builds the drawable objects from the entities
    /// </summary>
    /// <param name="token">Signaling of a CancellationToken</param>
    public void Build(CancellationToken token)
    {
        // Each step works on the objects the step before produced. Block records and xdata names
        // are resolved last, after the document's objects are refreshed.
        CadObjectCollection2 drawableEntities = new CadObjectCollection2();
        CreateObjects(drawableEntities, token);
        ResolveReferences(drawableEntities);
        EnumNestedObjects(drawableEntities);
        PostProcessDrawableEntities(drawableEntities);
        GetDocument().GetObjects().Refresh();
        LoadDimensionBlocks(drawableEntities);
    }

    /// <summary>
    /// A null or empty block name leaves the dimension without a block record. Otherwise the record
    /// is looked up by name in the document.
    /// </summary>
    void LoadBlockIfDimensionalEnity(CadDimensionBase cadDimension)
    {
        bool hasBlockName = !string.IsNullOrEmpty(cadDimension.BlockName);
        if (hasBlockName)
        {
            cadDimension.SetBlockRecord(_document.GetBlockRecords()[cadDimension.BlockName]);
        }
    }

    /// <summary>
    /// Only these seven dimension types get a block; other hosts are left as they are. For these
    /// types the host must be a CadDimensionHolder whose entity is a CadDimensionBase, as the casts
    /// throw otherwise and the caller does not catch it.
    /// </summary>
    void LoadBlockIfDimensionHost(ICadDimensionHost dimensionHost)
    {
        CadObjectType objectType = dimensionHost.GetObjectType();
        switch (objectType)
        {
            case CadObjectType.AlignedDimension:
            case CadObjectType.Angular3PointDimension:
            case CadObjectType.AngularDimension:
            case CadObjectType.ArcLengthDimension:
            case CadObjectType.OrdinateDimension:
            case CadObjectType.RadialDimension:
            case CadObjectType.RotatedDimension:
                CadBaseEntity entity = ((CadDimensionHolder)dimensionHost).GetEntity();
                LoadBlockIfDimensionalEnity((CadDimensionBase)entity);
                break;
        }
    }

    /// <summary>
    /// Names each xdata entry after the named object its key handle points to. Entries that are
    /// null, have no data or have no key keep their name. An exception from one lookup is
    /// swallowed, so that entry keeps its old name and the loop goes on to the next.
    /// </summary>
    void UpdateXdataNames(CadObjectCollection2 entities, ICadObject entity)
    {
        CadBase cadObject = entity.GetCadObject();
        if (cadObject != null && cadObject.XdataContainer != null && cadObject.XdataContainer.Xdatas != null)
        {
            foreach (CadXdata xdataItem in cadObject.XdataContainer.Xdatas)
            {
                if (xdataItem != null && xdataItem.DataList != null && xdataItem.DataList.Count > 0)
                {
                    try
                    {
                        CadXdataKey item = xdataItem.XdataKey;
                        if (item != null)
                        {
                            ICadObject keyObj = entities.GetById(item.GetHandle());
                            if (keyObj is CadNamedObjectRef)
                            {
                                xdataItem.Name = ((CadNamedObjectRef)keyObj).GetName();
                            }
                        }
                    }
                    catch
                    {
                    }
                }
            }
        }
    }

    void LoadDimensionBlocks(CadObjectCollection2 entities)
    {
        foreach (ICadObject entity in entities)
        {
            if (entity is ICadDimensionHost)
            {
                LoadBlockIfDimensionHost((ICadDimensionHost)entity);
            }

            UpdateXdataNames(entities, entity);
        }
    }

    protected virtual void CreateObjects(CadObjectCollection2 drawableEntities, CancellationToken token)
    {
        ICadObject baseDrawable;
        CadObjectFactory drawHelper = CreateObjectFactory();
        foreach (ICadEntityRecord cadEntityBase in _entities)
        {
            // This check sits outside the try, so cancellation propagates out of Build. Any other
            // exception only skips the current record.
            token.ThrowIfCancellationRequested();
            try
            {
                // A null result from the factory means the record is skipped.
                if (IsIncluded(cadEntityBase.GetId()))
                {
                    baseDrawable = drawHelper.Create(cadEntityBase.GetEntity(), _owner);

                    if (baseDrawable != null)
                    {
                        AssignOwner(baseDrawable);

                        baseDrawable.SetLayerIndex(cadEntityBase.GetLayerIndex());
                        baseDrawable.SetColorIndex(cadEntityBase.GetColorIndex());
                        baseDrawable.SetId(cadEntityBase.GetId());
                        baseDrawable.SetLineWeight(cadEntityBase.GetLineWeight());
                        // An override may return a different object; that returned object is the
                        // one normalised and added.
                        baseDrawable = PrepareObject(baseDrawable);
                        baseDrawable.CreateNormalizedObject();
                        drawableEntities.Add(baseDrawable);
                    }
                }
            }
            catch (Exception)
            {
            }
        }
    }

    protected virtual bool IsIncluded(long id)
    {
        // With the filter disabled every id passes. With it enabled, only ids it contains pass;
        // e.g. a filter holding {5} lets through id 5 alone.
        bool result = _entityFilter.IsEnabled() ? _entityFilter.Contains(id) : true;
        return result;
    }

    /// <summary>
    /// The base hook returns the object unchanged.
    /// </summary>
    protected virtual ICadObject PrepareObject(ICadObject baseDrawable)
    {
        ICadObject dbjcts = baseDrawable;
        return dbjcts;
    }

    protected virtual void AssignOwner(ICadObject baseDrawable)
    {
        baseDrawable.SetOwner(_owner);
    }

    protected virtual void ResolveReferences(CadObjectCollection2 drawableEntities)
    {
        drawableEntities.AdjustHandles();
    }

    protected virtual CadObjectFactory CreateObjectFactory()
    {
        CadObjectFactory baseObjectFactory = CadObjectFactory.CreateFactory(_owner);
        return baseObjectFactory;
    }

    /// <summary>
    /// Each object receives the whole collection it is part of. A failure in one object is
    /// swallowed and the rest still run.
    /// </summary>
    void EnumNestedObjects(CadObjectCollection2 drawableEntities)
    {
        foreach (ICadObject entity in drawableEntities)
        {
            try
            {
                entity.FillEntities(drawableEntities);
            }
            catch
            {
            }
        }
    }

    /// <summary>
    /// Errors are swallowed per object, so one failing post-process does not stop the others.
    /// </summary>
    private void PostProcessDrawableEntities(CadObjectCollection2 drawableEntities)
    {
        foreach (ICadObject entity in drawableEntities)
        {
            try
            {
                entity.PostProcessEntity(_document);
            }
            catch
            {
            }
        }
    }
}
