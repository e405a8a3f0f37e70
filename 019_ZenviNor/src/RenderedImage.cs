/*
 * Several separate helpers live here: a GLB extras object that writes and reads a list of custom
 * node properties, a 32-bit image backed by an int array, a four-value border shorthand expander,
 * a stream filter, a decoder that expands run-length byte pairs into an image buffer, an abstract
 * raster source, and a reflection-based JSON formatter. The types do not call one another, but
 * several take their keys, formats and messages from ResourceStrings2.
 */
using System;

/// <summary>
/// Adds a list of CustomNodeProperty entries to the GLB extras; writing and reading use the same
/// resource key, so both directions must keep that key in step.
/// </summary>
internal sealed class ExtraPropertyCollection : ZenviNor.FileFormats.GLB.ExtraProperties
{
	private ChildCollection<CustomNodeProperty, ExtraPropertyCollection> entries;

	internal ExtraPropertyCollection(ZenviNor.FileFormats.GLB.GlbData data) : base(null)
	{
		// The entry list is created with this object as its owner.
		entries = new ChildCollection<CustomNodeProperty, ExtraPropertyCollection>(this);
	}

	internal override void __ndf42e91f9b3f04ced4af971c(ValueWriter5 writer)
	{
		// Base properties are written first, then the entry list under the shared key.
		base.__ndf42e91f9b3f04ced4af971c(writer);
		ZenviNor.FileFormats.GLB.IO.JsonSerializable.fvoo(writer, ResourceStrings2.GetString(-923354543), (System.Collections.Generic.IReadOnlyList<CustomNodeProperty>)entries, 1);
	}

	internal override void __ne0df66b467ec5c57e22408f4(string propertyName, ref JsonReader reader)
	{
		// Only the matching name is read into the entry list; every other name goes to the base
		// reader, so its properties are still handled there.
		if (propertyName == ResourceStrings2.GetString(-923354543))
		{
			ZenviNor.FileFormats.GLB.IO.JsonSerializable.fvoy(ref reader, entries);
		}
		else
		{
			base.__ne0df66b467ec5c57e22408f4(propertyName, ref reader);
		}
	}

	public System.Collections.Generic.IReadOnlyList<CustomNodeProperty> GetEntries()
	{
		return entries;
	}

	/// <summary>
	/// Creates a property whose text value is the given name, appends it, and returns it so the
	/// caller can set more on it.
	/// </summary>
	public CustomNodeProperty AddEntry(string name)
	{
		CustomNodeProperty property = new CustomNodeProperty();
		property.SetTextValue(name);
		entries.Add(property);

		return property;
	}
}

internal sealed class Argb32Image : ResourceHolder3
{
	private int[] pixels;

	/// <summary>
	/// Only the three 32-bit formats are accepted; any other format throws
	/// ArgumentOutOfRangeException before anything is allocated.
	/// </summary>
	public Argb32Image(PixelPoint size, PixelFormat3 pixelFormat = PixelFormat3.Format32bppArgb) : base(size)
	{
		switch (pixelFormat)
		{
			case PixelFormat3.Format32bppRgb:
			case PixelFormat3.Format32bppPArgb:
			case PixelFormat3.Format32bppArgb:
				{
					// Widening to long keeps the product from wrapping; for example, 50000 by
					// 50000 gives 2,500,000,000, which is past int.MaxValue.
					long num = (long)size.GetX() * (long)size.GetY();
					SetPixels(new int[num]);
					SetPrimary(new RasterImage3(GetSourceStart(), GetSourceEnd(), pixelFormat));
					// The secondary is made from the primary's handle, so it must be set after
					// SetPrimary.
					SetSecondary(RenderBridge.FromHandle(GetPrimary()));

					break;
				}

			default:
				throw new System.ArgumentOutOfRangeException(ResourceStrings2.GetString(-922789944), string.Format(ResourceStrings2.GetString(-922789923), pixelFormat));
		}
	}

	public int[] GetPixels()
	{
		return pixels;
	}

	private void SetPixels(int[] value)
	{
		pixels = value;
	}
}

internal sealed class QuadColorBorder : TypedWrapper
{
	private readonly WeightedOwner firstCorner;

	private readonly WeightedOwner secondCorner;

	private readonly WeightedOwner thirdCorner;

	private readonly WeightedOwner fourthCorner;

	private bool hasSentinel;

	/// <summary>
	/// A value with code 2 is treated as a list: items identical to the fjts sentinel are dropped
	/// and only set hasSentinel. Any other code is a single value. If the list holds only the
	/// sentinel, all four slots passed to CssLength.FromValue are null.
	/// </summary>
	private QuadColorBorder(CodedValue value) : base(value)
	{
		System.Collections.Generic.IList<CodedValue> list = new System.Collections.Generic.List<CodedValue>();
		if (value.GetCode() == 2)
		{
			foreach (CodedValue item in (NodeList)(object)value)
			{
				if (object.ReferenceEquals(item, StyleCatalog.Primitives2.fjts))
				{
					hasSentinel = true;

					continue;
				}

				list.Add(item);
			}
		}
		else
		{
			list.Add(value);
		}

		list = ExpandToFour(list);
		firstCorner = CssLength.FromValue((UnsupportedRecordBase)(object)list[0]);
		secondCorner = CssLength.FromValue((UnsupportedRecordBase)(object)list[1]);
		thirdCorner = CssLength.FromValue((UnsupportedRecordBase)(object)list[2]);
		fourthCorner = CssLength.FromValue((UnsupportedRecordBase)(object)list[3]);
	}

	internal static QuadColorBorder Create(CodedValue value)
	{
		return new QuadColorBorder(value);
	}

	/// <summary>
	/// Expands one to three values to four entries. One value is used for all four; two give
	/// [a,b,a,b]; three give [a,b,c,b]. Four or more keep their first four.
	/// </summary>
	private System.Collections.Generic.IList<CodedValue> ExpandToFour(System.Collections.Generic.IList<CodedValue> values)
	{
		CodedValue[] result = new CodedValue[4];
		for (int i = 0; i < values.Count && i < result.Length; i++)
		{
			result[i] = values[i];
		}
		// An empty list matches no case and leaves all four slots null. With two values a and b,
		// the loop fills slots 0 and 1, and case 2 sets slot 2 to a and slot 3 to b.
		int count = values.Count;
		switch (count)
		{
			case 1:
				result[1] = result[2] = result[3] = values[0];
				break;

			case 2:
				result[2] = values[0];
				result[3] = values[1];
				break;

			case 3:
				result[3] = values[1];
				break;
		}

		return result;
	}

	public WeightedOwner GetFirstCorner()
	{
		return firstCorner;
	}

	public WeightedOwner GetSecondCorner()
	{
		return secondCorner;
	}

	public WeightedOwner GetThirdCorner()
	{
		return thirdCorner;
	}

	public WeightedOwner GetFourthCorner()
	{
		return fourthCorner;
	}

	public bool GetHasSentinel()
	{
		return hasSentinel;
	}

	public void SetHasSentinel(bool value)
	{
		hasSentinel = value;
	}
}

/// <summary>
/// Wraps incoming streams in CancellableStream and writes one fixed key and value pair to the
/// offset table.
/// </summary>
internal sealed class ContentStreamFilter : ImageDataSourceBase
{
	internal override System.IO.Stream __n1c84983e9243ec52dec9b4f7(System.IO.Stream stream)
	{
		return new CancellableStream(stream);
	}

	internal override void Apply(OffsetTableWriter writer)
	{
		writer.WriteEntry(ResourceStrings2.GetString(-922786991), ResourceStrings2.GetString(-922786603));
	}
}

internal sealed class RunLengthDecoder
{
	public static int DecodeRunLength(IImageData image, byte[] data, int length, BinaryWriterBase writer)
	{
		return DecodeRunLength(image, data, 0, length, writer);
	}

	/// <summary>
	/// Input is read as pairs of a run byte and a value byte, with run length equal to the first
	/// byte plus 1, so 0 gives 1 copy and 255 gives 256 copies. Runs fill a buffer sized by the
	/// image, a copy is handed to the image as an EncodedRow, and the buffer itself is stored as
	/// the image data.
	/// </summary>
	public static int DecodeRunLength(IImageData image, byte[] data, int offset, int length, BinaryWriterBase writer)
	{
		if (data.Length < 2)
		{
			throw new System.ArgumentException(ResourceStrings2.GetString(-922788461));
		}

		if (offset > data.Length)
		{
			throw new System.ArgumentException(ResourceStrings2.GetString(-922788999));
		}

		// Length is clipped to the bytes that remain after offset.
		if (offset + length > data.Length)
		{
			length = data.Length - offset;
		}

		byte[] array = new byte[image.__n24913216b367dc0b64fecac2()];
		int num2 = 0;
		for (int i = 0; i < length && num2 < image.__n24913216b367dc0b64fecac2(); i += 2)
		{
			int num3 = (data[offset + i] & 0xFF) + 1;
			// A trailing byte with no value byte is ignored; for example, with a length of 3, the
			// pair at i=2 stops here because 3 > 2.
			if (i + 1 > length - 1)
			{
				break;
			}

			// A run that would overrun the buffer is cut; for example, with a buffer of 10 and 8
			// bytes written, a run of 5 becomes 2.
			if (num2 + num3 > image.__n24913216b367dc0b64fecac2())
			{
				num3 = image.__n24913216b367dc0b64fecac2() - num2;
			}

			ArrayHelpers3.Fill(array, num2, num2 + num3, data[offset + i + 1]);
			num2 += num3;
		}

		// Bytes not reached by any run are set to zero.
		if (num2 < image.__n24913216b367dc0b64fecac2())
		{
			ArrayHelpers3.Fill(array, num2, array.Length - 1, (byte)0);
		}

		// Samples are set to the count actually decoded. The row gets its own copy, so it does not
		// share the array later passed to SetData.
		image.SetSamples(num2);
		byte[] array2 = new byte[array.Length];
		System.Array.Copy(array, array2, array.Length);
		image.__n6a9ffab66259395c9343a65e(new RowEncoder.EncodedRow(image, array2));
		// The return value is re-read from the image after the row is added, not the decoded
		// count.
		num2 = image.__n24913216b367dc0b64fecac2();
		image.SetData(array);
		return num2;
	}
}

internal abstract class RasterSourceBase
{
	private int index;

	public abstract int GetWidth();

	public abstract void SetWidth(int width);

	public abstract int GetHeight();

	public abstract void __n7ad3cee5585f69aca8decce8(int height);

	public abstract byte GetBitDepth();

	public abstract byte[] GetPixelData();

	public abstract void SetPixelData(byte[] pixelData);

	public abstract bool IsLoaded();

	public int GetIndex()
	{
		return index;
	}

	public void SetIndex(int value)
	{
		index = value;
	}

	/// <summary>
	/// Bounds always start at the origin; for example, 640 by 480 gives (0, 0, 640, 480).
	/// </summary>
	public ZenviNor.Rectangle GetBounds()
	{
		int x = 0;
		int y = 0;
		int width = GetWidth();
		int height = GetHeight();

		return new ZenviNor.Rectangle(x, y, width, height);
	}
}

internal sealed class JsonFormatter
{
	public static readonly char Separator = ',';

	/// <summary>
	/// Null gives an empty string. A generic type is enumerated as a list; any other object is
	/// written from its public properties.
	/// </summary>
	public static string ToJson(object value)
	{
		if (value == null)
		{
			return string.Empty;
		}

		Type type = value.GetType();
		if (type.IsGenericType)
		{
			System.Text.StringBuilder stringBuilder = new System.Text.StringBuilder(ResourceStrings2.GetString(-923276259));
			foreach (object item in (System.Collections.IEnumerable)value)
			{
				stringBuilder.Append(FormatValue(item));
				stringBuilder.Append(Separator.ToString());
			}

			// Only the trailing separator is removed, so an empty collection keeps its opening
			// text unchanged.
			if (stringBuilder[stringBuilder.Length - 1] == Separator)
			{
				stringBuilder.Remove(stringBuilder.Length - 1, 1);
			}

			stringBuilder.Append(']');

			return stringBuilder.ToString();
		}

		System.Text.StringBuilder stringBuilder2 = new System.Text.StringBuilder(ResourceStrings2.GetString(-923326331));
		System.Reflection.PropertyInfo[] properties = type.GetProperties();
		for (int i = 0; i < properties.Length; i++)
		{
			System.Reflection.PropertyInfo propertyInfo = properties[i];
			object propertyValue = propertyInfo.GetValue(value, null);
			stringBuilder2.AppendFormat(ResourceStrings2.GetString(-922964026), propertyInfo.Name, FormatValue(propertyValue));
			// A separator is added between properties but not after the last one.
			if (i < properties.Length - 1)
			{
				stringBuilder2.Append(Separator);
			}
		}

		stringBuilder2.Append('}');

		return stringBuilder2.ToString();
	}

	private static string FormatValue(object value)
	{
		if (value == null)
		{
			return ResourceStrings2.GetString(-923330112);
		}

		if (value is string)
		{
			return ResourceStrings2.GetString(-923309250) + Escape(value.ToString()) + ResourceStrings2.GetString(-923309250);
		}

		if (value is bool)
		{
			// Booleans become lowercase true or false.
			return value.ToString().ToLower();
		}

		if (value is int || value is long || value is float || value is double)
		{
			// Numbers use the invariant culture, so the decimal mark is always a point.
			return System.Convert.ToString(value, System.Globalization.CultureInfo.InvariantCulture);
		}

		if (value is System.DateTime)
		{
			System.DateTime dateTime = (System.DateTime)value;
			return ResourceStrings2.GetString(-923309250) + dateTime.ToString(ResourceStrings2.GetString(-922964010)) + ResourceStrings2.GetString(-923309250);
		}

		// Any other type, including numeric types not listed above, goes back to ToJson, so nested
		// lists and objects are written recursively.
		return ToJson(value);
	}

	private static string Escape(string text)
	{
		System.Text.StringBuilder stringBuilder = new System.Text.StringBuilder();

		for (int i = 0; i < text.Length; i++)
		{
			char c = text[i];
			// Control characters become \u escapes, and backslash and double quote are escaped.
			if (c < ' ')
			{
				stringBuilder.Append("\\u").Append(((int)c).ToString("x4"));
				continue;
			}

			if (c == '\\' || c == '"')
			{
				stringBuilder.Append('\\');
			}

			stringBuilder.Append(c);
		}

		return stringBuilder.ToString();
	}
}
