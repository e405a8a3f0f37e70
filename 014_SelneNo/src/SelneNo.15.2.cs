/*
 * Groups independent helpers for JSON enum conversion, export settings, drawing-state events,
 * image adjustment and binary block parsing. The enum converter names values through a naming
 * strategy, and it falls back to numbers only while integers are allowed. The option and state
 * holders either write only the settings that differ from their defaults or raise named events
 * with boxed arguments. The pixel code recolours ARGB arrays, builds regions from rectangles in
 * batches of 20, or fills decoder rows until each row is complete. ResourceBlockReader reads a
 * 7-byte header, a padded label and a length-prefixed payload, then picks a reader by the block's
 * 16-bit id from a table filled once.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using Newtonsoft.Json;
using SelneNo;
using SelneNo.FileFormats.Emf.Emf.Objects;
using SelneNo.FileFormats.Psd;

/// <summary>
/// Converts enums and nullable enums to and from JSON; EnumHelper2 supplies names using
/// NamingStrategy, and numbers are read or written only while the integer switch is on.
/// </summary>
internal sealed class EnumStringConverter2 : JsonConverterBase
{
	/// <summary>
	/// Passed unchanged to EnumHelper2 on both read and write; may be null, for example after
	/// SetDefaultNamingStrategy(false) or the bool constructor given false.
	/// </summary>
	private EncodingOptionsBase namingStrategy;
	/// <summary>
	/// Defaults to true, so numeric tokens are accepted and unnamed values are written as numbers
	/// unless a constructor or SetAllowIntegerValues turns it off.
	/// </summary>
	private bool allowIntegerValues = true;

	public EnumStringConverter2()
	{
	}

	[Obsolete("StringEnumConverter(bool) is obsolete. Create a converter with StringEnumConverter(NamingStrategy, bool) instead.")]
	public EnumStringConverter2(bool camelCaseText)
	{
		// With false no strategy is installed, so the field stays null.
		if (camelCaseText)
		{
			NamingStrategy = new TextPropertyBase();
		}
	}

	public EnumStringConverter2(EncodingOptionsBase namingStrategy, bool allowIntegerValues = true)
	{
		NamingStrategy = namingStrategy;
		SetAllowIntegerValues(allowIntegerValues);
	}

	/// <summary>
	/// Creates the strategy by reflection from the given type with no constructor arguments; a null
	/// type is rejected before creation.
	/// </summary>
	public EnumStringConverter2(Type type)
	{
		ArgumentGuard.RequireNotNull(type, StringTable.GetString(1523548188));
		NamingStrategy = ReflectionHelpers.CreateObjectInstance(type, null);
	}

	public EnumStringConverter2(Type type, object[] namingStrategyParameters)
	{
		ArgumentGuard.RequireNotNull(type, StringTable.GetString(1523548188));
		NamingStrategy = ReflectionHelpers.CreateObjectInstance(type, namingStrategyParameters);
	}

	/// <summary>
	/// Same as the two-argument form, but also sets the integer switch after the strategy is built.
	/// </summary>
	public EnumStringConverter2(Type type, object[] namingStrategyParameters, bool allowIntegerValues)
	{
		ArgumentGuard.RequireNotNull(type, StringTable.GetString(1523548188));
		NamingStrategy = ReflectionHelpers.CreateObjectInstance(type, namingStrategyParameters);
		SetAllowIntegerValues(allowIntegerValues);
	}

	/// <summary>
	/// True only when the current strategy is a TextPropertyBase, the type installed by the bool
	/// constructor and by SetDefaultNamingStrategy(true).
	/// </summary>
	public bool HasDefaultNamingStrategy()
	{
		if (!((object)NamingStrategy is TextPropertyBase))
		{
			return false;
		}
		return true;
	}

	/// <summary>
	/// True installs a new TextPropertyBase only if none is present, so an existing instance is
	/// kept; false clears the strategy only when it is a TextPropertyBase and leaves any other
	/// strategy in place.
	/// </summary>
	public void SetDefaultNamingStrategy(bool flag)
	{
		if (flag)
		{
			if (!((object)NamingStrategy is TextPropertyBase))
			{
				NamingStrategy = new TextPropertyBase();
			}
		}
		else if ((object)NamingStrategy is TextPropertyBase)
		{
			NamingStrategy = null;
		}
	}

	public EncodingOptionsBase NamingStrategy
	{
		get
		{
			return namingStrategy;
		}
		set
		{
			namingStrategy = value;
		}
	}

	public bool GetAllowIntegerValues()
	{
		return allowIntegerValues;
	}

	public void SetAllowIntegerValues(bool flag)
	{
		allowIntegerValues = flag;
	}

	/// <summary>
	/// A null value becomes a JSON null; otherwise the enum is named through EnumHelper2, and when
	/// no name comes back the raw value is written as a number, or an exception carrying the writer
	/// path is thrown if integers are disallowed.
	/// </summary>
	public override void WriteJson(JsonWriter writer, object value, FormatterSettingsBase serializer)
	{
		if (value == null)
		{
			writer.WriteNull();
			return;
		}
		Enum enumValue = (Enum)value;
		string enumName;
		if (!EnumHelper2.TryToString(enumValue.GetType(), value, NamingStrategy, out enumName))
		{
			if (!GetAllowIntegerValues())
			{
				throw JsonSerializationException.Create((IFlagSet)null, writer.GetPath(), StringHelper.Format(StringTable.GetString(1523548407), (IFormatProvider)CultureInfo.InvariantCulture, (object)enumValue.ToString(StringTable.GetString(1522990303))), null);
			}
			writer.WriteValue(value);
		}
		else
		{
			writer.WriteValue(enumName);
		}
	}

	/// <summary>
	/// Handles Null, String and Integer tokens; every other token type ends in the exception after
	/// the try block.
	/// </summary>
	public override object ReadJson(JsonReader reader, Type objectType, object existingValue, FormatterSettingsBase serializer)
	{
		if (reader.GetTokenType() == JsonToken.Null)
		{
			// Null is returned only for Nullable<T> targets; a plain enum target rejects a JSON
			// null.
			if (!TypeHelper.IsNullableType(objectType))
			{
				throw JsonSerializationException.Create(reader, StringHelper.Format(StringTable.GetString(1523549293), (IFormatProvider)CultureInfo.InvariantCulture, (object)objectType));
			}
			return null;
		}
		bool flag = TypeHelper.IsNullableType(objectType);
		// For a nullable target, parsing and casting work on the underlying enum type.
		Type underlyingType = ((!flag) ? objectType : Nullable.GetUnderlyingType(objectType));
		try
		{
			if (reader.GetTokenType() == JsonToken.String)
			{
				object rawValue = reader.GetValue();
				string text = rawValue != null ? rawValue.ToString() : null;
				// Empty text maps to null only for a nullable target; for a plain enum the text
				// still goes to ParseEnum.
				if (StringHelper.IsEmpty(text) && flag)
				{
					return null;
				}
				return EnumHelper2.ParseEnum(underlyingType, NamingStrategy, text, !GetAllowIntegerValues());
			}
			if (reader.GetTokenType() == JsonToken.Integer)
			{
				if (!GetAllowIntegerValues())
				{
					throw JsonSerializationException.Create(reader, StringHelper.Format(StringTable.GetString(1523548407), (IFormatProvider)CultureInfo.InvariantCulture, reader.GetValue()));
				}
				// Integer tokens are cast to the underlying enum type with the invariant culture;
				// a failed cast is wrapped by the catch below.
				return TypeCodeResolver.QuavaLiorCast(reader.GetValue(), CultureInfo.InvariantCulture, underlyingType);
			}
		}
		catch (Exception innerException)
		{
			// Every exception from the try block is rewrapped here with the token value and target
			// type, the original kept as inner exception; this includes the exception thrown for
			// disallowed integers.
			throw JsonSerializationException.Create(reader, StringHelper.Format(StringTable.GetString(1523548383), (IFormatProvider)CultureInfo.InvariantCulture, (object)ObjectHelpers.FormatValue(reader.GetValue()), (object)objectType), innerException);
		}
		// Reached only for tokens other than Null, String and Integer, such as booleans or
		// objects.
		throw JsonSerializationException.Create(reader, StringHelper.Format(StringTable.GetString(1523548335), (IFormatProvider)CultureInfo.InvariantCulture, (object)reader.GetTokenType()));
	}

	/// <summary>
	/// Nullable&lt;T&gt; is unwrapped first, so an enum and its nullable form are both accepted.
	/// </summary>
	public override bool CanConvert(Type objectType)
	{
		Type type = (TypeHelper.IsNullableType(objectType) ? Nullable.GetUnderlyingType(objectType) : objectType);
		return ReflectionHelpers2.IsEnumType(type);
	}
}
/// <summary>
/// Holds export settings and writes them as a block; each setting is emitted only when it differs
/// from its default, so a fresh instance writes just the entry, an empty block and the footer.
/// </summary>
internal sealed class ExportOptions : ContentBlock
{
	private bool optionalContentEnabled;

	private bool includeComments;

	private bool includeForms;

	private bool includeHidden;

	private bool includeNotes;

	private bool includeBookmarks;

	private bool includeLinks;

	/// <summary>
	/// All four box settings start at CropBox, and WriteContent skips any box still equal to it.
	/// </summary>
	private PageBoxType artBox = DefaultBox;

	private PageBoxType bleedBox = DefaultBox;

	private PageBoxType mediaBox = DefaultBox;

	private PageBoxType trimBox = DefaultBox;

	/// <summary>
	/// Written only while optional content is enabled and the mode is not UseNone.
	/// </summary>
	private PageModeType optionalContentMode = DefaultMode;

	private static readonly PageBoxType DefaultBox = PageBoxType.CropBox;

	private static readonly PageModeType DefaultMode = PageModeType.UseNone;

	internal ExportOptions(RenderContext3 parent)
		: base(parent)
	{
	}

	public bool GetIncludeLinks()
	{
		return includeLinks;
	}

	public void SetIncludeLinks(bool value)
	{
		includeLinks = value;
	}

	public bool GetIncludeBookmarks()
	{
		return includeBookmarks;
	}

	public void SetIncludeBookmarks(bool value)
	{
		includeBookmarks = value;
	}

	public bool GetIncludeNotes()
	{
		return includeNotes;
	}

	public void SetIncludeNotes(bool value)
	{
		includeNotes = value;
	}

	public bool GetIncludeHidden()
	{
		return includeHidden;
	}

	public void SetIncludeHidden(bool value)
	{
		includeHidden = value;
	}

	public bool GetIncludeForms()
	{
		return includeForms;
	}

	public void SetIncludeForms(bool value)
	{
		includeForms = value;
	}

	public bool GetIncludeComments()
	{
		return includeComments;
	}

	public void SetIncludeComments(bool value)
	{
		includeComments = value;
	}

	public PageModeType GetOptionalContentMode()
	{
		return optionalContentMode;
	}

	/// <summary>
	/// Only the four listed modes are accepted; any other value, including a cast integer, throws
	/// before the field changes.
	/// </summary>
	public void SetOptionalContentMode(PageModeType value)
	{
		if (value != PageModeType.UseNone && value != PageModeType.UseOutlines && value != PageModeType.UseThumbs && value != PageModeType.UseOC)
		{
			throw new ArgumentOutOfRangeException(StringTable.GetString(1522551308));
		}
		optionalContentMode = value;
	}

	internal bool GetOptionalContentEnabled()
	{
		return optionalContentEnabled;
	}

	/// <summary>
	/// Gates whether the mode is written at all; the stored mode keeps its value while this is off.
	/// </summary>
	internal void SetOptionalContentEnabled(bool value)
	{
		optionalContentEnabled = value;
	}

	public PageBoxType GetTrimBox()
	{
		return trimBox;
	}

	public void SetTrimBox(PageBoxType value)
	{
		trimBox = value;
	}

	public PageBoxType GetMediaBox()
	{
		return mediaBox;
	}

	public void SetMediaBox(PageBoxType value)
	{
		mediaBox = value;
	}

	public PageBoxType GetBleedBox()
	{
		return bleedBox;
	}

	public void SetBleedBox(PageBoxType value)
	{
		bleedBox = value;
	}

	public PageBoxType GetArtBox()
	{
		return artBox;
	}

	public void SetArtBox(PageBoxType value)
	{
		artBox = value;
	}

	/// <summary>
	/// Output order is fixed: the entry for this object, begin block, art, bleed, media and trim
	/// boxes, mode, then the true booleans, end block and footer. Example: with only includeLinks
	/// set and trimBox changed from CropBox, the block holds two entries, trim box first and links
	/// second.
	/// </summary>
	public override void WriteContent(IndexTableWriter writer)
	{
		writer.WriteEntry(this);
		writer.WriteBeginBlock();
		if (artBox != DefaultBox)
		{
			writer.WriteEntry(StringTable.GetString(1522551490), EnumNameHelper.BoxToName(artBox));
		}
		if (bleedBox != DefaultBox)
		{
			writer.WriteEntry(StringTable.GetString(1522551485), EnumNameHelper.BoxToName(bleedBox));
		}
		if (mediaBox != DefaultBox)
		{
			writer.WriteEntry(StringTable.GetString(1522551468), EnumNameHelper.BoxToName(mediaBox));
		}
		if (trimBox != DefaultBox)
		{
			writer.WriteEntry(StringTable.GetString(1522551452), EnumNameHelper.BoxToName(trimBox));
		}
		if (optionalContentEnabled && optionalContentMode != DefaultMode)
		{
			writer.WriteEntry(StringTable.GetString(1522551436), EnumNameHelper.ModeToName(optionalContentMode));
		}
		// Booleans are written only when true, so false and never-set look the same in the output.
		if (includeComments)
		{
			writer.WriteEntry(StringTable.GetString(1522550115), includeComments);
		}
		if (includeForms)
		{
			writer.WriteEntry(StringTable.GetString(1522550104), includeForms);
		}
		if (includeHidden)
		{
			writer.WriteEntry(StringTable.GetString(1522550068), includeHidden);
		}
		if (includeNotes)
		{
			writer.WriteEntry(StringTable.GetString(1522550055), includeNotes);
		}
		if (includeBookmarks)
		{
			writer.WriteEntry(StringTable.GetString(1522550035), includeBookmarks);
		}
		if (includeLinks)
		{
			writer.WriteEntry(StringTable.GetString(1522550028), includeLinks);
		}
		writer.WriteEndBlock();
		writer.WriteFooter();
	}
}
/// <summary>
/// Collects the input bytes that the base matcher advances over, one byte at a time, into a string
/// that becomes the text when the owner is notified.
/// </summary>
internal sealed class AsciiTextWriter : ExceptionWrappingBase
{
	private string text;

	private StringBuilder builder;

	public AsciiTextWriter(CodecOptions options, ExceptionWrappingBase parentContext)
		: base(options, parentContext)
	{
		// One secondary and three primary byte patterns, each ASCII-encoded from a string table
		// entry; no child nodes are attached.
		secondaryPatterns = new byte[1][]
		{
			Encoding.ASCII.GetBytes(StringTable.GetString(1522878820))
		};
		primaryPatterns = new byte[3][]
		{
			Encoding.ASCII.GetBytes(StringTable.GetString(1522884086)),
			Encoding.ASCII.GetBytes(StringTable.GetString(1522931345)),
			Encoding.ASCII.GetBytes(StringTable.GetString(1522931367))
		};
		SetChildren(new BytePatternNode[0]);
	}

	public string GetText()
	{
		return text;
	}

	public void SetText(string value)
	{
		text = value;
	}

	/// <summary>
	/// Must run before any AdvanceCounter call, because that method appends to builder; it also
	/// clears earlier text.
	/// </summary>
	public override void ResetState()
	{
		text = null;
		builder = new StringBuilder();
		base.ResetState();
	}

	protected override void AdvanceCounter(int index)
	{
		// Each byte is decoded on its own, so a byte above 127 becomes '?' under Encoding.ASCII's
		// replacement fallback.
		builder.Append(Encoding.ASCII.GetString(new byte[1] { input[index] }));
		base.AdvanceCounter(index);
	}

	public override void Handle(object item)
	{
		base.Handle(item);
	}

	protected override void NotifyOwner()
	{
		// Text is set only here, so GetText returns null between ResetState and notification
		// unless SetText was called.
		text = builder.ToString();
		base.NotifyOwner();
	}
}
/// <summary>
/// Turns drawing calls into work on the PropertyEntity base: setters store keyed properties, and
/// path, text, image and state operations raise named events with their arguments boxed in an
/// object array.
/// </summary>
internal sealed class GraphicsStateBuilder : PropertyEntity
{
	/// <summary>
	/// Last matrix sent; SetMatrix compares against it to skip repeats, and RunWithMatrix re-sends
	/// it to restore. It is null after EndContext.
	/// </summary>
	private Transform2D matrix;

	/// <summary>
	/// Last dash pattern sent; it starts null, so the first SetDashPattern call always raises an
	/// event.
	/// </summary>
	private float[] dashPattern;

	public GraphicsStateBuilder(CommandContext context, ConfigBundle bundle, bool translate)
		: base(context, bundle, translate)
	{
		matrix = new Transform2D();
	}

	public void SetFontName(string c)
	{
		SetProperty(StringTable.GetString(1522697679), c);
	}

	public void SetFontSize(object pattern)
	{
		SetProperty(StringTable.GetString(1522697644), pattern);
	}

	public void SetFillColorSpace(string tag)
	{
		SetProperty(StringTable.GetString(1522946508), tag);
	}

	public Transform2D GetMatrix()
	{
		return matrix;
	}

	public void SetLineCap(LineCap2 cap)
	{
		SetProperty(StringTable.GetString(1522697628), cap);
	}

	public void SetLineWidth(float lineWidth)
	{
		SetProperty(StringTable.GetString(1522697602), lineWidth);
	}

	public void SetLineJoin(LineJoin2 join)
	{
		SetProperty(StringTable.GetString(1522697337), join);
	}

	public void SetAlpha(float alpha)
	{
		SetProperty(StringTable.GetString(1522697326), alpha);
	}

	public void SetMiterLimit(float miterLimit)
	{
		SetProperty(StringTable.GetString(1522697310), miterLimit);
	}

	public void SetDash(object dashArray)
	{
		SetProperty(StringTable.GetString(1522697289), dashArray);
	}

	public void BeginPath()
	{
		RaiseEvent(StringTable.GetString(1522697275), new object[0]);
	}

	public void ConcatMatrix(float a, float b, float c, float d, float e, float f)
	{
		RaiseEvent(StringTable.GetString(1522697259), new object[] { a, b, c, d, e, f });
	}

	public void SaveState()
	{
		RaiseEvent(StringTable.GetString(1522937488), new object[0]);
	}

	public void RestoreState()
	{
		RaiseEvent(StringTable.GetString(1522697223), new object[0]);
	}

	public void DrawImage(object resourceName, float a, float b, float c, float d, float e, float f, float g, float h)
	{
		if (resourceName == null)
		{
			// Only the resource name is checked; the eight coordinates are passed on unchecked.
			throw new ArgumentNullException(StringTable.GetString(1522697401));
		}
		RaiseEvent(StringTable.GetString(1522697378), new object[] { resourceName, a, b, c, d, e, f, g, h });
	}

	public void SetPattern(PathFillMode attributes)
	{
		RaiseEvent(StringTable.GetString(1522926272), new object[] { attributes });
	}

	public void ShowText(string text, float x, float y)
	{
		RaiseEvent(StringTable.GetString(1522697362), new object[] { text, x, y });
	}

	public void LineTo(float a, float b)
	{
		RaiseEvent(StringTable.GetString(1522697347), new object[] { a, b });
	}

	public void MoveTo(float a, float b)
	{
		RaiseEvent(StringTable.GetString(1522698102), new object[] { a, b });
	}

	/// <summary>
	/// Drops the stored properties and the matrix after the end event; afterwards SetMatrix always
	/// raises, and RunWithMatrix no longer restores.
	/// </summary>
	public void EndContext()
	{
		RaiseEvent(StringTable.GetString(1522691859), new object[0]);
		ClearProperties();
		matrix = null;
	}

	public void Stroke()
	{
		RaiseEvent(StringTable.GetString(1522691886), new object[0]);
	}

	public void AddRectangle(float a, float b)
	{
		RaiseEvent(StringTable.GetString(1522689665), new object[] { a, b });
	}

	/// <summary>
	/// Raises an event only when the array differs from the last one by ArrayHelper2.ArrayEquals.
	/// The reference is stored, so changing the caller's array later alters what the next
	/// comparison sees.
	/// </summary>
	public void SetDashPattern(float[] ctm)
	{
		if (dashPattern == null || !ArrayHelper2.ArrayEquals(dashPattern, ctm))
		{
			dashPattern = ctm;
			RaiseEvent(StringTable.GetString(1522698085), new object[] { ctm });
		}
	}

	public void SetMatrix(Transform2D state)
	{
		// Same change detection as SetDashPattern, using Transform2D.Equals; a null stored matrix
		// always counts as a change.
		if (matrix == null || !matrix.Equals(state))
		{
			matrix = state;
			ApplyMatrix(state);
		}
	}

	public void ClosePath()
	{
		RaiseEvent(StringTable.GetString(1522690880), new object[0]);
	}

	public void ShowTextAt(string tag, float offsetX, float offsetY)
	{
		RaiseEvent(StringTable.GetString(1522698071), new object[] { tag, offsetX, offsetY });
	}

	public void CurveTo(float a, float b)
	{
		RaiseEvent(StringTable.GetString(1522689681), new object[] { a, b });
	}

	/// <summary>
	/// Applies graphicsState around the action and then re-sends the stored matrix without changing
	/// the field; with a null graphicsState the action runs with no matrix events.
	/// </summary>
	public void RunWithMatrix(Transform2D graphicsState, IStartHandler action)
	{
		if (graphicsState != null)
		{
			ApplyMatrix(graphicsState);
		}
		action();
		if (graphicsState != null && matrix != null)
		{
			ApplyMatrix(matrix);
		}
	}

	/// <summary>
	/// Defaults use the same keys as the setters, so a setter overrides one entry: line cap Butt,
	/// width 0, join Miter, alpha 1 and miter limit 10, with the string defaults taken from table
	/// entries.
	/// </summary>
	protected override Dictionary<string, object> CreatePropertyStore()
	{
		return new Dictionary<string, object>
		{
			{
				StringTable.GetString(1522697679),
				StringTable.GetString(1522698054)
			},
			{
				StringTable.GetString(1522697644),
				StringTable.GetString(1522698032)
			},
			{
				StringTable.GetString(1522946508),
				StringTable.GetString(1522698022)
			},
			{
				StringTable.GetString(1522697628),
				LineCap2.Butt
			},
			{
				StringTable.GetString(1522697602),
				0f
			},
			{
				StringTable.GetString(1522697337),
				LineJoin2.Miter
			},
			{
				StringTable.GetString(1522697326),
				1f
			},
			{
				StringTable.GetString(1522697310),
				10f
			},
			{
				StringTable.GetString(1522697289),
				StringTable.GetString(1522698032)
			}
		};
	}

	/// <summary>
	/// The six components go out in the order ScaleX, ShearY, ShearX, ScaleY, OffsetX, OffsetY, and
	/// receivers depend on that order.
	/// </summary>
	private void ApplyMatrix(Transform2D state)
	{
		RaiseEvent(StringTable.GetString(1522698012), new object[] { state.ScaleX, state.ShearY, state.ShearX, state.ScaleY, state.OffsetX, state.OffsetY });
	}
}
/// <summary>
/// Exposes its two typed items through the base entries list as untyped getter and setter bindings,
/// each registered with its item type and two string table names.
/// </summary>
internal sealed class ItemPairProxy : PropertyContainer
{
	private DoubleListHolder firstItem;

	private DrawingSettings secondItem;

	public ItemPairProxy()
	{
		entries.Add(new ActionBinding(new ValueFactory<object>(GetFirstItemValue), delegate(object p0)
		{
			SetFirstItemValue(p0);
		}, typeof(DoubleListHolder), new string[] { StringTable.GetString(1522737467), StringTable.GetString(1522928618) }));
		entries.Add(new ActionBinding(new ValueFactory<object>(GetSecondItemValue), delegate(object p0)
		{
			SetSecondItemValue(p0);
		}, typeof(DrawingSettings), new string[] { StringTable.GetString(1522873440), StringTable.GetString(1522929846) }));
	}

	public DoubleListHolder GetFirstItem()
	{
		return firstItem;
	}

	public void SetFirstItem(DoubleListHolder value)
	{
		firstItem = value;
	}

	public DrawingSettings GetSecondItem()
	{
		return secondItem;
	}

	public void SetSecondItem(DrawingSettings value)
	{
		secondItem = value;
	}

	private object GetFirstItemValue()
	{
		return GetFirstItem();
	}

	private void SetFirstItemValue(object p0)
	{
		// The cast throws InvalidCastException when the binding passes an object of another type;
		// null passes through.
		SetFirstItem((DoubleListHolder)p0);
	}

	private object GetSecondItemValue()
	{
		return GetSecondItem();
	}

	private void SetSecondItemValue(object p0)
	{
		SetSecondItem((DrawingSettings)p0);
	}
}
/// <summary>
/// Holds decode parameters and tables with no checks. The setters replace arrays by reference, so
/// the starting sizes hold only until an array is replaced: 6 component ids, 20 DC and 20 AC slots,
/// and 64 coefficients.
/// </summary>
internal sealed class HuffmanDecodingState
{
	private int pixelWidth;

	private int pixelHeight;

	private int bitsPerSample;

	private int restartInterval;

	private int spectralStart;

	private int spectralEnd;

	private int successiveApprox;

	private int[] componentTableIds = new int[6];

	/// <summary>
	/// Only the outer array is allocated; each of the 20 slots starts null until a table is
	/// assigned.
	/// </summary>
	private ushort[][] dcTables = new ushort[20][];

	private ushort[][] acTables = new ushort[20][];

	private ushort[] quantTable;

	private int componentIndex;

	private ushort[] coefficients = new ushort[64];

	public ushort[][] GetDcTables()
	{
		return dcTables;
	}

	public void SetDcTables(ushort[][] value)
	{
		dcTables = value;
	}

	public ushort[][] GetAcTables()
	{
		return acTables;
	}

	public void SetAcTables(ushort[][] value)
	{
		acTables = value;
	}

	public ushort[] GetCoefficients()
	{
		return coefficients;
	}

	public void SetCoefficients(ushort[] value)
	{
		coefficients = value;
	}

	public int GetComponentIndex()
	{
		return componentIndex;
	}

	public void SetComponentIndex(int value)
	{
		componentIndex = value;
	}

	public int GetPixelWidth()
	{
		return pixelWidth;
	}

	public void SetPixelWidth(int value)
	{
		pixelWidth = value;
	}

	public int GetPixelHeight()
	{
		return pixelHeight;
	}

	public void SetPixelHeight(int value)
	{
		pixelHeight = value;
	}

	public int GetBitsPerSample()
	{
		return bitsPerSample;
	}

	public void SetBitsPerSample(int value)
	{
		bitsPerSample = value;
	}

	public int GetRestartInterval()
	{
		return restartInterval;
	}

	public void SetRestartInterval(int value)
	{
		restartInterval = value;
	}

	public int GetSpectralStart()
	{
		return spectralStart;
	}

	public void SetSpectralStart(int value)
	{
		spectralStart = value;
	}

	public int GetSpectralEnd()
	{
		return spectralEnd;
	}

	public void SetSpectralEnd(int value)
	{
		spectralEnd = value;
	}

	public int GetSuccessiveApprox()
	{
		return successiveApprox;
	}

	public void SetSuccessiveApprox(int value)
	{
		successiveApprox = value;
	}

	public int[] GetComponentTableIds()
	{
		return componentTableIds;
	}

	public void SetComponentTableIds(int[] value)
	{
		componentTableIds = value;
	}

	public ushort[] GetQuantTable()
	{
		return quantTable;
	}

	public void SetQuantTable(ushort[] value)
	{
		quantTable = value;
	}
}
/// <summary>
/// Adjusts temperature, tint and gamma on ARGB pixels, taking the three values from the X, Y and Z
/// of a MatrixRecord found among the resources at construction.
/// </summary>
[Configuration(FormatKind.Psd)]
[Label]
internal sealed class TemperatureTintFilter : PsdImageBase
{
	[Serialized]
	private MatrixRecord data;

	/// <summary>
	/// Recomputed for every pixel in ReadPixelRegion before ApplyTemperature reads it.
	/// </summary>
	[Serialized]
	private double exposureFactor;

	[DefaultConstructor]
	private protected TemperatureTintFilter()
	{
	}

	internal TemperatureTintFilter(PsdHeader header, ImageHeaderBase[] resources)
		: base(header, (IColorPalette)null, resources)
	{
		// LoadData must run before any getter or setter, since they all read data.
		SetResources(resources);
		LoadData(resources);
	}

	public float GetTemperature()
	{
		return data.GetX();
	}

	public void SetTemperature(float value)
	{
		// Temperature is limited to -20..20, tint to -0.5..0.5 and gamma to 0.01..9.99, each range
		// inclusive.
		if (value < -20f || value > 20f)
		{
			throw new ArgumentOutOfRangeException(StringTable.GetString(1522713442));
		}
		data.SetX(value);
	}

	public float GetTint()
	{
		return data.GetY();
	}

	public void SetTint(float value)
	{
		if (value < -0.5f || value > 0.5f)
		{
			throw new ArgumentOutOfRangeException(StringTable.GetString(1522713379));
		}
		data.SetY(value);
	}

	public float GetGamma()
	{
		return data.GetZ();
	}

	public void SetGamma(float value)
	{
		if (value < 0.01f || value > 9.99f)
		{
			throw new ArgumentOutOfRangeException(StringTable.GetString(1522713572));
		}
		data.SetZ(value);
	}

	internal override Pair2<int[], Rectangle> ReadPixelRegion(Rectangle rectangle, int[] argb32PixelData, Point imagePosition, Point horizontalVerticalImageOffset)
	{
		for (int i = 0; i < argb32PixelData.Length; i++)
		{
			byte[] array = new byte[4];
			ColorConverter.UnpackArgb(argb32PixelData[i], out array[0], out array[1], out array[2], out array[3]);
			double num = GetTemperatureBase();
			// The factor depends only on the temperature, so it is the same for every pixel.
			// Example: temperature 1 gives base 1.2 and e / 1.2^0 ≈ 2.718; temperature 0 gives e /
			// 1.2^-1 ≈ 3.262.
			exposureFactor = 2.718281828459045 / Math.Pow(num, GetTemperature() - 1f);
			// Only the first three unpacked bytes go through temperature, tint and gamma in that
			// order; the fourth is packed back unchanged.
			for (int j = 0; j < 3; j++)
			{
				byte b = ApplyTemperature(array[j]);
				byte b2 = ApplyTint(b);
				array[j] = ApplyGamma(b2);
			}
			argb32PixelData[i] = ColorConverter.PackArgb(array[0], array[1], array[2], array[3]);
		}
		return new Pair2<int[], Rectangle>(argb32PixelData, rectangle);
	}

	private byte ApplyGamma(byte bc)
	{
		// The value is normalized, raised to 1/gamma and rounded half up. Example: gamma 2 and
		// byte 64 give 255 * sqrt(0.251) + 0.5 ≈ 128.
		int num = (int)(255.0 * Math.Pow((double)bc / 255.0, 1.0 / (double)GetGamma()) + 0.5);
		return (byte)Math.Min(255, num);
	}

	private double GetTemperatureBase()
	{
		double result;
		if (GetTemperature() >= 0f)
		{
			result = 1.2;
		}
		else
		{
			result = 1.162;
		}
		return result;
	}

	/// <summary>
	/// Negative tint maps magnitude m to 0.5 - m, so tints of 0 and -0.5 both return the byte
	/// unchanged. Example: tint 0.25 and byte 100 give 134.9 + 100² * 0.002536 ≈ 160.3, which
	/// rounds to 160.
	/// </summary>
	private byte ApplyTint(byte value)
	{
		float num = Math.Abs(GetTint());
		if (GetTint() < 0f)
		{
			num = 0.5f - num;
		}
		if ((double)num < 1E-05)
		{
			return value;
		}
		double num2 = (Math.Sqrt(num) + 0.029) * 255.0;
		if (GetTint() < 0f)
		{
			// For negative tint the offset shifts down by 255 - value, which pulls the result
			// toward the input.
			num2 = num2 + (double)value - 255.0;
		}
		double num3 = 0.00166388 - (0.000629144 * Math.Log(num));
		double num4 = num2 + (double)value * (double)value * num3;
		return Convert.ToByte(Math.Max(0.0, Math.Min(255.0, num4)));
	}

	private byte ApplyTemperature(byte value)
	{
		if (exposureFactor == 0.0)
		{
			return value;
		}
		// Adds value / factor * temperature and clamps to 0..255 before Convert.ToByte rounds.
		// Example: temperature 1 and byte 100 give 100 + 36.8 → 137; temperature 0 leaves the byte
		// as it is.
		return Convert.ToByte(Math.Max(0.0, Math.Min(255.0, value + value / exposureFactor * GetTemperature())));
	}

	private void LoadData(ImageHeaderBase[] supporterData)
	{
		ImageHeaderBase[] array = supporterData;
		foreach (ImageHeaderBase resource in array)
		{
			// When several MatrixRecord resources are present, the last one wins.
			if ((object)resource is MatrixRecord)
			{
				data = (MatrixRecord)(object)resource;
			}
		}
		if (data == null)
		{
			// Disposes the partly built instance before throwing, so no usable object is left
			// behind.
			Dispose();
			throw new PsdFormatException2(StringTable.GetString(1522713506));
		}
	}
}
internal sealed class PlaceholderOptions
{
	public PlaceholderOptions()
	{
	}
}
/// <summary>
/// Supplies a fixed four-byte big-endian payload to the checksummed block base.
/// </summary>
internal sealed class SignatureHeader : ChecksummedBlock
{
	protected override byte[] GetPayload()
	{
		byte[] data = new byte[4];
		BigEndianConverter.WriteBytesBigEndianUInt32(1229278788u, data, 0);
		return data;
	}
}
internal static class EmfRegionConverter
{
	public static System.Drawing.Region ConvertRegion(EmfRegionData regionData, Transform2D state)
	{
		if (regionData == null)
		{
			throw new ArgumentOutOfRangeException(StringTable.GetString(1522680238));
		}
		int num = regionData.Data.Length;
		// The header's rectangle count must match the array length; when both are zero the result
		// is null, not an empty region.
		if (num != regionData.RegionDataHeader.CountRects)
		{
			throw new ArgumentException(StringTable.GetString(1522680211), StringTable.GetString(1522680201));
		}
		if (num == 0)
		{
			return null;
		}
		System.Drawing.Region region = new System.Drawing.Region();
		region.MakeEmpty();
		Rectangle[] data = regionData.Data;
		// Above 20 rectangles, each batch of up to 20 is unioned into a scratch region that is
		// then merged into the result; with 20 or fewer, rectangles go straight into the result.
		// Example: 45 rectangles give batches of 20, 20 and 5.
		bool flag = data.Length > 20;
		System.Drawing.Region region2 = (flag ? new System.Drawing.Region() : region);
		int i = 0;
		while (i < num)
		{
			// Needed because the scratch region is reused for each batch; in the unbatched case
			// this clears the result once before the single pass.
			region2.MakeEmpty();
			for (int j = Math.Min(num - i, 20); j > 0; j--)
			{
				region2.Union(GraphicsConversions.ToDrawing(data[i++]));
			}
			if (flag)
			{
				region.Union(region2);
			}
		}
		if (flag)
		{
			region2.Dispose();
		}
		// The transform is applied once to the whole union and skipped for a null or identity
		// state.
		if (state != null && !state.IsIdentity())
		{
			region.Transform(GraphicsConversions.ToDrawing(state));
		}
		return region;
	}
}
/// <summary>
/// Decodes every row of a mesh created by ContentFactory, bottom-up when the current node is
/// flipped and alpha is enabled, otherwise top-down, and returns the filled decoder.
/// </summary>
internal sealed class LayoutBuilder
{
	public static PixelDecoder BuildLayout(LoadContext2 context, DecoderState7 state)
	{
		IMeshSource source = ContentFactory.Create(state, context);
		int num = source.GetMesh().GetHeight();
		// Non-short-circuit &, so IsAlphaEnabled is evaluated even when IsFlipped is false.
		if (context.GetCurrentNode().IsFlipped() & source.GetMesh().IsAlphaEnabled())
		{
			for (int num2 = num - 1; num2 >= 0; num2--)
			{
				DecodeRow(num2, source);
			}
		}
		else
		{
			for (int i = 0; i < num; i++)
			{
				DecodeRow(i, source);
			}
		}
		return source.GetMesh();
	}

	/// <summary>
	/// Reads repeatedly, each time asking for the samples still missing, until the count is reached
	/// or a read returns 0; the decoder must then report complete or an ArgumentException is
	/// thrown. Example: 100 samples read as 60 and then 40 finish in two calls.
	/// </summary>
	private static void DecodeRow(int rowIndex, IMeshSource source)
	{
		PixelDecoder decoder = source.GetMesh();
		int num = 0;
		decoder.SetRowIndex(rowIndex);
		while (num < decoder.GetSampleCount())
		{
			int expectedDataLength = decoder.GetSampleCount() - num;
			int num2 = source.Read(expectedDataLength);
			if (num2 == 0)
			{
				break;
			}
			num += num2;
		}
		if (!decoder.IsComplete())
		{
			throw new ArgumentException(StringTable.GetString(1522703557));
		}
	}
}
/// <summary>
/// Three-integer format description of kind, precision and variant; table data stores such records
/// as consecutive triples.
/// </summary>
internal sealed class ColorFormatInfo
{
	private static readonly int[] StandardTable;

	private int kind;

	private int precision;

	private int variant;

	static ColorFormatInfo()
	{
		// Seven records; record n occupies entries 3n, 3n+1 and 3n+2.
		StandardTable = new int[21]
		{
			7, 3, 0, 6, 3, 0, 3, 3, 0, 1,
			1, 0, 3, 2, 0, 6, 2, 0, 7, 2,
			0
		};
	}

	public ColorFormatInfo()
	{
	}

	public static ColorFormatInfo CreateStandard()
	{
		ColorFormatInfo info = new ColorFormatInfo();
		info.SetKind(3);
		info.SetPrecision(1);
		info.SetVariant(0);
		return info;
	}

	public static ColorFormatInfo CreateAlternate()
	{
		ColorFormatInfo info = new ColorFormatInfo();
		info.SetKind(4);
		info.SetPrecision(1);
		info.SetVariant(0);
		return info;
	}

	public int GetKind()
	{
		return kind;
	}

	public void SetKind(int value)
	{
		kind = value;
	}

	public int GetPrecision()
	{
		return precision;
	}

	public void SetPrecision(int value)
	{
		precision = value;
	}

	public int GetVariant()
	{
		return variant;
	}

	public void SetVariant(int value)
	{
		variant = value;
	}

	public static ColorFormatInfo FromIndex(int index)
	{
		// Offsets by three records, so FromIndex(0) reads entries 9..11 (kind 1, precision 1,
		// variant 0). Only indexes -3..3 stay within the 21 entries.
		return FromTable(StandardTable, index + 3);
	}

	public static ColorFormatInfo FromTable(int[] tabeleValues, int i)
	{
		// i counts records, not entries; it is scaled to the first entry of its triple.
		i *= 3;
		ColorFormatInfo info = new ColorFormatInfo();
		info.SetKind(tabeleValues[i]);
		info.SetPrecision(tabeleValues[i + 1]);
		info.SetVariant(tabeleValues[i + 2]);
		return info;
	}
}
internal sealed class Rgb32Loader : PsdColorModelBase
{
	public Rgb32Loader(ICompressionCodec codec)
		: base(ColorModes.Rgb, 32, codec)
	{
	}

	/// <summary>
	/// The palette argument is not consulted; a DirectColorMapper is always returned.
	/// </summary>
	protected override ColorPalette2 BuildPaletteMapper(IColorPalette colorPalette)
	{
		return new DirectColorMapper();
	}
}
[Label]
internal sealed class ResourceBlockReader
{
	/// <summary>
	/// Maps each reader's GetCount() value to that reader; a later reader with an equal key
	/// replaces an earlier one.
	/// </summary>
	private static readonly Hashtable readers;

	private static readonly BufferReaderFactory defaultReader;

	static ResourceBlockReader()
	{
		readers = new Hashtable();
		defaultReader = new BufferReaderFactory();
		ResourceParser resourceParser = new ResourceParser();
		PackedImageLoader packedImageLoader = new PackedImageLoader();
		ExtendedRecordReader extendedRecordReader = new ExtendedRecordReader();
		ShortRecordReader shortRecordReader = new ShortRecordReader();
		ImageLoader3 imageLoader = new ImageLoader3();
		HeaderParser headerParser = new HeaderParser();
		BlockReaderFactory blockReaderFactory = new BlockReaderFactory();
		BinaryRecordReader binaryRecordReader = new BinaryRecordReader();
		SimpleRecordParser simpleRecordParser = new SimpleRecordParser();
		HeaderReader2 headerReader = new HeaderReader2();
		BinaryHeaderCodec binaryHeaderCodec = new BinaryHeaderCodec();
		HeaderRecordFactory headerRecordFactory = new HeaderRecordFactory();
		LargeRecordFactory largeRecordFactory = new LargeRecordFactory();
		RecordDecoder recordDecoder = new RecordDecoder();
		ShortTableReader shortTableReader = new ShortTableReader();
		ObjectFactory13 objectFactory = new ObjectFactory13();
		ColorTableParser colorTableParser = new ColorTableParser();
		ArrayRecordParser arrayRecordParser = new ArrayRecordParser();
		RecordParser recordParser = new RecordParser();
		ByteRecordFactory byteRecordFactory = new ByteRecordFactory();
		SegmentReader2 segmentReader = new SegmentReader2();
		PackedSegmentReader packedSegmentReader = new PackedSegmentReader();
		StyleRecordParser styleRecordParser = new StyleRecordParser();
		DeviceFlagRecordFactory deviceFlagRecordFactory = new DeviceFlagRecordFactory();
		StringValueReader stringValueReader = new StringValueReader();
		BlockSectionReader blockSectionReader = new BlockSectionReader();
		ColorCodec colorCodec = new ColorCodec();
		RecordFactory recordFactory = new RecordFactory();
		PayloadFactory payloadFactory = new PayloadFactory();
		// Keys are matched in ReadBlock against the 16-bit id from each block header.
		readers[resourceParser.GetCount()] = resourceParser;
		readers[packedImageLoader.GetCount()] = packedImageLoader;
		readers[extendedRecordReader.GetCount()] = extendedRecordReader;
		readers[shortRecordReader.GetCount()] = shortRecordReader;
		readers[imageLoader.GetCount()] = imageLoader;
		readers[headerParser.GetCount()] = headerParser;
		readers[blockReaderFactory.GetCount()] = blockReaderFactory;
		readers[binaryRecordReader.GetCount()] = binaryRecordReader;
		readers[simpleRecordParser.GetCount()] = simpleRecordParser;
		readers[headerReader.GetCount()] = headerReader;
		readers[binaryHeaderCodec.GetCount()] = binaryHeaderCodec;
		readers[headerRecordFactory.GetCount()] = headerRecordFactory;
		readers[largeRecordFactory.GetCount()] = largeRecordFactory;
		readers[recordDecoder.GetCount()] = recordDecoder;
		readers[shortTableReader.GetCount()] = shortTableReader;
		readers[objectFactory.GetCount()] = objectFactory;
		readers[colorTableParser.GetCount()] = colorTableParser;
		readers[arrayRecordParser.GetCount()] = arrayRecordParser;
		readers[recordParser.GetCount()] = recordParser;
		readers[byteRecordFactory.GetCount()] = byteRecordFactory;
		readers[segmentReader.GetCount()] = segmentReader;
		readers[packedSegmentReader.GetCount()] = packedSegmentReader;
		readers[styleRecordParser.GetCount()] = styleRecordParser;
		readers[deviceFlagRecordFactory.GetCount()] = deviceFlagRecordFactory;
		readers[stringValueReader.GetCount()] = stringValueReader;
		readers[blockSectionReader.GetCount()] = blockSectionReader;
		readers[colorCodec.GetCount()] = colorCodec;
		readers[recordFactory.GetCount()] = recordFactory;
		readers[payloadFactory.GetCount()] = payloadFactory;
	}

	public ResourceBlockReader()
	{
	}

	/// <summary>
	/// Header layout is a 4-byte signature, a 2-byte id and a 1-byte label length, read big-endian;
	/// only two signatures are accepted and any other throws.
	/// </summary>
	public static BinaryRecord ReadBlock(StreamContainer stream)
	{
		if (stream == null)
		{
			throw new ArgumentNullException(StringTable.GetString(1522749981));
		}
		byte[] buffer = new byte[7];
		ReadExact(stream, buffer, null);
		int num = BigEndianConverter.ReadBigEndianInt32(buffer, 0);
		switch (num)
		{
		case 943868237:
		case 1298486113:
		{
			int num2 = BigEndianConverter.ReadBigEndianInt16(buffer, 4);
			byte b = buffer[6];
			byte b2 = b;
			// The length byte plus the label is padded to an even total: a length of 4 reads 5
			// bytes, and a length of 5 also reads 5.
			if ((b + 1) % 2 != 0)
			{
				b2++;
			}
			buffer = new byte[b2];
			ReadExact(stream, buffer, null);
			// Only the first b bytes are decoded, so the pad byte is dropped from the label.
			string tag = EncodingHelper.GetEncodingByName(StringTable.GetString(1522677839)).GetString(buffer, 0, b);
			buffer = new byte[4];
			ReadExact(stream, buffer, null);
			int num3 = BigEndianConverter.ReadBigEndianInt32(buffer, 0);
			// A negative payload length is rejected; an odd length is followed by a one-byte skip
			// so that the next block starts after an even-sized payload.
			if (num3 < 0)
			{
				throw new PsdFormatException(StringTable.GetString(1522750147), (BinaryRecord)null);
			}
			buffer = new byte[num3];
			ReadExact(stream, buffer, null);
			if (num3 % 2 != 0)
			{
				stream.Seek(1L, SeekOrigin.Current);
			}
			// Unknown ids fall back to defaultReader; the record either reader returns is stamped
			// with the label, the id narrowed to short, and the signature.
			BinaryRecord record = ((!readers.ContainsKey(num2)) ? defaultReader.ReadChunk(buffer) : ((IChunkReader2)readers[num2]).ReadChunk(buffer));
			record.SetLabel(tag);
			record.SetFlags((short)num2);
			record.SetSignature(num);
			return record;
		}
		default:
			throw new PsdFormatException(StringTable.GetString(1522749958), (BinaryRecord)null);
		}
	}

	/// <summary>
	/// Any failure from stream.Read is wrapped in a PsdFormatException; every call in this class
	/// passes a null record.
	/// </summary>
	private static void ReadExact(StreamContainer stream, byte[] buffer, BinaryRecord record)
	{
		try
		{
			stream.Read(buffer);
		}
		catch (Exception innerException)
		{
			throw new PsdFormatException(StringTable.GetString(1522750094), record, innerException);
		}
	}
}
/// <summary>
/// Immutable pair of doubles; the constructor's width and height become the horizontal and vertical
/// values.
/// </summary>
internal sealed class DoubleVector : PointBase
{
	private double horizontalValue;

	private double verticalValue;

	public DoubleVector(double clientWidth, double clientHeight)
	{
		horizontalValue = clientWidth;
		verticalValue = clientHeight;
	}

	public double GetHorizontalValue()
	{
		return horizontalValue;
	}

	public double GetVerticalValue()
	{
		return verticalValue;
	}
}
[Label]
internal sealed class PlaceholderMarker8
{
	public PlaceholderMarker8()
	{
	}
}
