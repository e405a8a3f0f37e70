/*
 * Base for dynamically typed values. Subclasses supply equality, hashing, ordering, copying and
 * text, and this class routes the object-level and operator forms to them. A BlockFlags value
 * rides along through GetTypeInfo and SetTypeInfo. The static TryGet helpers unwrap a value into a
 * CLR type by testing its concrete subclass. When no subclass matches, they return false with a
 * fallback result.
 */
using System;
using System.Collections.Generic;

internal abstract class TypedValue : IEquatable<TypedValue>, IComparable<TypedValue>, IComparable
{
    private BlockFlags typeInfo;

    public abstract bool Equals(TypedValue other);

    public abstract override int GetHashCode();

    public abstract int CompareTo(TypedValue other);

    internal BlockFlags GetTypeInfo()
    {
        return typeInfo;
    }

    internal void SetTypeInfo(BlockFlags typeInfo)
    {
        this.typeInfo = typeInfo;
    }

    internal abstract TypedValue Copy();

    protected abstract string FormatText();

    public static bool operator ==(TypedValue left, TypedValue right)
    {
        // object.Equals treats two nulls as equal and one null as unequal; otherwise it calls the
        // virtual Equals, which reaches the abstract typed overload.
        return object.Equals(left, right);
    }

    public static bool operator !=(TypedValue left, TypedValue right)
    {
        return !object.Equals(left, right);
    }

    public static bool operator <(TypedValue left, TypedValue right)
    {
        // The default comparer orders null before any instance and otherwise calls
        // CompareTo(TypedValue), so null < x is true for any non-null x.
        return Comparer<TypedValue>.Default.Compare(left, right) < 0;
    }

    public static bool operator >(TypedValue left, TypedValue right)
    {
        return Comparer<TypedValue>.Default.Compare(left, right) > 0;
    }

    public static bool operator <=(TypedValue left, TypedValue right)
    {
        return Comparer<TypedValue>.Default.Compare(left, right) <= 0;
    }

    public static bool operator >=(TypedValue left, TypedValue right)
    {
        return Comparer<TypedValue>.Default.Compare(left, right) >= 0;
    }

    public override bool Equals(object obj)
    {
        TypedValue value = obj as TypedValue;
        // Casting to object makes this a plain reference null check rather than a call to the
        // overloaded ==.
        if ((object)value == null)
        {
            return false;
        }
        // The same instance short-circuits before the subclass comparison runs.
        if (ReferenceEquals(this, value))
        {
            return true;
        }
        return Equals(value);
    }

    public override string ToString()
    {
        return FormatText();
    }

    public int CompareTo(object obj)
    {
        // Any instance sorts after null.
        if (obj == null)
        {
            return 1;
        }
        if (ReferenceEquals(this, obj))
        {
            return 0;
        }
        TypedValue value = obj as TypedValue;
        if ((object)value == null)
        {
            // An object that is not a TypedValue cannot be ordered against this one, so an
            // ArgumentException is thrown.
            throw new ArgumentException(string.Format(ResourceStrings2.GetString(-923440833), ResourceStrings2.GetString(-923440866)));
        }
        return CompareTo(value);
    }

    internal static bool TryGetInt(TypedValue value, out int result)
    {
        if (value is NumericValue2)
        {
            result = ((NumericValue2)value).GetValue();
            return true;
        }
        result = 0;
        return false;
    }

    internal static bool TryGetBool(TypedValue value, out bool result)
    {
        if (value is BooleanValue)
        {
            result = ((BooleanValue)value).GetValue();
            return true;
        }
        result = false;
        return false;
    }

    internal static bool TryGetDouble(TypedValue value, out double result)
    {
        if (value is NumericValue2)
        {
            // The integer is widened to double, while a DoubleValue supplies its Magnitude;
            // unmatched types give NaN.
            result = ((NumericValue2)value).GetValue();
            return true;
        }
        if (value is DoubleValue)
        {
            result = ((DoubleValue)value).Magnitude();
            return true;
        }
        result = double.NaN;
        return false;
    }

    internal static bool TryGetFloat(TypedValue value, out float result)
    {
        if (value is NumericValue2)
        {
            // Converting an int to float can round integers above 2^24, so 16777217 becomes
            // 16777216.
            result = ((NumericValue2)value).GetValue();
            return true;
        }
        if (value is DoubleValue)
        {
            result = (float)((DoubleValue)value).Magnitude();
            return true;
        }
        result = float.NaN;
        return false;
    }

    internal static bool TryGetArray(TypedValue value, out TypedValue[] result)
    {
        if (value is ArrayValue)
        {
            result = ((ArrayValue)value).GetArray();
            return true;
        }
        result = null;
        return false;
    }

    internal static bool TryGetDictionary(TypedValue value, out Dictionary<TypedValue, TypedValue> result)
    {
        if (value is PropertyDictionary)
        {
            result = ((PropertyDictionary)value).GetEntries();
            return true;
        }
        result = null;
        return false;
    }

    internal static bool TryGetString(TypedValue value, out string result)
    {
        // Four text-bearing subclasses are tried in order and the first match wins; TextValue3 is
        // converted with ToText.
        if (value is TextValueKey)
        {
            result = ((TextValueKey)value).GetText();
            return true;
        }
        if (value is TextValue3)
        {
            result = ((TextValue3)value).ToText();
            return true;
        }
        if (value is StringValue2)
        {
            result = ((StringValue2)value).GetText();
            return true;
        }
        if (value is StringKey)
        {
            result = ((StringKey)value).GetText();
            return true;
        }
        result = null;
        return false;
    }

    /// <summary>
    /// Subclasses may override this; the default is a fixed resource string.
    /// </summary>
    internal virtual string GetDisplayName()
    {
        return ResourceStrings2.GetString(-923440393);
    }
}
