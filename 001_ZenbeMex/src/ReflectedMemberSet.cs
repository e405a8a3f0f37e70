using System;
using System.Collections.Generic;
using System.Reflection;

/// <summary>
/// Describes exported classes and members.
/// </summary>
internal sealed class ReflectedMemberSet
{
    /// <summary>
    /// The descriptions.
    /// </summary>
    private readonly ElementNode2[] descriptions;

    /// <summary>
    /// Prevents a default instance of the <see cref="ReflectedMemberSet" /> class from being created.
    /// </summary>
    /// <param name="result">The result.</param>
    private ReflectedMemberSet(ElementNode2[] result)
    {
        this.descriptions = result;
    }

    /// <summary>
    /// Build descriptions of exported classes and members.
    /// </summary>
    /// <param name="type">The class type.</param>
    /// <param name="state">The state.</param>
    /// <returns>Descriptions of exported classes and members.</returns>
    internal static ReflectedMemberSet CreateFor(Type type, ExportState state)
    {
        // Descriptions keep a fixed order: constructors, methods, static methods, properties,
        // indexers, fields, then the type itself. Both Apply overloads replay them in this order,
        // and ids are requested from the state in the same order.
        System.Collections.Generic.List<ElementNode2> x = 
            new System.Collections.Generic.List<ElementNode2>();

        AddMembers(x, type, Binder.ConstructorKind, state);
        // GetMethods() also returns public static methods. Special-name ones are rejected in this
        // pass, and the static pass accepts only special-name ones, so no method is described
        // twice.
        AddMembers(x, type, Binder.MethodKind, state);
        // FlattenHierarchy lets this pass also see public static methods inherited from base
        // classes, which the plain method pass does not return.
        AddMembers(x, type, Binder.StaticMethodKind, state);
        AddMembers(x, type, Binder.PropertyKind, state);
        // GetProperties() includes indexers, but the property pass skips them and the indexer pass
        // takes only them, so each property is described once.
        AddMembers(x, type, Binder.IndexerKind, state);
        AddMembers(x, type, Binder.FieldKind, state);
        AddType(x, type, state);

        return new ReflectedMemberSet(x.ToArray());
    }

    /// <summary>
    /// Builds descriptions of exported members.
    /// </summary>
    /// <param name="result">The result.</param>
    /// <param name="type">The class type.</param>
    /// <param name="kind">The kind of member.</param>
    /// <param name="state">The state.</param>
    private static void AddMembers(System.Collections.Generic.List<ElementNode2> result, Type type, Binder kind, ExportState state)
    {
        MemberInfo[] members = GetMembers(type, kind);
        foreach (MemberInfo member in members)
        {
            ArgumentAttribute[] arguments = GetArguments(member, kind);
            // A null argument array means the member is not exported. ArgumentAttribute.Empty
            // means it is exported with no arguments. Ids are requested only for exported members,
            // so skipped members take no id.
            if (arguments != null)
            {
                object id = GetExportId(state, member);
                ElementNode2 description = new ElementNode2(id, member, kind, arguments);

                AddExport(result, description, id, member, state); 
            }
        }
    }

    /// <summary>
    /// Builds a description of exported class.
    /// </summary>
    /// <param name="result">The result.</param>
    /// <param name="type">The class type.</param>
    /// <param name="state">The state.</param>
    private static void AddType(System.Collections.Generic.List<ElementNode2> result, Type type, ExportState state)
    {
        // The type itself is described only for struct types that are not pointer or ref-like, and
        // always after its members.
        if (ReflectionTypeHelper.IsStructType(type) == false)
        {
            return;
        }

        if (ReflectionTypeHelper.IsPointerOrRefLike(type))
        {
            return;
        }

        // With no state the id is the null MemberInfo, so the type description has a null id.
        object id = GetExportId(state, default(MemberInfo));
        ElementNode2 description = new ElementNode2(id, type);
        AddExport(result, description, id, default(MemberInfo), state);
    }

    /// <summary>
    /// Gets the exports identifier.
    /// </summary>
    /// <param name="state">The state.</param>
    /// <param name="info">The information.</param>
    /// <returns>The exports identifier.</returns>
    private static object GetExportId(ExportState state, MemberInfo info)
    {
        // Without a state the member itself serves as the id. With a state, every call asks it for
        // an id, even for the same member.
        if (state == null)
        {
            return info;
        }

        return state.CreateId();
    }

    /// <summary>
    /// Adds an export to the output.
    /// </summary>
    /// <param name="result">The result.</param>
    /// <param name="descriptor">The exports descriptor.</param>
    /// <param name="id">The export identifier.</param>
    /// <param name="info">The member information.</param>
    /// <param name="state">The state.</param>
    private static void AddExport(System.Collections.Generic.List<ElementNode2> result, ElementNode2 descriptor, object id, MemberInfo info, ExportState state)
    {
        // The state may extend the descriptor before it is stored. Without a state the descriptor
        // is stored unchanged.
        if (state != null)
        {
            // extend exports with specific handler.
            state.Extend(descriptor, id, info);
        }

        result.Add(descriptor);
    }

    /// <summary>
    /// Gets the members of specified type.
    /// </summary>
    /// <param name="type">The class type.</param>
    /// <param name="kind">The kind of member.</param>
    /// <returns>The members.</returns>
    private static MemberInfo[] GetMembers(Type type, Binder kind)
    {
        // Without binding flags these calls return only public instance and static members, so
        // non-public members are never described.
        switch (kind)
        {
            case Binder.ConstructorKind:
                return type.GetConstructors();

            case Binder.MethodKind:
                return type.GetMethods();

            case Binder.StaticMethodKind:
                return type.GetMethods(BindingFlags.Static | BindingFlags.Public | BindingFlags.FlattenHierarchy);

            case Binder.PropertyKind:
                return type.GetProperties();

            case Binder.IndexerKind:
                return type.GetProperties(BindingFlags.Instance | BindingFlags.Public);

            case Binder.FieldKind:
                return type.GetFields();

            default:
                throw new System.ArgumentOutOfRangeException(
                    StringTable.GetString(1247198611));
        }
    }

    /// <summary>
    /// Gets the arguments for a specified export member kind.
    /// </summary>
    /// <param name="info">The member information.</param>
    /// <param name="kind">The member kind.</param>
    /// <returns>The member arguments.</returns>
    private static ArgumentAttribute[] GetArguments(MemberInfo info, Binder kind)
    {
        ArgumentAttribute[] x;

        switch (kind)
        {
            case Binder.ConstructorKind:
                x = GetConstructorArguments((ConstructorInfo)info);
                break;

            case Binder.MethodKind:
                x = GetMethodArguments((MethodInfo)info);
                break;

            case Binder.StaticMethodKind:
                x = GetStaticMethodArguments((MethodInfo)info);
                break;

            case Binder.PropertyKind:
                x = GetPropertyArguments((PropertyInfo)info);
                break;

            case Binder.IndexerKind:
                x = GetIndexerArguments((PropertyInfo)info);
                break;

            case Binder.FieldKind:
                x = GetFieldArguments((FieldInfo)info);
                break;

            default:
                throw new System.ArgumentOutOfRangeException(
                    StringTable.GetString(1247198600));
        }

        return x;
    }

    /// <summary>
    /// Gets the arguments for constructor.
    /// </summary>
    /// <param name="info">The constructor info.</param>
    /// <returns>The member arguments.</returns>
    private static ArgumentAttribute[] GetConstructorArguments(ConstructorInfo info)
    {
        // Open generic constructors and constructors of pointer or ref-like types are not
        // exported.
        if (ReflectionTypeHelper.ConstructorIsOpenGeneric(info))
        {
            return null;
        }

        if (ReflectionTypeHelper.IsPointerOrRefLike(info.DeclaringType))
        {
            return null;
        }

        return ReflectionTypeHelper.GetConstructorParameters(info);
    }

    /// <summary>
    /// Gets the arguments for member method.
    /// </summary>
    /// <param name="info">The method info.</param>
    /// <returns>The member arguments.</returns>
    private static ArgumentAttribute[] GetMethodArguments(MethodInfo info)
    {
        // Special-name methods, such as accessors and operators, are left to the property, indexer
        // and static passes. Methods are also skipped when SystemTypes reports their return type
        // as a system type, when that type is pointer or ref-like, or when the method is open
        // generic.
        if (ReflectionTypeHelper.IsSpecialNameMethod(info))
        {
            return null;
        }

        if (SystemTypes.IsSystemType(info.ReturnType))
        {
            return null;
        }

        if (ReflectionTypeHelper.IsPointerOrRefLike(info.ReturnType))
        {
            return null;
        }

        if (ReflectionTypeHelper.MethodIsOpenGeneric(info))
        {
            return null;
        }

        return ReflectionTypeHelper.GetMethodParameters(info);
    }

    /// <summary>
    /// Gets the arguments for static method.
    /// </summary>
    /// <param name="info">The method info.</param>
    /// <returns>The member arguments.</returns>
    private static ArgumentAttribute[] GetStaticMethodArguments(MethodInfo info)
    {
        // Only public static special-name methods whose name starts with the table prefix are
        // exported. The prefix test is ordinal, so it is case-sensitive and ignores culture.
        if ((info.IsPublic == false) ||  (info.IsStatic == false))
        {
            return null;
        }

        if (ReflectionTypeHelper.IsSpecialNameMethod(info) == false)
        {
            return null;
        }

        if (!info.Name.StartsWith(StringTable.GetString(1247198597), StringComparison.Ordinal))
        {
            return null;
        }

        if (ReflectionTypeHelper.IsPointerOrRefLike(info.ReturnType))
        {
            return null;
        }

        return ReflectionTypeHelper.GetMethodParameters(info);
    }

    /// <summary>
    /// Gets the arguments for property.
    /// </summary>
    /// <param name="info">The property info.</param>
    /// <returns>The member arguments.</returns>
    private static ArgumentAttribute[] GetPropertyArguments(PropertyInfo info)
    {
        if (ReflectionTypeHelper.HasOpenGenericParameters(info.PropertyType))
        {
            return null;
        }

        if (ReflectionTypeHelper.IsPointerOrRefLike(info.PropertyType))
        {
            return null;
        }

        // Skip indexers.
        if (info.GetIndexParameters().Length > 0)
        {
            return null;
        }

        // The empty array, not null, marks the property as exported without arguments.
        return ArgumentAttribute.Empty;
    }

    /// <summary>
    /// Gets the arguments for indexer property.
    /// </summary>
    /// <param name="info">The property info.</param>
    /// <returns>The member arguments.</returns>
    private static ArgumentAttribute[] GetIndexerArguments(PropertyInfo info)
    {
        // GetGetMethod() returns only a public getter, so indexers without one are skipped. The
        // getter's parameters are the index parameters and become the arguments.
        MethodInfo x = info.GetGetMethod();
        if (x == null)
        {
            return null;
        }

        if (ReflectionTypeHelper.IsPointerOrRefLike(info.PropertyType))
        {
            return null;
        }

        if (ReflectionTypeHelper.MethodIsOpenGeneric(x))
        {
            return null;
        }

        // Skip regular properties.
        if (info.GetIndexParameters().Length <= 0)
        {
            return null;
        }

        return ReflectionTypeHelper.GetMethodParameters(x);
    }

    /// <summary>
    /// Gets the arguments for field.
    /// </summary>
    /// <param name="info">The field info.</param>
    /// <returns>The member arguments.</returns>
    private static ArgumentAttribute[] GetFieldArguments(FieldInfo info)
    {
        if (ReflectionTypeHelper.HasOpenGenericParameters(info.FieldType))
        {
            return null;
        }

        if (ReflectionTypeHelper.IsPointerOrRefLike(info.FieldType))
        {
            return null;
        }

        return ArgumentAttribute.Empty;
    }

    /// <summary>
    /// Sets the descriptions of exported classes into the descriptor.
    /// </summary>
    /// <param name="descriptor">The descriptor.</param>
    internal void Apply(ExportDescriptor descriptor)
    {
        foreach (ElementNode2 ds in this.descriptions)
        {
            ds.ApplyTo(descriptor);
        }
    }

    /// <summary>
    /// Passes each description to the holder.
    /// </summary>
    /// <param name="holder">The holder.</param>
    internal void Apply(IValueHolder3 holder)
    {
        foreach (ElementNode2 ds in this.descriptions)
        {
            holder.SetValue(ds);
        }
    }
}
