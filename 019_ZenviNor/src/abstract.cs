/*
 * Base for converters between a struct type and text, adding a throwing Decode and untyped
 * ISerializer entry points.
 */
using System;

internal abstract class EnumConverterBase<T> : IEnumParser<T>, ISerializer where T : struct {
    public abstract string Encode(T value);
    public abstract bool TryParse(string text, out T value);
    public T Decode(string text) {
        T value;
        if (!TryParse(text, out value)) {
            throw new ArgumentException(ResourceStrings2.GetString(-923334613));
        }
        return value;
    }
    string ISerializer.Encode(object value) {
        // The cast unboxes, so null throws NullReferenceException and any other type throws
        // InvalidCastException.
        return Encode((T)value);
    }
    object ISerializer.Decode(string text) {
        return Decode(text);
    }
}
