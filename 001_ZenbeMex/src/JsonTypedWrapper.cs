/// <summary>
/// Generic subclass of DelegateArgumentBinder&lt;T0&gt; that adds only a public parameterless
/// constructor; that constructor carries attributes declaring that JSON serialization through it
/// needs dynamic and runtime code.
/// </summary>
internal sealed class JsonTypedWrapper<T0> : DelegateArgumentBinder<T0>
{
	[RequiresDynamicCode("JSON serialization and deserialization might require types that cannot be statically analyzed. Use the overload that takes a JsonTypeInfo or JsonSerializerContext, or make sure all of the required types are preserved.")]
	[RequiresRuntimeCode("JSON serialization and deserialization might require types that cannot be statically analyzed and might need runtime code generation. Use System.Text.Json source generation for native AOT applications.")]
	public JsonTypedWrapper()
	{
	}
}
