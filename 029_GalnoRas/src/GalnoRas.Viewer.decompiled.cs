/*
 * Gathers small viewer helpers: page writers that save one page of a loaded document to a caller's
 * stream as JPEG, PNG or HTML; probes that read a rewound stream to find a password flag or a text
 * encoding; and CSS-style value types for page rules, a corner radius, a columns shorthand and
 * unicode ranges. Slide text is routed paragraph by paragraph and portion by portion to converter
 * helpers, chosen by bullet type and by whether a hyperlink is present. PageGrid builds all of its
 * rows at construction and checks 1-based coordinates before it indexes them. Most types stand
 * alone. Their state is per instance, such as a lock-guarded cache dictionary and a style set's
 * working copies of static defaults.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.CompilerServices;
using System.Text;
/// <summary>
/// Reports a file type together with whether the project stream is password protected.
/// </summary>
internal sealed class PasswordFileInfoProvider : IFileInfoProvider
{
	private readonly GalnoRas.Viewer.FileType fileType;

	public PasswordFileInfoProvider(GalnoRas.Viewer.FileType fileType)
	{
		this.fileType = fileType;
	}

	/// <summary>
	/// The register callback is accepted to satisfy the interface and is not used here, so this
	/// provider registers nothing for disposal.
	/// </summary>
	public GalnoRas.Viewer.Results.FileInfo GetFileInfo(Func<Stream> getStream, Action<IDisposable> register)
	{
		return new global::GalnoRas.Viewer.Results.FileInfo(fileType)
		{
			Encrypted = IsEncrypted(getStream)
		};
	}

	/// <summary>
	/// Calls getStream once and reads the project header from the returned stream. It rewinds
	/// before the read so the probe starts at offset zero, and rewinds again afterward so later
	/// readers of the same stream also start at the beginning. A non-seekable stream is read from
	/// wherever it currently is.
	/// </summary>
	private bool IsEncrypted(Func<Stream> getStream)
	{
		Stream obj = getStream();
		StreamExtensions.RewindIfSeekable(obj);
		bool isPasswordProtected = PribeVik.Project.GetProjectFileInfo(obj).IsPasswordProtected;
		StreamExtensions.RewindIfSeekable(obj);
		return isPasswordProtected;
	}
}
/// <summary>
/// Turns a CSS block into a PageRule by making two passes over the same component values.
/// </summary>
internal static class DocumentLoader4
{
	/// <summary>
	/// The first pass parses the values as a declaration list. The page-size entry is taken out of
	/// that list and applied separately. The second pass parses the values again as a declaration
	/// block. If that second parse fails, the whole load returns null rather than producing a
	/// partial rule.
	/// </summary>
	internal static PageRule LoadDocument(BlockLocator block, RuleCollection rules)
	{
		if (block == null)
		{
			throw new ArgumentNullException(StringTable.Lookup(678552454));
		}
		// A fresh CssTokenStream is built over the component values for each pass, so the two
		// passes do not share a read position.
		DeclarationCollection declarations = CssTreeBuilder.ParseDeclarationList(new CssTokenStream(block.GetComponentValues()), true, rules);
		PageRule.PageSize2 pageSize = PageRule.PageSize2.Default;
		// The size entry is removed after it is read, so it appears only through SetSize and not
		// also among the ordinary declarations. The cast assumes the stored value is a PageSize2;
		// any other type throws InvalidCastException.
		if (declarations.Contains(StringTable.Lookup(678462134)))
		{
			pageSize = (PageRule.PageSize2)declarations[StringTable.Lookup(678462134)];
			declarations.Remove(StringTable.Lookup(678462134));
		}
		PageRule.ValueCollection values = null;
		// With no component values, or only whitespace, values stays null and the rule is built
		// from the declaration list alone.
		if (!EnumerableExtensions.IsEmptySequence<ComponentValueItem>(block.GetComponentValues()))
		{
			CssTokenStream stream = new CssTokenStream(block.GetComponentValues());
			if (!stream.OnlyWhitespaceRemains())
			{
				values = StyleDeclarationParser.ParseDeclarationBlock(stream, rules);
				// A null result here means the block could not be parsed, and the caller gets null
				// instead of a rule.
				if (values == null)
				{
					return null;
				}
			}
		}
		PageRule rule;
		if (values != null)
		{
			rule = new PageRule(values, declarations);
		}
		else
		{
			rule = new PageRule(declarations);
		}
		// The Default size is kept only when it is empty, so SetSize is called only when the block
		// actually supplied a size.
		if (!pageSize.IsEmpty())
		{
			rule.SetSize(pageSize);
		}
		return rule;
	}
}
/// <summary>
/// Sends slide paragraphs and portions to the writers that match their formatting.
/// </summary>
internal static class BulletFormatter
{
	/// <summary>
	/// Null arguments throw ArgumentNullException, and an empty collection returns without writing
	/// anything. The enumerator is shared with SlideTextWriter.WriteList, which may advance it past
	/// several list paragraphs. After such a call the outer loop resumes from wherever the
	/// enumerator was left.
	/// </summary>
	internal static void ProcessParagraphs(Aspose.Slides.IParagraphCollection paragraphs, ElementNode2 parent, PropertyCollection properties, bool flag)
	{
		if (Validation.IsNull(paragraphs))
		{
			throw new ArgumentNullException(StringTable.Lookup(678710426), string.Format(StringTable.Lookup(678710694), StringTable.Lookup(678710759), StringTable.Lookup(678710423)));
		}
		if (parent == null)
		{
			throw new ArgumentNullException(StringTable.Lookup(678710503), StringTable.Lookup(678710728));
		}
		if (properties == null)
		{
			throw new ArgumentNullException(StringTable.Lookup(678710524), StringTable.Lookup(678710541));
		}
		if (paragraphs.Count == 0)
		{
			return;
		}
		IEnumerator<Aspose.Slides.IParagraph> enumerator = paragraphs.GetEnumerator();
		while (enumerator.MoveNext())
		{
			Aspose.Slides.IParagraph current = enumerator.Current;
			// Null paragraphs are skipped and do not stop the walk.
			if (current == null)
			{
				continue;
			}
			// A paragraph whose effective bullet type is ordered below Symbol is converted as
			// plain text, and the inner loop ends. Otherwise WriteList takes over. If WriteList
			// returns false and the enumerator's new current paragraph is not null, that paragraph
			// is tested again without an extra MoveNext. This lets a run of list items be followed
			// directly by a plain paragraph.
			do
			{
				if (current.ParagraphFormat.GetEffective().Bullet.Type < global::Aspose.Slides.TextBulletType.Symbol)
				{
					ParagraphConverter.ConvertParagraph(current, parent, properties, flag);
					break;
				}
			}
			while (!SlideTextWriter.WriteList(enumerator, parent, properties, flag) && (current = enumerator.Current) != null);
		}
	}

	/// <summary>
	/// Same argument checks as ProcessParagraphs. Nothing is written when Charsets.HasContent
	/// reports no content for this parent.
	/// </summary>
	internal static void ProcessPortions(Aspose.Slides.IPortionCollection portions, ElementNode2 parent, PropertyCollection properties, bool flag)
	{
		if (Validation.IsNull(portions))
		{
			throw new ArgumentNullException(StringTable.Lookup(678710473), string.Format(StringTable.Lookup(678710694), StringTable.Lookup(678710470), StringTable.Lookup(678710486)));
		}
		if (parent == null)
		{
			throw new ArgumentNullException(StringTable.Lookup(678710304), StringTable.Lookup(678710728));
		}
		if (properties == null)
		{
			throw new ArgumentNullException(StringTable.Lookup(678710333), StringTable.Lookup(678710541));
		}
		if (!Charsets.HasContent(portions, parent))
		{
			return;
		}
		IEnumerator<Aspose.Slides.IPortion> enumerator = portions.GetEnumerator();
		while (enumerator.MoveNext())
		{
			// ResolvePortion may return null, and such portions are skipped.
			Aspose.Slides.IPortion portion = Charsets.ResolvePortion(enumerator.Current, parent);
			if (portion != null)
			{
				Aspose.Slides.IPortionFormatEffectiveData effective = portion.PortionFormat.GetEffective();
				// Portions with a click hyperlink go to the hyperlink writer, which also receives
				// flag. All other portions go to WritePortion, which does not.
				if (effective.HyperlinkClick != null)
				{
					Charsets.WriteHyperlinkPortion(portion, effective, parent, properties, flag);
				}
				else
				{
					Charsets.WritePortion(portion, effective, parent, properties);
				}
			}
		}
	}
}
/// <summary>
/// Mutable holder for a single int. It starts at 0 until SetValue is called.
/// </summary>
internal sealed class ValueHolder
{
	private int value;

	public int GetValue()
	{
		return value;
	}

	public void SetValue(int newValue)
	{
		value = newValue;
	}
}
/// <summary>
/// Computed value for the top-right border radius. Kind 0 carries a real range, created through
/// FromUnit. Kinds 1, 2 and 3 are the shared Initial, Inherit and Unset instances, each with an
/// empty range.
/// </summary>
internal sealed class TopRightRadius : ComputedValue, IEquatable<TopRightRadius>
{
	public const string Name = "border-top-right-radius";

	public static readonly TopRightRadius Initial = new TopRightRadius(1, ValueRange.Empty);

	public static readonly TopRightRadius Inherit = new TopRightRadius(2, ValueRange.Empty);

	public static readonly TopRightRadius Unset = new TopRightRadius(3, ValueRange.Empty);

	[SpecialName]
	public override string GetCssName()
	{
		return StringTable.Lookup(678579610);
	}

	public TopRightRadius()
	{
	}

	private TopRightRadius(byte kind, ValueRange range)
		: base(kind, range)
	{
	}

	public bool Equals(TopRightRadius other)
	{
		return ComputedValue.ValuesEqual(this, other);
	}

	public override bool Equals(object other)
	{
		return ComputedValue.ValuesEqual(this, other);
	}

	protected override bool EqualsBase(ComputedValue other)
	{
		return ComputedValue.ValuesEqual(this, other);
	}

	public override bool Equals(ITextNode other)
	{
		return ComputedValue.ValuesEqual(this, other);
	}

	/// <summary>
	/// Multiplying the base hash by a fixed factor keeps this property's hashes apart from other
	/// ComputedValue types built on the same base data.
	/// </summary>
	public override int GetHashCode()
	{
		return 888 * base.GetHashCode();
	}

	/// <summary>
	/// Both operators and every Equals overload go through ComputedValue.ValuesEqual, so all
	/// equality paths agree.
	/// </summary>
	public static bool operator ==(TopRightRadius left, TopRightRadius right)
	{
		return ComputedValue.ValuesEqual(left, right);
	}

	public static bool operator !=(TopRightRadius left, TopRightRadius right)
	{
		return !ComputedValue.ValuesEqual(left, right);
	}

	public static TopRightRadius FromUnit(ValueRange range)
	{
		return new TopRightRadius(0, range);
	}
}
/// <summary>
/// Base for value lists that carry an optional, write-once flag.
/// </summary>
internal abstract class ItemCollection2
{
	protected bool? optionalFlag;

	protected readonly List<CssValue2> items = new List<CssValue2>();

	/// <summary>
	/// The flag can be set only once. A second call throws InvalidOperationException, even when it
	/// passes the same value, and the message includes the value already stored.
	/// </summary>
	internal void SetFlag(bool value)
	{
		if (!optionalFlag.HasValue)
		{
			optionalFlag = value;
			return;
		}
		throw new InvalidOperationException(string.Format(StringTable.Lookup(678493334), optionalFlag.Value));
	}

	public void AddItem(CssValue2 item)
	{
		items.Add(item);
	}

	public int GetCount()
	{
		return items.Count;
	}

	/// <summary>
	/// True once at least two items have been added. Zero or one item returns false.
	/// </summary>
	public bool HasMultiple()
	{
		return items.Count >= 2;
	}
}
/// <summary>
/// Immutable width and height pair. Both constructors reject zero, and the int constructor also
/// rejects values above 65535. The only way to get a zero dimension is the default struct, which
/// Empty() returns.
/// </summary>
internal struct Dimensions2 : IEquatable<Dimensions2>, ICloneable
{
	private readonly ushort width;

	private readonly ushort height;

	private static readonly Dimensions2 empty;

	public Dimensions2(ushort width, ushort height)
	{
		if (width < 1)
		{
			throw new ArgumentOutOfRangeException(StringTable.Lookup(678603177), width, StringTable.Lookup(678603174));
		}
		if (height < 1)
		{
			throw new ArgumentOutOfRangeException(StringTable.Lookup(678603162), height, StringTable.Lookup(678603159));
		}
		this.width = width;
		this.height = height;
	}

	public Dimensions2(int width, int height)
	{
		if (width < 1 || width > 65535)
		{
			throw new ArgumentOutOfRangeException(StringTable.Lookup(678603210), width, string.Format(StringTable.Lookup(678603207), StringTable.Lookup(678603112), StringTable.Lookup(678603131), (ushort)65535, width));
		}
		if (height < 1 || height > 65535)
		{
			throw new ArgumentOutOfRangeException(StringTable.Lookup(678603124), height, string.Format(StringTable.Lookup(678603073), StringTable.Lookup(678603112), StringTable.Lookup(678603131), (ushort)65535, height));
		}
		this.width = (ushort)width;
		this.height = (ushort)height;
	}

	public ushort Width()
	{
		return width;
	}

	public ushort Height()
	{
		return height;
	}

	public bool IsSquare()
	{
		return width == height;
	}

	/// <summary>
	/// The product is computed as int and can pass int.MaxValue for large sizes, for example 65535
	/// by 65535. In the default unchecked context the cast to uint restores the exact value.
	/// </summary>
	public uint Area()
	{
		return (uint)(width * height);
	}

	/// <summary>
	/// True if either side is zero, which happens only for the default value.
	/// </summary>
	public bool IsEmpty()
	{
		if (width != 0)
		{
			return height == 0;
		}
		return true;
	}

	public AspectRatio ToRatio()
	{
		// The empty value maps to a ratio of one, so AspectRatio.Create never receives a zero
		// side.
		if (IsEmpty())
		{
			return AspectRatio.One;
		}
		return AspectRatio.Create(width, height);
	}

	/// <summary>
	/// Keeps the aspect ratio. For example, 200x100 scaled to width 50 gives a factor of 0.25 and a
	/// height of 25. Convert.ToUInt16 rounds to the nearest integer (halves go to even) and throws
	/// OverflowException above 65535. A height that rounds to 0 is rejected by the constructor.
	/// Calling this on the empty value divides by zero width.
	/// </summary>
	public Dimensions2 ScaleToWidth(ushort newWidth)
	{
		double num = (double)(int)newWidth / (double)(int)width;
		double value = (double)(int)height * num;
		return new Dimensions2(newWidth, Convert.ToUInt16(value));
	}

	/// <summary>
	/// Mirror of ScaleToWidth. For example, 300x150 scaled to height 50 gives a factor of 1/3 and a
	/// width of 100.
	/// </summary>
	public Dimensions2 ScaleToHeight(ushort newHeight)
	{
		double num = (double)(int)newHeight / (double)(int)height;
		return new Dimensions2(Convert.ToUInt16((double)(int)width * num), newHeight);
	}

	public bool Equals(Dimensions2 other)
	{
		if (width == other.width)
		{
			return height == other.height;
		}
		return false;
	}

	public override bool Equals(object other)
	{
		if (other == null)
		{
			return false;
		}
		// The exact type check means only a boxed Dimensions2 can compare equal.
		if (other.GetType() != GetType())
		{
			return false;
		}
		return Equals((Dimensions2)other);
	}

	public override int GetHashCode()
	{
		// Multiplying by 397 before the XOR makes swapped pairs such as 2x3 and 3x2 usually hash
		// differently.
		return width.GetHashCode() * 397 ^ height.GetHashCode();
	}

	public static bool operator ==(Dimensions2 left, Dimensions2 right)
	{
		return left.Equals(right);
	}

	public static bool operator !=(Dimensions2 left, Dimensions2 right)
	{
		return !left.Equals(right);
	}

	public override string ToString()
	{
		return string.Format(StringTable.Lookup(678602985), width, height);
	}

	public Dimensions2 Clone()
	{
		return new Dimensions2(width, height);
	}

	object ICloneable.Clone()
	{
		return Clone();
	}

	public static Dimensions2 Empty()
	{
		return empty;
	}
}
/// <summary>
/// Saves the handler's image payload as one JPEG page, using the quality and default replacement
/// font from the viewer options.
/// </summary>
internal sealed class PsdJpegWriter : JpgViewHandlerBase
{
	private readonly AiFileHandler handler;

	private AiFileHandler GetHandler()
	{
		return handler;
	}

	/// <summary>
	/// The page number is ignored, so every call saves the same whole image.
	/// </summary>
	protected internal override void WritePageStream(int pageNumber, Stream stream)
	{
		global::Aspose.PSD.ImageOptions.JpegOptions jpegOptions = new global::Aspose.PSD.ImageOptions.JpegOptions();
		jpegOptions.Quality = (int)options.Quality;
		jpegOptions.DefaultReplacementFont = options.DefaultFontName;
		global::Aspose.PSD.ImageOptions.JpegOptions jpegOptions2 = jpegOptions;
		((global::Aspose.PSD.Image)GetHandler().Payload()).Save(stream, jpegOptions2);
	}
}
/// <summary>
/// Holds six text formats (regular, bold, italic, bold italic, underline and strike). Each starts
/// as a Duplicate() of a shared static default and can be reset back to them.
/// </summary>
internal sealed class DefaultStyleSet
{
	/// <summary>
	/// 11 pt size used by every default except regular, which is built with 12 pt.
	/// </summary>
	internal static readonly LengthValue2 DefaultFontSize = LengthValue2.FromUnit(CssLength2.Create(11, CssLength2.Unit.Pt));

	private static readonly TextFormatting defaultRegular = new TextFormatting(RgbColor.FromRgb(163, 21, 21), FontWeightStyle.Normal, AlgorithmKind.Default, SideFlags2.Empty, LengthValue2.FromUnit(CssLength2.Create(12, CssLength2.Unit.Pt)), StringTable.Lookup(678674210));

	private static readonly TextFormatting defaultBold = new TextFormatting(RgbColor.NamedColors.BasicColors.Red, FontWeightStyle.Normal, AlgorithmKind.Default, SideFlags2.Empty, DefaultFontSize, StringTable.Lookup(678674210));

	private static readonly TextFormatting defaultItalic = new TextFormatting(RgbColor.NamedColors.BasicColors.Blue, FontWeightStyle.Normal, AlgorithmKind.Default, SideFlags2.Empty, DefaultFontSize, StringTable.Lookup(678674210));

	private static readonly TextFormatting defaultBoldItalic = new TextFormatting(RgbColor.NamedColors.BasicColors.Black, FontWeightStyle.Normal, AlgorithmKind.Default, SideFlags2.Empty, DefaultFontSize, StringTable.Lookup(678674236));

	private static readonly TextFormatting defaultUnderline = new TextFormatting(RgbColor.NamedColors.BasicColors.Green, FontWeightStyle.Normal, AlgorithmKind.Default, SideFlags2.Empty, DefaultFontSize, StringTable.Lookup(678674182));

	private static readonly TextFormatting defaultStrike = new TextFormatting(RgbColor.NamedColors.ExtendedColors.Coral, FontWeightStyle.Normal, AlgorithmKind.Default, SideFlags2.Empty, DefaultFontSize, StringTable.Lookup(678674210));

	/// <summary>
	/// Instance fields start from Duplicate() of the static defaults rather than the static objects
	/// themselves, so each style set has its own working objects.
	/// </summary>
	private TextFormatting regular = defaultRegular.Duplicate();

	private TextFormatting bold = defaultBold.Duplicate();

	private TextFormatting italic = defaultItalic.Duplicate();

	private TextFormatting boldItalic = defaultBoldItalic.Duplicate();

	private TextFormatting underline = defaultUnderline.Duplicate();

	private TextFormatting strike = defaultStrike.Duplicate();

	internal DefaultStyleSet()
	{
	}

	/// <summary>
	/// The getters return the instance's working object itself, not a new duplicate.
	/// </summary>
	public TextFormatting GetRegular()
	{
		return regular;
	}

	public TextFormatting GetBold()
	{
		return bold;
	}

	public TextFormatting GetItalic()
	{
		return italic;
	}

	public TextFormatting GetBoldItalic()
	{
		return boldItalic;
	}

	public TextFormatting GetUnderline()
	{
		return underline;
	}

	public TextFormatting GetStrike()
	{
		return strike;
	}

	/// <summary>
	/// True only when all six working formats equal their static defaults. Comparison stops at the
	/// first mismatch.
	/// </summary>
	public bool IsDefault()
	{
		if (regular.Equals(defaultRegular) && bold.Equals(defaultBold) && italic.Equals(defaultItalic) && boldItalic.Equals(defaultBoldItalic) && underline.Equals(defaultUnderline))
		{
			return strike.Equals(defaultStrike);
		}
		return false;
	}

	/// <summary>
	/// Replaces every working format with a fresh Duplicate() of its default. Objects handed out
	/// earlier by the getters are no longer held by this set.
	/// </summary>
	public void Reset()
	{
		regular = defaultRegular.Duplicate();
		bold = defaultBold.Duplicate();
		italic = defaultItalic.Duplicate();
		boldItalic = defaultBoldItalic.Duplicate();
		underline = defaultUnderline.Duplicate();
		strike = defaultStrike.Duplicate();
	}
}
/// <summary>
/// Fixed description of one option entry. Its name, description, path and value tables all come
/// from the string table.
/// </summary>
internal sealed class OptionDescriptor2 : IEntry
{
	[SpecialName]
	public string GetName()
	{
		return StringTable.Lookup(678436425);
	}

	[SpecialName]
	public string GetDescription()
	{
		return StringTable.Lookup(678436422);
	}

	[SpecialName]
	public string GetPath()
	{
		return StringTable.Lookup(678436435);
	}

	/// <summary>
	/// This entry has no key and always returns null.
	/// </summary>
	[SpecialName]
	public string GetKey()
	{
		return null;
	}

	/// <summary>
	/// A new list of five value maps is built on every call, so callers may change the result
	/// without affecting later calls. Several integer codes in the third and fifth maps share the
	/// same label text.
	/// </summary>
	[SpecialName]
	public IList<IndexedTextMap> GetValueMaps()
	{
		return new global::System.Collections.Generic.List<IndexedTextMap>
		{
			new IndexedTextMap(StringTable.Lookup(678436256), new Dictionary<int, string> { 
			{
				0,
				StringTable.Lookup(678437367)
			} }),
			new IndexedTextMap(StringTable.Lookup(678443604), ValueNameTables.LabelsLarge),
			new IndexedTextMap(StringTable.Lookup(678436332), new Dictionary<int, string> { 
			{
				1,
				StringTable.Lookup(678437316)
			}, 
			{
				2,
				StringTable.Lookup(678437155)
			}, 
			{
				3,
				StringTable.Lookup(678437134)
			}, 
			{
				4,
				StringTable.Lookup(678437231)
			}, 
			{
				5,
				StringTable.Lookup(678437235)
			}, 
			{
				6,
				StringTable.Lookup(678437134)
			}, 
			{
				7,
				StringTable.Lookup(678437231)
			}, 
			{
				8,
				StringTable.Lookup(678437235)
			}, 
			{
				9,
				StringTable.Lookup(678437134)
			}, 
			{
				10,
				StringTable.Lookup(678437231)
			}, 
			{
				11,
				StringTable.Lookup(678437235)
			}, 
			{
				12,
				StringTable.Lookup(678437134)
			}, 
			{
				13,
				StringTable.Lookup(678437316)
			}, 
			{
				14,
				string.Format(StringTable.Lookup(678438610), StringTable.Lookup(678437563), StringTable.Lookup(678436004))
			}, 
			{
				15,
				StringTable.Lookup(678437316)
			}, 
			{
				16,
				StringTable.Lookup(678437155)
			}, 
			{
				17,
				StringTable.Lookup(678437316)
			} }),
			new IndexedTextMap(StringTable.Lookup(678443172), new Dictionary<int, string> { 
			{
				0,
				StringTable.Lookup(678443799)
			} }),
			new IndexedTextMap(StringTable.Lookup(678443497), new Dictionary<int, string> { 
			{
				1,
				StringTable.Lookup(678437316)
			}, 
			{
				2,
				StringTable.Lookup(678437155)
			}, 
			{
				3,
				StringTable.Lookup(678437316)
			}, 
			{
				4,
				StringTable.Lookup(678437155)
			}, 
			{
				5,
				StringTable.Lookup(678437134)
			}, 
			{
				6,
				StringTable.Lookup(678437231)
			}, 
			{
				7,
				StringTable.Lookup(678437235)
			}, 
			{
				8,
				StringTable.Lookup(678437134)
			}, 
			{
				9,
				StringTable.Lookup(678437231)
			}, 
			{
				10,
				StringTable.Lookup(678437235)
			}, 
			{
				11,
				StringTable.Lookup(678437134)
			}, 
			{
				12,
				StringTable.Lookup(678437231)
			}, 
			{
				13,
				StringTable.Lookup(678437235)
			}, 
			{
				14,
				StringTable.Lookup(678437134)
			}, 
			{
				15,
				StringTable.Lookup(678437316)
			} })
		};
	}

	/// <summary>
	/// Compares the lowercased input with one fixed string. ToLower uses the current culture, and a
	/// null value throws NullReferenceException.
	/// </summary>
	public bool IsMatch(string value)
	{
		if (value.ToLower() == StringTable.Lookup(678435979))
		{
			return true;
		}
		return false;
	}

	public override string ToString()
	{
		return GetDescription();
	}
}
/// <summary>
/// SVG resource callback that either embeds font resources or drops them.
/// </summary>
internal sealed class SvgFontStoreCallback : SelneNo.FileFormats.Svg.SvgResourceKeeperCallback
{
	private bool fontStoreEnabled;

	/// <summary>
	/// Font storing is enabled by default.
	/// </summary>
	public SvgFontStoreCallback()
	{
		SetFontStoreEnabled(true);
	}

	public bool IsFontStoreEnabled()
	{
		return fontStoreEnabled;
	}

	public void SetFontStoreEnabled(bool enabled)
	{
		fontStoreEnabled = enabled;
	}

	/// <summary>
	/// Called for each font resource. The FontStoreType is set to Embedded when storing is enabled
	/// and to None when it is disabled.
	/// </summary>
	public override void OnFontResourceReady(global::SelneNo.FileFormats.Svg.FontStoringArgs args)
	{
		if (!IsFontStoreEnabled())
		{
			args.FontStoreType = global::SelneNo.FileFormats.Svg.FontStoreType.None;
		}
		else
		{
			args.FontStoreType = global::SelneNo.FileFormats.Svg.FontStoreType.Embedded;
		}
	}
}
internal sealed partial class PageGrid : IEquatable<PageGrid>
{
	/// <summary>
	/// One SequenceCollection per row, in row order, created with 1-based row numbers. The list
	/// always holds at least one row, so rows[0] is safe to use for the column count.
	/// </summary>
	private readonly List<SequenceCollection> rows;

	private readonly HtmlExportDocument document;

	/// <summary>
	/// Both counts must be at least 1. Each row is built for this grid with the same column count,
	/// so the grid is rectangular.
	/// </summary>
	public PageGrid(int rowCount, int columnCount)
	{
		if (rowCount < 1)
		{
			throw new ArgumentOutOfRangeException(StringTable.Lookup(678611955), rowCount, StringTable.Lookup(678622426));
		}
		if (columnCount < 1)
		{
			throw new ArgumentOutOfRangeException(StringTable.Lookup(678611912), columnCount, StringTable.Lookup(678622426));
		}
		rows = new global::System.Collections.Generic.List<SequenceCollection>(rowCount);
		for (int i = 1; i <= rowCount; i++)
		{
			SequenceCollection item = SequenceCollection.Create(this, i, columnCount);
			rows.Add(item);
		}
	}

	public PageGrid(int size)
		: this(size, size)
	{
	}

	/// <summary>
	/// The export document is optional. When given, it is also handed to the lazily built style
	/// collection.
	/// </summary>
	public PageGrid(int rowCount, int columnCount, HtmlExportDocument document)
		: this(rowCount, columnCount)
	{
		this.document = document;
	}

	public int GetRowCount()
	{
		return rows.Count;
	}

	public int GetColumnCount()
	{
		return rows[0].Count();
	}

	/// <summary>
	/// Row numbers are 1-based, and negative numbers count from the end. With 3 rows, 2 gives
	/// rows[1], -1 gives rows[2] and -3 gives rows[0]. Zero and any magnitude above the row count
	/// throw. Math.Abs throws OverflowException for int.MinValue.
	/// </summary>
	public SequenceCollection GetRow(int index)
	{
		if (index == 0)
		{
			throw new ArgumentOutOfRangeException(StringTable.Lookup(678611909), index, StringTable.Lookup(678622426));
		}
		if (Math.Abs(index) > rows.Count)
		{
			throw new ArgumentOutOfRangeException(StringTable.Lookup(678611922), index, string.Format(StringTable.Lookup(678611759), index, rows.Count));
		}
		if (index > 0)
		{
			return rows[index - 1];
		}
		return rows[rows.Count + index];
	}

	/// <summary>
	/// Checks both coordinates against the 1-based grid bounds before building a Tile2 bound to
	/// this grid.
	/// </summary>
	public Tile2 GetRange(int row, int column)
	{
		if (row < 1)
		{
			throw new ArgumentOutOfRangeException(StringTable.Lookup(678611837), row, StringTable.Lookup(678611786));
		}
		if (column < 1)
		{
			throw new ArgumentOutOfRangeException(StringTable.Lookup(678611647), column, StringTable.Lookup(678611636));
		}
		if (row > rows.Count)
		{
			throw new ArgumentOutOfRangeException(StringTable.Lookup(678611710), row, string.Format(StringTable.Lookup(678611759), row, rows.Count));
		}
		if (column > rows[0].Count())
		{
			throw new ArgumentOutOfRangeException(StringTable.Lookup(678611659), column, string.Format(StringTable.Lookup(678622324), column, rows[0].Count()));
		}
		return new Tile2(row, column, this);
	}

	/// <summary>
	/// The range must be valid and belong to this grid. Otherwise ArgumentException is thrown.
	/// </summary>
	public IChainable GetCellByRange(Tile2 range)
	{
		if (!range.IsValid())
		{
			throw new ArgumentException(StringTable.Lookup(678611648), StringTable.Lookup(678611488));
		}
		if (range.GetSource() != this)
		{
			throw new ArgumentException(StringTable.Lookup(678611517));
		}
		if (range.GetRowCount() > rows.Count)
		{
			throw new InvalidOperationException(StringTable.Lookup(678611533));
		}
		SequenceCollection row = rows[range.GetRowCount() - 1];
		if (range.GetColumnCount() > row.Count())
		{
			throw new InvalidOperationException(StringTable.Lookup(678611383));
		}
		return row[range.GetColumnCount()];
	}

	/// <summary>
	/// The row number is shifted to a 0-based list index, while the column number is passed
	/// unchanged to the row's indexer.
	/// </summary>
	public IChainable GetCell(int row, int column)
	{
		if (row < 1)
		{
			throw new ArgumentOutOfRangeException(StringTable.Lookup(678611454), row, StringTable.Lookup(678611786));
		}
		if (column < 1)
		{
			throw new ArgumentOutOfRangeException(StringTable.Lookup(678611403), column, StringTable.Lookup(678611636));
		}
		if (row > rows.Count)
		{
			throw new ArgumentOutOfRangeException(StringTable.Lookup(678611392), row, string.Format(StringTable.Lookup(678611759), row, rows.Count));
		}
		if (column > rows[0].Count())
		{
			throw new ArgumentOutOfRangeException(StringTable.Lookup(678611421), column, string.Format(StringTable.Lookup(678622324), column, rows[0].Count()));
		}
		return rows[row - 1][column];
	}

	public SequenceCollection GetFirstRow()
	{
		return rows[0];
	}

	public SequenceCollection GetLastRow()
	{
		return rows[rows.Count - 1];
	}

	/// <summary>
	/// The cell must report this grid through GetPosition, or ArgumentException is thrown. The
	/// bounds are then checked before the write goes through GetRow.
	/// </summary>
	internal void SetCell(IChainable cell)
	{
		if (Validation.IsNull(cell))
		{
			throw new ArgumentNullException(StringTable.Lookup(678611242));
		}
		if (cell.GetPosition() != this)
		{
			throw new ArgumentException(StringTable.Lookup(678611239));
		}
		if (cell.GetPosition().GetRowCount() > rows.Count)
		{
			throw new ArgumentOutOfRangeException(StringTable.Lookup(678611315), cell.GetPosition().GetRowCount(), string.Format(StringTable.Lookup(678611759), cell.GetPosition().GetRowCount(), rows.Count));
		}
		if (cell.GetPosition().GetColumnCount() > rows[0].Count())
		{
			throw new ArgumentOutOfRangeException(StringTable.Lookup(678611272), cell.GetPosition().GetColumnCount(), string.Format(StringTable.Lookup(678622324), cell.GetPosition().GetColumnCount(), rows[0].Count()));
		}
		this.GetRow(cell.GetPosition().GetRowCount())[cell.GetPosition().GetColumnCount()] = cell;
	}

	public HtmlExportDocument GetBorder()
	{
		return document;
	}

	/// <summary>
	/// Builds the collection on first use and returns the same instance afterward. The document is
	/// handed to it only at creation time, and only when one was given.
	/// </summary>
	public MarkerElement GetStyleCollection()
	{
		if (styleCollection == null)
		{
			styleCollection = new MarkerElement();
			if (document != null)
			{
				((IHandler)styleCollection).Handle(document);
			}
		}
		return styleCollection;
	}

	/// <summary>
	/// Equality is reference identity, so two grids with equal contents are still unequal.
	/// </summary>
	private static bool AreSame(PageGrid left, PageGrid right)
	{
		return (object)left == (object)right;
	}

	public bool Equals(PageGrid other)
	{
		return AreSame(this, other);
	}

	public override bool Equals(object other)
	{
		if (other == null)
		{
			return false;
		}
		if ((object)this == other)
		{
			return true;
		}
		if (other.GetType() != GetType())
		{
			return false;
		}
		return AreSame(this, (PageGrid)other);
	}

	public static bool operator ==(PageGrid left, PageGrid right)
	{
		return AreSame(left, right);
	}

	public static bool operator !=(PageGrid left, PageGrid right)
	{
		return !AreSame(left, right);
	}

	/// <summary>
	/// Hashes the rows list reference. List does not override GetHashCode, so the hash matches the
	/// reference equality above.
	/// </summary>
	public override int GetHashCode()
	{
		if (rows == null)
		{
			return 0;
		}
		return rows.GetHashCode();
	}
}
/// <summary>
/// Renders one page of the renderer's payload to PNG.
/// </summary>
internal sealed class PngPageWriter5 : PngViewBase
{
	private readonly TextViewRenderer renderer;

	private TextViewRenderer GetRenderer()
	{
		return renderer;
	}

	protected internal override void WritePageStream(int pageNumber, Stream stream)
	{
		QuavaLioptions options = CreateOptions(pageNumber);
		GetRenderer().Payload().Save(stream, options);
	}

	/// <summary>
	/// Viewer page numbers are 1-based and the render index is 0-based, so page 3 becomes index 2.
	/// The page count of 1 limits output to that single page.
	/// </summary>
	private QuavaLioptions CreateOptions(int pageNumber)
	{
		QuavaLioptions options = GetRenderer().CreateRenderOptions();
		options.SetFormat(GalnoRas.Viewer.Drawing.Image2DFormat.Png);
		options.SetPageCount(1);
		options.SetPageIndex(pageNumber - 1);
		return options;
	}
}
internal sealed class ResponsiveImageWriter : HtmlViewerBase
{
	private readonly TextPageLoader loader;

	private TextPageLoader GetLoader()
	{
		return loader;
	}

	/// <summary>
	/// New export settings are created for every page and paired with the responsive rendering
	/// mode.
	/// </summary>
	protected internal override void WritePageStream(int pageNumber, Stream stream)
	{
		GetLoader().Payload().RenderPage(pageNumber, stream, HtmlOptions.CreateExportSettings(), HtmlOptions.RenderResponsive);
	}
}
internal sealed class WordsKeyProvider : InstanceLocator<WordsKeyProvider>
{
	public WordsKeyProvider()
	{
		this.FindInstanceConstructor<ZenbeMex.Document>();
	}

	/// <summary>
	/// The library assembly version is turned into one number as Major * 100 + Minor, so version
	/// 23.4 gives 2304. Versions at or above that get the three-element array, and older ones get
	/// four elements.
	/// </summary>
	protected override long[] GetKeys()
	{
		Version version = typeof(ZenbeMex.Document).Assembly.GetName().Version;
		if (version.Major * 100 + version.Minor >= 2304)
		{
			return new long[3] { 0L, 0L, 0L };
		}
		return new long[4]
		{
			0L,
			0L,
			0L,
			0L
		};
	}
}
/// <summary>
/// Passes stream creation and release through to another factory, reporting each released stream's
/// length to a callback.
/// </summary>
internal sealed class TrackingFileStreamFactory : LongCallbackInvoker, GalnoRas.Viewer.Interfaces.IFileStreamFactory
{
	private readonly GalnoRas.Viewer.Interfaces.IFileStreamFactory inner;

	public TrackingFileStreamFactory(GalnoRas.Viewer.Interfaces.IFileStreamFactory inner, Action<long> callback)
		: base(callback)
	{
		this.inner = inner;
	}

	public Stream CreateFileStream()
	{
		return inner.CreateFileStream();
	}

	/// <summary>
	/// The length is read before the inner factory receives the stream, because the inner release
	/// may close it. Streams that cannot report a length throw NotSupportedException here, before
	/// the inner release runs.
	/// </summary>
	public void ReleaseFileStream(Stream stream)
	{
		Invoke(stream.Length);
		inner.ReleaseFileStream(stream);
	}
}
/// <summary>
/// CSS unicode-range token holding a start and end code point plus the source slice it was read
/// from.
/// </summary>
internal struct UnicodeRange : IStyleToken, IHasTarget
{
	private readonly StringSlice source;

	private readonly int start;

	private readonly int end;

	internal UnicodeRange(int start, int end, StringSlice source)
	{
		this.source = source;
		this.start = start;
		this.end = end;
	}

	public int Start()
	{
		return start;
	}

	public int End()
	{
		return end;
	}

	[SpecialName]
	public StringSlice GetTarget()
	{
		return source;
	}

	[SpecialName]
	public CssTokenType GetTokenType()
	{
		return CssTokenType.UnicodeRangeToken;
	}

	/// <summary>
	/// A range whose start equals its end is written as a single value. Otherwise both ends are
	/// written with the same number format.
	/// </summary>
	public override string ToString()
	{
		if (start == end)
		{
			return StringTable.Lookup(678475322) + start.ToString(StringTable.Lookup(678475313));
		}
		return string.Format(StringTable.Lookup(678563718), start.ToString(StringTable.Lookup(678475313)), end.ToString(StringTable.Lookup(678475313)));
	}
}
/// <summary>
/// Hands out one BufferCache per key, creating it on first request.
/// </summary>
internal sealed class KeyedCache
{
	private Dictionary<LayoutDefaults, BufferCache> cache;

	private object syncRoot = new object();

	/// <summary>
	/// The dictionary is created lazily and all access happens under one private lock, so
	/// concurrent callers asking for equal keys get the same instance. A null key throws
	/// ArgumentNullException without a parameter name.
	/// </summary>
	internal BufferCache GetOrCreate(LayoutDefaults key)
	{
		if (key == null)
		{
			throw new ArgumentNullException();
		}
		lock (syncRoot)
		{
			if (cache == null)
			{
				cache = new global::System.Collections.Generic.Dictionary<LayoutDefaults, BufferCache>();
			}
			if (!cache.TryGetValue(key, out var value))
			{
				value = new BufferCache(key);
				cache[key] = value;
			}
			return value;
		}
	}
}
/// <summary>
/// Columns shorthand value. Kind 0 combines a column width and a column count, and kinds 1, 2 and 3
/// are the None, Fixed and Content keywords. Auto uses kind 0 with default width and count.
/// </summary>
internal sealed class GridColumns : ITextSerializer, ITextNode, IEquatable<ITextNode>, IEquatable<GridColumns>
{
	public const string Name = "columns";

	public static readonly GridColumns Auto = new GridColumns(0);

	public static readonly GridColumns None = new GridColumns(1);

	public static readonly GridColumns Fixed = new GridColumns(2);

	public static readonly GridColumns Content = new GridColumns(3);

	private readonly byte kind;

	private ColumnWidth width;

	private ColumnCount count;

	[SpecialName]
	public string GetCssName()
	{
		return StringTable.Lookup(678576414);
	}

	[SpecialName]
	public bool HasContent()
	{
		return false;
	}

	[SpecialName]
	public ValueKind2 GetValueKind()
	{
		return ValueKind2.Shorthand;
	}

	/// <summary>
	/// Auto only when the kind is 0 and both the width and the count are auto themselves.
	/// </summary>
	[SpecialName]
	public bool IsAuto()
	{
		if (kind == 0 && width.IsAuto())
		{
			return count.IsAuto();
		}
		return false;
	}

	[SpecialName]
	public bool IsKeyword()
	{
		return kind > 0;
	}

	public ColumnWidth GetWidth()
	{
		return width;
	}

	/// <summary>
	/// Keyword widths are rejected, so the width part always holds a concrete value or auto.
	/// </summary>
	public void SetWidth(ColumnWidth value)
	{
		if (value.IsKeyword())
		{
			throw new ArgumentException(string.Format(StringTable.Lookup(678590122), StringTable.Lookup(678576100)), StringTable.Lookup(678576488));
		}
		width = value;
	}

	public ColumnCount GetHeight()
	{
		return count;
	}

	/// <summary>
	/// Despite the name, this sets the column count, and keyword counts are rejected.
	/// </summary>
	public void SetHeight(ColumnCount value)
	{
		if (value.IsKeyword())
		{
			throw new ArgumentException(string.Format(StringTable.Lookup(678590122), StringTable.Lookup(678576094)), StringTable.Lookup(678576485));
		}
		count = value;
	}

	/// <summary>
	/// For kind 0, output depends on which parts are auto. Both auto gives a single keyword. If
	/// only one part is auto, just the other part is written. Otherwise the count number, a
	/// separator and the width text are written in that order. Unknown kinds throw
	/// InvalidOperationException.
	/// </summary>
	[SpecialName]
	public string GetValueText()
	{
		byte b = kind;
		switch (b)
		{
		case 0:
			if (count.IsAuto() && width.IsAuto())
			{
				return StringTable.Lookup(678576498);
			}
			if (count.IsAuto())
			{
				return width.CssText();
			}
			if (width.IsAuto())
			{
				return count.CssText();
			}
			return count.GetNumber() + StringTable.Lookup(678437205) + width.CssText();
		case 1:
			return StringTable.Lookup(678468093);
		case 2:
			return StringTable.Lookup(678468047);
		case 3:
			return StringTable.Lookup(678467897);
		default:
			throw new InvalidOperationException(string.Format(StringTable.Lookup(678560055), kind));
		}
	}

	public string Serialize(LayoutState state)
	{
		return MarkupWriter.RenderTag(StringTable.Lookup(678576414), GetValueText(), state);
	}

	public void Serialize(LayoutState state, TextWriter writer)
	{
		MarkupWriter.WriteTag(StringTable.Lookup(678576414), GetValueText(), state, writer);
	}

	/// <summary>
	/// Handles same reference and nulls first, then compares kind, count and width. Two keyword
	/// instances of the same kind compare by their default parts.
	/// </summary>
	private static bool AreEqual(GridColumns left, GridColumns right)
	{
		if ((object)left == (object)right)
		{
			return true;
		}
		if ((object)right == null)
		{
			return false;
		}
		if ((object)left == null)
		{
			return false;
		}
		if (left.kind != right.kind)
		{
			return false;
		}
		if (left.count == right.count)
		{
			return left.width == right.width;
		}
		return false;
	}

	public bool Equals(GridColumns other)
	{
		return AreEqual(this, other);
	}

	/// <summary>
	/// The argument is typed as ITextNode, so this resolves to Equals(object). Any node that is not
	/// a GridColumns returns false.
	/// </summary>
	bool IEquatable<ITextNode>.Equals(ITextNode other)
	{
		return Equals(other);
	}

	public override bool Equals(object other)
	{
		if (other == null)
		{
			return false;
		}
		if (other is GridColumns)
		{
			return Equals((GridColumns)other);
		}
		return false;
	}

	public static bool operator ==(GridColumns left, GridColumns right)
	{
		return AreEqual(left, right);
	}

	public static bool operator !=(GridColumns left, GridColumns right)
	{
		return !AreEqual(left, right);
	}

	private GridColumns(byte kind)
	{
		this.kind = kind;
	}

	private GridColumns(ColumnWidth width, ColumnCount count)
	{
		this.width = width;
		this.count = count;
	}

	/// <summary>
	/// Builds a kind 0 value from a concrete length and a column count.
	/// </summary>
	public static GridColumns Create(CssLength2 length, byte number)
	{
		return new GridColumns(ColumnWidth.FromValue(length), ColumnCount.FromNumber(number));
	}
}
/// <summary>
/// A file name with an optional folder slice.
/// </summary>
internal sealed class FileLocation : INamed2
{
	private readonly StringSlice folder;

	private readonly string name;

	/// <summary>
	/// Blank names are rejected with ArgumentException, while the folder may be null.
	/// </summary>
	public FileLocation(StringSlice folder, string name)
	{
		if (TextFlow.IsBlank(name))
		{
			throw new ArgumentException(string.Format(StringTable.Lookup(678475355), StringTable.Lookup(678607527)), StringTable.Lookup(678607499));
		}
		this.folder = folder;
		this.name = name;
	}

	public StringSlice GetFolder()
	{
		return folder;
	}

	[SpecialName]
	public string GetDisplayName()
	{
		return name;
	}

	/// <summary>
	/// Joins the folder text and the name with a format string when a folder is present. Otherwise
	/// it returns just the name.
	/// </summary>
	public override string ToString()
	{
		if (GetFolder() != null)
		{
			return string.Format(StringTable.Lookup(678607488), GetFolder().Substring(), GetDisplayName());
		}
		return GetDisplayName();
	}
}
/// <summary>
/// Saves the handler's image payload as JPEG, taking only the quality from the viewer options. The
/// page number is ignored.
/// </summary>
internal sealed class ImagingJpegWriter : JpgViewHandlerBase
{
	private readonly DicomImageHandler handler;

	private DicomImageHandler GetHandler()
	{
		return handler;
	}

	protected internal override void WritePageStream(int pageNumber, Stream stream)
	{
		global::SelneNo.ImageOptions.JpegOptions jpegOptions = new global::SelneNo.ImageOptions.JpegOptions();
		jpegOptions.Quality = (int)options.Quality;
		global::SelneNo.ImageOptions.JpegOptions val = jpegOptions;
		((global::SelneNo.Image)GetHandler().Payload()).Save(stream, val);
	}
}
/// <summary>
/// Finds a text encoding with ZenbeMex.FileFormatUtil. Corrupted-file errors are absorbed, and
/// other exceptions pass through.
/// </summary>
internal static class EncodingDetector
{
	/// <summary>
	/// Starts from the configured encoding and tries detection only when the options ask for it. If
	/// detection finds nothing or reports corruption, a warning is logged and the configured
	/// encoding is kept. The warning reads EncodingName from that encoding, so it must be non-null
	/// on those paths. The stream is rewound before detection but not after, so callers must rewind
	/// before reading it again.
	/// </summary>
	internal static Encoding DetectEncoding(Stream stream, GalnoRas.Viewer.Options.LoadOptions loadOptions, GalnoRas.Viewer.Logging.ILogger logger)
	{
		Encoding encoding = loadOptions.Encoding;
		if (loadOptions.DetectEncoding)
		{
			try
			{
				StreamExtensions.RewindIfSeekable(stream);
				global::ZenbeMex.FileFormatInfo fileFormatInfo = global::ZenbeMex.FileFormatUtil.DetectFileFormat(stream);
				if (fileFormatInfo.Encoding == null)
				{
					logger.Warning(StringTable.Lookup(678670824) + encoding.EncodingName + StringTable.Lookup(678670808));
				}
				else
				{
					encoding = fileFormatInfo.Encoding;
					logger.Trace(StringTable.Lookup(678670639) + encoding.EncodingName + StringTable.Lookup(678670808));
				}
			}
			catch (global::ZenbeMex.FileCorruptedException)
			{
				logger.Warning(StringTable.Lookup(678670655) + encoding.EncodingName + StringTable.Lookup(678670808));
			}
		}
		return encoding;
	}

	/// <summary>
	/// Returns null both when the file is corrupted and when no encoding was detected, so callers
	/// cannot tell the two cases apart.
	/// </summary>
	internal static Encoding DetectEncodingFromStream(Stream stream)
	{
		try
		{
			StreamExtensions.RewindIfSeekable(stream);
			return global::ZenbeMex.FileFormatUtil.DetectFileFormat(stream).Encoding;
		}
		catch (global::ZenbeMex.FileCorruptedException)
		{
			return null;
		}
	}

	/// <summary>
	/// Works from a path, so no stream rewind is involved. It returns null on the same two cases as
	/// the stream version.
	/// </summary>
	internal static Encoding DetectEncodingFromPath(string path)
	{
		try
		{
			return global::ZenbeMex.FileFormatUtil.DetectFileFormat(path).Encoding;
		}
		catch (global::ZenbeMex.FileCorruptedException)
		{
			return null;
		}
	}
}
