/*
 * Adapts the untyped JSON converter hooks to typed WriteValue and ReadValue methods for T. The
 * sealed overrides check the incoming object against T and throw JsonSerializationException on a
 * mismatch. Otherwise they forward to the abstract typed methods that subclasses implement.
 */
using System;
using System.Globalization;

internal abstract class ConverterBase<T> : JsonConverterBase
{
  public abstract void WriteValue(JsonWriter writer, T value, JsonSerializer serializer);

  public abstract T ReadValue(JsonReader reader, System.Type objectType, T existingValue, bool hasExistingValue, JsonSerializer serializer);

  public sealed override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
  {
    // A null value passes only when NullableHelper.aqbr reports true for T. Any non-null value
    // must be an instance of T.
    if (!(value != null ? value is T : NullableHelper.aqbr(typeof (T))))
      throw new Newtonsoft.Json.JsonSerializationException(KeyComparisons.pyr(StringTable.DecodeString(2109230149), (IFormatProvider) CultureInfo.InvariantCulture, (object) typeof (T)));
    this.WriteValue(writer, (T) value, serializer);
  }

  public sealed override object ReadJson(JsonReader reader, System.Type objectType, object existingValue, JsonSerializer serializer)
  {
    // A null existing value becomes default(T) with hasExistingValue false, so ReadValue can tell
    // an absent value from a real default(T) only through that flag.
    bool flag = existingValue == null;
    if (!flag && !(existingValue is T))
      throw new Newtonsoft.Json.JsonSerializationException(KeyComparisons.pyr(StringTable.DecodeString(2109227916), (IFormatProvider) CultureInfo.InvariantCulture, (object) typeof (T)));
    T value;
    if (!flag)
      value = (T) existingValue;
    else
      value = default (T);
    return (object) this.ReadValue(reader, objectType, value, !flag, serializer);
  }

  /// <summary>
  /// Accepts T and any type derived from or implementing it, so one converter also serves
  /// subclasses.
  /// </summary>
  public sealed override bool CanConvert(System.Type objectType) => typeof (T).IsAssignableFrom(objectType);
}
