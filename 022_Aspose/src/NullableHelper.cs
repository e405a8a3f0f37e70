/*
 * Reflection helpers for inspecting and accessing type members. They test property accessors,
 * format and split assembly-qualified type names, and unwrap nullable and by-ref types. They also
 * find a generic interface or base class that a type implements, read collection and dictionary
 * element types, get and set field and property values, and gather a type's properties together
 * with inherited ones. Several public methods validate arguments with ArgumentCheck.
 * GetAllProperties builds on AddInheritedProperties, which relies on IsVirtualProperty,
 * GetBaseAccessor and HasPublicAccessor to decide which base-class properties to add.
 */
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text;

[ScopeMarker]
internal static partial class NullableHelper
{
    /// <summary>
    /// Shared empty type array, the same instance as Type.EmptyTypes.
    /// </summary>
    public static readonly System.Type[] NoTypes = System.Type.EmptyTypes;

    /// <summary>
    /// A property counts as virtual when either accessor is virtual, including non-public
    /// accessors. The getter is checked first, and the setter only when the getter is absent or not
    /// virtual.
    /// </summary>
    [ScopeMarker]
    public static bool IsVirtualProperty(System.Reflection.PropertyInfo property)
    {
        ArgumentCheck.NotNull(property, StringTable.DecodeString(2109268841));
        System.Reflection.MethodInfo getMethod = property.GetGetMethod(true);
        if (getMethod != null && getMethod.IsVirtual)
        {
            return true;
        }
        getMethod = property.GetSetMethod(true);
        return getMethod != null && getMethod.IsVirtual;
    }

    /// <summary>
    /// Returns the base definition of the getter, falls back to the setter for write-only
    /// properties, and returns null when neither accessor exists.
    /// </summary>
    [ScopeMarker]
    public static System.Reflection.MethodInfo GetBaseAccessor(System.Reflection.PropertyInfo property)
    {
        ArgumentCheck.NotNull(property, StringTable.DecodeString(2109268841));
        System.Reflection.MethodInfo getMethod = property.GetGetMethod(true);
        return getMethod != null ? getMethod.GetBaseDefinition() : property.GetSetMethod(true)?.GetBaseDefinition();
    }

    /// <summary>
    /// GetGetMethod and GetSetMethod without arguments return only public accessors, so a property
    /// whose accessors are all non-public yields false.
    /// </summary>
    public static bool HasPublicAccessor(System.Reflection.PropertyInfo property)
    {
        System.Reflection.MethodInfo getMethod = property.GetGetMethod();
        if (getMethod != null && getMethod.IsPublic)
        {
            return true;
        }
        System.Reflection.MethodInfo setMethod = property.GetSetMethod();
        return setMethod != null && setMethod.IsPublic;
    }

    public static System.Type GetRuntimeType(object value)
    {
        // A null value gives a null type instead of throwing.
        return value != null ? value.GetType() : null;
    }

    /// <summary>
    /// The Simple style strips version, culture and key details but keeps the assembly name. The
    /// Full style keeps everything, and any other style throws ArgumentOutOfRangeException.
    /// </summary>
    public static string FormatTypeName(System.Type type, TypeNameStyle style, ITypeBinder binder)
    {
        string fullyQualifiedName = GetQualifiedTypeName(type, binder);
        switch (style)
        {
            case TypeNameStyle.Simple:
                return RemoveAssemblyDetails(fullyQualifiedName);
            case TypeNameStyle.Full:
                return fullyQualifiedName;
            default:
                throw new System.ArgumentOutOfRangeException();
        }
    }

    private static string GetQualifiedTypeName(System.Type type, ITypeBinder binder)
    {
        if (binder != null)
        {
            // If the binder maps the type to neither an assembly nor a type name, the runtime
            // assembly-qualified name is used. Otherwise the binder's names are joined with a
            // separator from the string table, and the assembly part is left out when it is null.
            binder.SplitTypeName(type, out string assemblyName, out string typeName);
            if (assemblyName == null && typeName == null)
            {
                return type.AssemblyQualifiedName;
            }
            return typeName + (assemblyName == null ? string.Empty : StringTable.DecodeString(2109500827) + assemblyName);
        }
        return type.AssemblyQualifiedName;
    }

    private static string RemoveAssemblyDetails(string fullyQualifiedTypeName)
    {
        StringBuilder stringBuilder = new StringBuilder();
        bool writingAssemblyName = false;
        bool skippingAssemblyDetails = false;
        bool followsOpenBracket = false;
        for (int i = 0; i < fullyQualifiedTypeName.Length; i++)
        {
            char current = fullyQualifiedTypeName[i];
            switch (current)
            {
                // Brackets open and close nested type names, so both reset the assembly-name state
                // for the inner or following name.
                case '[':
                    writingAssemblyName = false;
                    skippingAssemblyDetails = false;
                    followsOpenBracket = true;
                    stringBuilder.Append(current);
                    continue;
                case ']':
                    writingAssemblyName = false;
                    skippingAssemblyDetails = false;
                    followsOpenBracket = false;
                    stringBuilder.Append(current);
                    continue;
                case ',':
                    // A comma right after an opening bracket belongs to an array rank such as
                    // Int32[,] and is kept. Commas do not clear the flag, so [,,] keeps both
                    // commas.
                    if (followsOpenBracket)
                    {
                        stringBuilder.Append(current);
                    }
                    else if (!writingAssemblyName)
                    {
                        // The first comma after a type name starts its assembly name and is kept.
                        writingAssemblyName = true;
                        stringBuilder.Append(current);
                    }
                    else
                    {
                        // Later commas start version, culture or key parts, which are dropped up
                        // to the next bracket.
                        skippingAssemblyDetails = true;
                    }
                    continue;
            }
            // Any ordinary character ends the just-after-bracket state.
            followsOpenBracket = false;
            if (!skippingAssemblyDetails)
            {
                stringBuilder.Append(current);
            }
        }
        return stringBuilder.ToString();
    }

    public static bool HasConstructor(System.Type type, bool nonPublic)
    {
        ArgumentCheck.NotNull(type, StringTable.DecodeString(2109493837));
        // Value types count as constructible without looking for a constructor. Other types depend
        // on GetDefaultConstructor returning a constructor, with nonPublic passed through.
        return TypeReflectionExtensions.IsValueTypeOf(type) || GetDefaultConstructor(type, nonPublic) != null;
    }

    public static System.Reflection.ConstructorInfo FindConstructor(System.Type type)
    {
        // Passes false for nonPublic.
        return GetDefaultConstructor(type, false);
    }

    public static bool AcceptsNull(System.Type type)
    {
        ArgumentCheck.NotNull(type, StringTable.DecodeString(2109493837));
        // Reference types and Nullable<T> can hold null; other value types cannot.
        return !TypeReflectionExtensions.IsValueTypeOf(type) || IsNullableType(type);
    }

    public static bool IsNullableType(System.Type type)
    {
        ArgumentCheck.NotNull(type, StringTable.DecodeString(2109493837));
        // Matches only Nullable<T>, such as int?, and no other generic struct.
        return TypeReflectionExtensions.IsGenericType(type) && type.GetGenericTypeDefinition() == typeof(System.Nullable<>);
    }

    public static System.Type GetNonNullableType(System.Type type)
    {
        if (!IsNullableType(type))
        {
            return type;
        }
        // int? becomes int, and types that are not nullable come back unchanged.
        return System.Nullable.GetUnderlyingType(type);
    }

    public static System.Type GetByRefElementType(System.Type type)
    {
        // A by-ref type such as ref int becomes int; any other type is returned unchanged.
        if (!type.IsByRef || !type.HasElementType)
        {
            return type;
        }
        return type.GetElementType();
    }

    /// <summary>
    /// True for both List&lt;int&gt; and List&lt;&gt; when the definition is List&lt;&gt;.
    /// Non-generic types give false.
    /// </summary>
    public static bool IsOpenGenericOf(System.Type type, System.Type genericTypeDefinition)
    {
        if (!TypeReflectionExtensions.IsGenericType(type))
        {
            return false;
        }
        return type.GetGenericTypeDefinition() == genericTypeDefinition;
    }

    public static bool IsGenericTypeOf(System.Type type, System.Type genericInterfaceDefinition)
    {
        System.Type implementingType;
        // Discards the found interface and keeps only whether one exists.
        return TryFindGenericInterface(type, genericInterfaceDefinition, out implementingType);
    }

    public static bool TryFindGenericInterface(System.Type type, System.Type genericInterfaceDefinition, [NotNullWhen(true)] out System.Type implementingType)
    {
        ArgumentCheck.NotNull(type, StringTable.DecodeString(2109665649));
        ArgumentCheck.NotNull(genericInterfaceDefinition, StringTable.DecodeString(2109268132));
        // The definition must be an open generic interface such as IEnumerable<>; anything else is
        // rejected with an exception.
        if (!TypeReflectionExtensions.IsInterfaceType(genericInterfaceDefinition) || !TypeReflectionExtensions.IsGenericTypeDefinition(genericInterfaceDefinition))
        {
            throw new System.ArgumentNullException(KeyComparisons.FormatWith(StringTable.DecodeString(2109268165), CultureInfo.InvariantCulture, genericInterfaceDefinition));
        }
        // An interface type is matched against itself first, because GetInterfaces does not list
        // the type itself.
        if (TypeReflectionExtensions.IsInterfaceType(type) && TypeReflectionExtensions.IsGenericType(type))
        {
            System.Type genericTypeDefinition = type.GetGenericTypeDefinition();
            if (genericInterfaceDefinition == genericTypeDefinition)
            {
                implementingType = type;
                return true;
            }
        }
        // Returns the first implemented interface built from the definition. When several exist,
        // such as IEnumerable<int> and IEnumerable<string>, which one is returned depends on the
        // order GetInterfaces reports.
        System.Type[] interfaces = type.GetInterfaces();
        foreach (System.Type interfaceType in interfaces)
        {
            if (TypeReflectionExtensions.IsGenericType(interfaceType))
            {
                System.Type interfaceDefinition = interfaceType.GetGenericTypeDefinition();
                if (genericInterfaceDefinition == interfaceDefinition)
                {
                    implementingType = interfaceType;
                    return true;
                }
            }
        }
        implementingType = null;
        return false;
    }

    public static bool IsGenericSubtypeOf(System.Type type, System.Type genericClassDefinition)
    {
        System.Type implementingType;
        // Discards the found base type and keeps only whether one exists.
        return TryFindGenericBase(type, genericClassDefinition, out implementingType);
    }

    public static bool TryFindGenericBase(System.Type type, System.Type genericClassDefinition, out System.Type implementingType)
    {
        ArgumentCheck.NotNull(type, StringTable.DecodeString(2109665649));
        ArgumentCheck.NotNull(genericClassDefinition, StringTable.DecodeString(2109267992));
        // Only open generic class definitions such as Collection<> are accepted; interfaces and
        // closed types are rejected.
        if (!TypeReflectionExtensions.IsClassType(genericClassDefinition) || !TypeReflectionExtensions.IsGenericTypeDefinition(genericClassDefinition))
        {
            throw new System.ArgumentNullException(KeyComparisons.FormatWith(StringTable.DecodeString(2109268021), CultureInfo.InvariantCulture, genericClassDefinition));
        }
        return SearchGenericBase(type, genericClassDefinition, out implementingType);
    }

    /// <summary>
    /// Checks the type itself before walking its base types. Class Foo : Collection&lt;int&gt;
    /// matched against Collection&lt;&gt; yields Collection&lt;int&gt;, and Collection&lt;int&gt;
    /// matches itself.
    /// </summary>
    private static bool SearchGenericBase(System.Type type, System.Type genericClassDefinition, out System.Type implementingType)
    {
        System.Type currentType = type;
        do
        {
            if (TypeReflectionExtensions.IsGenericType(currentType) && genericClassDefinition == currentType.GetGenericTypeDefinition())
            {
                implementingType = currentType;
                return true;
            }
            currentType = TypeReflectionExtensions.BaseTypeOf(currentType);
        }
        while (currentType != null);
        implementingType = null;
        return false;
    }

    public static System.Type GetCollectionElementType(System.Type type)
    {
        ArgumentCheck.NotNull(type, StringTable.DecodeString(2109665649));
        // Arrays are handled before interfaces, so int[] gives int directly.
        if (type.IsArray)
        {
            return type.GetElementType();
        }
        System.Type genericListType;
        // Generic collections give their IEnumerable<T> argument: List<string> gives string, and
        // string itself gives char.
        if (TryFindGenericInterface(type, typeof(System.Collections.Generic.IEnumerable<>), out genericListType))
        {
            // Covers the case where the match is itself an open definition, as when
            // typeof(IEnumerable<>) is passed.
            if (TypeReflectionExtensions.IsGenericTypeDefinition(genericListType))
            {
                throw new System.Exception(KeyComparisons.FormatWith(StringTable.DecodeString(2109268036), CultureInfo.InvariantCulture, type));
            }
            return genericListType.GetGenericArguments()[0];
        }
        // A non-generic enumerable such as ArrayList yields null, meaning the element type is
        // unknown; anything that is not enumerable throws.
        if (typeof(System.Collections.IEnumerable).IsAssignableFrom(type))
        {
            return null;
        }
        throw new System.Exception(KeyComparisons.FormatWith(StringTable.DecodeString(2109268036), CultureInfo.InvariantCulture, type));
    }

    public static void GetDictionaryTypes(System.Type dictionaryType, out System.Type keyType, out System.Type valueType)
    {
        ArgumentCheck.NotNull(dictionaryType, StringTable.DecodeString(2109268072));
        System.Type genericDictionaryType;
        // Dictionary<string, int> gives string and int. A non-generic IDictionary such as
        // Hashtable gives null for both, and anything else throws.
        if (TryFindGenericInterface(dictionaryType, typeof(System.Collections.Generic.IDictionary<,>), out genericDictionaryType))
        {
            if (TypeReflectionExtensions.IsGenericTypeDefinition(genericDictionaryType))
            {
                throw new System.Exception(KeyComparisons.FormatWith(StringTable.DecodeString(2109269917), CultureInfo.InvariantCulture, dictionaryType));
            }
            System.Type[] genericArguments = genericDictionaryType.GetGenericArguments();
            keyType = genericArguments[0];
            valueType = genericArguments[1];
        }
        else
        {
            if (!typeof(System.Collections.IDictionary).IsAssignableFrom(dictionaryType))
            {
                throw new System.Exception(KeyComparisons.FormatWith(StringTable.DecodeString(2109269917), CultureInfo.InvariantCulture, dictionaryType));
            }
            keyType = null;
            valueType = null;
        }
    }

    public static System.Type GetMemberType(System.Reflection.MemberInfo member)
    {
        ArgumentCheck.NotNull(member, StringTable.DecodeString(2109269921));
        // Events report their handler type and methods their return type; constructors, nested
        // types and other member kinds throw.
        switch (TypeReflectionExtensions.GetMemberType(member))
        {
            case System.Reflection.MemberTypes.Field:
                return ((System.Reflection.FieldInfo)member).FieldType;
            case System.Reflection.MemberTypes.Property:
                return ((System.Reflection.PropertyInfo)member).PropertyType;
            case System.Reflection.MemberTypes.Event:
                return ((System.Reflection.EventInfo)member).EventHandlerType;
            case System.Reflection.MemberTypes.Method:
                return ((System.Reflection.MethodInfo)member).ReturnType;
            default:
                throw new System.ArgumentException(StringTable.DecodeString(2109269970), StringTable.DecodeString(2109269760));
        }
    }

    public static bool HasMarkerAttribute(System.Type type)
    {
        // Only value types are checked; reference types give false without any attributes being
        // read.
        if (!TypeReflectionExtensions.IsValueTypeOf(type))
        {
            return false;
        }
        foreach (System.Attribute attribute in GetAttributes((object)type, (System.Type)null, false))
        {
            // The attribute is matched by its full type name compared ordinally, not by type
            // identity.
            if (string.Equals(attribute.GetType().FullName, StringTable.DecodeString(2109269775), System.StringComparison.Ordinal))
            {
                return true;
            }
        }
        return false;
    }

    public static bool IsIndexer(System.Reflection.PropertyInfo property)
    {
        ArgumentCheck.NotNull(property, StringTable.DecodeString(2109269834));
        // Indexers are the properties that have index parameters.
        return property.GetIndexParameters().Length != 0;
    }

    public static object GetMemberValue(System.Reflection.MemberInfo member, object target)
    {
        ArgumentCheck.NotNull(member, StringTable.DecodeString(2109269921));
        ArgumentCheck.NotNull(target, StringTable.DecodeString(2109228291));
        // Only fields and properties can be read; any other member kind falls through to the
        // ArgumentException after the switch.
        System.Reflection.MemberTypes memberTypes = TypeReflectionExtensions.GetMemberType(member);
        switch (memberTypes)
        {
            case System.Reflection.MemberTypes.Field:
                return ((System.Reflection.FieldInfo)member).GetValue(target);
            case System.Reflection.MemberTypes.Property:
                object value;
                try
                {
                    value = ((System.Reflection.PropertyInfo)member).GetValue(target, null);
                }
                catch (System.Reflection.TargetParameterCountException ex)
                {
                    // Reading an indexer without index arguments raises
                    // TargetParameterCountException, which is reported here as an
                    // ArgumentException naming the member.
                    throw new System.ArgumentException(KeyComparisons.FormatWith(StringTable.DecodeString(2109269877), CultureInfo.InvariantCulture, member.Name), ex);
                }
                return value;
            default:
                break;
        }
        throw new System.ArgumentException(KeyComparisons.FormatWith(StringTable.DecodeString(2109269633), CultureInfo.InvariantCulture, member.Name), StringTable.DecodeString(2109269697));
    }

    public static void SetMemberValue(System.Reflection.MemberInfo member, object target, object value)
    {
        ArgumentCheck.NotNull(member, StringTable.DecodeString(2109269921));
        ArgumentCheck.NotNull(target, StringTable.DecodeString(2109228291));
        System.Reflection.MemberTypes memberTypes = TypeReflectionExtensions.GetMemberType(member);
        switch (memberTypes)
        {
            case System.Reflection.MemberTypes.Field:
                ((System.Reflection.FieldInfo)member).SetValue(target, value);
                return;
            case System.Reflection.MemberTypes.Property:
                {
                    System.Reflection.PropertyInfo propertyInfo = (System.Reflection.PropertyInfo)member;
                    // No index arguments are passed, so only non-indexed properties can be set
                    // this way.
                    propertyInfo.SetValue(target, value, null);
                    return;
                }
            default:
                // Members other than fields and properties cannot be set.
                throw new System.ArgumentException(KeyComparisons.FormatWith(StringTable.DecodeString(2109269708), CultureInfo.InvariantCulture, member.Name), StringTable.DecodeString(2109269517));
        }
    }

    public static bool IsReadableMember(System.Reflection.MemberInfo member, bool nonPublic)
    {
        System.Reflection.MemberTypes memberTypes = TypeReflectionExtensions.GetMemberType(member);
        switch (memberTypes)
        {
            case System.Reflection.MemberTypes.Field:
                {
                    System.Reflection.FieldInfo fieldInfo = (System.Reflection.FieldInfo)member;
                    // A field is readable when non-public access is allowed or the field itself is
                    // public.
                    return nonPublic || fieldInfo.IsPublic;
                }
            case System.Reflection.MemberTypes.Property:
                {
                    System.Reflection.PropertyInfo propertyInfo = (System.Reflection.PropertyInfo)member;
                    if (!propertyInfo.CanRead)
                    {
                        return false;
                    }
                    // A property needs a getter, and unless nonPublic is set that getter must be
                    // public, which GetGetMethod(false) checks.
                    return nonPublic || propertyInfo.GetGetMethod(nonPublic) != null;
                }
            default:
                return false;
        }
    }

    public static bool IsWritableMember(System.Reflection.MemberInfo member, bool nonPublic, bool canSetReadOnly)
    {
        System.Reflection.MemberTypes memberTypes = TypeReflectionExtensions.GetMemberType(member);
        switch (memberTypes)
        {
            case System.Reflection.MemberTypes.Field:
                {
                    System.Reflection.FieldInfo fieldInfo = (System.Reflection.FieldInfo)member;
                    // Const fields can never be written.
                    if (fieldInfo.IsLiteral)
                    {
                        return false;
                    }
                    // Readonly fields are writable only when the caller allows setting them.
                    if (fieldInfo.IsInitOnly && !canSetReadOnly)
                    {
                        return false;
                    }
                    return nonPublic || fieldInfo.IsPublic;
                }
            case System.Reflection.MemberTypes.Property:
                {
                    System.Reflection.PropertyInfo propertyInfo = (System.Reflection.PropertyInfo)member;
                    if (!propertyInfo.CanWrite)
                    {
                        return false;
                    }
                    // As with reading, a setter must exist and must be public unless nonPublic is
                    // set.
                    return nonPublic || propertyInfo.GetSetMethod(nonPublic) != null;
                }
            default:
                return false;
        }
    }

    /// <summary>
    /// True for a virtual property declared on a closed generic type when the generic definition
    /// declares a property of the same name whose type is a generic parameter. For example, Value
    /// on Box&lt;int&gt; qualifies when Box&lt;T&gt; declares T Value. Only the first member found
    /// by name is checked.
    /// </summary>
    private static bool IsVirtualGenericProperty(System.Reflection.MemberInfo member, System.Reflection.BindingFlags bindingAttr)
    {
        if (TypeReflectionExtensions.GetMemberType(member) != System.Reflection.MemberTypes.Property)
        {
            return false;
        }
        System.Reflection.PropertyInfo propertyInfo = (System.Reflection.PropertyInfo)member;
        if (!IsVirtualProperty(propertyInfo))
        {
            return false;
        }
        System.Type declaringType = propertyInfo.DeclaringType;
        if (!TypeReflectionExtensions.IsGenericType(declaringType))
        {
            return false;
        }
        System.Type genericTypeDefinition = declaringType.GetGenericTypeDefinition();
        if (genericTypeDefinition == null)
        {
            return false;
        }
        System.Reflection.MemberInfo[] members = genericTypeDefinition.GetMember(propertyInfo.Name, bindingAttr);
        if (members.Length == 0)
        {
            return false;
        }
        if (!GetMemberType(members[0]).IsGenericParameter)
        {
            return false;
        }
        return true;
    }

    /// <summary>
    /// Splits at the first comma outside brackets, so Ns.Foo, MyAsm gives the type name Ns.Foo and
    /// the assembly name MyAsm with its leading space kept. Without such a comma, the assembly name
    /// is null. The pair is built with the assembly name first and the type name second.
    /// </summary>
    public static TypePairKey<string, string> SplitAssemblyName(string fullyQualifiedTypeName)
    {
        int? delimiterIndex = IndexOfAssemblyDelimiter(fullyQualifiedTypeName);
        string typeName;
        string assemblyName;
        if (delimiterIndex == null)
        {
            typeName = fullyQualifiedTypeName;
            assemblyName = null;
        }
        else
        {
            typeName = fullyQualifiedTypeName.Substring(0, delimiterIndex.GetValueOrDefault());
            assemblyName = fullyQualifiedTypeName.Substring(delimiterIndex.GetValueOrDefault() + 1, fullyQualifiedTypeName.Length - delimiterIndex.GetValueOrDefault() - 1);
        }
        return new TypePairKey<string, string>(assemblyName, typeName);
    }

    private static int? IndexOfAssemblyDelimiter(string fullyQualifiedTypeName)
    {
        // Tracks bracket depth so that commas inside generic arguments are ignored. In
        // List`1[[Int32, mscorlib]], mscorlib the match is the comma after the closing brackets.
        int depth = 0;
        for (int i = 0; i < fullyQualifiedTypeName.Length; i++)
        {
            switch (fullyQualifiedTypeName[i])
            {
                case '[':
                    depth++;
                    break;
                case ']':
                    depth--;
                    break;
                case ',':
                    if (depth == 0)
                    {
                        return i;
                    }
                    break;
            }
        }
        return null;
    }

    public static System.Collections.Generic.IEnumerable<System.Reflection.PropertyInfo> GetAllProperties(System.Type targetType, System.Reflection.BindingFlags bindingAttr)
    {
        ArgumentCheck.NotNull(targetType, StringTable.DecodeString(2109269560));
        System.Collections.Generic.List<System.Reflection.PropertyInfo> list = new System.Collections.Generic.List<System.Reflection.PropertyInfo>(new System.Collections.Generic.List<System.Reflection.PropertyInfo>(targetType.GetProperties(bindingAttr)));
        // GetProperties on an interface does not include properties of the interfaces it inherits,
        // so those are added explicitly.
        if (TypeReflectionExtensions.IsInterfaceType(targetType))
        {
            System.Type[] interfaces = targetType.GetInterfaces();
            foreach (System.Type interfaceType in interfaces)
            {
                list.AddRange(new System.Collections.Generic.List<System.Reflection.PropertyInfo>(interfaceType.GetProperties(bindingAttr)));
            }
        }
        // Base-class properties are merged in by name according to the rules in
        // AddInheritedProperties.
        AddInheritedProperties(list, targetType, bindingAttr);
        // Entries declared on another type are replaced by the member that GetMemberInfoFromType
        // looks up again on their declaring type.
        for (int j = 0; j < list.Count; j++)
        {
            System.Reflection.PropertyInfo propertyInfo = list[j];
            if (propertyInfo.DeclaringType != targetType)
            {
                System.Reflection.PropertyInfo declaredProperty = (System.Reflection.PropertyInfo)GetMemberInfoFromType(propertyInfo.DeclaringType, propertyInfo);
                list[j] = declaredProperty;
            }
        }
        return list;
    }

    [ScopeMarker]
    public static System.Reflection.BindingFlags RemoveFlags(System.Reflection.BindingFlags bindingAttr, System.Reflection.BindingFlags flag)
    {
        // Clears flag only when all of its bits are set, because a plain XOR would switch an
        // absent flag on. For example, Public|Instance minus Instance gives Public, and Public
        // minus Instance stays Public.
        if ((bindingAttr & flag) != flag)
        {
            return bindingAttr;
        }
        return bindingAttr ^ flag;
    }

    /// <summary>
    /// Walks each base type in turn, nearest first, and applies three rules. A non-virtual property
    /// with no public accessor is added when its name is new, or replaces a same-named entry that
    /// also lacks a public accessor. A non-virtual property with a public accessor is added only if
    /// its name is new. A virtual property is added only if no entry with that name is declared on
    /// the type that defines the base accessor or on a subclass of that type, so overrides do not
    /// appear twice.
    /// </summary>
    private static void AddInheritedProperties(System.Collections.Generic.IList<System.Reflection.PropertyInfo> initialProperties, System.Type targetType, System.Reflection.BindingFlags bindingAttr)
    {
        System.Type currentType = targetType;
        while ((currentType = TypeReflectionExtensions.BaseTypeOf(currentType)) != null)
        {
            System.Reflection.PropertyInfo[] properties = currentType.GetProperties(bindingAttr);
            foreach (System.Reflection.PropertyInfo property in properties)
            {
                if (!IsVirtualProperty(property))
                {
                    if (!HasPublicAccessor(property))
                    {
                        int index = CollectionHelper.FindIndex<System.Reflection.PropertyInfo>(initialProperties, (System.Reflection.PropertyInfo p) => p.Name == property.Name);
                        switch (index)
                        {
                            case -1:
                                initialProperties.Add(property);
                                break;
                            default:
                                // Because farther bases are visited later, among same-named
                                // properties without public accessors the one from the farthest
                                // base ends up in the list.
                                if (!HasPublicAccessor(initialProperties[index]))
                                {
                                    initialProperties[index] = property;
                                }
                                break;
                        }
                    }
                    else if (CollectionHelper.FindIndex<System.Reflection.PropertyInfo>(initialProperties, (System.Reflection.PropertyInfo p) => p.Name == property.Name) == -1)
                    {
                        initialProperties.Add(property);
                    }
                }
                else
                {
                    System.Reflection.MethodInfo baseDefinition = GetBaseAccessor(property);
                    // Falls back to the property's own declaring type when no base accessor is
                    // found.
                    System.Type declaringType = ((baseDefinition != null) ? baseDefinition.DeclaringType : null) ?? property.DeclaringType;
                    if (CollectionHelper.FindIndex<System.Reflection.PropertyInfo>(initialProperties, (System.Reflection.PropertyInfo p) => p.Name == property.Name && (p.DeclaringType == declaringType || p.DeclaringType.IsSubclassOf(declaringType))) == -1)
                    {
                        initialProperties.Add(property);
                    }
                }
            }
        }
    }

    public static bool HasMethodNamed(System.Type type, System.Type parameterType, string methodName)
    {
        // Matches instance methods of any visibility that take exactly one parameter of exactly
        // parameterType; a parameter of a base type or an interface does not count.
        return type.GetMethods(System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic).Any((System.Reflection.MethodInfo m) => m.Name == methodName && m.GetParameters().Length == 1 && m.GetParameters()[0].ParameterType == parameterType);
    }

    public static object GetDefaultValue(System.Type type)
    {
        // Reference types default to null.
        if (!TypeReflectionExtensions.IsValueTypeOf(type))
        {
            return null;
        }
        switch (NumericHelper.GetTypeCode(type))
        {
            case TypeDescriptor.Boolean:
                return false;
            // These cases return a boxed Int32 zero, and the two 64-bit cases a boxed Int64 zero,
            // so the boxed value's type can differ from the requested type.
            case TypeDescriptor.Char:
            case TypeDescriptor.SByte:
            case TypeDescriptor.Int16:
            case TypeDescriptor.UInt16:
            case TypeDescriptor.Int32:
            case TypeDescriptor.Byte:
            case TypeDescriptor.UInt32:
                return 0;
            case TypeDescriptor.Int64:
            case TypeDescriptor.UInt64:
                return 0L;
            case TypeDescriptor.Single:
                return 0f;
            case TypeDescriptor.Double:
                return 0.0;
            case TypeDescriptor.Decimal:
                return default(decimal);
            case TypeDescriptor.DateTime:
                return default(System.DateTime);
            case TypeDescriptor.Guid:
                return default(System.Guid);
            default:
                // Remaining value types that accept null get null; others get a new default
                // instance from Activator.
                if (AcceptsNull(type))
                {
                    return null;
                }
                return System.Activator.CreateInstance(type);
        }
    }
}
