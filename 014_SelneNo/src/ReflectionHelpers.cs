/*
 * Reflection helpers. A per-type cache of factory delegates backs CreateInstance,
 * CreateObjectInstance and the lazy host creation in GetOrCreateInstance. Two permission probes
 * each run their security demands once and keep the answer in a static nullable flag.
 * GetAccessProvider uses the reflection probe to choose between two accessor sources, and
 * TryGetStringConverter rejects certain converter types before asking CanConvertTo.
 */
using System;
using System.ComponentModel;
using System.Security.Permissions;

internal static partial class ReflectionHelpers
{
    /// <summary>
    /// Null until the first probe; each flag then keeps its result for the life of the process.
    /// </summary>
    private static bool? reflectionAccess;

    private static bool? unrestrictedAccess;

    /// <summary>
    /// Maps a type to a delegate that turns an argument array into an object; CreateActivator
    /// builds the delegate for each type requested.
    /// </summary>
    private static readonly CopyOnWriteCache<Type, EntryConverterFunc<object[], object>> activatorCache = new CopyOnWriteCache<Type, EntryConverterFunc<object[], object>>(new EntryConverterFunc<Type, EntryConverterFunc<object[], object>>(CreateActivator));

    public static T GetAttribute<T>(object source)
        where T : Attribute
    {
        return AttributeCache<T>.Get(source);
    }

    public static bool TryGetStringConverter(Type type, out TypeConverter converter)
    {
        converter = TypeDescriptor.GetConverter(type);
        if (converter != null)
        {
            global::System.Type converterType = converter.GetType();
            // A converter is rejected if its full type name equals one of three names from the
            // string table or if it is the plain TypeConverter. The out parameter stays set even
            // when false is returned.
            if (!string.Equals(converterType.FullName, StringTable.GetString(1523573922), StringComparison.Ordinal) && !string.Equals(converterType.FullName, StringTable.GetString(1523574643), StringComparison.Ordinal) && !string.Equals(converterType.FullName, StringTable.GetString(1523574592), StringComparison.Ordinal) && converterType != typeof(TypeConverter))
            {
                return converter.CanConvertTo(typeof(string));
            }
        }

        return false;
    }

    public static JsonConverterBase CreateInstance(Type type, object[] args)
    {
        // Both creators use the same factory and differ only in the cast, which throws
        // InvalidCastException when the created object is not of that type.
        return (JsonConverterBase)activatorCache.Get(type)(args);
    }

    public static EncodingOptionsBase CreateObjectInstance(Type type, object[] args)
    {
        return (EncodingOptionsBase)activatorCache.Get(type)(args);
    }

    public static EncodingOptionsBase GetOrCreateInstance(MetadataAttribute2 attribute)
    {
        // The host is created once and stored on the attribute, and later calls return it; a
        // missing target type yields null without storing anything.
        if (attribute.GetHost() == null)
        {
            if (attribute.TargetType == null)
            {
                return null;
            }

            attribute.SetHost(CreateObjectInstance(attribute.TargetType, attribute.ExtraArgs));
        }

        return attribute.GetHost();
    }

    public static bool HasReflectionAccess()
    {
        if (reflectionAccess == null)
        {
            // Any exception from the five demands counts as no access.
            try
            {
                new ReflectionPermission(ReflectionPermissionFlag.MemberAccess).Demand();
                new ReflectionPermission(ReflectionPermissionFlag.RestrictedMemberAccess).Demand();
                new SecurityPermission(SecurityPermissionFlag.SkipVerification).Demand();
                new SecurityPermission(SecurityPermissionFlag.UnmanagedCode).Demand();
                new SecurityPermission(PermissionState.Unrestricted).Demand();
                reflectionAccess = true;
            }
            catch (Exception)
            {
                reflectionAccess = false;
            }
        }

        return (bool)reflectionAccess;
    }

    public static bool HasUnrestrictedAccess()
    {
        if (unrestrictedAccess == null)
        {
            try
            {
                new SecurityPermission(PermissionState.Unrestricted).Demand();
                unrestrictedAccess = true;
            }
            catch (Exception)
            {
                unrestrictedAccess = false;
            }
        }

        return (bool)unrestrictedAccess;
    }

    public static ean GetAccessProvider()
    {
        if (HasReflectionAccess())
        {
            return gxc.buqn();
        }

        return MemberAccessorFactory.GetInstance();
    }

    [global::System.Serializable]
    private sealed class TypeResolver
    {
        public static EntryConverterFunc<object, Type> TypeGetter;

        public static readonly ReflectionHelpers.TypeResolver Instance = new ReflectionHelpers.TypeResolver();

        public TypeResolver()
        {
        }

        /// <summary>
        /// Throws for null; otherwise returns the runtime type rather than any declared type.
        /// </summary>
        internal Type GetTypeOf(object value)
        {
            if (value == null)
            {
                throw new InvalidOperationException(StringTable.GetString(1523573860));
            }

            return value.GetType();
        }
    }

    private sealed class ActivatorEntry
    {
        public Type TargetType;

        public IFactory<object> Factory;

        public ActivatorEntry()
        {
        }
    }
}
