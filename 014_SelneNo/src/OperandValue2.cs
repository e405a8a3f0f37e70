using System;
using System.Collections.Generic;
using System.Globalization;

/// <summary>
/// Represents a value in JSON (string, integer, date, etc).
/// </summary>
internal class OperandValue2 : Node, IEquatable<OperandValue2>, IFormattable, IComparable, IComparable<OperandValue2>, IConvertible
{
	/// <summary>
	/// The type tag is kept beside the value. For strings it may be Comment or Raw, so it cannot
	/// always be derived from the value alone.
	/// </summary>
	private JsonTokenType _valueType;
	private object _value;

	/// <summary>
	/// Stores the pair as given, without checking that they agree. CreateComment uses it to tag a
	/// string as Comment.
	/// </summary>
	internal OperandValue2(object value, JsonTokenType type)
	{
		_value = value;
		_valueType = type;
	}

	public OperandValue2(OperandValue2 other)
		: this(other.Value, other.Type)
	{
		// The stored object is shared, not cloned, so a byte[] value is the same array in both
		// nodes.
		CopyAnnotations(this, other);
	}

	/// <summary>
	/// Initializes a new instance of the <see cref="OperandValue2"/> class with the given value.
	/// </summary>
	/// <param name="value">The value.</param>
	public OperandValue2(long value)
	    : this(value, JsonTokenType.Integer)
	{
	}

	/// <summary>
	/// Initializes a new instance of the <see cref="OperandValue2"/> class with the given value.
	/// </summary>
	/// <param name="value">The value.</param>
	public OperandValue2(decimal value)
		: this(value, JsonTokenType.Float)
	{
	}

	/// <summary>
	/// Initializes a new instance of the <see cref="OperandValue2"/> class with the given value.
	/// </summary>
	/// <param name="value">The value.</param>
	public OperandValue2(char value)
		: this(value, JsonTokenType.String)
	{
	}

	/// <summary>
	/// Initializes a new instance of the <see cref="OperandValue2"/> class with the given value.
	/// </summary>
	/// <param name="value">The value.</param>
	[CLSCompliant(false)]
	public OperandValue2(ulong value)
		: this(value, JsonTokenType.Integer)
	{
	}

	/// <summary>
	/// Initializes a new instance of the <see cref="OperandValue2"/> class with the given value.
	/// </summary>
	/// <param name="value">The value.</param>
	public OperandValue2(double value)
		: this(value, JsonTokenType.Float)
	{
	}

	/// <summary>
	/// Initializes a new instance of the <see cref="OperandValue2"/> class with the given value.
	/// </summary>
	/// <param name="value">The value.</param>
	public OperandValue2(float value)
		: this(value, JsonTokenType.Float)
	{
	}

	/// <summary>
	/// Initializes a new instance of the <see cref="OperandValue2"/> class with the given value.
	/// </summary>
	/// <param name="value">The value.</param>
	public OperandValue2(DateTime value)
		: this(value, JsonTokenType.Date)
	{
	}

	/// <summary>
	/// Initializes a new instance of the <see cref="OperandValue2"/> class with the given value.
	/// </summary>
	/// <param name="value">The value.</param>
	public OperandValue2(bool value)
		: this(value, JsonTokenType.Boolean)
	{
	}

	/// <summary>
	/// Initializes a new instance of the <see cref="OperandValue2"/> class with the given value.
	/// </summary>
	/// <param name="value">The value.</param>
	public OperandValue2(string value)
		: this(value, JsonTokenType.String)
	{
	}

	/// <summary>
	/// Initializes a new instance of the <see cref="OperandValue2"/> class with the given value.
	/// </summary>
	/// <param name="value">The value.</param>
	public OperandValue2(Guid value)
		: this(value, JsonTokenType.Guid)
	{
	}

	/// <summary>
	/// Initializes a new instance of the <see cref="OperandValue2"/> class with the given value.
	/// </summary>
	/// <param name="value">The value.</param>
	public OperandValue2(Uri value)
		: this(value, (value != null) ? JsonTokenType.Uri : JsonTokenType.Null)
	{
	}

	/// <summary>
	/// Initializes a new instance of the <see cref="OperandValue2"/> class with the given value.
	/// </summary>
	/// <param name="value">The value.</param>
	public OperandValue2(TimeSpan value)
		: this(value, JsonTokenType.TimeSpan)
	{
	}

	/// <summary>
	/// Initializes a new instance of the <see cref="OperandValue2"/> class with the given value.
	/// </summary>
	/// <param name="value">The value.</param>
	public OperandValue2(object value)
		: this(value, GetValueType(null, value))
	{
	}

	/// <summary>
	/// Being the same reference is a shortcut. Otherwise both type tags and both values must match
	/// through CompareValues.
	/// </summary>
	internal override bool IsSameValue(Node node)
	{
		if (!(node is OperandValue2 jValue))
		{
			return false;
		}

		if (jValue == this)
		{
			return true;
		}

		return ValuesEquals(this, jValue);
	}

	public override bool IsReadOnly
	{
		get
		{
			return false;
		}
	}

	/// <summary>
	/// Orders two raw values under one type rule. A null sorts before any non-null value, and the
	/// same reference, including two nulls, gives 0. Boxed value types are separate objects, so
	/// equal numbers fall through to the switch.
	/// </summary>
	internal static int CompareValues(JsonTokenType valueType, object objA, object objB)
	{
		if (objA == objB)
		{
			return 0;
		}

		if (objB == null)
		{
			return 1;
		}

		if (objA == null)
		{
			return -1;
		}

		switch (valueType)
		{
			case JsonTokenType.Integer:
				// A ulong or decimal on either side forces decimal, which holds every ulong
				// exactly. Example: ulong 18446744073709551615 against long 1 gives 1, where
				// Convert.ToInt64 would throw OverflowException.
				if (objA is ulong || objB is ulong || objA is decimal || objB is decimal)
				{
					return Convert.ToDecimal(objA, CultureInfo.InvariantCulture).CompareTo(Convert.ToDecimal(objB, CultureInfo.InvariantCulture));
				}
				else if (objA is float || objB is float || objA is double || objB is double)
				{
					// Reached when one side is a float or double, for example a raw double passed
					// to IComparable.CompareTo. These compare with the float tolerance.
					return CompareFloat(objA, objB);
				}
				else
				{
					// Every remaining integral type, and a numeric string, fits Int64.
					return (Convert.ToInt64(objA, CultureInfo.InvariantCulture).CompareTo(Convert.ToInt64(objB, CultureInfo.InvariantCulture)));
				}
			case JsonTokenType.Float:
				if (objA is ulong || objB is ulong || objA is decimal || objB is decimal)
				{
					return Convert.ToDecimal(objA, CultureInfo.InvariantCulture).CompareTo(Convert.ToDecimal(objB, CultureInfo.InvariantCulture));
				}

				return CompareFloat(objA, objB);
			case JsonTokenType.Comment:
			case JsonTokenType.String:
			case JsonTokenType.Raw:
				// Ordinal, culture-independent order: "B" (66) sorts before "a" (97).
				string s1 = Convert.ToString(objA, CultureInfo.InvariantCulture);
				string s2 = Convert.ToString(objB, CultureInfo.InvariantCulture);

				return string.CompareOrdinal(s1, s2);
			case JsonTokenType.Boolean:
				bool b1 = Convert.ToBoolean(objA, CultureInfo.InvariantCulture);
				bool b2 = Convert.ToBoolean(objB, CultureInfo.InvariantCulture);

				return b1.CompareTo(b2);
			case JsonTokenType.Date:
				// objA must already be a DateTime or the cast throws InvalidCastException. Only
				// objB is converted.
				DateTime d1 = (DateTime)objA;
				DateTime d2 = Convert.ToDateTime(objB, CultureInfo.InvariantCulture);

				return d1.CompareTo(d2);
			case JsonTokenType.Bytes:
				byte[] compareBytes = objB as byte[];

				if (compareBytes == null)
				{
					throw new ArgumentException("Object must be of type byte[].");
				}

				return ObjectHelpers.CompareBytes(objA as byte[], compareBytes);
			case JsonTokenType.Guid:
				if (!(objB is Guid))
				{
					throw new ArgumentException("Object must be of type Guid.");
				}

				Guid guid1 = (Guid)objA;
				Guid guid2 = (Guid)objB;

				return guid1.CompareTo(guid2);
			case JsonTokenType.Uri:
				Uri compareUri = objB as Uri;

				if (compareUri == null)
				{
					throw new ArgumentException("Object must be of type Uri.");
				}

				Uri u1 = (Uri)objA;

				// Uris order by their string form through the default string comparer, which is
				// culture-sensitive, unlike the ordinal rule used for strings.
				return Comparer<string>.Default.Compare(u1.ToString(), compareUri.ToString());
			case JsonTokenType.TimeSpan:
				if (!(objB is TimeSpan))
				{
					throw new ArgumentException("Object must be of type TimeSpan.");
				}

				TimeSpan t1 = (TimeSpan)objA;
				TimeSpan t2 = (TimeSpan)objB;

				return t1.CompareTo(t2);
			default:
				// Null, Undefined and any other type without a rule throw once both values are
				// non-null and different.
				throw ObjectHelpers.CreateOutOfRange("Type", valueType, StringHelper.Format("Unexpected value type: {0}", CultureInfo.InvariantCulture, valueType));
		}
	}

	/// <summary>
	/// Values accepted by HexDigits.ApproximatelyEqual compare as 0, so Equals and CompareTo can
	/// treat two slightly different doubles as equal.
	/// </summary>
	private static int CompareFloat(object objA, object objB)
	{
		double d1 = Convert.ToDouble(objA, CultureInfo.InvariantCulture);
		double d2 = Convert.ToDouble(objB, CultureInfo.InvariantCulture);

		if (HexDigits.ApproximatelyEqual(d1, d2))
		{
			return 0;
		}

		return d1.CompareTo(d2);
	}

	internal override Node CloneValue()
	{
		return new OperandValue2(this);
	}

	/// <summary>
	/// Creates a <see cref="OperandValue2"/> comment with the given value.
	/// </summary>
	/// <param name="value">The value.</param>
	/// <returns>A <see cref="OperandValue2"/> comment with the given value.</returns>
	public static OperandValue2 CreateComment(string value)
	{
		return new OperandValue2(value, JsonTokenType.Comment);
	}

	/// <summary>
	/// Creates a <see cref="OperandValue2"/> string with the given value.
	/// </summary>
	/// <param name="value">The value.</param>
	/// <returns>A <see cref="OperandValue2"/> string with the given value.</returns>
	public static OperandValue2 CreateString(string value)
	{
		return new OperandValue2(value, JsonTokenType.String);
	}

	/// <summary>
	/// Creates a <see cref="OperandValue2"/> null value.
	/// </summary>
	/// <returns>A <see cref="OperandValue2"/> null value.</returns>
	public static OperandValue2 CreateNull()
	{
		return new OperandValue2(null, JsonTokenType.Null);
	}

	/// <summary>
	/// Creates a <see cref="OperandValue2"/> undefined value.
	/// </summary>
	/// <returns>A <see cref="OperandValue2"/> undefined value.</returns>
	public static OperandValue2 CreateUndefined()
	{
		return new OperandValue2(null, JsonTokenType.Undefined);
	}

	/// <summary>
	/// current is consulted only for strings, so reassigning a string keeps a Comment or Raw tag. A
	/// char is not listed and throws ArgumentException here; the char constructor bypasses this and
	/// tags it String.
	/// </summary>
	private static JsonTokenType GetValueType(JsonTokenType? current, object value)
	{
		if (value == null)
		{
			return JsonTokenType.Null;
		}

		if (value == DBNull.Value)
		{
			return JsonTokenType.Null;
		}

		if (value is string)
		{
			return GetStringValueType(current);
		}

		if (value is long || value is int || value is short || value is sbyte || value is ulong || value is uint || value is ushort || value is byte)
		{
			return JsonTokenType.Integer;
		}

		if (value is Enum)
		{
			return JsonTokenType.Integer;
		}

		if (value is double || value is float || value is decimal)
		{
			return JsonTokenType.Float;
		}

		if (value is DateTime)
		{
			return JsonTokenType.Date;
		}

		if (value is byte[])
		{
			return JsonTokenType.Bytes;
		}

		if (value is bool)
		{
			return JsonTokenType.Boolean;
		}

		if (value is Guid)
		{
			return JsonTokenType.Guid;
		}

		if (value is Uri)
		{
			return JsonTokenType.Uri;
		}

		if (value is TimeSpan)
		{
			return JsonTokenType.TimeSpan;
		}

		throw new ArgumentException(StringHelper.Format("Could not determine JSON object type for type {0}.", CultureInfo.InvariantCulture, value.GetType()));
	}

	/// <summary>
	/// Keeps Comment, String or Raw. Any other previous tag becomes String, for example Integer
	/// when "5" replaces 5.
	/// </summary>
	private static JsonTokenType GetStringValueType(JsonTokenType? current)
	{
		if (!current.HasValue)
		{
			return JsonTokenType.String;
		}

		switch (current.GetValueOrDefault())
		{
			case JsonTokenType.Comment:
			case JsonTokenType.String:
			case JsonTokenType.Raw:
				return current.GetValueOrDefault();
		}

		return JsonTokenType.String;
	}

	/// <summary>
	/// Gets the node type for this <see cref="Node"/>.
	/// </summary>
	/// <value>The type.</value>
	public override JsonTokenType Type
	{
		get { return _valueType; }
	}

	/// <summary>
	/// Gets or sets the underlying token value.
	/// </summary>
	/// <value>The underlying token value.</value>
	public object Value
	{
		get { return _value; }
		// The tag is recomputed only when the runtime type changes. Swapping one string for
		// another keeps Comment or Raw. Setting null on an Undefined node keeps Undefined, since
		// both types are null.
		set
		{
			Type t1 = _value != null ? _value.GetType() : null;
			Type t2 = value != null ? value.GetType() : null;

			if (t1 != t2)
			{
				_valueType = GetValueType(_valueType, value);
			}

			_value = value;
		}
	}

	/// <summary>
	/// Writes this token to a <see cref="JsonWriter"/>.
	/// </summary>
	/// <param name="writer">A <see cref="JsonWriter"/> into which this method will write.</param>
	/// <param name="converters">A collection of <see cref="JsonConverterBase"/> which will be used when writing the token.</param>
	public override void WriteTo(JsonWriter writer, params JsonConverterBase[] converters)
	{
		// A matching converter that can write takes over entirely, using fresh default settings
		// rather than anything from writer. Null values skip converters.
		if (converters != null && converters.Length > 0 && _value != null)
		{
			JsonConverterBase converter = FormatterSettingsBase.GetMatchingConverter(converters, _value.GetType());
			if (converter != null && converter.CanWrite())
			{
				converter.WriteJson(writer, _value, FormatterSettingsBase.CreateDefault());
				return;
			}
		}

		switch (_valueType)
		{
			case JsonTokenType.Comment:
				writer.WriteComment(_value?.ToString());
				return;
			case JsonTokenType.Raw:
				writer.WriteRawValue(_value?.ToString());
				return;
			case JsonTokenType.Null:
				writer.WriteNull();
				return;
			case JsonTokenType.Undefined:
				writer.WriteUndefined();
				return;
			case JsonTokenType.Integer:
				// write value as integer if possible to avoid loss of precision
				if (_value is int)
				{
					writer.WriteValue((int)_value);
				}
				else if (_value is long)
				{
					writer.WriteValue((long)_value);
				}
				else if (_value is ulong)
				{
					writer.WriteValue((ulong)_value);
				}
				else
				{
					// Other integral types and enums widen to Int64, so a byte 7 is written as 7.
					writer.WriteValue(Convert.ToInt64(_value, CultureInfo.InvariantCulture));
				}

				return;
			case JsonTokenType.Float:
				if (_value is decimal)
				{
					writer.WriteValue((decimal)_value);
				}
				else if (_value is double)
				{
					writer.WriteValue((double)_value);
				}
				else if (_value is float)
				{
					writer.WriteValue((float)_value);
				}
				else
				{
					writer.WriteValue(Convert.ToDouble(_value, CultureInfo.InvariantCulture));
				}

				return;
			case JsonTokenType.String:
				writer.WriteValue(_value?.ToString());
				return;
			case JsonTokenType.Boolean:
				writer.WriteValue(Convert.ToBoolean(_value, CultureInfo.InvariantCulture));
				return;
			case JsonTokenType.Date:
				writer.WriteValue(Convert.ToDateTime(_value, CultureInfo.InvariantCulture));
				return;
			case JsonTokenType.Bytes:
				writer.WriteValue((byte[])_value);
				return;
			case JsonTokenType.Guid:
				// Casting to Guid? unboxes a null value to null instead of throwing.
				writer.WriteValue((Guid?)_value);
				return;
			case JsonTokenType.TimeSpan:
				writer.WriteValue((TimeSpan?)_value);
				return;
			case JsonTokenType.Uri:
				writer.WriteValue((Uri)_value);
				return;
		}

		throw ObjectHelpers.CreateOutOfRange(nameof(_valueType), _valueType, "Unexpected token type.");
	}

	/// <summary>
	/// Mixes the type tag into the value hash, so equal values with different tags usually differ
	/// here, unlike GetHashCode.
	/// </summary>
	internal override int ComputeHash()
	{
		int valueHashCode = _value != null ? _value.GetHashCode() : 0;

		return _valueType.GetHashCode() ^ valueHashCode;
	}

	private static bool ValuesEquals(OperandValue2 v1, OperandValue2 v2)
	{
		if (v1 == v2)
		{
			return true;
		}

		return (v1._valueType == v2._valueType && CompareValues(v1._valueType, v1._value, v2._value) == 0);
	}

	/// <summary>
	/// Compares the values of two tokens, including the values of all descendant tokens.
	/// </summary>
	/// <param name="other">The token to compare with.</param>
	/// <returns>
	/// true if the tokens are equal; otherwise false.
	/// </returns>
	public bool Equals(OperandValue2 other)
	{
		if (other == null)
		{
			return false;
		}

		return ValuesEquals(this, other);
	}

	/// <summary>
	/// Determines whether the specified <see cref="System.Object"/> is equal to this instance.
	/// </summary>
	/// <param name="obj">The <see cref="System.Object"/> to compare with this instance.</param>
	/// <returns>
	/// 	<c>true</c> if the specified <see cref="System.Object"/> is equal to this instance; otherwise, <c>false</c>.
	/// </returns>
	public override bool Equals(object obj)
	{
		if (obj is OperandValue2 v)
		{
			return Equals(v);
		}

		return false;
	}

	/// <summary>
	/// Returns a hash code for this instance.
	/// </summary>
	/// <returns>
	/// A hash code for this instance.
	/// </returns>
	public override int GetHashCode()
	{
		// Uses the value alone. String "x" and Comment "x" hash alike, and Equals then separates
		// them by tag.
		if (_value == null)
		{
			return 0;
		}

		return _value.GetHashCode();
	}

	/// <summary>
	/// Returns a <see cref="System.String"/> that represents this instance.
	/// </summary>
	/// <returns>
	/// A <see cref="System.String"/> that represents this instance.
	/// </returns>
	public override string ToString()
	{
		// Null and Undefined both print as empty, the same as an empty string.
		if (_value == null)
		{
			return string.Empty;
		}

		return _value.ToString();
	}

	/// <summary>
	/// Returns a <see cref="System.String"/> that represents this instance.
	/// </summary>
	/// <param name="format">The format.</param>
	/// <returns>
	/// A <see cref="System.String"/> that represents this instance.
	/// </returns>
	public string ToFormattedString(string format)
	{
		// Formats with the current culture, whereas comparisons use the invariant culture.
		return ToString(format, CultureInfo.CurrentCulture);
	}

	/// <summary>
	/// Returns a <see cref="System.String"/> that represents this instance.
	/// </summary>
	/// <param name="formatProvider">The format provider.</param>
	/// <returns>
	/// A <see cref="System.String"/> that represents this instance.
	/// </returns>
	public string ToString(IFormatProvider formatProvider)
	{
		return ToString(null, formatProvider);
	}

	/// <summary>
	/// Returns a <see cref="System.String"/> that represents this instance.
	/// </summary>
	/// <param name="format">The format.</param>
	/// <param name="formatProvider">The format provider.</param>
	/// <returns>
	/// A <see cref="System.String"/> that represents this instance.
	/// </returns>
	public string ToString(string format, IFormatProvider formatProvider)
	{
		if (_value == null)
		{
			return string.Empty;
		}

		// Strings, bools, Uris and byte arrays are not IFormattable, so format and provider are
		// ignored for them.
		IFormattable formattable = _value as IFormattable;
		if (formattable != null)
		{
			return formattable.ToString(format, formatProvider);
		}

		return _value.ToString();
	}

	/// <summary>
	/// Accepts a node or a raw value. A null argument sorts this instance after it.
	/// </summary>
	int IComparable.CompareTo(object obj)
	{
		if (obj == null)
		{
			return 1;
		}

		OperandValue2 v = obj as OperandValue2;
		object otherValue = (v != null) ? v.Value : obj;
		// A String node compared with a node of another type uses that node's rule: "5" against
		// Integer 3 converts to 5 and returns a positive value. A raw object always uses this
		// node's own type.
		JsonTokenType t = (v != null && _valueType == JsonTokenType.String && _valueType != v._valueType) ? v._valueType : _valueType;

		return CompareValues(t, _value, otherValue);
	}

	/// <summary>
	/// Compares the current instance with another object of the same type and returns an integer that indicates whether the current instance precedes, follows, or occurs in the same position in the sort order as the other object.
	/// </summary>
	/// <param name="other">An object to compare with this instance.</param>
	/// <returns>
	/// A 32-bit signed integer that indicates the relative order of the objects being compared. The return value has these meanings: Value Meaning Less than zero This instance is less than <paramref name="other"/>. Zero This instance is equal to <paramref name="other"/>. Greater than zero This instance is greater than <paramref name="other"/>.
	/// </returns>
	public int CompareTo(OperandValue2 other)
	{
		if (other == null)
		{
			return 1;
		}

		// Same rule as the non-generic CompareTo, without the raw-value case.
		JsonTokenType t = (_valueType == JsonTokenType.String && _valueType != other._valueType) ? other._valueType : _valueType;

		return CompareValues(t, _value, other._value);
	}

	TypeCode IConvertible.GetTypeCode()
	{
		if (_value == null)
		{
			return TypeCode.Empty;
		}

		if (_value is IConvertible v)
		{
			return v.GetTypeCode();
		}

		return TypeCode.Object;
	}

	/// <summary>
	/// The IConvertible members ignore provider and go through the explicit conversion operators
	/// declared on this type.
	/// </summary>
	bool IConvertible.ToBoolean(IFormatProvider provider)
	{
		return (bool)this;
	}

	char IConvertible.ToChar(IFormatProvider provider)
	{
		return (char)this;
	}

	sbyte IConvertible.ToSByte(IFormatProvider provider)
	{
		return (sbyte)this;
	}

	byte IConvertible.ToByte(IFormatProvider provider)
	{
		return (byte)this;
	}

	short IConvertible.ToInt16(IFormatProvider provider)
	{
		return (short)this;
	}

	ushort IConvertible.ToUInt16(IFormatProvider provider)
	{
		return (ushort)this;
	}

	int IConvertible.ToInt32(IFormatProvider provider)
	{
		return (int)this;
	}

	uint IConvertible.ToUInt32(IFormatProvider provider)
	{
		return (uint)this;
	}

	long IConvertible.ToInt64(IFormatProvider provider)
	{
		return (long)this;
	}

	ulong IConvertible.ToUInt64(IFormatProvider provider)
	{
		return (ulong)this;
	}

	float IConvertible.ToSingle(IFormatProvider provider)
	{
		return (float)this;
	}

	double IConvertible.ToDouble(IFormatProvider provider)
	{
		return (double)this;
	}

	decimal IConvertible.ToDecimal(IFormatProvider provider)
	{
		return (decimal)this;
	}

	DateTime IConvertible.ToDateTime(IFormatProvider provider)
	{
		return (DateTime)this;
	}

	object IConvertible.ToType(Type conversionType, IFormatProvider provider)
	{
		return ToObject(conversionType);
	}
}
