/*
 * Maps CAD type identifiers to provider objects that build entities, objects and ACDS items, and
 * builds per-type reflection tables that record which properties carry CAD property attributes. A
 * static constructor fills six shared Hashtables once: enum-keyed tables for entities, objects and
 * ACDS items, tables keyed mostly by class-name strings, and the serialization table. Each Create
 * method looks up a key, casts the stored provider to its interface and asks it for an instance,
 * returning null when the key is absent. Serialization data is collected by walking each concrete
 * CadObjectBase subclass from its root base type downward and checking every attributed property
 * against its declared CLR type; the first mismatch aborts the whole build with
 * NotSupportedException. Several methods refill a table when they find it empty, so the tables can
 * also be rebuilt on demand.
 */
using System;

/// <summary>
/// This class contains factory methods for creating CAD objects from their type names.
/// It also contains serialization dictionaries for each type of CAD object.
/// </summary>
internal sealed class CadObjectRegistry : CadRegistryBase
{
    /// <summary>
    /// Held only while serializationDictionaries is replaced and refilled; the provider tables are
    /// read and refilled without taking it.
    /// </summary>
    private static readonly object syncRoot = new object();
    /// <summary>
    /// Maps each concrete CadObjectBase subclass Type to a dictionary keyed by the attribute's
    /// SubClassName, whose values map CadEntityAttribute to CadPropertyAttribute. Set to null when
    /// property validation fails, and both Get methods treat null like empty and rebuild.
    /// </summary>
    private static System.Collections.Hashtable serializationDictionaries = new System.Collections.Hashtable();
    /// <summary>
    /// Keys are mostly CadEntityTypeName values and values are ICadEntityProvider instances;
    /// CreateClassEntityTypes also stores one string key here. Hashtable compares keys with Equals,
    /// so a boxed enum value never matches a string with the same text.
    /// </summary>
    private static System.Collections.Hashtable entityTypes = new System.Collections.Hashtable();
    /// <summary>
    /// CadObjectTypeName values mapped to IBaseObjectProvider instances, read by CreateObject and,
    /// through it, CreateObjectByName.
    /// </summary>
    private static System.Collections.Hashtable objectTypes = new System.Collections.Hashtable();
    /// <summary>
    /// Class-name strings mapped to ICadEntityProvider instances; a lookup matches only on an
    /// exact, case-sensitive string comparison.
    /// </summary>
    private static System.Collections.Hashtable classEntityTypes = new System.Collections.Hashtable();
    /// <summary>
    /// Keys mapped to IBaseObjectProvider instances, read by CreateObjectByClassName and
    /// IsClassNameRegistered.
    /// </summary>
    private static System.Collections.Hashtable classObjectTypes = new System.Collections.Hashtable();
    /// <summary>
    /// CadAcdsTypeName values mapped to IAcdsProvider instances, read only by CreateAcds.
    /// </summary>
    private static System.Collections.Hashtable acdsTypes = new System.Collections.Hashtable();

    /// <summary>
    /// Runs once, before the first use of any member of the type, so every Create method starts
    /// with filled tables. An exception here, such as a duplicate key in one of the Add sequences
    /// or an invalid property attribute, makes the runtime throw TypeInitializationException on
    /// every later access to the type.
    /// </summary>
    static CadObjectRegistry()
    {
        CreateAllTypeMappingTables();
    }

    public static ZenviNor.FileFormats.Cad.CadObjects.CadEntityBase CreateEntity(ZenviNor.FileFormats.Cad.CadConsts.CadEntityTypeName typeName)
    {
        // Provider instances persist between calls, so every call asks the same provider object
        // for an entity. An enum value with no entry yields null rather than an exception.
        if (entityTypes.ContainsKey(typeName))
        {
            // The cast expects every value stored under an enum key to implement
            // ICadEntityProvider; a value that does not would raise InvalidCastException here
            // rather than return null.
            return ((ICadEntityProvider)entityTypes[typeName]).GetCadEntity();
        }

        return null;
    }

    public static ZenviNor.FileFormats.Cad.CadObjects.CadEntityBase CreateEntityWithHelper(ZenviNor.FileFormats.Cad.CadConsts.CadEntityTypeName typeName)
    {
        // The helper is asked first, and the registry table is used only when the helper returns
        // null. For any type both can create, the helper's result wins.
        var x = CadEntityHelper.CreateEntity(typeName);
        return x ?? CreateEntity(typeName);
    }

    public static ZenviNor.FileFormats.Cad.CadObjects.CadBaseObject CreateObject(ZenviNor.FileFormats.Cad.CadConsts.CadObjectTypeName typeName)
    {
        // Same pattern as CreateEntity: a registered key gives the provider's object and an
        // unregistered one gives null.
        if (objectTypes.ContainsKey(typeName))
        {
            return ((IBaseObjectProvider)objectTypes[typeName]).GetBaseObject();
        }

        return null;
    }

    public static ZenviNor.FileFormats.Cad.CadObjects.CadBaseAcds CreateAcds(ZenviNor.FileFormats.Cad.CadConsts.CadAcdsTypeName typeName)
    {
        if (acdsTypes.ContainsKey(typeName))
        {
            // Only the three ACDS kinds added by CreateAcdsObjectTypes can produce a result.
            return ((IAcdsProvider)acdsTypes[typeName]).GetAcds();
        }

        return null;
    }

    public static ZenviNor.FileFormats.Cad.CadObjects.CadEntityBase CreateEntityByName(string name)
    {
        // Every failure is caught below and turned into null, including a null name, a name that
        // is not an enum member, or a provider that throws.
        try
        {
            ZenviNor.FileFormats.Cad.CadConsts.CadEntityTypeName typeName;
            // Three alternative spellings read from the resource table are rewritten to the enum
            // member names HELIX, MARKER and MULTILEADER, so that Enum.Parse below accepts them.
            // The typeName local is not read again; only the rewritten name is parsed.
            if (name == ResourceStrings2.GetString(-923319785))
            {
                typeName = (ZenviNor.FileFormats.Cad.CadConsts.CadEntityTypeName.HELIX);
                name = typeName.ToString();
            }
            else if (name == ResourceStrings2.GetString(-923319732))
            {
                typeName = (ZenviNor.FileFormats.Cad.CadConsts.CadEntityTypeName.MARKER);
                name = typeName.ToString();
            }
            else if (name == ResourceStrings2.GetString(-923300412))
            {
                typeName = ZenviNor.FileFormats.Cad.CadConsts.CadEntityTypeName.MULTILEADER;
                name = typeName.ToString();
            }

            // Enum.Parse is case-sensitive in this overload. "LINE" resolves to
            // CadEntityTypeName.LINE and reaches LineEntityFactory, while "line" throws and ends
            // as null. A numeric string also parses, giving whatever enum value has that number,
            // and a value with no table entry returns null from CreateEntity.
            return CreateEntity(((ZenviNor.FileFormats.Cad.CadConsts.CadEntityTypeName)Enum.Parse(
                typeof(ZenviNor.FileFormats.Cad.CadConsts.CadEntityTypeName), name)));
        }
        catch (Exception)
        {
            return null;
        }
    }

    /// <summary>
    /// Create object with objectType as input value
    /// </summary>
    /// <param name="objectType">object type</param>
    /// <returns>Object</returns>
    public static ZenviNor.FileFormats.Cad.CadObjects.CadBaseObject CreateObjectByName(string objectType)
    {
        ZenviNor.FileFormats.Cad.CadObjects.CadBaseObject obj;
        try
        {
            // For example, "LAYOUT" parses to CadObjectTypeName.LAYOUT, whose provider is the
            // PlotSettingsFactory built with LAYOUT. A string that is not a member name throws
            // ArgumentException, and a null string throws ArgumentNullException; both are caught
            // below.
            obj = CreateObject((ZenviNor.FileFormats.Cad.CadConsts.CadObjectTypeName)Enum.Parse(
                typeof(ZenviNor.FileFormats.Cad.CadConsts.CadObjectTypeName), objectType));
        }
        catch (Exception)
        {
            // Unlike CreateEntityByName, only the parse sits inside the try, but a throwing
            // provider is also caught because CreateObject is called within it.
            obj = null;
        }

        return obj;
    }

    /// <summary>
    /// Create object with objectType as input value
    /// </summary>
    /// <param name="objectType">object type</param>
    /// <param name="suffix">key suffix</param>
    /// <returns>Entity</returns>
    public static ZenviNor.FileFormats.Cad.CadObjects.CadEntityBase CreateEntity(
        ZenviNor.FileFormats.Cad.CadConsts.CadEntityTypeName objectType, string suffix)
    {
        //first check that hashtable has values
        if (entityTypes.Count == 0)
        {
            CreateEntityTypes();
        }

        // The lookup key is a string built from the enum name and the suffix. For example, VERTEX
        // with suffix "3D" gives "VERTEX3D". Hashtable matches it only against string keys and
        // never against the enum-keyed entries added by CreateEntityTypes. A null suffix
        // concatenates as nothing, leaving just the enum name.
        var key = objectType.ToString() + suffix;
        if (entityTypes.ContainsKey(key))
        {
            // A key with no entry falls through to null, the same way the enum-keyed lookups do.
            return ((ICadEntityProvider)entityTypes[key]).GetCadEntity();
        }

        return null;
    }

    public static ZenviNor.FileFormats.Cad.CadObjects.CadHeader CreateHeader()
    {
        //first check that hashtable has values
        if (entityTypes.Count == 0)
        {
            // An empty entity table triggers a full rebuild of every provider table and of the
            // serialization table.
            CreateAllTypeMappingTables();
        }

        // The header does not depend on the tables' contents; it is returned only when entityTypes
        // holds entries after the rebuild, and otherwise the caller gets null.
        return entityTypes.Count > 0
            ? new ZenviNor.FileFormats.Cad.CadObjects.CadHeader()
            : null;
    }

    public static ZenviNor.FileFormats.Cad.CadObjects.CadEntityBase CreateEntityByClassName(string className)
    {
        if (classEntityTypes.Count == 0)
        {
            CreateEntityTypes();
        }

        string objectType = className;
        // The match is exact and case-sensitive. A null className makes Hashtable.ContainsKey
        // throw ArgumentNullException, which is not caught here, unlike in the ByName methods.
        if (classEntityTypes.ContainsKey(objectType))
        {
            return ((ICadEntityProvider)classEntityTypes[objectType]).GetCadEntity();
        }

        return null;
    }

    public static ZenviNor.FileFormats.Cad.CadObjects.CadBaseObject CreateObjectByClassName(string className)
    {
        string objectType = className;
        // Same lookup rules as CreateEntityByClassName: an unknown name returns null, and a null
        // name throws from ContainsKey.
        if (classObjectTypes.ContainsKey(objectType))
        {
            return ((IBaseObjectProvider)classObjectTypes[objectType]).GetBaseObject();
        }

        return null;
    }

    public System.Collections.Generic.Dictionary<
            System.Type,
            System.Collections.Generic.Dictionary<
                string,
                System.Collections.Generic.Dictionary<ZenviNor.FileFormats.Cad.CadEntityAttribute, ZenviNor.FileFormats.Cad.CadPropertyAttribute>>>
        GetSerializationDictionaries()
    {
        // A null table remains after a failed validation in PopulateDictionary, and an empty one
        // after Clear. In either case all assemblies are rescanned before reading, and that rescan
        // can itself throw NotSupportedException again.
        if (serializationDictionaries == null || serializationDictionaries.Count == 0)
        {
            CreateAllSerializationDictionaries();
        }

        // A fresh outer dictionary is built on every call, so callers can add or remove types
        // without touching the shared table. The inner per-type dictionaries are the same
        // instances held in serializationDictionaries, so any change to them is shared.
        var first =
            new System.Collections.Generic.Dictionary<
                System.Type,
                System.Collections.Generic.Dictionary<
                    string,
                    System.Collections.Generic.Dictionary<
                        ZenviNor.FileFormats.Cad.CadEntityAttribute,
                        ZenviNor.FileFormats.Cad.CadPropertyAttribute>>>();
        // Each key is a Type and each value is the dictionary built by
        // CreateSerializationDictionary, which is why both casts match what
        // CreateSerializationDictionaries stored.
        foreach (var any in serializationDictionaries.Keys)
        {
            first.Add((System.Type)any, (System.Collections.Generic.Dictionary<string, System.Collections.Generic.Dictionary<ZenviNor.FileFormats.Cad.CadEntityAttribute, ZenviNor.FileFormats.Cad.CadPropertyAttribute>>)serializationDictionaries[any]);
        }

        return first;
    }

    public System.Collections.Generic.Dictionary<
            string,
            System.Collections.Generic.Dictionary<
                ZenviNor.FileFormats.Cad.CadEntityAttribute,
                ZenviNor.FileFormats.Cad.CadPropertyAttribute>> GetSerializationDictionaries(
        System.Type type)
    {
        // Same rebuild rule as the parameterless overload, so the first call after a failed build
        // rescans the assemblies.
        if (serializationDictionaries == null || serializationDictionaries.Count == 0)
        {
            CreateAllSerializationDictionaries();
        }

        // Returns null for abstract types, for CadObjectBase itself, and for any type outside the
        // scanned assemblies or not derived from CadObjectBase. Otherwise it returns the shared
        // dictionary for that type, not a copy.
        return serializationDictionaries.ContainsKey(type)
            ? (System.Collections.Generic.Dictionary<string, System.Collections.Generic.Dictionary<ZenviNor.FileFormats.Cad.CadEntityAttribute, ZenviNor.FileFormats.Cad.CadPropertyAttribute>>)
            serializationDictionaries[type]
            : null;
    }

    public static bool IsClassNameRegistered(string className)
    {
        // Entity class names are checked first. When the name is present there, the result depends
        // only on that entry's value, and the object table is not consulted even if that value is
        // null. A null className makes ContainsKey throw ArgumentNullException.
        bool result = false;
        if (classEntityTypes.ContainsKey(className))
        {
            if (classEntityTypes[className] != null)
            {
                result = true;
            }
        }
        else if (classObjectTypes.ContainsKey(className) && classObjectTypes[className] != null)
        {
            result = true;
        }

        return result;
    }

    private static void CreateAllTypeMappingTables()
    {
        // Each creator clears the table it owns before adding, so calling this again rebuilds
        // everything without duplicate-key errors. CreateClassEntityTypes must run after
        // CreateEntityTypes because it also adds one entry to entityTypes, which CreateEntityTypes
        // clears. Serialization comes last, so a validation failure there leaves the provider
        // tables already filled.
        CreateEntityTypes();
        CreateClassEntityTypes();
        CreateObjectTypes();
        CreateClassObjectTypes();
        CreateAcdsObjectTypes();
        CreateAllSerializationDictionaries();
    }

    private static void CreateAllSerializationDictionaries()
    {
        // The old table is emptied before the lock is taken and then replaced by a new instance
        // inside it. PopulateDictionary can leave the field null after a failure, and the
        // null-conditional call keeps that state from raising NullReferenceException here.
        serializationDictionaries?.Clear();
        lock (syncRoot)
        {
            serializationDictionaries = new System.Collections.Hashtable();
            // The assembly holding CadObjectBase is always scanned. This registry's assembly is
            // scanned as well only when it is a different assembly, because scanning one assembly
            // twice would Add the same Type twice and Hashtable.Add would throw ArgumentException.
            CreateSerializationDictionaries(typeof(ZenviNor.FileFormats.Cad.CadObjects.CadObjectBase).Assembly);
            if (typeof(ZenviNor.FileFormats.Cad.CadObjects.CadObjectBase).Assembly != typeof(CadObjectRegistry).Assembly)
            {
                CreateSerializationDictionaries(typeof(CadObjectRegistry).Assembly);
            }
        }
    }

    /// <summary>
    /// This function creates serialization dictionaries based on making
    /// reflection calls and iterating through all types in the assembly.
    /// </summary>
    /// <param name="assembly">The assembly to process.</param>
    private static void CreateSerializationDictionaries(System.Reflection.Assembly assembly)
    {
        // Assembly.GetTypes returns all types, including non-public and nested ones. If some type
        // cannot be loaded, it throws ReflectionTypeLoadException, which propagates out of the
        // rebuild.
        foreach (var type in assembly.GetTypes())
        {
            // IsSubclassOf is false for CadObjectBase itself but true for indirect descendants, so
            // concrete classes at any depth below it are included.
            if (type.IsSubclassOf(typeof(ZenviNor.FileFormats.Cad.CadObjects.CadObjectBase)))
            {
                if (!type.IsAbstract)
                {
                    // One entry per concrete type. Base-class properties are repeated in every
                    // subclass's dictionary, because PopulateDictionary walks the full inheritance
                    // chain separately for each type.
                    serializationDictionaries.Add(type, CreateSerializationDictionary(type));
                }
            }
        }
    }

    private static System.Collections.Generic
            .Dictionary<string, System.Collections.Generic.Dictionary<ZenviNor.FileFormats.Cad.CadEntityAttribute, ZenviNor.FileFormats.Cad.CadPropertyAttribute>>
        CreateSerializationDictionary(System.Type cl)
    {
        // A new dictionary per type keeps different types from sharing a top-level dictionary,
        // although the attribute instances placed in it come from each property's reflection
        // lookup.
        var dictionary =
            new System.Collections.Generic.Dictionary<
                string,
                System.Collections.Generic.Dictionary<
                    ZenviNor.FileFormats.Cad.CadEntityAttribute,
                    ZenviNor.FileFormats.Cad.CadPropertyAttribute>>();
        PopulateDictionary(cl, dictionary);
        return dictionary;
    }

    private static void PopulateDictionary(
        System.Type cl,
        System.Collections.Generic.Dictionary<
            string,
            System.Collections.Generic.Dictionary<ZenviNor.FileFormats.Cad.CadEntityAttribute, ZenviNor.FileFormats.Cad.CadPropertyAttribute>> d)
    {
        // The recursion climbs to System.Object first and fills the dictionary on the way back
        // down. For a class C deriving from B deriving from CadObjectBase, properties declared on
        // CadObjectBase are registered before B's, and B's before C's.
        if (cl.BaseType != null)
        {
            PopulateDictionary(cl.BaseType, d);
        }

        // Fetch all attributes for all properties of 'cl' that are declared in 'cl'
        System.Reflection.PropertyInfo[] properties = cl.GetProperties(
            System.Reflection.BindingFlags.Public |
            System.Reflection.BindingFlags.NonPublic |
            System.Reflection.BindingFlags.Instance |
            System.Reflection.BindingFlags.DeclaredOnly);

        // DeclaredOnly means each level sees only its own properties, so each property is visited
        // once per chain even though every ancestor is walked. Non-public instance properties are
        // included as well; static ones are not.
        foreach (var property in properties)
        {
            // Only the first CadPropertyAttribute returned for a property is used; any further
            // ones on the same property are ignored.
            object[] atts = property.GetCustomAttributes(typeof(ZenviNor.FileFormats.Cad.CadPropertyAttribute), true);
            if (atts.Length > 0)
            {
                var attr = (ZenviNor.FileFormats.Cad.CadPropertyAttribute)atts[0];
                // PropertyInfo must be assigned before validation, because
                // IsValidPropertyAttribute reads attribute.PropertyInfo.PropertyType.
                attr.PropertyInfo = property;

                // Properties are grouped by SubClassName, and a group is created the first time
                // its name appears. Because this happens before validation, a property that fails
                // can still leave a new, empty group in d.
                if (!d.TryGetValue(attr.SubClassName, out var dc))
                {
                    dc = new System.Collections.Generic.Dictionary<ZenviNor.FileFormats.Cad.CadEntityAttribute, ZenviNor.FileFormats.Cad.CadPropertyAttribute>();
                    d.Add(attr.SubClassName, dc);
                }

                // A single invalid property aborts the whole scan. The shared table is set to null
                // so that the next Get call rebuilds from scratch, and NotSupportedException
                // propagates up through CreateAllSerializationDictionaries.
                if (!IsValidPropertyAttribute(attr))
                {
                    serializationDictionaries = null;
                    throw new System.NotSupportedException();
                }

                // The attribute is handed its subgroup and registers itself there; which
                // CadEntityAttribute key it uses is decided by RegisterProperty.
                attr.RegisterProperty(dc);
            }
        }
    }

    private static bool IsValidPropertyAttribute(ZenviNor.FileFormats.Cad.CadPropertyAttribute attribute)
    {
        // Only CadSingleValueProperty attributes carry an attribute code that can be mapped to an
        // integral parameter type. Every other attribute is checked under Unknown, where only the
        // point and size attributes pass.
        ZenviNor.FileFormats.Cad.CadSingleValueProperty occurence = attribute as ZenviNor.FileFormats.Cad.CadSingleValueProperty;
        ZenviNor.FileFormats.Cad.CadConsts.CadIntegralParameterType paramType = occurence == null
            ? ZenviNor.FileFormats.Cad.CadConsts.CadIntegralParameterType.Unknown
            : CadParameterFactory.ToIntegralParameterType((int)occurence.Attribute);

        // For Boolean, Double, Integer, Short and Long, the same three shapes pass: a nullable
        // property marked Optional; a non-nullable property marked Optional that also has a
        // default value; or a non-nullable property marked Required. For example, a
        // CadIntAttribute on an int property marked Optional without a default matches none of
        // them and returns false.
        switch (paramType)
        {
            case ZenviNor.FileFormats.Cad.CadConsts.CadIntegralParameterType.Boolean:
                {
                    // Both the attribute class and the property type must match exactly. A bool?
                    // property marked Required fails every check, as does a CadDoubleAttribute
                    // whose code maps to Boolean.
                    if (attribute is ZenviNor.FileFormats.Cad.CadBoolAttribute &&
                        typeof(bool?) == attribute.PropertyInfo.PropertyType &&
                        attribute.ParameterType == ZenviNor.FileFormats.Cad.CadConsts.CadParameterType.Optional)
                    {
                        return true;
                    }

                    if (attribute is ZenviNor.FileFormats.Cad.CadBoolAttribute && typeof(bool) == attribute.PropertyInfo.PropertyType &&
                        attribute.ParameterType == ZenviNor.FileFormats.Cad.CadConsts.CadParameterType.Optional && attribute.HasDefaultValue)
                    {
                        return true;
                    }

                    if (attribute is ZenviNor.FileFormats.Cad.CadBoolAttribute && typeof(bool) == attribute.PropertyInfo.PropertyType &&
                        attribute.ParameterType == ZenviNor.FileFormats.Cad.CadConsts.CadParameterType.Required)
                    {
                        return true;
                    }
                    break;
                }

            case ZenviNor.FileFormats.Cad.CadConsts.CadIntegralParameterType.Double:
                {
                    // Same three shapes as Boolean, with double? and double in place of bool? and
                    // bool.
                    if (attribute is ZenviNor.FileFormats.Cad.CadDoubleAttribute &&
                        typeof(double?) == attribute.PropertyInfo.PropertyType &&
                        attribute.ParameterType == ZenviNor.FileFormats.Cad.CadConsts.CadParameterType.Optional)
                    {
                        return true;
                    }

                    if (attribute is ZenviNor.FileFormats.Cad.CadDoubleAttribute && typeof(double) == attribute.PropertyInfo.PropertyType &&
                        attribute.ParameterType == ZenviNor.FileFormats.Cad.CadConsts.CadParameterType.Optional && attribute.HasDefaultValue)
                    {
                        return true;
                    }

                    if (attribute is ZenviNor.FileFormats.Cad.CadDoubleAttribute && typeof(double) == attribute.PropertyInfo.PropertyType &&
                        attribute.ParameterType == ZenviNor.FileFormats.Cad.CadConsts.CadParameterType.Required)
                    {
                        return true;
                    }
                    break;
                }

            case ZenviNor.FileFormats.Cad.CadConsts.CadIntegralParameterType.Integer:
                {
                    // Same three shapes, with int? and int.
                    if (attribute is ZenviNor.FileFormats.Cad.CadIntAttribute &&
                        typeof(int?) == attribute.PropertyInfo.PropertyType &&
                        attribute.ParameterType == ZenviNor.FileFormats.Cad.CadConsts.CadParameterType.Optional)
                    {
                        return true;
                    }

                    if (attribute is ZenviNor.FileFormats.Cad.CadIntAttribute && typeof(int) == attribute.PropertyInfo.PropertyType &&
                        attribute.ParameterType == ZenviNor.FileFormats.Cad.CadConsts.CadParameterType.Optional && attribute.HasDefaultValue)
                    {
                        return true;
                    }

                    if (attribute is ZenviNor.FileFormats.Cad.CadIntAttribute && typeof(int) == attribute.PropertyInfo.PropertyType &&
                        attribute.ParameterType == ZenviNor.FileFormats.Cad.CadConsts.CadParameterType.Required)
                    {
                        return true;
                    }
                    break;
                }

            case ZenviNor.FileFormats.Cad.CadConsts.CadIntegralParameterType.Short:
                {
                    // Same three shapes, with short? and short.
                    if (attribute is ZenviNor.FileFormats.Cad.CadShortAttribute &&
                        typeof(short?) == attribute.PropertyInfo.PropertyType &&
                        attribute.ParameterType == ZenviNor.FileFormats.Cad.CadConsts.CadParameterType.Optional)
                    {
                        return true;
                    }

                    if (attribute is ZenviNor.FileFormats.Cad.CadShortAttribute && typeof(short) == attribute.PropertyInfo.PropertyType &&
                        attribute.ParameterType == ZenviNor.FileFormats.Cad.CadConsts.CadParameterType.Optional && attribute.HasDefaultValue)
                    {
                        return true;
                    }

                    if (attribute is ZenviNor.FileFormats.Cad.CadShortAttribute && typeof(short) == attribute.PropertyInfo.PropertyType &&
                        attribute.ParameterType == ZenviNor.FileFormats.Cad.CadConsts.CadParameterType.Required)
                    {
                        return true;
                    }
                    break;
                }

            case ZenviNor.FileFormats.Cad.CadConsts.CadIntegralParameterType.Long:
                {
                    // Same three shapes, with long? and long.
                    if (attribute is ZenviNor.FileFormats.Cad.CadLongAttribute &&
                        typeof(long?) == attribute.PropertyInfo.PropertyType &&
                        attribute.ParameterType == ZenviNor.FileFormats.Cad.CadConsts.CadParameterType.Optional)
                    {
                        return true;
                    }
                    if (attribute is ZenviNor.FileFormats.Cad.CadLongAttribute && typeof(long) == attribute.PropertyInfo.PropertyType &&
                        attribute.ParameterType == ZenviNor.FileFormats.Cad.CadConsts.CadParameterType.Optional && attribute.HasDefaultValue)
                    {
                        return true;
                    }

                    if (attribute is ZenviNor.FileFormats.Cad.CadLongAttribute && typeof(long) == attribute.PropertyInfo.PropertyType &&
                        attribute.ParameterType == ZenviNor.FileFormats.Cad.CadConsts.CadParameterType.Required)
                    {
                        return true;
                    }
                    break;
                }

            case ZenviNor.FileFormats.Cad.CadConsts.CadIntegralParameterType.String:
                {
                    // Strings need only a CadStringAttribute on a string property; ParameterType
                    // and HasDefaultValue are not checked.
                    if (attribute is ZenviNor.FileFormats.Cad.CadStringAttribute && typeof(string) == attribute.PropertyInfo.PropertyType)
                    {
                        return true;
                    }

                    break;
                }

            case ZenviNor.FileFormats.Cad.CadConsts.CadIntegralParameterType.Binary:
                {
                    // Binary data needs only a CadBinaryAttribute on a byte[] property, again with
                    // no ParameterType or default-value check.
                    if (attribute is ZenviNor.FileFormats.Cad.CadBinaryAttribute && typeof(byte[]) == attribute.PropertyInfo.PropertyType)
                    {
                        return true;
                    }

                    break;
                }

            case ZenviNor.FileFormats.Cad.CadConsts.CadIntegralParameterType.Unknown:
                {
                    // Point and size attributes pass only when the property's declared type equals
                    // the expected type exactly, because these checks use == on Type values.
                    if (attribute is ZenviNor.FileFormats.Cad.Cad2DPointAttribute && typeof(ZenviNor.FileFormats.Cad.CadObjects.Cad2DPoint) == attribute.PropertyInfo.PropertyType)
                    {
                        return true;
                    }

                    if (attribute is ZenviNor.FileFormats.Cad.Cad3DPointAttribute && typeof(ZenviNor.FileFormats.Cad.CadObjects.Cad3DPoint) == attribute.PropertyInfo.PropertyType)
                    {
                        return true;
                    }

                    if (attribute is ZenviNor.FileFormats.Cad.CadSizeAttribute && typeof(ZenviNor.FileFormats.Cad.CadObjects.CadSize) == attribute.PropertyInfo.PropertyType)
                    {
                        return true;
                    }

                    break;
                }
        }

        // Any mapped type not listed above, and any failed combination within a listed case, ends
        // here as false.
        return false;
    }

    private static void CreateEntityTypes()
    {
        //first clear hashtables

        entityTypes.Clear();

        // Each entry holds one provider instance that lives until the table is next cleared.
        // Hashtable.Add throws on a repeated key, so each enum value can appear only once in this
        // list.
        entityTypes.Add(ZenviNor.FileFormats.Cad.CadConsts.CadEntityTypeName.LINE, new LineEntityFactory());
        entityTypes.Add(ZenviNor.FileFormats.Cad.CadConsts.CadEntityTypeName.CIRCLE, new CircleFactory());
        entityTypes.Add(ZenviNor.FileFormats.Cad.CadConsts.CadEntityTypeName.ARC, new CadArcFactory());
        entityTypes.Add(ZenviNor.FileFormats.Cad.CadConsts.CadEntityTypeName.BODY, new BodyEntityFactory());
        entityTypes.Add(ZenviNor.FileFormats.Cad.CadConsts.CadEntityTypeName.ACAD_PROXY_ENTITY, new AcadProxyEntityFactory());
        entityTypes.Add(ZenviNor.FileFormats.Cad.CadConsts.CadEntityTypeName.REGION, new CadRegionFactory());
        entityTypes.Add(ZenviNor.FileFormats.Cad.CadConsts.CadEntityTypeName.MLEADERSTYLE, new MLeaderStyleFactory());
        // One UnderlayEntityFactory class serves three underlay kinds; each instance is given the
        // type name it was registered under.
        entityTypes.Add(ZenviNor.FileFormats.Cad.CadConsts.CadEntityTypeName.DGNUNDERLAY, new UnderlayEntityFactory(ZenviNor.FileFormats.Cad.CadConsts.CadEntityTypeName.DGNUNDERLAY));
        entityTypes.Add(ZenviNor.FileFormats.Cad.CadConsts.CadEntityTypeName.DWFUNDERLAY, new UnderlayEntityFactory(ZenviNor.FileFormats.Cad.CadConsts.CadEntityTypeName.DWFUNDERLAY));
        entityTypes.Add(ZenviNor.FileFormats.Cad.CadConsts.CadEntityTypeName.PDFUNDERLAY, new UnderlayEntityFactory(ZenviNor.FileFormats.Cad.CadConsts.CadEntityTypeName.PDFUNDERLAY));
        entityTypes.Add(ZenviNor.FileFormats.Cad.CadConsts.CadEntityTypeName.WIPEOUT, new WipeoutFactory2());
        entityTypes.Add(ZenviNor.FileFormats.Cad.CadConsts.CadEntityTypeName.SUN, new SunEntityFactory());
        entityTypes.Add(ZenviNor.FileFormats.Cad.CadConsts.CadEntityTypeName.POLYLINE, new PolylineFactory2());
        entityTypes.Add(ZenviNor.FileFormats.Cad.CadConsts.CadEntityTypeName.VERTEX, new LorriVanntityFactory());
        entityTypes.Add(ZenviNor.FileFormats.Cad.CadConsts.CadEntityTypeName.ELLIPSE, new EllipseEntityFactory());
        entityTypes.Add(ZenviNor.FileFormats.Cad.CadConsts.CadEntityTypeName.TEXT, new CadTextFactory());
        entityTypes.Add(ZenviNor.FileFormats.Cad.CadConsts.CadEntityTypeName.MTEXT, new MTextEntityCreator());
        entityTypes.Add(ZenviNor.FileFormats.Cad.CadConsts.CadEntityTypeName.RAY, new RayEntityFactory());
        entityTypes.Add(ZenviNor.FileFormats.Cad.CadConsts.CadEntityTypeName.SECTION, new SectionFactory());
        entityTypes.Add(ZenviNor.FileFormats.Cad.CadConsts.CadEntityTypeName.POINT, new PointEntityFactory());
        entityTypes.Add(ZenviNor.FileFormats.Cad.CadConsts.CadEntityTypeName.OLE2FRAME, new CadOle2FrameFactory());
        entityTypes.Add(ZenviNor.FileFormats.Cad.CadConsts.CadEntityTypeName.XLINE, new XLineFactory());
        entityTypes.Add(ZenviNor.FileFormats.Cad.CadConsts.CadEntityTypeName.SEQEND, new SeqendFactory());
        entityTypes.Add(ZenviNor.FileFormats.Cad.CadConsts.CadEntityTypeName.LWPOLYLINE, new LwPolylineFactory());
        entityTypes.Add(ZenviNor.FileFormats.Cad.CadConsts.CadEntityTypeName.LIGHT, new LightFactory());
        entityTypes.Add(ZenviNor.FileFormats.Cad.CadConsts.CadEntityTypeName.HELIX, new HelixFactory());
        entityTypes.Add(ZenviNor.FileFormats.Cad.CadConsts.CadEntityTypeName.SPLINE, new CadSplineFactory());
        entityTypes.Add(ZenviNor.FileFormats.Cad.CadConsts.CadEntityTypeName.SOLID3D, new Solid3DFactory());
        entityTypes.Add(ZenviNor.FileFormats.Cad.CadConsts.CadEntityTypeName.COORDINATIONMODEL, new CoordinationModelFactory());
        entityTypes.Add(ZenviNor.FileFormats.Cad.CadConsts.CadEntityTypeName.MESH, new MeshEntityFactory());
        // DIMENSION, ARC_DIMENSION and LARGE_RADIAL_DIMENSION each get their own instance of the
        // same DimensionEntityFactory class.
        entityTypes.Add(ZenviNor.FileFormats.Cad.CadConsts.CadEntityTypeName.DIMENSION, new DimensionEntityFactory());
        entityTypes.Add(ZenviNor.FileFormats.Cad.CadConsts.CadEntityTypeName.ARC_DIMENSION, new DimensionEntityFactory());
        entityTypes.Add(ZenviNor.FileFormats.Cad.CadConsts.CadEntityTypeName.LARGE_RADIAL_DIMENSION, new DimensionEntityFactory());
        entityTypes.Add(ZenviNor.FileFormats.Cad.CadConsts.CadEntityTypeName.HATCH, new HatchEntityFactory());
        entityTypes.Add(ZenviNor.FileFormats.Cad.CadConsts.CadEntityTypeName.INSERT, new InsertEntityFactory());
        entityTypes.Add(ZenviNor.FileFormats.Cad.CadConsts.CadEntityTypeName.MLINE, new MultiLineFactory());
        entityTypes.Add(ZenviNor.FileFormats.Cad.CadConsts.CadEntityTypeName.ATTDEF, new AttDefEntityFactory());
        entityTypes.Add(ZenviNor.FileFormats.Cad.CadConsts.CadEntityTypeName.OLEFRAME, new OleFrameFactory());
        entityTypes.Add(ZenviNor.FileFormats.Cad.CadConsts.CadEntityTypeName.ATTRIB, new CadEntityFactory3());
        entityTypes.Add(ZenviNor.FileFormats.Cad.CadConsts.CadEntityTypeName.ACAD_TABLE, new TableEntityFactory());
        entityTypes.Add(ZenviNor.FileFormats.Cad.CadConsts.CadEntityTypeName.VIEWPORT, new CadViewportFactory());
        entityTypes.Add(ZenviNor.FileFormats.Cad.CadConsts.CadEntityTypeName.FACE3D, new Cad3DFaceFactory());
        entityTypes.Add(ZenviNor.FileFormats.Cad.CadConsts.CadEntityTypeName.LEADER, new LeaderFactory());
        entityTypes.Add(ZenviNor.FileFormats.Cad.CadConsts.CadEntityTypeName.MULTILEADER, new MLeaderEntityFactory());
        entityTypes.Add(ZenviNor.FileFormats.Cad.CadConsts.CadEntityTypeName.PLANESURFACE, new PlaneSurfaceFactory());
        entityTypes.Add(ZenviNor.FileFormats.Cad.CadConsts.CadEntityTypeName.REVOLVEDSURFACE, new CadRevolvedSurfaceFactory());
        entityTypes.Add(ZenviNor.FileFormats.Cad.CadConsts.CadEntityTypeName.EXTRUDEDSURFACE, new ExtrudedSurfaceFactory());
        entityTypes.Add(ZenviNor.FileFormats.Cad.CadConsts.CadEntityTypeName.LOFTEDSURFACE, new LoftedSurfaceFactory());
        entityTypes.Add(ZenviNor.FileFormats.Cad.CadConsts.CadEntityTypeName.SWEPTSURFACE, new SweptSurfaceFactory());
        entityTypes.Add(ZenviNor.FileFormats.Cad.CadConsts.CadEntityTypeName.IMAGE, new RasterImageFactory());
        // SolidEntity is stored as the provider for SOLID and is cast to ICadEntityProvider on
        // lookup, like the factory classes.
        entityTypes.Add(ZenviNor.FileFormats.Cad.CadConsts.CadEntityTypeName.SOLID, new SolidEntity());
        entityTypes.Add(ZenviNor.FileFormats.Cad.CadConsts.CadEntityTypeName.TRACE, new TraceEntityFactory());
        entityTypes.Add(ZenviNor.FileFormats.Cad.CadConsts.CadEntityTypeName.TOLERANCE, new CadToleranceFactory());
        entityTypes.Add(ZenviNor.FileFormats.Cad.CadConsts.CadEntityTypeName.ACIDBLOCKREFERENCE, new AcidBlockReferenceFactory());
        entityTypes.Add(ZenviNor.FileFormats.Cad.CadConsts.CadEntityTypeName.SHAPE, new ShapeFactory3());
    }

    private static void CreateClassEntityTypes()
    {
        //first clear hashtables

        classEntityTypes.Clear();

        // Keys are fetched from ResourceStrings2 while the table is built. If two lookups returned
        // the same text, Add would throw and type initialization would fail.
        classEntityTypes.Add(ResourceStrings2.GetString(-923319653), new AngularDimension2LineFactory());
        classEntityTypes.Add(ResourceStrings2.GetString(-923319377), new AlignedDimensionFactory());
        classEntityTypes.Add(ResourceStrings2.GetString(-923318324), new RotatedDimensionFactory());
        classEntityTypes.Add(ResourceStrings2.GetString(-923318732), new RadialDimensionEntityFactory());
        classEntityTypes.Add(ResourceStrings2.GetString(-923319062), new DiametricDimensionFactory());
        classEntityTypes.Add(ResourceStrings2.GetString(-923319079), new CadDimensionOrdinateFactory());
        classEntityTypes.Add(ResourceStrings2.GetString(-923300394), new AngularDimensionFactory());
        classEntityTypes.Add(ResourceStrings2.GetString(-923319420), new ArcLengthDimensionFactory());
        classEntityTypes.Add(ResourceStrings2.GetString(-923300427), new JoggedDimensionFactory());
        // This entry goes into entityTypes rather than classEntityTypes, under a string key, and
        // uses the same provider class as VERTEX. Only a string lookup of entityTypes can reach
        // it.
        entityTypes.Add(ResourceStrings2.GetString(-923318513), new LorriVanntityFactory());
        classEntityTypes.Add(ResourceStrings2.GetString(-923319666), new CadEntityVertexFactory());
        classEntityTypes.Add(ResourceStrings2.GetString(-923319783), new Vertex3DFactory());
        classEntityTypes.Add(ResourceStrings2.GetString(-923318498), new PolyFaceMeshFactory2());
        classEntityTypes.Add(ResourceStrings2.GetString(-923319199), new FaceRecordFactory());
        classEntityTypes.Add(ResourceStrings2.GetString(-923318649), new PolygonMeshVertexFactory());
        classEntityTypes.Add(ResourceStrings2.GetString(-923318666), new PolylineFactory());
        classEntityTypes.Add(ResourceStrings2.GetString(-923318629), new Polyline3DFactory());
        classEntityTypes.Add(ResourceStrings2.GetString(-923318719), new PolyFaceMeshFactory());
        classEntityTypes.Add(ResourceStrings2.GetString(-923318694), new PolygonMeshFactory());
        // Two wipeout providers are registered under separate class-name keys.
        classEntityTypes.Add(ResourceStrings2.GetString(-923313970), new WipeoutEntityFactory());
        classEntityTypes.Add(ResourceStrings2.GetString(-923318774), new WipeoutFactory());
    }

    private static void CreateObjectTypes()
    {
        //first clear hastable

        objectTypes.Clear();

        // LAYOUT and PLOTSETTINGS share the PlotSettingsFactory class, and each instance is
        // constructed with its own type name; the class-name table below uses the parameterless
        // constructor instead.
        objectTypes.Add(ZenviNor.FileFormats.Cad.CadConsts.CadObjectTypeName.LAYOUT, new PlotSettingsFactory(ZenviNor.FileFormats.Cad.CadConsts.CadObjectTypeName.LAYOUT));
        objectTypes.Add(
            ZenviNor.FileFormats.Cad.CadConsts.CadObjectTypeName.PLOTSETTINGS,
            new PlotSettingsFactory(ZenviNor.FileFormats.Cad.CadConsts.CadObjectTypeName.PLOTSETTINGS));

        //create mapping table for objects items
        objectTypes.Add(ZenviNor.FileFormats.Cad.CadConsts.CadObjectTypeName.MLEADERSTYLE, new MLeaderStyleFactory2());
        // Entries follow the same one-provider-per-enum-value rule as the entity table, and a
        // repeated key would throw during type initialization.
        objectTypes.Add(ZenviNor.FileFormats.Cad.CadConsts.CadObjectTypeName.IMAGEDEF, new RasterImageDefFactory());
        objectTypes.Add(ZenviNor.FileFormats.Cad.CadConsts.CadObjectTypeName.IMAGEDEF_REACTOR, new RasterImageDefReactorFactory());
        objectTypes.Add(ZenviNor.FileFormats.Cad.CadConsts.CadObjectTypeName.DICTIONARYVAR, new DictionaryVarFactory());
        objectTypes.Add(ZenviNor.FileFormats.Cad.CadConsts.CadObjectTypeName.DICTIONARY, new DictionaryObjectFactory());
        objectTypes.Add(ZenviNor.FileFormats.Cad.CadConsts.CadObjectTypeName.ACMDATADICTIONARY, new CadObjectFactory8());
        objectTypes.Add(ZenviNor.FileFormats.Cad.CadConsts.CadObjectTypeName.SORTENTSTABLE, new DefaultObjectFactory());
        objectTypes.Add(ZenviNor.FileFormats.Cad.CadConsts.CadObjectTypeName.RASTERVARIABLES, new PlainObjectFactory());
        objectTypes.Add(ZenviNor.FileFormats.Cad.CadConsts.CadObjectTypeName.XRECORD, new CadXRecordFactory());
        objectTypes.Add(ZenviNor.FileFormats.Cad.CadConsts.CadObjectTypeName.ACDBDICTIONARYWDFLT, new DefaultDictionaryFactory());
        objectTypes.Add(ZenviNor.FileFormats.Cad.CadConsts.CadObjectTypeName.ACDBDETAILVIEWSTYLE, new CadObjectFactory5());
        // MaterialObject is stored as a provider and is cast to IBaseObjectProvider on lookup.
        objectTypes.Add(ZenviNor.FileFormats.Cad.CadConsts.CadObjectTypeName.MATERIAL, new MaterialObject());
        objectTypes.Add(ZenviNor.FileFormats.Cad.CadConsts.CadObjectTypeName.ACDBNAVISWORKSMODELDEF, new DqzObjectFactory());
        objectTypes.Add(ZenviNor.FileFormats.Cad.CadConsts.CadObjectTypeName.RAPIDRTRENDERENVIRONMENT, new RyeObjectFactory());
        objectTypes.Add(ZenviNor.FileFormats.Cad.CadConsts.CadObjectTypeName.MLINESTYLE, new MLineStyleObjectFactory());
        objectTypes.Add(ZenviNor.FileFormats.Cad.CadConsts.CadObjectTypeName.ACDBPLACEHOLDER, new DefaultObjectFactory4());
        objectTypes.Add(ZenviNor.FileFormats.Cad.CadConsts.CadObjectTypeName.SCALE, new ScaleFactory());
        objectTypes.Add(ZenviNor.FileFormats.Cad.CadConsts.CadObjectTypeName.ACDBSECTIONVIEWSTYLE, new SectionViewStyleFactory());
        objectTypes.Add(ZenviNor.FileFormats.Cad.CadConsts.CadObjectTypeName.TABLESTYLE, new TableStyleObjectFactory());
        objectTypes.Add(ZenviNor.FileFormats.Cad.CadConsts.CadObjectTypeName.VISUALSTYLE, new VisualStyleFactory());
        objectTypes.Add(ZenviNor.FileFormats.Cad.CadConsts.CadObjectTypeName.CELLSTYLEMAP, new CellStyleMapFactory());
        objectTypes.Add(ZenviNor.FileFormats.Cad.CadConsts.CadObjectTypeName.ACAD_PROXY_OBJECT, new CadObjectFactory4());
        objectTypes.Add(ZenviNor.FileFormats.Cad.CadConsts.CadObjectTypeName.DATATABLE, new DataTableFactory());
        objectTypes.Add(ZenviNor.FileFormats.Cad.CadConsts.CadObjectTypeName.RAPIDRTRENDERSETTINGS, new BaseObjectFactory());
        objectTypes.Add(ZenviNor.FileFormats.Cad.CadConsts.CadObjectTypeName.RENDERGLOBAL, new BaseObjectFactory2());
        objectTypes.Add(ZenviNor.FileFormats.Cad.CadConsts.CadObjectTypeName.RENDERENVIRONMENT, new CadRecordFactory());
        objectTypes.Add(ZenviNor.FileFormats.Cad.CadConsts.CadObjectTypeName.MENTALRAYRENDERSETTINGS, new CadBaseObjectFactory2());
        objectTypes.Add(ZenviNor.FileFormats.Cad.CadConsts.CadObjectTypeName.TABLEGEOMETRY, new CadTableGeometryFactory());
        objectTypes.Add(ZenviNor.FileFormats.Cad.CadConsts.CadObjectTypeName.TABLECONTENT, new TableContentFactory());
        objectTypes.Add(ZenviNor.FileFormats.Cad.CadConsts.CadObjectTypeName.SUN, new SunObjectFactory());
        objectTypes.Add(ZenviNor.FileFormats.Cad.CadConsts.CadObjectTypeName.ACMDATAENTRYBLOCK, new CadObjectFactory6());
        objectTypes.Add(ZenviNor.FileFormats.Cad.CadConsts.CadObjectTypeName.SPATIAL_FILTER, new SpatialFilterFactory());
        objectTypes.Add(ZenviNor.FileFormats.Cad.CadConsts.CadObjectTypeName.GEODATA, new GeoDataFactory());
        objectTypes.Add(ZenviNor.FileFormats.Cad.CadConsts.CadObjectTypeName.SECTIONSETTINGS, new SectionSettingsFactory());
        objectTypes.Add(ZenviNor.FileFormats.Cad.CadConsts.CadObjectTypeName.SECTIONMANAGER, new SectionManagerFactory());
        objectTypes.Add(ZenviNor.FileFormats.Cad.CadConsts.CadObjectTypeName.SUNSTUDY, new SunStudyFactory());
        objectTypes.Add(ZenviNor.FileFormats.Cad.CadConsts.CadObjectTypeName.VBA_PROJECT, new VbaProjectFactory());
        // Four underlay-definition kinds share one factory class, with each instance given the
        // type name it is registered under.
        objectTypes.Add(ZenviNor.FileFormats.Cad.CadConsts.CadObjectTypeName.UNDERLAYDEFINITION, new UnderlayDefinitionFactory(ZenviNor.FileFormats.Cad.CadConsts.CadObjectTypeName.UNDERLAYDEFINITION));
        objectTypes.Add(ZenviNor.FileFormats.Cad.CadConsts.CadObjectTypeName.DGNDEFINITION, new UnderlayDefinitionFactory(ZenviNor.FileFormats.Cad.CadConsts.CadObjectTypeName.DGNDEFINITION));
        objectTypes.Add(ZenviNor.FileFormats.Cad.CadConsts.CadObjectTypeName.DWFDEFINITION, new UnderlayDefinitionFactory(ZenviNor.FileFormats.Cad.CadConsts.CadObjectTypeName.DWFDEFINITION));
        objectTypes.Add(ZenviNor.FileFormats.Cad.CadConsts.CadObjectTypeName.PDFDEFINITION, new UnderlayDefinitionFactory(ZenviNor.FileFormats.Cad.CadConsts.CadObjectTypeName.PDFDEFINITION));
        objectTypes.Add(ZenviNor.FileFormats.Cad.CadConsts.CadObjectTypeName.WIPEOUTVARIABLES, new WipeoutVariablesFactory());
        objectTypes.Add(ZenviNor.FileFormats.Cad.CadConsts.CadObjectTypeName.ACDB_ALDIMOBJECTCONTEXTDATA_CLASS, new AlDimContextFactory());
        objectTypes.Add(ZenviNor.FileFormats.Cad.CadConsts.CadObjectTypeName.ACDB_ANGDIMOBJECTCONTEXTDATA_CLASS, new AngDimContextDataFactory());
        objectTypes.Add(ZenviNor.FileFormats.Cad.CadConsts.CadObjectTypeName.ACSH_HISTORY_CLASS, new ShHistoryObject());
        objectTypes.Add(ZenviNor.FileFormats.Cad.CadConsts.CadObjectTypeName.ACSH_PYRAMID_CLASS, new PyramidObjectCreator());
        objectTypes.Add(ZenviNor.FileFormats.Cad.CadConsts.CadObjectTypeName.SKYLIGHT_BACKGROUND, new SkyLightFactory());
        objectTypes.Add(ZenviNor.FileFormats.Cad.CadConsts.CadObjectTypeName.ACDB_MTEXTOBJECTCONTEXTDATA_CLASS, new TextContextFactory());
        objectTypes.Add(ZenviNor.FileFormats.Cad.CadConsts.CadObjectTypeName.ACDB_MLEADEROBJECTCONTEXTDATA_CLASS, new MLeaderContextDataFactory());
        objectTypes.Add(ZenviNor.FileFormats.Cad.CadConsts.CadObjectTypeName.ACDB_BLKREFOBJECTCONTEXTDATA_CLASS, new BlockRefDataFactory());
        objectTypes.Add(ZenviNor.FileFormats.Cad.CadConsts.CadObjectTypeName.ACDB_TEXTOBJECTCONTEXTDATA_CLASS, new CadTextContextDataFactory());
        objectTypes.Add(ZenviNor.FileFormats.Cad.CadConsts.CadObjectTypeName.ACDB_MTEXTATTRIBUTEOBJECTCONTEXTDATA_CLASS, new MTextAttributeObjectFactory());
        objectTypes.Add(ZenviNor.FileFormats.Cad.CadConsts.CadObjectTypeName.ACDB_HATCHSCALECONTEXTDATA_CLASS, new CadHatchScaleContextFactory());
        objectTypes.Add(ZenviNor.FileFormats.Cad.CadConsts.CadObjectTypeName.ACDB_RADIMOBJECTCONTEXTDATA_CLASS, new RadialDimensionContextFactory());
        objectTypes.Add(ZenviNor.FileFormats.Cad.CadConsts.CadObjectTypeName.ACDB_RADIMLRGOBJECTCONTEXTDATA_CLASS, new RadialDimensionLargeFactory());
        objectTypes.Add(ZenviNor.FileFormats.Cad.CadConsts.CadObjectTypeName.ACDB_DMDIMOBJECTCONTEXTDATA_CLASS, new ContextDataFactory());
        objectTypes.Add(ZenviNor.FileFormats.Cad.CadConsts.CadObjectTypeName.ACDB_ORDDIMOBJECTCONTEXTDATA_CLASS, new OrdDimObjectContextFactory());
        objectTypes.Add(ZenviNor.FileFormats.Cad.CadConsts.CadObjectTypeName.ACDB_FCFOBJECTCONTEXTDATA_CLASS, new FcfContextDataFactory());
        objectTypes.Add(ZenviNor.FileFormats.Cad.CadConsts.CadObjectTypeName.FIELD, new FieldFactory());
        objectTypes.Add(ZenviNor.FileFormats.Cad.CadConsts.CadObjectTypeName.BLOCKSTRETCHACTION, new CadBlockStretchActionFactory());
        objectTypes.Add(ZenviNor.FileFormats.Cad.CadConsts.CadObjectTypeName.BLOCKMOVEACTION, new BlockMoveFactory());
        objectTypes.Add(ZenviNor.FileFormats.Cad.CadConsts.CadObjectTypeName.BLOCKLINEARGRIP, new CadBlockLinearGripFactory());
        objectTypes.Add(ZenviNor.FileFormats.Cad.CadConsts.CadObjectTypeName.BLOCKFLIPPARAMETER, new BlockFlipFactory());
        objectTypes.Add(ZenviNor.FileFormats.Cad.CadConsts.CadObjectTypeName.BLOCKLINEARPARAMETER, new BlockLinearParameterFactory());
        objectTypes.Add(ZenviNor.FileFormats.Cad.CadConsts.CadObjectTypeName.BLOCKPOINTPARAMETER, new BlockPointParameterFactory());
        objectTypes.Add(ZenviNor.FileFormats.Cad.CadConsts.CadObjectTypeName.BLOCKALIGNMENTPARAMETER, new BlockAlignmentParameterFactory());
        objectTypes.Add(ZenviNor.FileFormats.Cad.CadConsts.CadObjectTypeName.BLOCKROTATIONPARAMETER, new CadBlockRotationFactory());
        objectTypes.Add(ZenviNor.FileFormats.Cad.CadConsts.CadObjectTypeName.BLOCKROTATIONGRIP, new CadBlockRotationGripFactory());
        objectTypes.Add(ZenviNor.FileFormats.Cad.CadConsts.CadObjectTypeName.BLOCKFLIPACTION, new FlipActionFactory());
        objectTypes.Add(ZenviNor.FileFormats.Cad.CadConsts.CadObjectTypeName.SPATIAL_INDEX, new SpatialIndexFactory());
        objectTypes.Add(ZenviNor.FileFormats.Cad.CadConsts.CadObjectTypeName.OBJECT_PTR, new CadObjectPtrFactory());
        objectTypes.Add(ZenviNor.FileFormats.Cad.CadConsts.CadObjectTypeName.LIGHTLIST, new LightListFactory());
        objectTypes.Add(ZenviNor.FileFormats.Cad.CadConsts.CadObjectTypeName.LAYER_FILTER, new LayerFilterFactory());
        objectTypes.Add(ZenviNor.FileFormats.Cad.CadConsts.CadObjectTypeName.GROUP, new CadGroupFactory());
        objectTypes.Add(ZenviNor.FileFormats.Cad.CadConsts.CadObjectTypeName.ACDB_BLOCKREPRESENTATION_DATA, new BlockRepresentationFactory());
        objectTypes.Add(ZenviNor.FileFormats.Cad.CadConsts.CadObjectTypeName.BLOCKGRIPLOCATIONCOMPONENT, new CadBlockGripLocationFactory());
        objectTypes.Add(ZenviNor.FileFormats.Cad.CadConsts.CadObjectTypeName.BLOCKXYGRIP, new BlockGripFactory());
        objectTypes.Add(ZenviNor.FileFormats.Cad.CadConsts.CadObjectTypeName.BLOCKFLIPGRIP, new BlockFlipGripFactory());
        objectTypes.Add(ZenviNor.FileFormats.Cad.CadConsts.CadObjectTypeName.BLOCKBASEPOINTPARAMETER, new BasePointParameterFactory());
        objectTypes.Add(ZenviNor.FileFormats.Cad.CadConsts.CadObjectTypeName.BLOCKSCALEACTION, new CadBlockScaleFactory());
        objectTypes.Add(ZenviNor.FileFormats.Cad.CadConsts.CadObjectTypeName.BLOCKROTATEACTION, new RotateActionFactory());
        objectTypes.Add(ZenviNor.FileFormats.Cad.CadConsts.CadObjectTypeName.BLOCKVISIBILITYPARAMETER, new VisibilityParameterFactory());
        objectTypes.Add(ZenviNor.FileFormats.Cad.CadConsts.CadObjectTypeName.BLOCKVISIBILITYGRIP, new BlockVisibilityGripFactory());
        objectTypes.Add(ZenviNor.FileFormats.Cad.CadConsts.CadObjectTypeName.BLOCKALIGNMENTGRIP, new BlockAlignmentGripCreator());
        objectTypes.Add(ZenviNor.FileFormats.Cad.CadConsts.CadObjectTypeName.DIMASSOC, new DimAssocFactory());
        objectTypes.Add(ZenviNor.FileFormats.Cad.CadConsts.CadObjectTypeName.BREAKDATA, new BreakDataFactory());
        objectTypes.Add(ZenviNor.FileFormats.Cad.CadConsts.CadObjectTypeName.ACAD_EVALUATION_GRAPH, new EvaluationGraphObjectFactory());
        objectTypes.Add(ZenviNor.FileFormats.Cad.CadConsts.CadObjectTypeName.ACDBASSOCNETWORK, new CadAcDbAssocNetworkFactory());
        objectTypes.Add(ZenviNor.FileFormats.Cad.CadConsts.CadObjectTypeName.ACAMGFILTERDAT, new BioObjectFactory());
        objectTypes.Add(ZenviNor.FileFormats.Cad.CadConsts.CadObjectTypeName.ACDBASSOCPERSSUBENTMANAGER, new AssocPersSubentManagerFactory());
        objectTypes.Add(ZenviNor.FileFormats.Cad.CadConsts.CadObjectTypeName.ACDBPERSSUBENTMANAGER, new MLeaderPersSubentFactory());
        objectTypes.Add(ZenviNor.FileFormats.Cad.CadConsts.CadObjectTypeName.DBCOLOR, new DbColorFactory());
        objectTypes.Add(ZenviNor.FileFormats.Cad.CadConsts.CadObjectTypeName.ACDB_DYNAMICBLOCKPURGEPREVENTER_VERSION, new DynamicBlockPurgePreventerObject());
        objectTypes.Add(ZenviNor.FileFormats.Cad.CadConsts.CadObjectTypeName.FIELDLIST, new FieldListFactory());
        objectTypes.Add(ZenviNor.FileFormats.Cad.CadConsts.CadObjectTypeName.LAYER_INDEX, new CadBaseObjectFactory());
        objectTypes.Add(ZenviNor.FileFormats.Cad.CadConsts.CadObjectTypeName.IDBUFFER, new CadObjectCreator());
        objectTypes.Add(ZenviNor.FileFormats.Cad.CadConsts.CadObjectTypeName.ACDBASSOCVARIABLE, new AssocVariableFactory());
    }

    private static void CreateClassObjectTypes()
    {
        classObjectTypes.Clear();

        // The plot-settings and layout class names come from the resource table and map to
        // different provider classes.
        classObjectTypes.Add(ResourceStrings2.GetString(-923312243), new PlotSettingsFactory());
        classObjectTypes.Add(ResourceStrings2.GetString(-923312512), new LayoutObjectFactory());
        classObjectTypes.Add(ZenviNor.FileFormats.Cad.CadConsts.CadObjectTypeName.DICTIONARYVAR, new DictionaryVarFactory());
        classObjectTypes.Add(ZenviNor.FileFormats.Cad.CadConsts.CadObjectTypeName.DICTIONARY, new DictionaryObjectFactory());
    }

    private static void CreateAcdsObjectTypes()
    {
        //clear the hashtable first
        acdsTypes.Clear();
        // Only these three ACDS kinds are known to CreateAcds; any other CadAcdsTypeName returns
        // null.
        acdsTypes.Add(ZenviNor.FileFormats.Cad.CadConsts.CadAcdsTypeName.ACDSDATA, new CadAcdsFactory());
        acdsTypes.Add(ZenviNor.FileFormats.Cad.CadConsts.CadAcdsTypeName.ACDSSCHEMA, new CadAcdsSchemaFactory());
        acdsTypes.Add(ZenviNor.FileFormats.Cad.CadConsts.CadAcdsTypeName.ACDSRECORD, new AcdsRecordFactory());
    }
}
