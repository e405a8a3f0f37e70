/*
 * Stores IFC entities keyed by label and keeps several lookups in step with that map. Adding an
 * entity puts it in the label map first and then indexes it. Containers go into a collection,
 * named entities add their global id to a list and map their linked items' labels to that id, and
 * a unit entity becomes the registry. Removing by label reverses these steps for the stored
 * entity. The indexes change only through AddEntity and RemoveEntity, so replacing the map with
 * SetEntityMap leaves them describing the old contents.
 */
using System.Collections.Generic;
using ZenviNor.FileFormats.Ifc;

internal sealed class EntityModel : IIfcEntityCollection, IEnumerable<IIfcEntity>
{
    private IfcCollection<IIfcContainer> entities;
    private IDictionary<int, string> nameMap;
    private IList<string> names;
    private IIfcUnitEntity registry;
    private IDictionary<int, IIfcEntity> entityMap;
    private string defaultName;

    /// <summary>
    /// Starts with empty collections; the registry and the default name stay null until set.
    /// </summary>
    public EntityModel()
    {
        SetEntities(new IfcCollection<IIfcContainer>(typeof(IIfcContainer)));
        SetNameMap(new Dictionary<int, string>());
        SetNames(new List<string>());
        SetEntityMap(new Dictionary<int, IIfcEntity>());
    }

    public IfcCollection<IIfcContainer> GetEntities()
    {


        return entities;
    }

    private void SetEntities(IfcCollection<IIfcContainer> value)
    {

        entities = value;
    }

    public IDictionary<int, string> GetNameMap()
    {


        return nameMap;
    }

    private void SetNameMap(IDictionary<int, string> value)
    {

        nameMap = value;
    }

    public IList<string> GetNames()
    {


        return names;
    }

    private void SetNames(IList<string> value)
    {

        names = value;
    }

    public IIfcUnitEntity GetRegistry()
    {


        return registry;
    }

    private void SetRegistry(IIfcUnitEntity value)
    {

        registry = value;
    }

    public IDictionary<int, IIfcEntity> GetEntityMap()
    {


        return entityMap;
    }

    public void SetEntityMap(IDictionary<int, IIfcEntity> value)
    {

        entityMap = value;
    }

    public string GetDefaultName()
    {


        return defaultName;
    }

    public void SetDefaultName(string value)
    {

        defaultName = value;
    }

    /// <summary>
    /// Throws for an unknown label; use TryGetEntity to check first.
    /// </summary>
    public IIfcEntity this[int label]
    {

        get
        {

            return GetEntityMap()[label];
        }
    }

    private void IndexEntity(IIfcEntity entity)
    {

        // An entity can match several of these interfaces, and it is then indexed under each one.
        if (((object)entity) is IIfcContainer)
        {

            GetEntities().Add((IIfcContainer)(object)entity);
        }
        if (((object)entity) is IIfcNamedEntity)
        {

            IIfcNamedEntity namedEntity = (IIfcNamedEntity)(object)entity;
            GetNames().Add(namedEntity.GetGlobalId());
            // Only select values whose Value is ILinkedItems are mapped, and the first named
            // entity to claim a label keeps it; e.g. a later entity that also links label 7 does
            // not overwrite the earlier id.
            foreach (IIfcSelect item in namedEntity.__n1310ceddcf2201ef6309d56e())
            {

                ILinkedItems linkedItems = item.Value as ILinkedItems;
                if (linkedItems == null)
                {
                    continue;
                }


                if (!GetNameMap().ContainsKey(linkedItems.EntityLabel))
                {

                    GetNameMap().Add(linkedItems.EntityLabel, namedEntity.GetGlobalId());
                }
            }
        }
        if (((object)entity) is IIfcUnitEntity)
        {

            // Each unit entity added replaces the registry, so the last one added wins.
            SetRegistry((IIfcUnitEntity)(object)entity);
        }
    }

    public void AddEntity(int label, IIfcEntity entity)

    {

        // Add throws on a duplicate label before any indexing, so a failed add leaves the indexes
        // untouched.
        GetEntityMap().Add(label, entity);
        IndexEntity(entity);
    }

    public void AddEntity(IIfcEntity entity)

    {

        AddEntity(entity.EntityLabel, entity);
    }

    public bool RemoveEntity(int label)

    {


        // Returns false without touching the indexes when the label is absent; otherwise the
        // stored entity, not one supplied by the caller, is unindexed.
        if (!GetEntityMap().TryGetValue(label, out var value))
        {
            return false;
        }
        GetEntityMap().Remove(label);
        UnindexEntity(value);
        return true;
    }

    public bool RemoveEntity(IIfcEntity entity)

    {

        if (entity == null)
        {
            return false;
        }
        // Looks up by the entity's label, so a different object with the same label is the one
        // that gets removed.
        return RemoveEntity(entity.EntityLabel);
    }

    private void UnindexEntity(IIfcEntity entity)

    {

        if (((object)entity) is IIfcContainer)
        {

            GetEntities().Remove((IIfcContainer)(object)entity);
        }
        if (((object)entity) is IIfcNamedEntity)
        {

            IIfcNamedEntity namedEntity = (IIfcNamedEntity)(object)entity;
            // Removes one occurrence of the global id, so ids added by several entities go away
            // one per entity.
            GetNames().Remove(namedEntity.GetGlobalId());
            foreach (IIfcSelect item in namedEntity.__n1310ceddcf2201ef6309d56e())
            {

                ILinkedItems linkedItems = item.Value as ILinkedItems;
                if (linkedItems == null)
                {
                    continue;
                }


                // Removes the label only when the name map entry holds this entity's global id.
                if (GetNameMap().TryGetValue(linkedItems.EntityLabel, out var owner)
                    && owner == namedEntity.GetGlobalId())
                {

                    GetNameMap().Remove(linkedItems.EntityLabel);
                }
            }
        }
        // The registry is cleared only when it is this very object, and it stays null even if
        // another unit entity remains in the map.
        if (((object)entity) is IIfcUnitEntity && (object)GetRegistry() == (object)entity)
        {

            SetRegistry(null);
        }
    }

    public bool ContainsId(int label)

    {

        return GetEntityMap().ContainsKey(label);
    }

    public bool TryGetEntity(int label, out IIfcEntity entity)

    {

        return GetEntityMap().TryGetValue(label, out entity);
    }

    public IfcCollection<TIfcEntity> OfType<TIfcEntity>() where TIfcEntity : IIfcEntity
    {

        // Builds a new collection on each call by scanning every stored entity, so entities added
        // later do not appear in a collection already returned.
        IfcCollection<TIfcEntity> ifcCollection = new IfcCollection<TIfcEntity>(typeof(TIfcEntity));
        foreach (IIfcEntity value in GetEntityMap().Values)
        {
            if (!(((object)value) is TIfcEntity))
            {
                continue;
            }


            ifcCollection.Add((TIfcEntity)(object)value);
        }
        return ifcCollection;
    }

    public IEnumerator<IIfcEntity> GetEnumerator()
    {


        // Enumerates the map's values in whatever order the dictionary yields, not necessarily
        // insertion or label order.
        return GetEntityMap().Values.GetEnumerator();
    }

    global::System.Collections.IEnumerator global::System.Collections.IEnumerable.GetEnumerator()
    {


        return GetEntityMap().Values.GetEnumerator();
    }
}
