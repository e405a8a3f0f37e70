/*
 * Builds an in-memory set of IFC entities from parsed STEP records by reflection. The constructor
 * picks an entity factory and a type lookup from the schema name prefix. Initialize must then be
 * called with the record dictionary, and it passes every record through GetOrCreateEntity. Each
 * entity is created by name and filled by PopulateEntity, which pairs writable properties in order
 * with the record's attribute queue. AssignAttribute converts each attribute by its kind,
 * recursing for typed values, lists and references. References to other records are resolved on
 * demand through ResolveEntity, and EntityStore keeps each finished entity under its id so later
 * lookups return the cached instance.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.Header;
using ZenviNor.CadExceptions.ImageFormats;

internal sealed class IfcEntityLoader
{
    /// <summary>
    /// Set only by Initialize and read by ResolveEntity, so any path that resolves a reference
    /// before Initialize fails on a null dictionary.
    /// </summary>
    private IDictionary<int, ParsedRecord4> records;
    private readonly IEntityLookup entityLookup;
    private readonly ITypeLookup typeLookup;
    /// <summary>
    /// Receives every built entity keyed by its record id, and is also written into properties
    /// marked with ContainerAttribute.
    /// </summary>
    internal readonly IIfcEntityCollection EntityStore = new EntityModel();
    private readonly ReflectionPropertyHelper propertyHelper = new ReflectionPropertyHelper();
    /// <summary>
    /// Only the first matching prefix applies. If none matches, both lookups stay null, and the
    /// first record handled by GetOrCreateEntity then throws a NullReferenceException at
    /// FindEntity.
    /// </summary>
    public IfcEntityLoader(string schema)
    {
        if (schema.StartsWith(ResourceStrings2.GetString(-923464966), System.StringComparison.OrdinalIgnoreCase))
        {
            entityLookup = new IfcEntityFactory();
            typeLookup = new IfcTypeRegistry2();
            EntityStore.SetDefaultName(ResourceStrings2.GetString(-923465009));
        }
        else if (schema.StartsWith(ResourceStrings2.GetString(-923465003), System.StringComparison.OrdinalIgnoreCase))
        {
            entityLookup = new IfcEntityRegistry2();
            typeLookup = new IfcTypeResolver();
            EntityStore.SetDefaultName(ResourceStrings2.GetString(-923465000));
        }
        else if (schema.StartsWith(ResourceStrings2.GetString(-923465042), System.StringComparison.OrdinalIgnoreCase))
        {
            entityLookup = new IfcEntityRegistry();
            typeLookup = new IfcTypeRegistry();
            EntityStore.SetDefaultName(ResourceStrings2.GetString(-923347823));
        }
    }
    private object CreateInstance(Type entityType)
    {
        // Passing true lets Activator use a non-public parameterless constructor.
        return System.Activator.CreateInstance(entityType, true);
    }
    private object CreateCollection(Type collectionType, Type elementType)
    {
        object[] args = new object[1];
        args[0] = elementType;
        // The element type is the single constructor argument, so every collection type used here
        // needs a constructor that takes a Type.
        return System.Activator.CreateInstance(collectionType, args);
    }
    private IIfcEntity ResolveEntity(int id)
    {
        if (records.TryGetValue(id, out ParsedRecord4 header))
        {
            return GetOrCreateEntity(header);
        }
        // A reference to a missing record yields null. A property then receives null, while
        // AddToCollection drops it.
        return default;
    }
    private IIfcEntity GetOrCreateEntity(ParsedRecord4 step)
    {
        int id = step.GetCode();
        // The cache check comes first so an entity reached both from Initialize and through a
        // reference is not rebuilt. The entity is stored only after it has been populated.
        if (EntityStore.TryGetEntity(id, out var entity))
        {
            return entity;
        }
        entity = entityLookup.FindEntity(step.GetName());
        PopulateEntity(entity, step.GetItems(), step.GetCode());
        EntityStore.AddEntity(id, entity);
        return entity;
    }
    /// <summary>
    /// Attributes are consumed strictly in the order GetWritableProperties returns properties, so
    /// that order must match the record's attribute order. Ignore, Container and EntityLabel
    /// properties consume nothing. For IIfcType and header items every other property consumes one
    /// attribute. Dequeue throws when attributes run out, and surplus attributes are left unused.
    /// id may be null only when no property carries EntityLabelAttribute, because id.Value throws
    /// otherwise.
    /// </summary>
    public void PopulateEntity(object parent, List<NamedNode4> attributes, int? id)
    {
        Queue<NamedNode4> attributes_queue = default;
        var properties = this.propertyHelper.GetWritableProperties(parent.GetType());
        Queue<NamedNode4> attributes_queue1 = new Queue<NamedNode4>(attributes);
        attributes_queue = attributes_queue1;
        foreach (var prop in properties)
        {
            if (System.Attribute.IsDefined(prop, typeof(IgnoreAttribute)))
            {
                continue;
            }
            if (System.Attribute.IsDefined(prop, typeof(ContainerAttribute)))
            {
                ReflectionPropertyHelper.SetPropertyValue(parent, prop, this.EntityStore);
            }
            else if (System.Attribute.IsDefined(prop, typeof(EntityLabelAttribute)))
            {
                ReflectionPropertyHelper.SetPropertyValue(parent, prop, id.Value);
            }
            else if (System.Attribute.IsDefined(prop, typeof(EntityAttributeAttribute))
                || parent is IIfcType
                || parent is IIfcHeaderItem)
            {
                AssignAttribute(parent, prop, attributes_queue.Dequeue(), null);
                continue;
            }
        }
    }
    private void AssignAttribute(object parent, PropertyInfo prop, NamedNode4 attribute, object[] indeces)
    {
        // An attribute whose text equals either of these two resource strings is skipped, and the
        // property keeps its default.
        if (attribute.GetName() == ResourceStrings2.GetString(-923331288) || attribute.GetName() == ResourceStrings2.GetString(-923336345))
        {
            return;
        }
        object entity = default;
        var type = prop.PropertyType;
        switch (attribute.GetDataType())
        {
            // Unrecognized kinds leave the property untouched.
            default:
                return;
            // When the property type is concrete and turns out to be an IIfcType, it acts as a
            // wrapper: it is assigned first and then filled with this same attribute as its only
            // input. In every other case, abstract types included, the attribute text is turned
            // into a record id and the referenced entity is resolved.
            case AttributeKind.Entity:
                if (!type.IsAbstract)
                {
                    entity = CreateInstance(prop.PropertyType);
                    if (entity is IIfcType)
                    {
                        ReflectionPropertyHelper.SetPropertyValue(parent, prop, entity, indeces);
                        PopulateEntity(entity, new List<NamedNode4>() { attribute }, null);
                        return;
                    }
                }
                ReflectionPropertyHelper.SetPropertyValue(parent, prop, ResolveEntity(TextSectionParser.ParseNumberAfterFirstChar(attribute.GetName())), indeces);
                break;
            // A literal that parses is assigned directly. When parsing gives null, the property
            // type is built and, if it is an IIfcType, filled from the same attribute, so the
            // inner literal is parsed against the wrapper's own property type. A type that cannot
            // be constructed leaves the property unset.
            case AttributeKind.Literal:
                object literal2 = LiteralParser.ParseLiteral(attribute.GetName(), type);
                if (literal2 != null)
                {
                    ReflectionPropertyHelper.SetPropertyValue(parent, prop, literal2, indeces);
                    break;
                }
                try
                {
                    entity = CreateInstance(prop.PropertyType);
                }
                catch (Exception)
                {
                    break;
                }
                if (entity is IIfcType)
                {
                    ReflectionPropertyHelper.SetPropertyValue(parent, prop, entity, indeces);
                    PopulateEntity(entity, new List<NamedNode4>() { attribute }, null);
                    return;
                }
                break;
            case AttributeKind.List:
                // A wrapper type is handed the whole list again as one List node, so that its own
                // property builds the collection.
                if (typeof(IIfcType).IsAssignableFrom(prop.PropertyType))
                {
                    entity = CreateInstance(prop.PropertyType);
                    ReflectionPropertyHelper.SetPropertyValue(parent, prop, entity, indeces);
                    PopulateEntity(entity, new List<NamedNode4> { new NamedNode4(attribute.GetName(), AttributeKind.List, attribute.GetChildren()) }, null);
                    return;
                }
                // For an element of a two-dimensional collection, the item type comes from the
                // parent collection's TypeOfT. Otherwise the property must carry a TypeReference
                // attribute, and without one, reading TargetType throws a NullReferenceException.
                var attrType = parent.GetType();
                Type itemType;
                if (attrType.IsGenericType &&
                    typeof(IfcCollection2D<>) == attrType.GetGenericTypeDefinition())
                {
                    itemType = ((IfcCollection)parent).TypeOfT;
                }
                else
                {
                    itemType = ((TypeReference)System.Attribute.GetCustomAttribute(prop, typeof(TypeReference))).TargetType;
                }
                var collection = (IfcCollection)CreateCollection(prop.PropertyType, itemType);
                ReflectionPropertyHelper.SetPropertyValue(parent, prop, collection, indeces);
                // This items property, looked up by a resource-string name, is written with index
                // i in the recursive calls below. Each child is added first and then assigned at
                // its position.
                var prop_items = collection.GetType().GetProperty(ResourceStrings2.GetString(-923465037));
                for (int i = 0; i < attribute.GetChildren().Count; i++)
                {
                    var item = attribute.GetChildren()[i];
                    // Nested lists add one inner collection per row, then recurse into that row at
                    // index i.
                    if (prop.PropertyType.IsGenericType &&
                        typeof(IfcCollection2D<>) == prop.PropertyType.GetGenericTypeDefinition())
                    {
                        AddToCollection(collection, CreateCollection(prop_items.PropertyType, itemType));
                        AssignAttribute(collection, prop_items, item, new object[] { i });
                    }
                    else if (itemType.IsPrimitive)
                    {
                        AddToCollection(collection, CreateInstance(itemType));
                        AssignAttribute(collection, prop_items, item, new object[] { i });
                    }
                    else if (itemType == typeof(string))
                    {
                        if (parent is IIfcHeaderItem)
                        {
                            // Header string lists are parsed and added directly, without the
                            // add-then-assign step.
                            var strVal1 = LiteralParser.ParseLiteral(item.GetName(), itemType);
                            AddToCollection(collection, strVal1);
                        }
                        else
                        {
                            AddToCollection(collection, CreateInstance(itemType));
                            AssignAttribute(collection, prop_items, item, new object[] { i });
                        }
                    }
                    else if (typeof(IIfcEntity).IsAssignableFrom(itemType))
                    {
                        // Unresolvable references give null and are dropped by AddToCollection, so
                        // the collection can end up shorter than the source list.
                        AddToCollection(collection, ResolveEntity(TextSectionParser.ParseNumberAfterFirstChar(item.GetName())));
                        continue;
                    }
                    else if (typeof(IIfcType).IsAssignableFrom(itemType))
                    {
                        var t = CreateInstance(itemType);
                        AddToCollection(collection, t);
                        PopulateEntity(t, new List<NamedNode4> { item }, null);
                    }
                    else
                    {
                        // Any other item type is rejected.
                        throw new System.NotImplementedException();
                    }
                }
                break;
            case AttributeKind.TypedValue:
                // TextSectionParser splits the attribute text into a type name, which the type
                // lookup turns into a typed value, and its top-level items, which fill that value.
                var typed_entity = (IIfcType)typeLookup.LookupType(TextSectionParser.ExtractTrimmedSegment(attribute.GetName()));
                this.PopulateEntity(typed_entity, TextSectionParser.SplitTopLevelItems(attribute.GetName()), null);
                // The property type is built here only to be tested, so it must have a usable
                // constructor or CreateInstance throws.
                entity = CreateInstance(prop.PropertyType);
                // check if the selected type is a select
                // and has an assignable type
                if (entity is IIfcType && entity.GetType() != typed_entity.GetType())
                {
                    ((IIfcSelect)entity).Value = typed_entity;
                    ReflectionPropertyHelper.SetPropertyValue(parent, prop, entity, indeces);
                }
                else
                {
                    ReflectionPropertyHelper.SetPropertyValue(parent, prop, typed_entity, indeces);
                }
                break;
        }
    }

    /// <summary>
    /// Null items are ignored. An item the collection refuses raises IfcImageException with the
    /// item's type name.
    /// </summary>
    private static void AddToCollection(IfcCollection collection, object item)
    {
        if (item is null)
        {
            return;
        }
        if (!collection.TryAddItemAsObject(item))
        {
            throw new IfcImageException(string.Format(ResourceStrings2.GetString(-923465032), item.GetType().Name));
        }
    }
    /// <summary>
    /// Every record is built even if nothing refers to it. Records already built through a
    /// reference come back from the cache.
    /// </summary>
    public void Initialize(IDictionary<int, ParsedRecord4> steps)
    {
        records = steps;
        foreach (var header in steps.Values)
        {
            GetOrCreateEntity(header);
        }
    }

    /// <summary>
    /// Returns true for an exact match with any of three resource strings, or a prefix match with
    /// either of two. Equality is ordinal, and the prefix checks use the current culture; both are
    /// case-sensitive, unlike the constructor's OrdinalIgnoreCase.
    /// </summary>
    internal static bool IsSupportedHeader(string filenameExtension)
    {
        if (filenameExtension == ResourceStrings2.GetString(-923465094) || filenameExtension == ResourceStrings2.GetString(-923465042) || filenameExtension == ResourceStrings2.GetString(-923465003))
        {
            return true;
        }
        if (filenameExtension.StartsWith(ResourceStrings2.GetString(-923464966)) || filenameExtension.StartsWith(ResourceStrings2.GetString(-923465042)))
        {
            return true;
        }
        return false;
    }
}
