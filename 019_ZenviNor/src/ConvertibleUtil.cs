/*
 * Normalizes, walks and compares loosely typed values built from IConvertible scalars, read-only
 * object lists and read-only string-keyed dictionaries. NormalizeValue keeps finite scalars and
 * hands anything else to ObjectConverter3, then ListConverter. ResolvePath follows an index-or-key
 * path through nested values, and ResolveValue converts what it reaches. ApproximatelyEquals
 * compares scalars with a tolerance and passes lists and dictionaries to the two converters.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

internal static partial class ConvertibleUtil
{
	public static object NormalizeValue(object a)
	{
		if (a == null)
		{
			throw new ArgumentNullException(ResourceStrings2.GetString(-923346740));
		}
		// Scalars are checked first, so NaN, infinities and Empty, Object or DBNull codes fall
		// through to the converters and, failing those, to the exception naming the runtime type.
		if (a is IConvertible item && IsFinitePrimitive(item))
		{
			return item;
		}
		if (ObjectConverter3.efux(a, out var item2))
		{
			return item2;
		}
		if (ListConverter.fcnl(a, out var item3))
		{
			return item3;
		}
		throw new ArgumentException(ResourceStrings2.GetString(-923346735) + a.GetType().Name, ResourceStrings2.GetString(-923346774));
	}

	public static object ResolvePath(object a, IConvertible[] b)
	{
		foreach (IConvertible val in b)
		{
			// An int step indexes a list and a string step keys a dictionary; any other pairing
			// throws. Example: path ["a", 1] on {"a": [10, 20]} yields 20. An empty path returns
			// the input.
			if (val is int)
			{
				int num = (int)val;
				if (a is IReadOnlyList<object> readOnlyList)
				{
					a = readOnlyList[num];
					continue;
				}
			}
			string text = val as string;
			if (text != null && a is IReadOnlyDictionary<string, object> readOnlyDictionary)
			{
				a = readOnlyDictionary[text];
				continue;
			}
			throw new ArgumentException(ResourceStrings2.GetString(-923346753), ResourceStrings2.GetString(-923346804));
		}
		return a;
	}

	public static T ResolveValue<T>(object a, IConvertible[] b) where T : IConvertible
	{
		a = ResolvePath(a, b);
		if (a is IConvertible obj)
		{
			// The invariant culture means a reached string "3.5" becomes 3.5 as a double whatever
			// the current culture is.
			return (T)Convert.ChangeType(obj, typeof(T), CultureInfo.InvariantCulture);
		}
		throw new ArgumentException(ResourceStrings2.GetString(-923346753), ResourceStrings2.GetString(-923346799));
	}

	public static bool IsScalar(object a)
	{
		return etep(a, out var _);
	}

	private static bool IsFinitePrimitive(IConvertible a)
	{
		TypeCode typeCode = a.GetTypeCode();
		// Empty, Object and DBNull are the codes up to DBNull, so only real scalars pass.
		if (typeCode <= TypeCode.DBNull)
		{
			return false;
		}
		if (a is float)
		{
			float d = (float)a;
			return !float.IsNaN(d) && !float.IsInfinity(d);
		}
		if (a is double)
		{
			double d2 = (double)a;
			return !double.IsNaN(d2) && !double.IsInfinity(d2);
		}
		return true;
	}

	public static bool ApproximatelyEquals(object a, object b, float c)
	{
		// Mixed kinds, such as a list against a dictionary, end at false; the method throws only
		// when either value is of none of the three kinds.
		if (a == b)
		{
			return true;
		}
		if (a == null || b == null)
		{
			return false;
		}
		if (a is IConvertible a2 && b is IConvertible b2)
		{
			return ConvertiblesApproximatelyEqual(a2, b2, c);
		}
		if (a is IReadOnlyList<object> listA && b is IReadOnlyList<object> listB)
		{
			return ListConverter.fcno(listA, listB, c);
		}
		if (a is IReadOnlyDictionary<string, object> dictA && b is IReadOnlyDictionary<string, object> dictB)
		{
			return ObjectConverter3.efvb(dictA, dictB, c);
		}
		if (!IsStructured(a))
		{
			throw new ArgumentException(string.Format(ResourceStrings2.GetString(-923346842), a.GetType()), ResourceStrings2.GetString(-923346818));
		}
		if (!IsStructured(b))
		{
			throw new ArgumentException(string.Format(ResourceStrings2.GetString(-923346842), b.GetType()), ResourceStrings2.GetString(-923346877));
		}
		return false;
	}

	private static bool ConvertiblesApproximatelyEqual(IConvertible a, IConvertible b, float c)
	{
		TypeCode typeCode = a.GetTypeCode();
		TypeCode typeCode2 = b.GetTypeCode();
		// Tolerance applies only when c is positive and either side is decimal, double or single,
		// checked in that order. Example: int 1 and double 1.0005 with c = 0.001 match as doubles;
		// with c = 0 the type codes differ, so they don't.
		if (c > 0f)
		{
			if (typeCode == TypeCode.Decimal || typeCode2 == TypeCode.Decimal)
			{
				decimal num = a.ToDecimal(CultureInfo.InvariantCulture);
				decimal num2 = b.ToDecimal(CultureInfo.InvariantCulture);
				return Math.Abs((double)(num - num2)) <= c;
			}
			if (typeCode == TypeCode.Double || typeCode2 == TypeCode.Double)
			{
				double num3 = a.ToDouble(CultureInfo.InvariantCulture);
				double num4 = b.ToDouble(CultureInfo.InvariantCulture);
				return Math.Abs(num3 - num4) <= (double)c;
			}
			if (typeCode == TypeCode.Single || typeCode2 == TypeCode.Single)
			{
				float num5 = a.ToSingle(CultureInfo.InvariantCulture);
				float num6 = b.ToSingle(CultureInfo.InvariantCulture);
				return Math.Abs(num5 - num6) <= c;
			}
		}
		return typeCode == typeCode2 && object.Equals(a, b);
	}

	internal static bool IsStructured(object a)
	{
		if (!(a is IConvertible))
		{
			if (!(a is IReadOnlyList<object>))
			{
				return a is IReadOnlyDictionary<string, object>;
			}
			return true;
		}
		return true;
	}
}
