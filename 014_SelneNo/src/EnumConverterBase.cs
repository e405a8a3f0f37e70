/*
 * Gives enum converters a throwing FromString built on the subclass's TryParse, and bridges the
 * typed methods to the untyped IStringConverter.
 */
using System;

internal abstract class EnumConverterBase<T> : EnumConverterContract<T>, IStringConverter where T : struct
{
    public abstract string ToString(T value);

    public abstract bool TryParse(string text, out T value);

    protected EnumConverterBase()
    {
    }

    public T FromString(string text)
    {
        T value;
        if (!this.TryParse(text, out value))
        {
            throw new ArgumentException(StringTable.GetString(1522930929));
        }

        return value;
    }

    string IStringConverter.ToString(object value)
    {
        // The unboxing cast throws InvalidCastException when value is not a boxed T.
        return this.ToString((T)value);
    }

    object IStringConverter.FromString(string text)
    {
        // The parsed value is returned boxed.
        return this.FromString(text);
    }
}
