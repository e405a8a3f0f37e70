/*
 * Converts the current token of a JsonReader into .NET values, and writes .NET values back through
 * a ValueWriter5. The read helpers switch on the token type, unbox the stored value and convert
 * it. ToValue picks one of those helpers from the requested type, while ToObject picks the result
 * type from the token alone. The write helpers test the boxed value against a fixed list of types
 * and write either a primitive or a vector, quaternion or matrix as a flat number array. They
 * return false when no type matches, so the caller can handle that value, and token kinds a helper
 * does not support throw NotImplementedException.
 */
using System;
using System.Globalization;
using System.Numerics;

internal static class JsonReaderExtensions
{
    /// <summary>
    /// A Null token reads as false, and an Integer token is true for any nonzero value, so 0 gives
    /// false while 2 or -1 give true. Strings and floats are not accepted and throw.
    /// </summary>
    public static bool ToBoolean(this JsonReader reader)
    {
        switch (reader.GetTokenType())
        {
            case JsonTokenType.Null:
                return false;
            case JsonTokenType.Integer:
                return (long)reader.GetValue() != 0;
            case JsonTokenType.Boolean:
                // Unboxing to bool? turns a null stored value into false instead of throwing.
                return ((bool?)reader.GetValue()).GetValueOrDefault();
            default:
                throw new NotImplementedException();
        }
    }

    /// <summary>
    /// Returns the text form of a scalar token, and a Null token gives null. Boolean and number
    /// tokens are formatted rather than cast, so the result does not depend on the current culture.
    /// </summary>
    public static string ToText(this JsonReader reader)
    {
        switch (reader.GetTokenType())
        {
            case JsonTokenType.Null:
                return null;
            case JsonTokenType.String:
            case JsonTokenType.PropertyName:
                return (string)reader.GetValue();
            case JsonTokenType.Boolean:
                // bool.ToString yields "True" or "False", and lowercasing gives the JSON spellings
                // "true" and "false".
                return reader.GetValue().ToString().ToLowerInvariant();
            case JsonTokenType.Integer:
                // This cast unboxes through long, as ToInt32 does for an integer token. Both
                // casts hold only for one boxed type, so a change here must agree with what the
                // reader stores.
                return ((long)reader.GetValue()).ToString(CultureInfo.InvariantCulture);
            case JsonTokenType.Float:
                // The invariant culture keeps '.' as the separator, so 1.5 becomes "1.5" even
                // where the current culture uses a comma.
                return ((double)reader.GetValue()).ToString(CultureInfo.InvariantCulture);
            default:
                throw new NotImplementedException();
        }
    }

    /// <summary>
    /// Only Date tokens are accepted, so a date held as a String token throws instead of being
    /// parsed.
    /// </summary>
    public static DateTime ToDateTime(this JsonReader reader)
    {
        if (reader.GetTokenType() == JsonTokenType.Date)
            return (DateTime)reader.GetValue();

        throw new NotImplementedException();
    }

    /// <summary>
    /// Accepts an Integer token, which is unboxed as long and narrowed to int, or a String token
    /// parsed by Convert.ToInt32. So "42" gives 42, and text that is not an integer throws
    /// FormatException. Float tokens throw even when their value is whole.
    /// </summary>
    public static int ToInt32(this JsonReader reader)
    {
        switch (reader.GetTokenType())
        {
            case JsonTokenType.Integer:
                return (int)(long)reader.GetValue();
            case JsonTokenType.String:
                return Convert.ToInt32((string)reader.GetValue());
            default:
                throw new NotImplementedException();
        }
    }

    public static double ToDouble(this JsonReader reader)
    {
        switch (reader.GetTokenType())
        {
            case JsonTokenType.Float:
                return (double)reader.GetValue();
            case JsonTokenType.Integer:
                return (long)reader.GetValue();
            case JsonTokenType.String:
                return Convert.ToDouble((string)reader.GetValue());
        }

        throw new NotImplementedException();
    }

    public static float ToSingle(this JsonReader reader)
    {
        switch (reader.GetTokenType())
        {
            case JsonTokenType.Float:
                // The stored value is a double, so it has to be unboxed as double first, because
                // casting the object straight to float would throw InvalidCastException. Narrowing
                // then rounds it to single precision.
                return (float)(double)reader.GetValue();
            case JsonTokenType.Integer:
                // The long converts implicitly to float, so large integers round to the nearest
                // representable float.
                return (long)reader.GetValue();
            case JsonTokenType.String:
                return Convert.ToSingle((string)reader.GetValue());
        }

        throw new NotImplementedException();
    }

    public static decimal ToDecimal(this JsonReader reader)
    {
        switch (reader.GetTokenType())
        {
            case JsonTokenType.Integer:
                // Every long fits in decimal, so an Integer converts exactly.
                return (long)reader.GetValue();
            case JsonTokenType.Float:
                // Convert.ToDecimal(double) keeps at most 15 significant digits and throws
                // OverflowException for NaN or for values outside the decimal range.
                return Convert.ToDecimal((double)reader.GetValue());
            case JsonTokenType.String:
                return Convert.ToDecimal((string)reader.GetValue());
        }

        throw new NotImplementedException();
    }

    /// <summary>
    /// Maps a String, Integer or Float token to a value of the given enum type, and throws
    /// NotImplementedException for any other token.
    /// </summary>
    public static object ToEnum(this JsonReader reader, Type type)
    {
        if (reader.GetTokenType() == JsonTokenType.String)
        {
            string text = ToText(reader);
            try
            {
                // Names match without regard to case, so "red" and "RED" both parse, and
                // Enum.Parse also accepts numeric text such as "3".
                return Enum.Parse(type, text, ignoreCase: true);
            }
            catch (ArgumentException item)
            {
                // A name the enum lacks is rethrown as a CadLoadException whose message is
                // formatted with the text and the enum type, and the ArgumentException is kept as
                // the inner exception.
                throw new CadLoadException(string.Format(ResourceStrings2.GetString(-923351209), text, type), item);
            }
        }

        if (reader.GetTokenType() == JsonTokenType.Integer)
        {
            int value = ToInt32(reader);
            // Enum.ToObject does not check that the number names a defined member, so an undefined
            // 99 still yields a value.
            return Enum.ToObject(type, value);
        }

        if (reader.GetTokenType() == JsonTokenType.Float)
        {
            double num = ToDouble(reader);
            // The cast truncates toward zero, so 2.9 gives member 2 and -1.5 gives -1.
            return Enum.ToObject(type, (int)num);
        }

        throw new NotImplementedException();
    }

    /// <summary>
    /// Chooses the result type from the token alone. Integer becomes a boxed int, Float becomes a
    /// boxed decimal rather than a double, and String or PropertyName becomes a string. So a caller
    /// testing the result with "is double" never sees a fractional number.
    /// </summary>
    public static object ToObject(this JsonReader reader)
    {
        switch (reader.GetTokenType())
        {
            case JsonTokenType.Null:
                return null;
            case JsonTokenType.Boolean:
                return ToBoolean(reader);
            case JsonTokenType.Integer:
                return ToInt32(reader);
            case JsonTokenType.Float:
                return ToDecimal(reader);
            case JsonTokenType.String:
            case JsonTokenType.PropertyName:
                return ToText(reader);
            case JsonTokenType.Date:
                return ToDateTime(reader);
            default:
                throw new NotImplementedException();
        }
    }

    /// <summary>
    /// Converts the current token to the exact requested type by testing the type against each
    /// supported one in turn. Nullable and other unlisted types fall through to Convert.ChangeType
    /// at the end.
    /// </summary>
    public static object ToValue(this JsonReader reader, Type type)
    {
        // A Null token yields null for every type, before any type test runs.
        if (reader.GetTokenType() == JsonTokenType.Null)
        {
            return null;
        }

        // A string target accepts any token that ToText supports, so Integer 5 comes back as "5".
        if (type == typeof(string))
        {
            return ToText(reader);
        }

        if (type == typeof(bool))
            return ToBoolean(reader);
        // Every integral target, including long and the unsigned types, is read through ToInt32
        // and then converted to the requested type, so the boxed result matches that type.
        if (type == typeof(short))
            return (short)ToInt32(reader);
        if (type == typeof(int))
            return ToInt32(reader);
        if (type == typeof(long))
            return (long)ToInt32(reader);
        if (type == typeof(ushort))
            return (ushort)ToInt32(reader);
        if (type == typeof(uint))
            return (uint)ToInt32(reader);
        if (type == typeof(ulong))
            return (ulong)ToInt32(reader);
        if (type == typeof(float))
            return ToSingle(reader);
        if (type == typeof(double))
            return ToDouble(reader);
        if (type == typeof(decimal))
            return ToDecimal(reader);
        // Remaining types, such as byte or char, are converted from the token's text using the
        // invariant culture. For example, Integer 7 requested as byte goes to "7" and then to 7.
        return Convert.ChangeType(ToText(reader), type, CultureInfo.InvariantCulture);
    }

    /// <summary>
    /// Unboxes the result of ToValue to T. Because ToValue returns null for a Null token, calling
    /// this on one throws NullReferenceException, so callers must check the token type first.
    /// </summary>
    public static T ToValue<T>(this JsonReader reader) where T : struct
    {
        return (T)ToValue(reader, typeof(T));
    }

    /// <summary>
    /// Writes the value under the given name and returns true when its boxed type is one of those
    /// listed. Otherwise, including for null, it writes nothing and returns false. Types are
    /// matched exactly, and the first branch that matches decides which write is used.
    /// </summary>
    public static bool WriteProperty(this ValueWriter5 writer, string name, object value)
    {
        if (value is string text)
        {
            writer.WriteValue(name, text);
            return true;
        }

        if (value is bool)
        {
            writer.WriteValue(name, (bool)value);
            return true;
        }

        if (value is byte)
        {
            writer.WriteValue(name, (byte)value);
            return true;
        }

        if (value is ushort)
        {
            writer.WriteValue(name, (ushort)value);
            return true;
        }

        if (value is uint)
        {
            writer.WriteValue(name, (uint)value);
            return true;
        }

        if (value is ulong)
        {
            writer.WriteValue(name, (ulong)value);
            return true;
        }

        if (value is sbyte)
        {
            writer.WriteValue(name, (sbyte)value);
            return true;
        }

        if (value is short)
        {
            writer.WriteValue(name, (short)value);
            return true;
        }

        if (value is int)
        {
            writer.WriteValue(name, (int)value);
            return true;
        }

        if (value is long)
        {
            writer.WriteValue(name, (long)value);
            return true;
        }

        if (value is float)
        {
            writer.WriteValue(name, (float)value);
            return true;
        }

        if (value is double)
        {
            writer.WriteValue(name, (double)value);
            return true;
        }

        if (value is decimal)
        {
            writer.WriteValue(name, (decimal)value);
            return true;
        }

        if (value is Vector2)
        {
            // Vector-like values do not go through ValueWriter5.WriteValue(name, ...). So the name
            // is written on the underlying writer first, and the array that follows becomes that
            // property's value.
            writer.GetWriter().WritePropertyName(name);
            WriteVector2(writer, (Vector2)value);
            return true;
        }

        if (value is Vector3)
        {
            writer.GetWriter().WritePropertyName(name);
            WriteVector3(writer, (Vector3)value);
            return true;
        }

        if (value is Vector4)
        {
            writer.GetWriter().WritePropertyName(name);
            WriteVector4(writer, (Vector4)value);
            return true;
        }

        if (value is Quaternion)
        {
            writer.GetWriter().WritePropertyName(name);
            WriteQuaternion(writer, (Quaternion)value);
            return true;
        }

        if (value is Matrix4x4)
        {
            writer.GetWriter().WritePropertyName(name);
            WriteMatrix4x4(writer, (Matrix4x4)value);
            return true;
        }

        return false;
    }

    /// <summary>
    /// Uses the same type dispatch as WriteProperty but writes no name, sending each value straight
    /// to the underlying writer. That suits array elements, or a value whose name has already been
    /// written. It returns false and writes nothing for null or for an unlisted type.
    /// </summary>
    public static bool WriteValue(this ValueWriter5 writer, object value)
    {
        if (value is string text)
        {
            writer.GetWriter().WriteValue(text);
            return true;
        }

        if (value is bool)
        {
            writer.GetWriter().WriteValue((bool)value);
            return true;
        }

        if (value is byte)
        {
            writer.GetWriter().WriteValue((byte)value);
            return true;
        }

        if (value is ushort)
        {
            writer.GetWriter().WriteValue((ushort)value);
            return true;
        }

        if (value is uint)
        {
            writer.GetWriter().WriteValue((uint)value);
            return true;
        }

        if (value is ulong)
        {
            writer.GetWriter().WriteValue((ulong)value);
            return true;
        }

        if (value is sbyte)
        {
            writer.GetWriter().WriteValue((sbyte)value);
            return true;
        }

        if (value is short)
        {
            writer.GetWriter().WriteValue((short)value);
            return true;
        }

        if (value is int)
        {
            writer.GetWriter().WriteValue((int)value);
            return true;
        }

        if (value is long)
        {
            writer.GetWriter().WriteValue((long)value);
            return true;
        }

        if (value is float)
        {
            writer.GetWriter().WriteValue((float)value);
            return true;
        }

        if (value is double)
        {
            writer.GetWriter().WriteValue((double)value);
            return true;
        }

        if (value is decimal)
        {
            writer.GetWriter().WriteValue((decimal)value);
            return true;
        }

        if (value is Vector2)
        {
            WriteVector2(writer, (Vector2)value);
            return true;
        }

        if (value is Vector3)
        {
            WriteVector3(writer, (Vector3)value);
            return true;
        }

        if (value is Vector4)
        {
            WriteVector4(writer, (Vector4)value);
            return true;
        }

        if (value is Quaternion)
        {
            WriteQuaternion(writer, (Quaternion)value);
            return true;
        }

        if (value is Matrix4x4)
        {
            WriteMatrix4x4(writer, (Matrix4x4)value);
            return true;
        }

        return false;
    }

    /// <summary>
    /// Writes the vector as the two-element array [X, Y], so (1, 2) becomes [1, 2].
    /// </summary>
    public static void WriteVector2(this ValueWriter5 writer, Vector2 value)
    {
        writer.GetWriter().WriteStartArray();
        writer.GetWriter().WriteValue(value.X);
        writer.GetWriter().WriteValue(value.Y);
        writer.GetWriter().WriteEndArray();
    }

    public static void WriteVector3(this ValueWriter5 writer, Vector3 value)
    {
        writer.GetWriter().WriteStartArray();
        writer.GetWriter().WriteValue(value.X);
        writer.GetWriter().WriteValue(value.Y);
        writer.GetWriter().WriteValue(value.Z);
        writer.GetWriter().WriteEndArray();
    }

    public static void WriteVector4(this ValueWriter5 writer, Vector4 value)
    {
        writer.GetWriter().WriteStartArray();
        writer.GetWriter().WriteValue(value.X);
        writer.GetWriter().WriteValue(value.Y);
        writer.GetWriter().WriteValue(value.Z);
        writer.GetWriter().WriteValue(value.W);
        writer.GetWriter().WriteEndArray();
    }

    /// <summary>
    /// Components are written X, Y, Z and then W, with the scalar part last, so the identity
    /// quaternion becomes [0, 0, 0, 1].
    /// </summary>
    public static void WriteQuaternion(this ValueWriter5 writer, Quaternion value)
    {
        writer.GetWriter().WriteStartArray();
        writer.GetWriter().WriteValue(value.X);
        writer.GetWriter().WriteValue(value.Y);
        writer.GetWriter().WriteValue(value.Z);
        writer.GetWriter().WriteValue(value.W);
        writer.GetWriter().WriteEndArray();
    }

    /// <summary>
    /// Flattens the matrix row by row into 16 numbers, from M11 to M14 first through M44 last. So
    /// the identity matrix becomes [1,0,0,0, 0,1,0,0, 0,0,1,0, 0,0,0,1].
    /// </summary>
    public static void WriteMatrix4x4(this ValueWriter5 writer, Matrix4x4 value)
    {
        writer.GetWriter().WriteStartArray();
        writer.GetWriter().WriteValue(value.M11);
        writer.GetWriter().WriteValue(value.M12);
        writer.GetWriter().WriteValue(value.M13);
        writer.GetWriter().WriteValue(value.M14);
        writer.GetWriter().WriteValue(value.M21);
        writer.GetWriter().WriteValue(value.M22);
        writer.GetWriter().WriteValue(value.M23);
        writer.GetWriter().WriteValue(value.M24);
        writer.GetWriter().WriteValue(value.M31);
        writer.GetWriter().WriteValue(value.M32);
        writer.GetWriter().WriteValue(value.M33);
        writer.GetWriter().WriteValue(value.M34);
        writer.GetWriter().WriteValue(value.M41);
        writer.GetWriter().WriteValue(value.M42);
        writer.GetWriter().WriteValue(value.M43);
        writer.GetWriter().WriteValue(value.M44);
        writer.GetWriter().WriteEndArray();
    }
}
