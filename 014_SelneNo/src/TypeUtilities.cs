using System;
using System.Runtime.CompilerServices;

/// <summary>
/// Only byte, Int32, Single and Double count as numeric here; Int16, Int64, Decimal and other
/// numeric types return false.
/// </summary>
internal static class TypeUtilities
{
    /// <summary>
    /// Safe object type casting
    /// </summary>
    /// <typeparam name="T">Generic type parameter</typeparam>
    /// <param name="o">Casting object</param>
    /// <returns>Converted value</returns>
    public static T ConvertValue<T>(object o)
    {
        if (o == null)
        {
            throw new ArgumentNullException(StringDecoder.DecodeString(312943756));
        }

        // When T is object the value is returned as is, without Convert.ChangeType, so values that
        // are not IConvertible still pass.
        if (typeof(T) == typeof(object))
        {
            return (T)o;
        }

        // o must implement IConvertible or ChangeType throws InvalidCastException; a value outside
        // T's range throws OverflowException.
        return (T)Convert.ChangeType(o, typeof(T));
    }

    /// <summary>
    /// Conditional type casting
    /// </summary>
    /// <typeparam name="T">Target type parameter</typeparam>
    /// <param name="o">Conditional casting object</param>
    /// <param name="action">Action to be invoked if condition is true</param>
    /// <returns>True if the action was invoked</returns>
    public static bool InvokeIfType<T>(object o, Action<T> action)
    {
        if (o == null)
        {
            throw new ArgumentNullException(StringDecoder.DecodeString(312943766));
        }

        if (action == null)
        {
            throw new ArgumentNullException(StringDecoder.DecodeString(312943789));
        }

        // The action runs only when o is T or derives from or implements it; otherwise false is
        // returned and the action is not called.
        if (o is T)
        {
            action((T)o);
            return true;
        }

        return false;
    }

    /// <summary>
    /// Determines if specified type value can be safely converted to Single type
    /// </summary>
    /// <param name="value">Source type instance</param>
    /// <returns>Conversion result</returns>
    public static bool IsNumeric(object value)
    {
        if (value == null)
        {
            throw new ArgumentNullException(StringDecoder.DecodeString(312943776));
        }

        return IsNumeric(value.GetType());
    }

    /// <summary>
    /// Determines if specified type value can be safely converted to Single type
    /// </summary>
    /// <typeparam name="T">Source type.</typeparam>
    /// <returns>Conversion result</returns>
    public static bool IsNumeric<T>()
    {
        return IsNumeric(typeof (T));
    }

    /// <summary>
    /// Determines if specified type value can be safely converted to Single type
    /// </summary>
    /// <param name="type">Source type instance</param>
    /// <returns>Conversion result</returns>
    public static bool IsNumeric(Type type)
    {
        if (type == null)
        {
            throw new ArgumentNullException(StringDecoder.DecodeString(312943799));
        }

        if (IsByteOrInt(type) || IsFloatOrDouble(type))
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// Determines if specified type value can be safely converted to Integer type
    /// </summary>
    /// <param name="type">Source type instance</param>
    /// <returns>Conversion result</returns>
    public static bool IsByteOrInt(Type type)
    {
        return type == typeof (byte) || type == typeof (Int32);
    }

    /// <summary>
    /// Determines if specified type value can be safely converted to Single type
    /// </summary>
    /// <param name="type">Source type instance</param>
    /// <returns>Conversion result</returns>
    public static bool IsFloatOrDouble(Type type)
    {
        return type == typeof (Single) || type == typeof (Double);
    }
}
