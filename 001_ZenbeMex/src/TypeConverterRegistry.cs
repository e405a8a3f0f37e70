/// <summary>
/// Static tables of argument specs and converter singletons: specs for object and IEnumerable, plus
/// three ordered arrays of matchers, registries and dispatchers. ObjectConverter,
/// EnumerableConverter and ArrayConverter appear in all three arrays, so a single instance fills
/// each of those roles.
/// </summary>
internal static class TypeConverterRegistry
{
    private static readonly ArgumentSpec anyObjectSpec = new ArgumentSpec(typeof(object));
    private static readonly ArgumentSpec enumerableSpec = new ArgumentSpec(typeof(System.Collections.IEnumerable));
    private static readonly ITypeMatcher[] matchers = new ITypeMatcher[] { ObjectConverter.Instance, EnumerableConverter.Instance, ArrayConverter.Instance };
    private static readonly IConverterRegistry[] registries = new IConverterRegistry[] { NullConverter.Instance, ObjectConverter.Instance, StringConverter.Instance, EnumerableConverter.Instance, NumberConverter.Instance, ArrayConverter.Instance, FallbackConverter.Instance };
    private static readonly Dispatcher[] dispatchers = new Dispatcher[] { JallaRioispatcher.Instance, ObjectConverter.Instance, EnumerableConverter.Instance, EnumerableRowAdapter.Instance, ArrayConverter.Instance, FallbackConverter.Instance };
}
