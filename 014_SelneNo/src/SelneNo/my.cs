using System;
using System.Collections;
using System.Collections.Generic;
using System.Data.SqlTypes;
using System.Globalization;
using System.IO;
using System.Runtime.CompilerServices;
using SelneNo.FileFormats.Emf.EmfPlus.Records;
using Newtonsoft.Json;

namespace SelneNo
{
/// <summary>
/// Converts SqlBinary values to and from JSON. Writing emits the value's bytes. Reading accepts
/// either a JSON array of integers or a base64 string, and only builds a SqlBinary when the target
/// type is SqlBinary or its nullable form.
/// </summary>
[ByteValue((byte)1)]
[DataTag((byte)0)]
internal sealed class SqlBinaryConverter : JsonConverterBase
{
	/// <summary>
	/// Initializes a new instance of the <see cref="T:SelneNo.SqlBinaryConverter" /> class.
	/// </summary>
	public SqlBinaryConverter()
	{
	}

	public override void WriteJson(JsonWriter writer, [DataTag((byte)2)] object value, FormatterSettingsBase settings)
	{
		// A null value is written as a JSON null, so ToBytes never sees null.
		if (value == null)
		{
			writer.WriteNull();
		}
		else
		{
			writer.WriteValue(ToBytes(value));
		}
	}

	/// <summary>
	/// Unwraps the SqlBinary into its raw bytes. Any other runtime type is rejected with a
	/// serialization error that names the type.
	/// </summary>
	private byte[] ToBytes(object value)
	{
		if (value is SqlBinary)
		{
			return ((SqlBinary)value).Value;
		}
		throw new JsonSerializationException(StringHelper.Format(StringTable.GetString(1523549590), CultureInfo.InvariantCulture, value.GetType()));
	}

	[return: DataTag((byte)2)]
	public override object ReadJson(JsonReader reader, Type objectType, [DataTag((byte)2)] object existingValue, FormatterSettingsBase settings)
	{
		// A null token is only allowed for a nullable target; for any other target it throws
		// instead of returning null.
		if (reader.GetTokenType() == JsonToken.Null)
		{
			if (!TypeHelper.IsNullable(objectType))
			{
				throw JsonSerializationException.Create(reader, StringHelper.Format(StringTable.GetString(1523549293), CultureInfo.InvariantCulture, objectType));
			}
			return null;
		}
		byte[] array;
		// Two encodings are accepted for the payload, for example [1,2,3] as an integer array or a
		// base64 string of the same bytes; any other token type is an error.
		if (reader.GetTokenType() == JsonToken.StartArray)
		{
			array = ReadByteArray(reader);
		}
		else if (reader.GetTokenType() == JsonToken.String)
		{
			array = Convert.FromBase64String(reader.GetValue().ToString());
		}
		else
		{
			throw JsonSerializationException.Create(reader, StringHelper.Format(StringTable.GetString(1523549237), CultureInfo.InvariantCulture, reader.GetTokenType()));
		}
		// Nullable targets are unwrapped first, so SqlBinary? and SqlBinary both reach the
		// constructor below.
		Type type = (TypeHelper.IsNullableType(objectType) ? Nullable.GetUnderlyingType(objectType) : objectType);
		if (type == typeof(SqlBinary))
		{
			return new SqlBinary(array);
		}
		throw JsonSerializationException.Create(reader, StringHelper.Format(StringTable.GetString(1523549434), CultureInfo.InvariantCulture, objectType));
	}

	/// <summary>
	/// Consumes tokens after StartArray up to and including EndArray, so the reader is left on the
	/// closing bracket.
	/// </summary>
	private byte[] ReadByteArray(JsonReader reader)
	{
		List<byte> list = new List<byte>();
		while (reader.Read())
		{
			switch (reader.GetTokenType())
			{
			case JsonToken.EndArray:
				return list.ToArray();
			case JsonToken.Integer:
				// Convert.ToByte throws OverflowException for integers outside 0 to 255, so an
				// element such as 300 fails the whole read.
				list.Add(Convert.ToByte(reader.GetValue(), CultureInfo.InvariantCulture));
				continue;
			case JsonToken.Comment:
				continue;
			}
			// Any token other than an integer or a comment inside the array, such as a string or a
			// nested array, is rejected here.
			throw JsonSerializationException.Create(reader, StringHelper.Format(StringTable.GetString(1523549360), CultureInfo.InvariantCulture, reader.GetTokenType()));
		}
		// Reached only when the input ends before the closing bracket.
		throw JsonSerializationException.Create(reader, StringTable.GetString(1523549313));
	}

	public override bool CanConvert(Type objectType)
	{
		if (!(objectType == typeof(SqlBinary)))
		{
			return objectType == typeof(SqlBinary?);
		}
		return true;
	}
}
[Label]
internal sealed class EmptyStateOne
{
}
/// <summary>
/// Indexes font records from the given sources and lazily builds per-family entries, caching them
/// under a lock so each family is parsed at most once.
/// </summary>
internal sealed class FontCache
{
	/// <summary>
	/// Keyed by each record's full name; filled once in the constructor.
	/// </summary>
	private readonly ComparerSortedList fontRecords;

	private readonly object syncRoot = new object();

	/// <summary>
	/// Maps a family name to its FontFamilyEntry; read without the lock and written only while
	/// holding syncRoot.
	/// </summary>
	private readonly IDictionary familyCache = TableFactory.CreateTable();

	internal FontCache(FontDataSource[] sources)
	{
		fontRecords = LoadFontRecords(sources);
	}

	[PortingFlag(false)]
	private static ComparerSortedList LoadFontRecords(FontDataSource[] sources)
	{
		ComparerSortedList records = new ComparerSortedList(false);
		FontFileParser parser = new FontFileParser();
		foreach (FontDataSource source in sources)
		{
			try
			{
				FontRecord[] array = parser.ReadRecords(source);
				if (array != null)
				{
					foreach (FontRecord record in array)
					{
						if ((FontRecord)records[record.GetFullName()] == null || record.IsPreferred())
						{
							records[record.GetFullName()] = record;
						}
					}
				}
			}
			catch (Exception)
			{
			}
		}
		return records;
	}

	/// <summary>
	/// Tries the requested family first. If that finds no face, it maps a few fixed family names to
	/// fixed substitutes, or, when useSystemFonts is set, asks the system for the resolved family
	/// name, then retries once with that name.
	/// </summary>
	public FontMetrics2 FindFont(string familyName, System.Drawing.FontStyle style, bool useSystemFonts)
	{
		FontMetrics2 font = GetFont(familyName, style);
		if (font == null)
		{
			string text = null;
			if (familyName == StringTable.GetString(1522692237))
			{
				text = StringTable.GetString(1522890082);
			}
			else if (familyName == StringTable.GetString(1523533494))
			{
				text = StringTable.GetString(1523533447);
			}
			else if (familyName == StringTable.GetString(1523533498))
			{
				text = StringTable.GetString(1523532148);
			}
			else if (familyName == StringTable.GetString(1523533484))
			{
				text = StringTable.GetString(1523532155);
			}
			else if (familyName == StringTable.GetString(1523533459))
			{
				text = StringTable.GetString(1523532139);
			}
			else if (useSystemFonts)
			{
				TryGetSystemFamilyName(familyName, out text);
			}
			if (GeneralUtils.HasText(text))
			{
				font = GetFont(text, style);
			}
		}
		return font;
	}

	/// <summary>
	/// Creating a System.Drawing.FontFamily for an unknown name throws, which is reported here as
	/// false with a null name rather than propagating.
	/// </summary>
	private static bool TryGetSystemFamilyName(string familyName, out string systemName)
	{
		try
		{
			using (System.Drawing.FontFamily fontFamily = new System.Drawing.FontFamily(familyName))
			{
				systemName = fontFamily.Name;
			}
			return true;
		}
		catch (Exception)
		{
			systemName = null;
			return false;
		}
	}

	public FontMetrics2 GetDefaultFont(System.Drawing.FontStyle style)
	{
		return GetFont(StringTable.GetString(1522890052), style);
	}

	/// <summary>
	/// Walks the records in list order and returns the first family that yields a regular face, or
	/// null when none does or the list is empty.
	/// </summary>
	public FontMetrics2 GetAnyFont()
	{
		FontMetrics2 font = null;
		foreach (FontRecord record in fontRecords.GetValueList())
		{
			font = GetFont(record.GetFamilyName(), System.Drawing.FontStyle.Regular);
			if (font != null)
			{
				break;
			}
		}
		return font;
	}

	/// <summary>
	/// The keys returned are the record keys set by LoadFontRecords, which are full names.
	/// </summary>
	public List<string> GetFamilyNames()
	{
		if (fontRecords == null)
		{
			return null;
		}
		List<string> list = new List<string>();
		foreach (object obj in fontRecords.GetKeyList())
		{
			list.Add(obj.ToString());
		}
		return list;
	}

	/// <summary>
	/// Only the record list is emptied; familyCache keeps entries that were already built, so those
	/// families still resolve after Clear.
	/// </summary>
	public void Clear()
	{
		fontRecords?.Clear();
	}

	[PortingFlag(false)]
	private FontMetrics2 GetFont(string familyName, System.Drawing.FontStyle style)
	{
		FontFamilyEntry entry = (FontFamilyEntry)familyCache[familyName];
		if (entry == null)
		{
			lock (syncRoot)
			{
				entry = (FontFamilyEntry)familyCache[familyName];
				if (entry == null)
				{
					try
					{
						entry = CreateFamilyEntry(familyName);
						familyCache[familyName] = entry;
					}
					catch (Exception)
					{
						// A failed build is not cached, so the next call for the same family tries
						// again.
						return null;
					}
				}
			}
		}
		return entry.FindFace(style, false);
	}

	/// <summary>
	/// Scans every record whose family name matches, loads its font, and keeps it only if the
	/// loaded font itself lists that family name. If no record matches, an empty entry is returned
	/// and still cached by GetFont.
	/// </summary>
	private FontFamilyEntry CreateFamilyEntry(string familyName)
	{
		FontFamilyEntry entry = new FontFamilyEntry(familyName);
		foreach (FontRecord record in fontRecords.GetValueList())
		{
			if (TextComparer.AreEqual(familyName, record.GetFamilyName()))
			{
				FontMetrics2 font = new FontFileParser().LoadFont(record.GetDataSource(), record.GetFullName());
				if (font.ContainsFamilyName(familyName))
				{
					entry.AddFace(font);
				}
			}
		}
		return entry;
	}
}
/// <summary>
/// Describes a bottom padding property: it is required, defaults to zero, and rejects negative
/// resolved values.
/// </summary>
internal sealed class PaddingValidator : AbstractTypeResolver
{
	[SpecialName]
	public override string GetLabel()
	{
		return StringTable.GetString(1522936728);
	}

	[SpecialName]
	public override CssProperty2 GetEdge()
	{
		return CssProperty2.PaddingBottom;
	}

	[SpecialName]
	public override bool IsOptional()
	{
		return false;
	}

	public override ValueCodeBase CreateDefault()
	{
		return CssValues.CssValueSet.Zero;
	}

	public override ValueCodeBase ResolveType(INodeTree node, StyleResolver resolver)
	{
		// Only resolved values that are IndexedValue2 or NumericValue are range-checked; other
		// value kinds pass through unchanged.
		ValueCodeBase result = base.ResolveType(node, resolver);
		ColorData data = result as ColorData;
		if (data != null && (data is IndexedValue2 || data is NumericValue))
		{
			// The value is read in its own unit, so -2px or -0.5em both fail, while 0 is allowed.
			if (data.GetValue(data.GetUnit()) < 0f)
			{
				throw ErrorFactory.CreateInvalidValue(data.Serialize());
			}
		}
		return result;
	}
}
internal sealed class EmptyStateTwo
{
}
[Label]
internal sealed class TextStyleSettings
{
	private int lineWidth;

	private double miterLimit;

	private bool antialias;

	private double opacity;

	private double scale;

	private int dpi;

	private bool kerning;

	private int tabSize;

	private int fontSize;

	private bool bold;

	private bool italic;

	private bool underline;

	private bool strikeout;

	private int alignment;

	private Color textColor;

	private bool visible;

	private bool wordWrap;

	private bool hinting;

	private bool enabled;

	private bool clipping;

	/// <summary>
	/// Antialias, kerning and visibility start on; every other option starts at zero, false or the
	/// default Color.
	/// </summary>
	internal TextStyleSettings()
	{
		SetAntialias(true);
		SetKerning(true);
		SetVisible(true);
	}

	/// <summary>
	/// Copies all twenty fields through the accessors, giving an independent instance with the same
	/// values.
	/// </summary>
	internal TextStyleSettings(TextStyleSettings other)
	{
		SetAntialias(other.GetAntialias());
		SetEnabled(other.IsEnabled());
		SetKerning(other.GetKerning());
		SetBold(other.IsBold());
		SetItalic(other.IsItalic());
		SetClipping(other.IsClipping());
		SetVisible(other.IsVisible());
		SetStrikeout(other.IsStrikeout());
		SetWordWrap(other.IsWordWrap());
		SetHinting(other.IsHinting());
		SetUnderline(other.IsUnderline());
		SetScale(other.GetScale());
		SetTextColor(other.GetTextColor());
		SetAlignment(other.GetAlignment());
		SetLineWidth(other.GetLineWidth());
		SetFontSize(other.GetFontSize());
		SetMiterLimit(other.GetMiterLimit());
		SetTabSize(other.GetTabSize());
		SetOpacity(other.GetOpacity());
		SetDpi(other.GetDpi());
	}

	public int GetLineWidth()
	{
		return lineWidth;
	}

	public void SetLineWidth(int value)
	{
		lineWidth = value;
	}

	public double GetMiterLimit()
	{
		return miterLimit;
	}

	public void SetMiterLimit(double value)
	{
		miterLimit = value;
	}

	public bool GetAntialias()
	{
		return antialias;
	}

	public void SetAntialias(bool value)
	{
		antialias = value;
	}

	public double GetOpacity()
	{
		return opacity;
	}

	public void SetOpacity(double value)
	{
		opacity = value;
	}

	public double GetScale()
	{
		return scale;
	}

	public void SetScale(double value)
	{
		scale = value;
	}

	public int GetDpi()
	{
		return dpi;
	}

	public void SetDpi(int value)
	{
		dpi = value;
	}

	public bool GetKerning()
	{
		return kerning;
	}

	public void SetKerning(bool value)
	{
		kerning = value;
	}

	public int GetTabSize()
	{
		return tabSize;
	}

	public void SetTabSize(int value)
	{
		tabSize = value;
	}

	public int GetFontSize()
	{
		return fontSize;
	}

	public void SetFontSize(int value)
	{
		fontSize = value;
	}

	public bool IsBold()
	{
		return bold;
	}

	public void SetBold(bool value)
	{
		bold = value;
	}

	public bool IsItalic()
	{
		return italic;
	}

	public void SetItalic(bool value)
	{
		italic = value;
	}

	public bool IsUnderline()
	{
		return underline;
	}

	public void SetUnderline(bool value)
	{
		underline = value;
	}

	public bool IsStrikeout()
	{
		return strikeout;
	}

	public void SetStrikeout(bool value)
	{
		strikeout = value;
	}

	public int GetAlignment()
	{
		return alignment;
	}

	public void SetAlignment(int value)
	{
		alignment = value;
	}

	public Color GetTextColor()
	{
		return textColor;
	}

	public void SetTextColor(Color value)
	{
		textColor = value;
	}

	public bool IsVisible()
	{
		return visible;
	}

	public void SetVisible(bool value)
	{
		visible = value;
	}

	public bool IsWordWrap()
	{
		return wordWrap;
	}

	public void SetWordWrap(bool value)
	{
		wordWrap = value;
	}

	public bool IsHinting()
	{
		return hinting;
	}

	public void SetHinting(bool value)
	{
		hinting = value;
	}

	public bool IsEnabled()
	{
		return enabled;
	}

	public void SetEnabled(bool value)
	{
		enabled = value;
	}

	/// <summary>
	/// Combines the four flags into one style, for example bold plus underline gives Bold |
	/// Underline, and none gives Regular.
	/// </summary>
	public FontStyle ToFontStyle()
	{
		FontStyle fontStyle = FontStyle.Regular;
		if (IsBold())
		{
			fontStyle |= FontStyle.Bold;
		}
		if (IsItalic())
		{
			fontStyle |= FontStyle.Italic;
		}
		if (IsUnderline())
		{
			fontStyle |= FontStyle.Underline;
		}
		if (IsStrikeout())
		{
			fontStyle |= FontStyle.Strikeout;
		}
		return fontStyle;
	}

	public bool IsClipping()
	{
		return clipping;
	}

	public void SetClipping(bool value)
	{
		clipping = value;
	}

	/// <summary>
	/// Same reference, including both null, is equal; exactly one null is unequal. Otherwise the
	/// listed fields are compared one by one, and doubles are compared exactly.
	/// </summary>
	public static bool operator ==(TextStyleSettings left, TextStyleSettings right)
	{
		if ((object)left == (object)right)
		{
			return true;
		}
		if ((object)left == null || (object)right == null)
		{
			return false;
		}
		if (left.GetKerning() == right.GetKerning() && left.GetAntialias() == right.GetAntialias() && left.IsBold() == right.IsBold() && left.IsItalic() == right.IsItalic() && left.IsVisible() == right.IsVisible() && left.IsStrikeout() == right.IsStrikeout() && left.IsUnderline() == right.IsUnderline() && left.GetScale() == right.GetScale() && left.GetTextColor() == right.GetTextColor() && left.GetLineWidth() == right.GetLineWidth() && left.GetMiterLimit() == right.GetMiterLimit() && left.GetTabSize() == right.GetTabSize() && left.GetDpi() == right.GetDpi() && left.GetOpacity() == right.GetOpacity() && left.IsWordWrap() == right.IsWordWrap() && left.IsHinting() == right.IsHinting() && left.IsEnabled() == right.IsEnabled())
		{
			return true;
		}
		return false;
	}

	public static bool operator !=(TextStyleSettings left, TextStyleSettings right)
	{
		return !(left == right);
	}
}
[Label]
internal sealed class EmfPlusImageHandler : ImageLoaderBase
{
	/// <summary>
	/// Reads eight bytes and compares them as two big-endian integers against a fixed signature. A
	/// short read returns false.
	/// </summary>
	public bool CanRead(StreamContainer stream, int index)
	{
		bool result = false;
		byte[] array = new byte[8];
		if (stream.Read(array) == 8)
		{
			int num = BigEndianConverter.ReadBigEndianInt32(array, 0);
			int num2 = BigEndianConverter.ReadBigEndianInt32(array, 4);
			result = num == 943868237 && 1752524082 == num2;
		}
		return result;
	}

	public ImageHeaderBase Load(StreamContainer stream, int index)
	{
		// Seeks to offset 8 explicitly, so loading does not depend on where CanRead left the
		// stream.
		stream.Seek(8L, SeekOrigin.Begin);
		// The four bytes after the signature are a big-endian block length; a negative length
		// means corrupt data.
		int num = BigEndianConverter.ReadBigEndianInt32(PsdStrings.ReadBytes(stream, 4L), 0);
		if (num < 0)
		{
			throw new InvalidDataException();
		}
		return new ColorProfileBlock2(ReadBlock(stream, num));
	}

	/// <summary>
	/// Blocks longer than 81920 bytes are read in chunks and joined. For example, 200000 bytes are
	/// read as 81920, 81920 and 36160.
	/// </summary>
	private static byte[] ReadBlock(StreamContainer stream, int length)
	{
		const int chunkSize = 81920;
		if (length <= chunkSize)
		{
			return PsdStrings.ReadBytes(stream, length);
		}
		MemoryStream buffer = new MemoryStream();
		int remaining = length;
		while (remaining > 0)
		{
			int requested = Math.Min(remaining, chunkSize);
			byte[] chunk = PsdStrings.ReadBytes(stream, requested);
			buffer.Write(chunk, 0, chunk.Length);
			remaining -= chunk.Length;
			// A short chunk means the stream ran out, so the result can be shorter than length
			// instead of failing.
			if (chunk.Length < requested)
			{
				break;
			}
		}
		return buffer.ToArray();
	}
}
internal sealed class EmfPlusDrawPathHandler : EmfPlusRecordSerializer
{
	/// <summary>
	/// Replaces the generic record, passed by reference, with a draw-path record built from it, and
	/// reads the four-byte pen id that follows.
	/// </summary>
	public override bool ReadRecord(ref EmfPlusRecord record, BinaryReader reader, EmfPlusObjectState state)
	{
		EmfPlusDrawPath emfPlusDrawPath = new EmfPlusDrawPath(record);
		emfPlusDrawPath.PenId = reader.ReadInt32();
		record = emfPlusDrawPath;
		return true;
	}

	/// <summary>
	/// Writes only the pen id, mirroring ReadRecord; the two must keep the same layout.
	/// </summary>
	public override void InitializeWrite(EmfPlusRecord record, BinaryWriter writer, RecordWriteContext context)
	{
		EmfPlusDrawPath emfPlusDrawPath = record as EmfPlusDrawPath;
		writer.Write(value: emfPlusDrawPath.PenId);
	}
}
internal sealed class BindableSettings2 : PropertyContainer
{
	private string title;

	private int? limit;

	private int index;

	/// <summary>
	/// Registers three bindings, each with a getter, a setter, a value type and two names, so the
	/// container can read and write these settings by name.
	/// </summary>
	public BindableSettings2()
	{
		entries.Add(new ActionBinding(GetTitleBoxed, delegate(object value)
		{
			SetTitle((string)value);
		}, typeof(string), new string[] { StringTable.GetString(1523055121), StringTable.GetString(1522932355) }));
		entries.Add(new ActionBinding(GetLimitBoxed, SetLimitBoxed, typeof(int?), new string[] { StringTable.GetString(1522738738), StringTable.GetString(1522928618) }));
		entries.Add(new ActionBinding(GetIndexBoxed, delegate(object value)
		{
			// The cast to int throws for null, unlike the nullable limit binding, which accepts
			// null.
			SetIndex((int)value);
		}, typeof(int), new string[] { StringTable.GetString(1522727392), StringTable.GetString(1522929846) }));
	}

	public string GetTitle()
	{
		// Normalizes on read as well as on write and stores the result, so the field stays
		// normalized even if it was set by other means.
		title = ZeroWidthText.NormalizePrefix(title);
		return title;
	}

	public void SetTitle(string value)
	{
		title = ZeroWidthText.NormalizePrefix(value);
	}

	public int? GetLimit()
	{
		return limit;
	}

	public void SetLimit(int? value)
	{
		limit = value;
	}

	public int GetIndex()
	{
		return index;
	}

	public void SetIndex(int value)
	{
		index = value;
	}

	private object GetTitleBoxed()
	{
		return GetTitle();
	}

	private object GetLimitBoxed()
	{
		return GetLimit();
	}

	private void SetLimitBoxed(object value)
	{
		SetLimit((int?)value);
	}

	private object GetIndexBoxed()
	{
		return GetIndex();
	}
}
}
