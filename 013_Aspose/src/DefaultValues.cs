/// <summary>
/// Gives the default value of a type, either at compile time through default(T) or at run time,
/// where results are cached per Type. The checks against that default use object.Equals.
/// </summary>
internal static class DefaultValues
{
    private static readonly md<System.Type, object> cache = new md<System.Type, object>();

    public static T DefaultOf<T>()
    {
        return default(T);
    }

    public static object GetDefaultValue(System.Type type)
    {
        object value;
        if (cache.TryGetValue(type, out value))
        {
            return value;
        }
        // Value types get a new zero-initialized boxed instance from Activator, and reference
        // types get null. The value is built once per type and then handed to the cache.
        value = CreateDefault(type);
        cache.v(type, value);
        return value;
    }

    public static bool IsDefault<T>(T value)
    {
        return object.Equals(value, DefaultOf<T>());
    }

    /// <summary>
    /// A boxed default such as 0 for int compares equal by value, not by reference.
    /// </summary>
    public static bool IsDefaultOf(object value, System.Type type)
    {
        return object.Equals(value, GetDefaultValue(type));
    }

    public static bool ImplementsInterface(System.Type type, System.Type interfaceType)
    {
        // GetInterfaces includes inherited interfaces, but an interface type passed as both
        // arguments returns false.
        foreach (System.Type implemented in type.GetInterfaces())
        {
            if (implemented == interfaceType)
            {
                return true;
            }
        }
        return false;
    }

    private static object CreateDefault(System.Type type)
    {
        if (type.IsValueType)
        {
            return System.Activator.CreateInstance(type);
        }
        return null;
    }
}
