/*
 * Builds JSON converters for any type that implements ICursorSource<T>. Support is decided by the
 * TypeHelper.bqvp lookup, and each converter is a DictionaryConverter2 created by reflection.
 */
using System;

/// <summary>
/// Creates converters for types that implement <see cref="ICursorSource{T}"/>.
/// </summary>
[RequiresRuntimeCode(
  "JSON serialization and deserialization might require types that cannot be statically analyzed and might need runtime code generation. Use System.Text.Json source generation for native AOT applications.")]
internal sealed class CollectionConverterFactory : JsonConverterFactoryBase {
  public CollectionConverterFactory() { }

  /// <inheritdoc />
  public override bool IsSupportedType(Type typeToConvert) {
    return FindCursorSourceType(typeToConvert) != null;
  }

  /// <inheritdoc />
  public override JsonConverter CreateConverter(System.Type typeToConvert, SerializationContext context) {
    // Takes T from the ICursorSource<T> found for the type, then closes DictionaryConverter2<,>
    // over (typeToConvert, T). Only call this for types that IsSupportedType accepts, because a
    // null lookup would throw here.
    var tRange = FindCursorSourceType(typeToConvert).GetGenericArguments()[0];
    return (JsonConverter) Activator.CreateInstance(typeof(DictionaryConverter2<,>).MakeGenericType(typeToConvert, tRange));
  }

  private static Type FindCursorSourceType(Type type) {
    return TypeHelper.bqvp(type, typeof(ICursorSource<>));
  }
}
