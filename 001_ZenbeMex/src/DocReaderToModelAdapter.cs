/*
 * Holds several independent helpers for moving document content between readers, a model and
 * writers. The types share no state with each other. The largest, the fill parser, walks an XML
 * reader element by element. It dispatches on each local name, builds fill objects and skips
 * unknown children. FormatOptionsBuilder collects positioning properties by numeric id as text,
 * then writes them as one element in a single Emit call. The rest cover a style stack, JSON enum
 * converter creation, a DataView storage mapping, a debug status drain and replacement of keyed
 * chunk content.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.Text;
using System.Text.Json.Serialization.Converters;
using ZenbeMex;
using ZenbeMex.Drawing;
internal abstract partial class StyleStackBase
{
	protected readonly Document Document;

	protected readonly ConversionOptions2 Styles;

	protected readonly ParagraphPropertiesApplier Context;

	protected readonly FontStyleApplier Options;

	/// <summary>
	/// Holds the character styles pushed by PushCharacterStyle, and PopStyle removes the latest
	/// one. Pushes and pops must pair up, because Stack.Pop on an empty stack throws
	/// InvalidOperationException.
	/// </summary>
	private readonly Stack<Style> styleStack = new Stack<Style>();

	protected StyleStackBase(Document document, ConversionOptions2 dataStore, ParagraphPropertiesApplier docWriter, FontStyleApplier adapterHelper)
	{
		this.Document = document;
		this.Styles = dataStore;
		this.Context = docWriter;
		this.Options = adapterHelper;
	}

	/// <summary>
	/// Subclasses may return null, in which case PushCharacterStyle pushes the style from
	/// CreateFallbackStyle instead, so the stack never receives null from that path.
	/// </summary>
	internal abstract Style FindStyle(StyleType styleType);

	internal abstract void ApplyDefaultStyle();

	internal virtual void Initialize()
	{
	}

	internal void PushCharacterStyle()
	{
		Style style = this.FindStyle(StyleType.Character);
		if (style == null)
		{
			style = this.CreateFallbackStyle();
		}
		styleStack.Push(style);
	}

	internal void PopStyle()
	{
		styleStack.Pop();
	}

	internal virtual void Finish()
	{
	}

	internal abstract Style CreateStyle();
}
internal sealed class CellValueWriter : SessionContext
{
	internal CellValueWriter(PeekableStream context)
		: base(context)
	{
	}

	public CellValueWriter(ArchiveFormat operand, DateTime value, ILabeled dateTimeFormat)
		: base(operand, value, dateTimeFormat)
	{
	}

	/// <summary>
	/// Writes the value from GetValue tagged with ByteClass.NotEqual.
	/// </summary>
	public override void WriteTo(BinaryObjectWriter comparison)
	{
		comparison.Write(ByteClass.NotEqual, GetValue());
	}
}
internal sealed class DataViewConverter : ISerializationMapper
{
	/// <summary>
	/// The constructor is private, so this is the only instance.
	/// </summary>
	internal static readonly DataViewConverter Instance = new DataViewConverter();

	private DataViewConverter()
	{
	}

	/// <summary>
	/// Accepts DataView and any type derived from it.
	/// </summary>
	public bool CanMap(Type type)
	{
		return typeof(DataView).IsAssignableFrom(type);
	}

	object ISerializationMapper.ToStorage(object operand)
	{
		return operand;
	}

	/// <summary>
	/// Values go to storage unchanged, but on the way back the stored value is cast to DataView and
	/// its Table is returned. A DataView read back therefore comes out as its underlying table, and
	/// any other stored type throws InvalidCastException.
	/// </summary>
	object ISerializationMapper.FromStorage(object value)
	{
		return ((DataView)value).Table;
	}
}
internal sealed class EmptyStateToken
{
	public EmptyStateToken()
	{
	}
}
internal sealed class EnumConverterFactory : JsonConverterFactoryBase
{
	[RequiresRuntimeCode("JSON serialization and deserialization might require types that cannot be statically analyzed and might need runtime code generation. Use System.Text.Json source generation for native AOT applications.")]
	public EnumConverterFactory()
	{
	}

	public override bool CanConvert(Type validatedTypeToConvert)
	{
		return validatedTypeToConvert.IsEnum;
	}

	[PlatformWarning("AOT", "IL3050:Calling members annotated with 'RequiresDynamicCodeAttribute' may break functionality when AOT compiling.", Justification = "The constructor has been annotated with RequiredDynamicCodeAttribute.")]
	public override JsonConverter CreateConverter(Type typeToConvert, SerializationContext options)
	{
		// Always allows numeric enum values and passes no naming policy.
		return CreateEnumConverterForType(typeToConvert, EnumConverterOptions.AllowNumbers, null, options);
	}

	/// <summary>
	/// True only for the eight integral type codes. Char, Boolean, floating-point and all other
	/// codes give false. For an enum type, Type.GetTypeCode yields the code of the underlying type,
	/// so an enum backed by byte gives TypeCode.Byte.
	/// </summary>
	public static bool IsNumericTypeCode(TypeCode typeCode)
	{
		return typeCode switch
		{
			TypeCode.SByte => true, 
			TypeCode.Byte => true, 
			TypeCode.Int16 => true, 
			TypeCode.UInt16 => true, 
			TypeCode.Int32 => true, 
			TypeCode.UInt32 => true, 
			TypeCode.Int64 => true, 
			TypeCode.UInt64 => true, 
			_ => false, 
		};
	}

	public static ElementReader2<T> CreateEnumConverter<T>(EnumConverterOptions converterOptions, SerializationContext options, DayNameTranslator namingPolicy) where T : struct, Enum
	{
		// An enum whose underlying type is not integral gets an UnsupportedTypeConverter rather
		// than a TypedEnumConverter.
		if (!IsNumericTypeCode(Type.GetTypeCode(typeof(T))))
		{
			return new UnsupportedTypeConverter<T>(null);
		}
		return new TypedEnumConverter<T>(converterOptions, namingPolicy, options);
	}

	[RequiresRuntimeCode("JSON serialization and deserialization might require types that cannot be statically analyzed and might need runtime code generation. Use System.Text.Json source generation for native AOT applications.")]
	[PlatformWarning("ReflectionAnalysis", "IL2071:UnrecognizedReflectionPattern", Justification = "'EnumConverter<T> where T : struct' implies 'T : new()', so the trimmer is warning calling MakeGenericType here because enumType's constructors are not annotated. But EnumConverter doesn't call new T(), so this is safe.")]
	public static JsonConverter CreateEnumConverterForType(Type typeToConvert, EnumConverterOptions converterOptions, DayNameTranslator namingPolicy, SerializationContext options)
	{
		if (!IsNumericTypeCode(Type.GetTypeCode(typeToConvert)))
		{
			return ConverterResolver.CreateGenericConverter(typeToConvert, null);
		}
		// The converter type is closed over the runtime enum type by reflection. The Type array
		// must list the constructor's parameters in its own order: options, naming policy,
		// context. That order differs from this method's argument order.
		Type type = typeof(TypedEnumConverter<>).MakeGenericType(typeToConvert);
		return (JsonConverter)TypeHelper.CreateInstance(type, new Type[3]
		{
			typeof(EnumConverterOptions),
			typeof(DayNameTranslator),
			typeof(SerializationContext)
		}, new object[3] { converterOptions, namingPolicy, options });
	}
}
/// <summary>
/// Every private reader consumes its element's children through ReadChild with that element's name
/// and skips unknown children, so the reader ends past the element it started on.
/// </summary>
internal sealed class FieldCodeParser : ReaderBase
{
	private readonly ReaderContext context;

	private FieldCodeParser(ReaderContext context)
	{
		this.context = context;
	}

	/// <summary>
	/// Uses the wider set of fill kinds in ReadAnyFill, while ParseSingleNode uses the narrower set
	/// in ReadFill.
	/// </summary>
	internal static FillStyle3 ParseNode(ReaderContext context)
	{
		FieldCodeParser parser = new FieldCodeParser(context);
		return parser.ReadAnyFill();
	}

	/// <summary>
	/// Walks the children of the current element and returns the first one that ReadFill turns into
	/// a fill. Unrecognised children are skipped and give null, so the loop goes on. It returns as
	/// soon as one matches, and returns null when none do.
	/// </summary>
	internal static FillStyle3 ParseAllNodes(ReaderContext context)
	{
		FieldCodeParser parser = new FieldCodeParser(context);
		string localName = context.GetReader().GetLocalName();
		while (context.GetReader().ReadChild(localName))
		{
			FillStyle3 result = parser.ReadFill();
			if (result != null)
			{
				return result;
			}
		}
		return null;
	}

	internal static FillStyle3 ParseSingleNode(ReaderContext context)
	{
		return new FieldCodeParser(context).ReadFill();
	}

	/// <summary>
	/// Knows only gradient, default and solid-shading fills. Any other element is skipped and
	/// yields null.
	/// </summary>
	private FillStyle3 ReadFill()
	{
		switch (Reader().GetLocalName())
		{
		case "br":
			return ReadGradient();
		case "br2":
			return CreateDefaultFill();
		case "footnoteReference":
			return ReadShading();
		default:
			SkipElement(Reader());
			return null;
		}
	}

	/// <summary>
	/// Adds picture, no-border and pattern fills to the kinds ReadFill knows.
	/// </summary>
	private FillStyle3 ReadAnyFill()
	{
		switch (Reader().GetLocalName())
		{
		case "alternateContent":
			return ReadPicture();
		case "br":
			return ReadGradient();
		case "drawing":
			return CreateNoBorder();
		case "br2":
			return CreateDefaultFill();
		case "endnoteReference":
			return ReadPattern();
		case "footnoteReference":
			return ReadShading();
		default:
			SkipElement(Reader());
			return null;
		}
	}

	private ShadingNode ReadShading()
	{
		ColorConverter4 color = ElementParser2.ParseNode(Reader(), State());
		// With no color there is no shading, so the caller sees no fill at all rather than an
		// empty one.
		if (color == null)
		{
			return null;
		}
		ShadingNode shading = new ShadingNode();
		shading.Holder(color);
		return shading;
	}

	private PatternShading ReadPattern()
	{
		PatternShading pattern = new PatternShading();
		// The pattern type attribute is read before the child loop, while the reader still sits on
		// the element itself. The "numFmt" and "frame" children then supply the foreground and
		// background colors.
		pattern.Pattern(ReadPatternType());
		while (Reader().ReadChild("endnoteReference"))
		{
			switch (Reader().GetLocalName())
			{
			case "numFmt":
				pattern.ForegroundFormat(ElementParser2.ParseNode(Reader(), State()));
				break;
			case "frame":
				pattern.BackgroundFormat(ElementParser2.ParseNode(Reader(), State()));
				break;
			default:
				SkipElement(Reader());
				break;
			}
		}
		return pattern;
	}

	private static DefaultFillFormat2 CreateDefaultFill()
	{
		return new DefaultFillFormat2();
	}

	private static NoBorderStyle CreateNoBorder()
	{
		return new NoBorderStyle();
	}

	private GradientFill ReadGradient()
	{
		GradientFill gradient = new GradientFill();
		// Attributes are read before ReadGradientChildren moves the reader into the children. A
		// missing rotate attribute defaults to true.
		gradient.SetShadingStyle(ReadShadingStyle());
		gradient.RotateWithShape(Reader().GetAttribute("type", true));
		ReadGradientChildren(gradient);
		return gradient;
	}

	private void ReadGradientChildren(GradientFill run)
	{
		while (Reader().ReadChild("br"))
		{
			switch (Reader().GetLocalName())
			{
			case "clear":
				run.SetStops(ReadGradientStops());
				break;
			case "AlternateContent":
				run.SetFill(ReadPatternFill());
				break;
			case "position":
				run.SetFill(ReadShapeGradient());
				break;
			case "instrText":
				run.SetTransform(ReadTransform());
				break;
			default:
				SkipElement(Reader());
				break;
			}
		}
	}

	private GradientFill3 ReadShapeGradient()
	{
		GradientFill3 gradient = new GradientFill3();
		gradient.SetStyleValue(ReadColorMode());
		while (Reader().ReadChild("position"))
		{
			if (Reader().GetLocalName() == "align")
			{
				gradient.SetTransform(ReadTransform());
			}
			else
			{
				SkipElement(Reader());
			}
		}
		return gradient;
	}

	private GradientTransform ReadTransform()
	{
		GradientTransform transform = new GradientTransform();
		// Each of the four matrix cells comes from its own attribute. A missing attribute passes
		// string.Empty to NumberFormatter2.Parse.
		transform.SetM11(NumberFormatter2.Parse(Reader().GetAttribute("allowOverlap", string.Empty), State()));
		transform.SetM12(NumberFormatter2.Parse(Reader().GetAttribute("behindDoc", string.Empty), State()));
		transform.SetM21(NumberFormatter2.Parse(Reader().GetAttribute("layoutInCell", string.Empty), State()));
		transform.SetM22(NumberFormatter2.Parse(Reader().GetAttribute("locked", string.Empty), State()));
		return transform;
	}

	private ColorMode4 ReadColorMode()
	{
		return DrawingEnumMaps.ParseUus(Reader().GetAttribute("position", string.Empty));
	}

	private PatternFill ReadPatternFill()
	{
		PatternFill fill = new PatternFill();
		fill.SetAngle(new Angle(Reader().GetAttribute("Choice_Requires", 0.0)));
		fill.SetScaled(Reader().GetAttribute("Fallback_Exists", false));
		return fill;
	}

	private IList<GradientStop> ReadGradientStops()
	{
		List<GradientStop> list = new List<GradientStop>();
		while (Reader().ReadChild("clear"))
		{
			if (Reader().GetLocalName() == "extent")
			{
				GradientStop stop = ReadGradientStop();
				// The index is the stop's zero-based position among the recognised stops only. For
				// example, the third "extent" child gets index 2 even if other children came
				// between them.
				stop.SetIndex(list.Count);
				list.Add(stop);
			}
			else
			{
				SkipElement(Reader());
			}
		}
		return list;
	}

	private GradientStop ReadGradientStop()
	{
		GradientStop stop = new GradientStop();
		stop.SetPosition(NumberFormatter2.Parse(Reader().GetAttribute("extLen", string.Empty), State()));
		// The position attribute and the color are both taken from the same stop element.
		stop.SetColor(ElementParser2.ParseNode(Reader(), State()));
		return stop;
	}

	private ShadingStyle ReadShadingStyle()
	{
		return DrawingEnumMaps.ParseNhi(Reader().GetAttribute("type", string.Empty));
	}

	private PictureShape ReadPicture()
	{
		PictureShape picture = new PictureShape();
		// Starts with an empty TextureFill2 frame, so a picture without a frame child still has
		// one. A "Choice" or "shape" child replaces it. A missing scale attribute defaults to 0
		// and rotation defaults to true.
		picture.SetFrame(new TextureFill2());
		picture.SetScalePercent(Reader().GetAttribute("Choice_Level", 0u));
		picture.RotateWithShape(Reader().GetAttribute("type", true));
		while (Reader().ReadChild("alternateContent"))
		{
			switch (Reader().GetLocalName())
			{
			case "Fallback":
				picture.SetImageContent(ParseBlock(context));
				break;
			case "position":
				picture.SetTransform(ReadTransform());
				break;
			case "Choice":
				picture.SetFrame(ReadTextureRegion());
				break;
			case "shape":
				picture.SetFrame(ReadTextureFill());
				break;
			default:
				SkipElement(Reader());
				break;
			}
		}
		return picture;
	}

	private TextureFill2 ReadTextureFill()
	{
		TextureFill2 texture = new TextureFill2();
		texture.Alignment(ReadAlignment());
		texture.WrapMode(ReadShadingStyle());
		// Missing scale attributes default to 1.0 and missing offsets default to 0.0.
		texture.ScaleX(NumberFormatter2.Parse(Reader().GetAttribute("x", string.Empty), 1.0, State()));
		texture.ScaleY(NumberFormatter2.Parse(Reader().GetAttribute("y", string.Empty), 1.0, State()));
		texture.OffsetX(Reader().ReadDoubleOr("ext", 0.0, State()));
		texture.OffsetY(Reader().ReadDoubleOr("x", 0.0, State()));
		return texture;
	}

	private GridPosition ReadAlignment()
	{
		return DrawingEnumMaps.ParseShapeFillKind(Reader().GetAttribute("anchor", string.Empty));
	}

	private TextureFill ReadTextureRegion()
	{
		TextureFill region = new TextureFill();
		while (Reader().ReadChild("Choice"))
		{
			if (Reader().GetLocalName() == "shape")
			{
				region.SetRegion(ReadTransform());
			}
			else
			{
				SkipElement(Reader());
			}
		}
		return region;
	}

	/// <summary>
	/// Static so that ReadPicture can call it with the parser's context. The path and raw data are
	/// set only when StringHelper.IsValid accepts the attribute value, so otherwise they stay
	/// unset.
	/// </summary>
	internal static EmbeddedObjectData2 ParseBlock(ReaderContext context)
	{
		EmbeddedObjectData2 data = new EmbeddedObjectData2();
		data.SetFormat(ReadEmphasisMark(context.GetReader()));
		data.SetDocument(context.GetDocument());
		string value = context.GetReader().GetAttribute("bidi", string.Empty);
		if (StringHelper.IsValid(value))
		{
			data.SetPath(context.ResolvePath(value));
		}
		string value2 = context.GetReader().GetAttribute("rtl", string.Empty);
		if (StringHelper.IsValid(value2))
		{
			data.SetRawData(context.ReadPartData(value2));
		}
		ReadEmbeddedElements(data, context);
		return data;
	}

	private static void ReadEmbeddedElements(EmbeddedObjectData2 elements, ReaderContext context)
	{
		// Recognised children are gathered in document order and handed to SetEntries once, after
		// the loop. Each matched case uses continue, so only unmatched names reach SkipElement.
		IList<ElementNode3> list = new List<ElementNode3>();
		string localName = context.GetReader().GetLocalName();
		while (context.GetReader().ReadChild(localName))
		{
			switch (context.GetReader().GetLocalName())
			{
			case "border":
				list.Add(ElementParser.ReadSimpleNode(context));
				continue;
			case "caption":
				list.Add(ElementParser.ReadSingleNode(context));
				continue;
			case "drawing":
				list.Add(ElementParser.ReadClipRange(context));
				continue;
			case "groupid":
				list.Add(ElementParser.CreateEmptyNode());
				continue;
			case "addrLines":
				list.Add(ElementParser.ReadTextNode(context));
				continue;
			case "cellSpace":
				list.Add(ElementParser.ReadSplitList(context));
				continue;
			case "hps":
				list.Add(ElementParser.ReadValueList(context));
				continue;
			case "listBox":
				list.Add(ElementParser.ReadTransformGroup(context));
				continue;
			case "book":
				list.Add(ElementParser.ReadFlagPair(context));
				continue;
			case "text":
				list.Add(ElementParser.ReadCoordinatePair(context));
				continue;
			case "input-styleBr":
				list.Add(ElementParser.ReadNamedNode(context));
				continue;
			case "input-styleCd":
				list.Add(new FixedKindSource());
				continue;
			case "input-an":
				list.Add(ElementParser.ReadGroupNode(context));
				continue;
			case "input-dm":
				list.Add(ElementParser.ReadElementSequence(context));
				continue;
			case "anchorLock":
				list.Add(ElementParser.ReadScaledValue(context));
				continue;
			case "frameLayout":
				list.Add(ElementParser.ReadListElements(context));
				continue;
			case "bookmark":
				// Unlike the other cases, a chart is attached directly as a child and is not added
				// to the entry list.
				elements.AddChild(ChartFormatter2.ReadChart(context));
				continue;
			case "stylePaneSortMethod":
				list.Add(new PlaceholderShape());
				continue;
			}
			SkipElement(context.GetReader());
		}
		elements.SetEntries(list);
	}

	private static EmphasisMark2 ReadEmphasisMark(ReaderBase2 reader)
	{
		return DrawingEnumMaps.ParseEmphasisMark(reader.GetAttribute("rstAlnWhenSbmtd", string.Empty));
	}

	private PatternType ReadPatternType()
	{
		return DrawingEnumMaps.ParsePatternType(Reader().GetAttribute("w", string.Empty));
	}

	private ReaderBase2 Reader()
	{
		return context.GetReader();
	}

	private ParseState3 State()
	{
		return context.GetParseState();
	}
}
internal struct ErrorChannelScope : IDisposable
{
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private static readonly object syncRoot = new object();

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private readonly ConnectionProxy connection;

	/// <summary>
	/// Shared by every scope in the process and guarded by syncRoot. It maps each connection to the
	/// list of status codes last drained for it.
	/// </summary>
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private static readonly Dictionary<ConnectionProxy, List<StatusCode>> pendingErrors = new Dictionary<ConnectionProxy, List<StatusCode>>();

	public ErrorChannelScope(IRawSession range)
	{
		// A null session throws. A session that is not a ConnectionProxy fails the cast with
		// InvalidCastException.
		if (range == null)
		{
			throw new ThreadAffinityException();
		}
		connection = (ConnectionProxy)range;
		lock (syncRoot)
		{
			// The key is added only once, so several scopes over one connection share the same
			// list.
			if (!pendingErrors.ContainsKey(connection))
			{
				pendingErrors.Add(connection, new List<StatusCode>());
			}
		}
	}

	/// <summary>
	/// Conditional on DEBUG, so calls to it are removed in other builds. It discards statuses from
	/// ShapeRenderTests.NextStatus until End arrives.
	/// </summary>
	[Conditional("DEBUG")]
	internal void AssertNoPending()
	{
		if (!connection.IsEnabled())
		{
			return;
		}
		while (ShapeRenderTests.NextStatus() != StatusCode.End)
		{
		}
	}

	[Conditional("DEBUG")]
	internal void LogPendingErrors()
	{
		if (!connection.IsEnabled())
		{
			return;
		}
		lock (syncRoot)
		{
		List<StatusCode> list = pendingErrors[connection];
		list.Clear();
		StatusCode item;
		// The list always ends with End, so a count of exactly 1 means no other status was seen
		// and nothing is reported.
		do
		{
			item = ShapeRenderTests.NextStatus();
			list.Add(item);
		}
		while (item != StatusCode.End);
		if (list.Count == 1)
		{
			return;
		}
		StringBuilder stringBuilder = new StringBuilder();
		foreach (StatusCode code in list)
		{
			if (code == StatusCode.End)
			{
				break;
			}
			stringBuilder.Append(code.ToString());
			stringBuilder.Append(", ");
		}
		// Drops the trailing ", ". For example, codes A, B and then End give the message "A, B".
		stringBuilder.Remove(stringBuilder.Length - 2, 2);
		throw new DebugException(stringBuilder.ToString());
		}
	}

	public void Dispose()
	{
	}
}
internal sealed class FormatOptionsBuilder
{
	private readonly ElementWriter3 writer;

	private readonly ITextSource encoder;

	/// <summary>
	/// Counts SetProperty calls whose value is not boolean false, including ignored and unknown
	/// ids. Emit writes nothing while it is zero, so a set made only of false flags produces no
	/// element.
	/// </summary>
	private int setCount;

	private string horizontalAnchor;

	private string foreColor;

	private string backColor;

	private string wrapValue;

	private string positionX1;

	private string positionX2;

	private string positionY1;

	private string positionY2;

	private string leftMargin;

	private string topMargin;

	private string rightMargin;

	private string bottomMargin;

	private string horizontalPercent;

	private string verticalPercent;

	private string distance1;

	private string distance2;

	private string alignValue;

	private string yValue;

	internal FormatOptionsBuilder(ElementWriter3 docWriter, ITextSource helper)
	{
		this.writer = docWriter;
		this.encoder = helper;
	}

	internal void SetProperty(int id, object value)
	{
		// Counting happens before the switch, so a call that later fails its cast has still been
		// counted.
		if (!(value is bool b) || b)
		{
			setCount++;
		}
		// Each id expects a specific boxed type: ColorValue2 for 513 and 514, int for the measure
		// and percentage ids, and ChoiceSetSeven for 512. Any other type throws
		// InvalidCastException. Ids 515, 533 and 537 are accepted but not stored.
		switch (id)
		{
		case 513:
			foreColor = encoder.EncodeColor((ColorValue2)value);
			break;
		case 514:
			backColor = encoder.EncodeColor((ColorValue2)value);
			break;
		case 575:
			yValue = UnitFormatter.FormatBoolIfDiffers(value, false);
			break;
		case 517:
			positionX1 = UnitFormatter.FormatMeasure((int)value);
			break;
		case 518:
			positionX2 = UnitFormatter.FormatMeasure((int)value);
			break;
		case 574:
			alignValue = UnitFormatter.FormatBoolIfDiffers(value, false);
			break;
		case 516:
			wrapValue = UnitFormatter.FormatOptionalInt(value);
			break;
		case 528:
			distance1 = UnitFormatter.FormatOptionalInt(value);
			break;
		case 529:
			distance2 = UnitFormatter.FormatOptionalInt(value);
			break;
		case 525:
			horizontalPercent = UnitFormatter.FormatPercentage((int)value);
			break;
		case 526:
			verticalPercent = UnitFormatter.FormatPercentage((int)value);
			break;
		case 521:
			leftMargin = UnitFormatter.FormatOptionalInt(value);
			break;
		case 523:
			rightMargin = UnitFormatter.FormatOptionalInt(value);
			break;
		case 522:
			topMargin = UnitFormatter.FormatOptionalInt(value);
			break;
		case 524:
			bottomMargin = UnitFormatter.FormatOptionalInt(value);
			break;
		case 519:
			positionY1 = UnitFormatter.FormatMeasure((int)value);
			break;
		case 520:
			positionY2 = UnitFormatter.FormatMeasure((int)value);
			break;
		case 512:
			horizontalAnchor = EnumTextMapper2.ToText((ChoiceSetSeven)value);
			break;
		case 515:
		case 533:
		case 537:
			break;
		default:
			break;
		}
	}

	internal void Emit()
	{
		if (setCount > 0)
		{
			writer.StartElement("wrapTrbl");
			writer.WriteAttribute("align", alignValue);
			writer.WriteAttribute("hAnchor", horizontalAnchor);
			writer.WriteAttribute("tblpXSpec", foreColor);
			writer.WriteAttribute("vertAnchor", backColor);
			writer.WriteAttribute("wrap", wrapValue);
			// Each pair attribute combines two collected values. The four margins and two
			// percentages are merged into one attribute through JoinParts.
			writer.WritePairAttribute("leftFromText", distance1, distance2);
			writer.WritePairAttribute("tblpX", positionX1, positionX2);
			writer.WritePairAttribute("tblpY", positionY1, positionY2);
			writer.WriteAttribute("wrapText", JoinParts());
			writer.WriteAttribute("y", yValue);
			writer.EndElement();
		}
	}

	/// <summary>
	/// Joins left, top, right and bottom margin, then horizontal and vertical percent, in that
	/// fixed order with commas. Empty slots are kept so each position holds its meaning, and
	/// trailing commas are trimmed. With only top "5" and right "7" set, the builder reaches
	/// ",5,7,,," and returns ",5,7". It returns null when none is valid.
	/// </summary>
	internal string JoinParts()
	{
		bool flag = false;
		StringBuilder stringBuilder = new StringBuilder();
		// The non-short-circuit | makes every AppendIfValid run, so each slot is written even
		// after an earlier one was valid.
		bool flag2 = flag | AppendIfValid(stringBuilder, leftMargin);
		stringBuilder.Append(',');
		bool flag3 = flag2 | AppendIfValid(stringBuilder, topMargin);
		stringBuilder.Append(',');
		bool flag4 = flag3 | AppendIfValid(stringBuilder, rightMargin);
		stringBuilder.Append(',');
		bool flag5 = flag4 | AppendIfValid(stringBuilder, bottomMargin);
		stringBuilder.Append(',');
		bool flag6 = flag5 | AppendIfValid(stringBuilder, horizontalPercent);
		stringBuilder.Append(',');
		if (!(flag6 | AppendIfValid(stringBuilder, verticalPercent)))
		{
			return null;
		}
		return stringBuilder.ToString().TrimEnd(',');
	}

	private static bool AppendIfValid(StringBuilder builder, string value)
	{
		if (StringHelper.IsValid(value))
		{
			builder.Append(value);
			return true;
		}
		return false;
	}
}
internal sealed class KeyedDataContainer
{
	private readonly ChunkReader source;

	public KeyedDataContainer(byte[] data)
		: this(ChunkReader.Create(data))
	{
	}

	public KeyedDataContainer(ChunkReader chunkReader)
	{
		// A null reader throws ArgumentNullException, and the same happens through the byte-array
		// constructor.
		source = chunkReader ?? throw new ArgumentNullException("chunkReader");
	}

	public CipherBase4 GetContent()
	{
		return RecordFactory2.Create(source.GetNode().GetData());
	}

	public bool ValidateContent(CipherBase4 boundingBox)
	{
		// The Validate methods report a failed replacement as false, while the Write methods throw
		// CryptoException2 for the same failure.
		return TryReplace(new SourceLoader(source.GetKey(), boundingBox));
	}

	public bool ValidateSection(IValueProviderFactory validater)
	{
		return TryReplace(validater.CreateValueProvider(source.GetKey()));
	}

	public ChunkReader GetContainer()
	{
		return source;
	}

	public void WriteContent(CipherBase4 value)
	{
		Replace(new SourceLoader(source.GetKey(), value));
	}

	public void WriteSection(IValueProviderFactory validater)
	{
		Replace(validater.CreateValueProvider(source.GetKey()));
	}

	private void Replace(IValueProvider replaceAction)
	{
		if (!TryReplace(replaceAction))
		{
			throw new CryptoException2("Raw content was changed.");
		}
	}

	/// <summary>
	/// Every replacement goes through EntryResolver.Replace with the reader's node and range, keyed
	/// by the reader's key through the provider.
	/// </summary>
	private bool TryReplace(IValueProvider replaceAction)
	{
		return EntryResolver.Replace(replaceAction, (NodeBase2)source.GetNode(), source.GetRange());
	}
}
