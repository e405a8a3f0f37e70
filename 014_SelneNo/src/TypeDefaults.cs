/// <summary>
/// A concurrent miss may create the default twice; the two values are equal either way.
/// </summary>
internal static class TypeDefaults
{
	private static readonly ConcurrentMap<System.Type, object> defaults = new ConcurrentMap<System.Type, object>();

	/// <summary>
	/// Gets the default value of a type.
	/// </summary>
	/// <typeparam name="T">Type of class or struct.</typeparam>
	public static T DefaultOf<T>() => default;

	/// <summary>
	/// Gets the cached default value of a type.
	/// </summary>
	/// <param name="type">Of class or struct.</param>
	public static object GetOrCreateInstance(System.Type type)
	{
		if (defaults.TryGetValue(type, out object result))
		{
			return result;
		}
		result = CreateDefault(type);
		defaults.bnmx(type, result);
		return result;
	}

	/// <summary>
	/// Checks whether an object equals the default value of a type.
	/// </summary>
	/// <param name="o">Object to check.</param>
	/// <param name="type">Of class or struct.</param>
	/// <returns>True if the object equals the default value of the type.</returns>
	public static bool IsDefaultValue(object o, System.Type type)
		=> object.Equals(o, GetOrCreateInstance(type));

	/// <summary>
	/// Checks whether a type implements an interface.
	/// </summary>
	/// <param name="t">Type to check.</param>
	/// <param name="i">Interface to check.</param>
	/// <returns>True if the type implements the interface.</returns>
	public static bool ImplementsInterface(System.Type t, System.Type i)
	{
		// Exact match only. GetInterfaces includes inherited interfaces, but an open generic
		// interface never equals a constructed one.
		foreach (System.Type tOfInface in t.GetInterfaces())
		{
			if (tOfInface == i)
				return true;
		}

		return false;
	}

	private static object CreateDefault(System.Type type)
	{
		// Value types get a boxed zeroed instance, Nullable<T> gets null here, and reference types
		// always get null.
		if (type.IsValueType)
			return System.Activator.CreateInstance(type);
		return null;
	}
}
