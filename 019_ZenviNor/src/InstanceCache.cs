/// <summary>
/// Keeps one default value per type in a shared synchronized dictionary, so IsDefaultValue can
/// compare against it without rebuilding it each time. Reference types map to null and value types
/// map to a boxed zero-initialized instance.
/// </summary>
internal static class InstanceCache {
    static readonly SyncDictionary<System.Type, object> instances = new SyncDictionary<System.Type, object>();
    public static T DefaultOf<T>() {
        return default(T);
    }
    public static object GetInstance(System.Type type) {
        object instance;
        if (instances.TryGetValue(type, out instance))
            return instance;
        // On a cache miss the value is built and stored, and this call returns the value it just
        // built.
        instance = CreateDefault(type);
        instances.TryAdd(type, instance);
        return instance;
    }
    public static bool IsDefaultValue(object value, System.Type type) {
        // object.Equals compares boxed value types by value, and any null counts as the default of
        // a reference type.
        return object.Equals(value, GetInstance(type));
    }
    public static bool HasInterface(System.Type type, System.Type interfaceType) {
        foreach (System.Type i in type.GetInterfaces()) {
            if (i == interfaceType)
                return true;
        }

        return false;
    }
    static object CreateDefault(System.Type type) {
        if (!type.IsValueType) {
            return null;
        }

        return System.Activator.CreateInstance(type);
    }
}
