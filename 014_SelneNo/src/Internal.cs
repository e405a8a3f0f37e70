internal sealed partial class ContentSequence : StyleValueBase
{
	private ContentSequence.ContentKind kind;

	private bool isBlank;

	private bool isNullMarker;

	private System.Collections.Generic.List<ContentSequence.ContentItem> items;

	private ContentSequence(ValueCodeBase a, ValueCodeBase b) : base(a)
	{
		ValueList quotes = null;
		// A reference comparison against the shared None value decides the quote list: None gives
		// one pair of empty strings, so quote items render as nothing. Any other value is cast
		// with as, which leaves quotes null when b is not a ValueList.
		if ((object)b == (object)CssValues.CssValueSet.None)
		{
			quotes = new ValueList(new ValueCodeBase[]
			{
				new TextValue(string.Empty),
				new TextValue(string.Empty)
			});
		}
		else
		{
			quotes = (b as ValueList);
		}
		// None and Normal both return before items is created, so GetItems returns null for these
		// two states. Render checks the two flags before it touches the list.
		if ((object)CssValues.CssValueSet.None == (object)a)
		{
			this.isBlank = true;
			return;
		}
		if ((object)CssValues.CssValueSet.Normal == (object)a)
		{
			this.isNullMarker = true;
			return;
		}
		this.items = new System.Collections.Generic.List<ContentSequence.ContentItem>();
		// The cast assumes every other content value is a ValueList; any other type throws
		// InvalidCastException here.
		System.Collections.Generic.IEnumerator<ValueCodeBase> enumerator = ((ValueList)((object)a)).GetEnumerator();
		while (enumerator.MoveNext())
		{
			ValueCodeBase current = enumerator.Current;
			if ((object)CssValues.CssValueSet.OpenQuote == (object)current)
			{
				// Quote nesting depth is kept in static state on ComputedStyle rather than in this
				// object, so it carries over from one sequence built to the next. The text is
				// chosen at the depth before the increment: the first open-quote at depth 0 uses
				// pair 0, and the depth then becomes 1.
				int depth = ComputedStyle.GetDepth();
				ComputedStyle.SetDepth(depth + 1);
				this.GetItems().Add(ContentSequence.ContentItem.Create(ContentSequence.ContentKind.OpenQuote, this.GetOpenText(quotes, depth)));
			}
			else if ((object)CssValues.CssValueSet.CloseQuote == (object)current)
			{
				// A close-quote at depth 0 has nothing to close. It is still added as a CloseQuote
				// item, but with no text, so GetText returns null and Render appends nothing for
				// it.
				if (ComputedStyle.GetDepth() != 0)
				{
					// The depth is decremented first and the new depth picks the pair. At depth 2
					// the close uses pair 1, which matches the open-quote that moved the depth
					// from 1 to 2.
					int depth = ComputedStyle.GetDepth() - 1;
					ComputedStyle.SetDepth(depth);
					this.GetItems().Add(ContentSequence.ContentItem.Create(ContentSequence.ContentKind.CloseQuote, this.GetCloseText(quotes, depth)));
				}
				else
				{
					this.GetItems().Add(ContentSequence.ContentItem.Create(ContentSequence.ContentKind.CloseQuote));
				}
			}
			else if ((object)CssValues.CssValueSet.NoOpenQuote == (object)current)
			{
				// no-open-quote and no-close-quote change the nesting depth just as the real
				// quotes do but add no text. This keeps later quotes at the right level.
				ComputedStyle.SetDepth(ComputedStyle.GetDepth() + 1);
				this.GetItems().Add(ContentSequence.ContentItem.Create(ContentSequence.ContentKind.NoOpenQuote));
			}
			else if ((object)CssValues.CssValueSet.NoCloseQuote == (object)current)
			{
				if (ComputedStyle.GetDepth() != 0)
				{
					ComputedStyle.SetDepth(ComputedStyle.GetDepth() - 1);
				}
				this.GetItems().Add(ContentSequence.ContentItem.Create(ContentSequence.ContentKind.NoCloseQuote));
			}
			else
			{
				// Other values are sorted by the record's GetCode2 value. Codes other than the
				// four listed produce no item and are dropped without notice.
				switch (((TypedRecord)((object)current)).GetCode2())
				{
				case 21:
					this.GetItems().Add(ContentSequence.ContentItem.Create(ContentSequence.ContentKind.Text, current));
					break;
				case 22:
					this.GetItems().Add(ContentSequence.ContentItem.Create(ContentSequence.ContentKind.Url, current));
					break;
				case 24:
					this.GetItems().Add(ContentSequence.ContentItem.Create(ContentSequence.ContentKind.Counter, current));
					break;
				case 25:
					this.GetItems().Add(ContentSequence.ContentItem.Create(ContentSequence.ContentKind.Attribute, current));
					break;
				}
			}
		}
	}

	internal static ContentSequence Create(ValueCodeBase a, ValueCodeBase b)
	{
		return new ContentSequence(a, b);
	}

	/// <summary>
	/// Quotes are stored as a flat list of open/close pairs, with the open mark at the even index
	/// 2*depth. When the depth goes past the last pair, the last pair's open mark is reused. For
	/// example, with 4 entries (two pairs) at depth 3, 6 &gt;= 4 selects a[2].
	/// </summary>
	internal string GetOpenText(ValueList a, int b)
	{
		if (b * 2 >= a.GetCount())
		{
			return a[a.GetCount() - 2].Serialize();
		}
		return a[b * 2].Serialize();
	}

	internal string GetCloseText(ValueList a, int b)
	{
		// Close marks sit at the odd index 2*depth+1 and fall back to the last entry. With 4
		// entries, depth 1 gives index 3, and depth 5 gives 11 >= 4 and also selects a[3]. Both
		// methods assume the list holds at least two entries.
		if (b * 2 + 1 >= a.GetCount())
		{
			return a[a.GetCount() - 1].Serialize();
		}
		return a[b * 2 + 1].Serialize();
	}

	public bool IsBlank()
	{
		return this.isBlank;
	}

	public bool IsNullMarker()
	{
		return this.isNullMarker;
	}

	public System.Collections.Generic.IList<ContentSequence.ContentItem> GetItems()
	{
		return this.items;
	}

	/// <summary>
	/// Item texts are joined in order. Url and textless close-quote items yield null, which
	/// StringBuilder.Append skips, so they add nothing to the result.
	/// </summary>
	public string Render()
	{
		if (this.IsBlank() || this.IsNullMarker())
		{
			return string.Empty;
		}
		System.Text.StringBuilder stringBuilder = new System.Text.StringBuilder();
		for (int i = 0; i < this.items.Count; i++)
		{
			stringBuilder.Append(this.items[i].GetText());
		}
		return stringBuilder.ToString();
	}

	public sealed class ContentItem
	{
		private ContentSequence.ContentKind kind;

		/// <summary>
		/// element is set only for items built from a style value (text, url, counter, attribute),
		/// and text only for quote items that have a mark, so at most one of the two is set.
		/// </summary>
		private ValueCodeBase element;

		private string text;

		/// <summary>
		/// Both patterns are compiled once per process and shared by every item. escapeRegex finds
		/// escape sequences and cleanupRegex is applied to all text items.
		/// </summary>
		private static readonly System.Text.RegularExpressions.Regex escapeRegex = new System.Text.RegularExpressions.Regex(StringTable.GetString(1522944518), System.Text.RegularExpressions.RegexOptions.Compiled);

		private static readonly System.Text.RegularExpressions.Regex cleanupRegex = new System.Text.RegularExpressions.Regex(StringTable.GetString(1522999637), System.Text.RegularExpressions.RegexOptions.Compiled);

		private ContentItem(ContentSequence.ContentKind a)
		{
			this.kind = a;
		}

		private ContentItem(ContentSequence.ContentKind a, string b)
		{
			this.kind = a;
			this.text = b;
		}

		private ContentItem(ContentSequence.ContentKind a, ValueCodeBase b)
		{
			this.kind = a;
			this.element = b;
		}

		internal static ContentSequence.ContentItem Create(ContentSequence.ContentKind a)
		{
			return new ContentSequence.ContentItem(a);
		}

		internal static ContentSequence.ContentItem Create(ContentSequence.ContentKind a, string b)
		{
			return new ContentSequence.ContentItem(a, b);
		}

		internal static ContentSequence.ContentItem Create(ContentSequence.ContentKind a, ValueCodeBase b)
		{
			return new ContentSequence.ContentItem(a, b);
		}

		/// <summary>
		/// The first character of the match is skipped and the rest is parsed as hexadecimal. For
		/// example, a match ending in "41" yields the single character with code 65. The int is
		/// cast to char, so values above 0xFFFF keep only their low 16 bits. A part that is not
		/// valid hex yields an empty string, which removes the match.
		/// </summary>
		private static string DecodeEscape(System.Text.RegularExpressions.Match a)
		{
			int value;
			if (int.TryParse(a.Value.Substring(1), System.Globalization.NumberStyles.HexNumber, StyleResolver.InvariantCulture, out value))
			{
				return new string((char)value, 1);
			}
			return string.Empty;
		}

		public ContentSequence.ContentKind GetKind()
		{
			return this.kind;
		}

		public ValueCodeBase GetElement()
		{
			return this.element;
		}

		public string GetText()
		{
			// Counter and attribute values are returned as stored, with no escape handling. Only
			// Text items go through the two regexes.
			if (ContentSequence.ContentKind.Counter == this.kind || ContentSequence.ContentKind.Attribute == this.kind)
			{
				return ((TypedRecord)((object)this.GetElement())).GetStringValue();
			}
			if (ContentSequence.ContentKind.Text == this.kind)
			{
				string text = ((TypedRecord)((object)this.GetElement())).GetStringValue();
				// Escape decoding runs only when a backslash is present. The table string is then
				// removed from the decoded text. The cleanup replacement after this block runs for
				// every text item.
				if (text.IndexOf('\\') != -1)
				{
					text = ContentSequence.ContentItem.escapeRegex.Replace(text, new System.Text.RegularExpressions.MatchEvaluator(ContentSequence.ContentItem.DecodeEscape)).Replace(StringTable.GetString(1522944738), string.Empty);
				}
				return ContentSequence.ContentItem.cleanupRegex.Replace(text, StringTable.GetString(1522931482));
			}
			if (ContentSequence.ContentKind.OpenQuote == this.kind)
			{
				return this.text;
			}
			if (ContentSequence.ContentKind.CloseQuote == this.kind)
			{
				return this.text;
			}
			// Url, NoOpenQuote and NoCloseQuote items all fall through to null.
			return null;
		}
	}
}
internal sealed class ToolbarDescriptor : PropertyBase
{
	/// <summary>
	/// The registry is built once in the static constructor and shared by every instance. It maps
	/// two keyword strings to the Forward and Reverse values.
	/// </summary>
	private static NamedDictionary<ValueCodeBase> values;

	static ToolbarDescriptor()
	{
		ToolbarDescriptor.values = new NamedDictionary<ValueCodeBase>();
		ToolbarDescriptor.values.Set(StringTable.GetString(1522940607), CssValues.CssValueSet.Forward);
		ToolbarDescriptor.values.Set(StringTable.GetString(1522927021), CssValues.CssValueSet.Reverse);
	}

	public override string GetCaption()
	{
		return StringTable.GetString(1522946894);
	}

	public override CssProperty2 GetMarqueeDirection()
	{
		return CssProperty2.MarqueeDirection;
	}

	public override bool IsScrolling()
	{
		return false;
	}

	public override ValueCodeBase GetDefaultValue()
	{
		return CssValues.CssValueSet.Forward;
	}

	public override NamedDictionary<ValueCodeBase> GetRegistry()
	{
		return ToolbarDescriptor.values;
	}
}
internal class SameWidthRule : LocalizedElementBase
{
	public SameWidthRule(string a, ValueCodeBase b) : base(a, b)
	{
	}

	/// <summary>
	/// This is an exact integer match on width: the rule holds only when the provider's width
	/// equals the viewport width, with no range or tolerance.
	/// </summary>
	public override bool Matches(MediaQueryContext a)
	{
		return this.GetFormatProvider().GetWidth() == a.GetViewportSize().Width;
	}
}
internal abstract class ParameterWriterBase : PropertyRule
{
	/// <summary>
	/// Both PropertyRule entry points throw, so subclasses are used only through
	/// CollectBorderRules. Calling Resolve or GetDefaultValue on them always fails.
	/// </summary>
	public override ValueCodeBase Resolve(INodeTree a, StyleResolver b)
	{
		throw new System.NotSupportedException(StringTable.GetString(1522944933));
	}

	public override ValueCodeBase GetDefaultValue()
	{
		throw new System.NotSupportedException(StringTable.GetString(1522944933));
	}

	public abstract void CollectBorderRules(StyleResolver p0, IWriter p1, INodeTree p2, bool p3);

	protected void CollectBorderRules(IWriter a, string b, INodeTree c, bool g)
	{
		a.Write(b, c, g);
	}

	/// <summary>
	/// An empty node list writes nothing. Otherwise the nodes are linked into a chain and only the
	/// parent of the linked chain is passed to the writer.
	/// </summary>
	protected void CollectBorderRules(IWriter a, string b, System.Collections.Generic.IList<INodeTree> c, bool g)
	{
		if (c.Count == 0)
		{
			return;
		}
		a.Write(b, OperandBase.LinkChain(c).GetParent(), g);
	}
}
internal sealed class Placeholder3
{
}
/// <summary>
/// All five fields are serialized, including the derived kernel and lookup table, so a restored
/// instance does not need BuildKernel to run again.
/// </summary>
[Configuration(FormatKind.Serializable)]
internal sealed class BlurFilter
{
	[Serialized]
	private int weightSum;

	/// <summary>
	/// weightTable[k, v] holds kernel[k] * v for every byte value v from 0 to 255. The blur loops
	/// use it to replace a multiply per sample with an array lookup.
	/// </summary>
	[Serialized]
	private int[,] weightTable;

	[Serialized]
	private float radius;

	[Serialized]
	private BlurMode mode;

	[Serialized]
	private int[] kernel;

	public BlurFilter(float a, BlurMode b)
	{
		this.radius = a;
		this.mode = b;
		this.BuildKernel();
	}

	public BlurFilter(int a) : this((float)a, BlurMode.Both)
	{
	}

	[DefaultConstructor]
	public BlurFilter() : this(1f, BlurMode.Both)
	{
	}

	public BlurMode GetMode()
	{
		return this.mode;
	}

	/// <summary>
	/// Changing the mode does not rebuild anything, because the kernel depends only on the radius.
	/// </summary>
	public void SetMode(BlurMode a)
	{
		this.mode = a;
	}

	/// <summary>
	/// The radius is stored as a float but read back truncated, so a radius of 2.7 reports 2.
	/// </summary>
	public int GetRadius()
	{
		return (int)this.radius;
	}

	public void SetRadius(int a)
	{
		this.radius = (float)a;
		this.BuildKernel();
	}

	/// <summary>
	/// Weights rise quadratically toward the centre: the slot at distance d from the centre gets
	/// (radius - d + 1) squared. For radius 2 the kernel is [1, 4, 9, 4, 1] and weightSum is 19, so
	/// each output is a weighted sum divided by 19.
	/// </summary>
	private void BuildKernel()
	{
		this.weightSum = 0;
		int size = (int)(this.radius * 2f + 1f);
		this.kernel = new int[size];
		this.weightTable = new int[size, 256];
		for (int i = 1; i <= (int)this.radius; i++)
		{
			int left = (int)(this.radius - (float)i);
			int right = (int)(this.radius + (float)i);
			this.kernel[right] = (this.kernel[left] = (left + 1) * (left + 1));
			this.weightSum += this.kernel[right] + this.kernel[left];
			for (int j = 0; j < 256; j++)
			{
				this.weightTable[left, j] = (this.weightTable[right, j] = this.kernel[right] * j);
			}
		}
		this.kernel[(int)this.radius] = (int)((this.radius + 1f) * (this.radius + 1f));
		this.weightSum += this.kernel[(int)this.radius];
		for (int k = 0; k < 256; k++)
		{
			this.weightTable[(int)this.radius, k] = this.kernel[(int)this.radius] * k;
		}
	}

	public System.Drawing.Bitmap Apply(System.Drawing.Image a)
	{
		// The source image is copied into a new Bitmap before its pixel buffer is read. The target
		// is a blank bitmap of the same size, and both buffers are disposed in the finally blocks.
		BitmapBuffer2 source = new BitmapBuffer2(new System.Drawing.Bitmap(a));
		try
		{
			BitmapBuffer2 target = new BitmapBuffer2(new System.Drawing.Bitmap(a.Width, a.Height));
			try
			{
				int pixelCount = source.GetWidth() * source.GetHeight();
				int[] blue = new int[pixelCount];
				int[] green = new int[pixelCount];
				int[] red = new int[pixelCount];
				int[] alpha = new int[pixelCount];
				int[] blurredBlue = new int[pixelCount];
				int[] blurredGreen = new int[pixelCount];
				int[] blurredRed = new int[pixelCount];
				int[] blurredAlpha = new int[pixelCount];
				int position = 0;
				// The buffer is read as four bytes per pixel, with no row padding taken into
				// account, and split into separate channel arrays in the order blue, green, red,
				// alpha.
				for (int i = 0; i < pixelCount; i++)
				{
					blue[i] = source.GetPixelBuffer()[position];
					green[i] = source.GetPixelBuffer()[position + 1];
					red[i] = source.GetPixelBuffer()[position + 2];
					alpha[i] = source.GetPixelBuffer()[position + 3];
					position += 4;
				}
				int rowStart = 0;
				int offset = 0;
				// The horizontal pass runs for every mode except Vertical. rowStart follows the
				// first index of the current row, so that samples falling outside the row are
				// clamped to its first or last pixel instead of wrapping into the next row.
				if (this.mode != BlurMode.Vertical)
				{
					for (int i = 0; i < pixelCount; i++)
					{
						if (i > 0 && i % source.GetWidth() == 0)
						{
							rowStart += source.GetWidth();
						}
						int sumBlue = 0;
						int sumGreen = 0;
						int sumRed = 0;
						int sumAlpha = 0;
						int sample = i - (int)this.radius;
						for (int k = 0; k < this.kernel.Length; k++)
						{
							int index;
							if (sample < rowStart)
							{
								index = rowStart;
							}
							else if (sample > rowStart + source.GetWidth() - 1)
							{
								index = rowStart + source.GetWidth() - 1;
							}
							else
							{
								index = sample;
							}
							sumBlue += this.weightTable[k, blue[index]];
							sumGreen += this.weightTable[k, green[index]];
							sumRed += this.weightTable[k, red[index]];
							sumAlpha += this.weightTable[k, alpha[index]];
							sample++;
						}
						// Results are always kept in the blurred arrays, because the vertical pass
						// in Both mode reads them as its input.
						blurredBlue[i] = sumBlue / this.weightSum;
						blurredGreen[i] = sumGreen / this.weightSum;
						blurredRed[i] = sumRed / this.weightSum;
						blurredAlpha[i] = sumAlpha / this.weightSum;
						// In Horizontal mode the result is written straight to the target, alpha
						// included, and the method returns right after this pass.
						if (this.mode == BlurMode.Horizontal)
						{
							target.GetPixelBuffer()[offset] = (byte)(sumBlue / this.weightSum);
							target.GetPixelBuffer()[offset + 1] = (byte)(sumGreen / this.weightSum);
							target.GetPixelBuffer()[offset + 2] = (byte)(sumRed / this.weightSum);
							target.GetPixelBuffer()[offset + 3] = (byte)(sumAlpha / this.weightSum);
							offset += 4;
						}
					}
				}
				if (this.mode == BlurMode.Horizontal)
				{
					return target.CommitToBitmap();
				}
				offset = 0;
				for (int y = 0; y < source.GetHeight(); y++)
				{
					// rowStart can be negative here, because firstRow starts radius rows above y.
					// Out-of-range rows are clamped through row rather than sample: rows above the
					// image read the top row (index x), and rows below it read the bottom row
					// (pixelCount - (width - x)).
					int firstRow = y - (int)this.radius;
					rowStart = firstRow * source.GetWidth();
					for (int x = 0; x < source.GetWidth(); x++)
					{
						int sumBlue = 0;
						int sumGreen = 0;
						int sumRed = 0;
						int sumAlpha = 0;
						int sample = rowStart + x;
						int row = firstRow;
						for (int k = 0; k < this.kernel.Length; k++)
						{
							// Vertical mode blurs the original channels. Both mode blurs the
							// output of the horizontal pass, which makes the result a separable
							// two-dimensional blur.
							if (this.mode == BlurMode.Vertical)
							{
								int index;
								if (row < 0)
								{
									index = x;
								}
								else if (row > source.GetHeight() - 1)
								{
									index = pixelCount - (source.GetWidth() - x);
								}
								else
								{
									index = sample;
								}
								sumBlue += this.weightTable[k, blue[index]];
								sumGreen += this.weightTable[k, green[index]];
								sumRed += this.weightTable[k, red[index]];
								sumAlpha += this.weightTable[k, alpha[index]];
							}
							else
							{
								int index;
								if (row < 0)
								{
									index = x;
								}
								else if (row > source.GetHeight() - 1)
								{
									index = pixelCount - (source.GetWidth() - x);
								}
								else
								{
									index = sample;
								}
								sumBlue += this.weightTable[k, blurredBlue[index]];
								sumGreen += this.weightTable[k, blurredGreen[index]];
								sumRed += this.weightTable[k, blurredRed[index]];
								sumAlpha += this.weightTable[k, blurredAlpha[index]];
							}
							sample += source.GetWidth();
							row++;
						}
						target.GetPixelBuffer()[offset] = (byte)(sumBlue / this.weightSum);
						target.GetPixelBuffer()[offset + 1] = (byte)(sumGreen / this.weightSum);
						target.GetPixelBuffer()[offset + 2] = (byte)(sumRed / this.weightSum);
						// The vertical pass discards the computed alpha and writes the maximum
						// value, so Vertical and Both outputs are fully opaque. Only Horizontal
						// mode keeps the blurred alpha.
						target.GetPixelBuffer()[offset + 3] = byte.MaxValue;
						offset += 4;
					}
				}
				return target.CommitToBitmap();
			}
			finally
			{
				System.IDisposable disposable = target;
				disposable.Dispose();
			}
		}
		finally
		{
			System.IDisposable disposable2 = source;
			disposable2.Dispose();
		}
	}
}
internal sealed class ReferenceRange : WrapperNode
{
	public IIndexProvider host;

	public IRegion start;

	public IRegion end;

	public ImageLoadException target;

	public ReferenceRange(IColorSpaceResolver a, IRegion b, IRegion c, ImageLoadException g)
	{
		// A missing end is replaced by the start. An end whose height is below the start's is also
		// replaced, unless its tag is Unset. This keeps the formatted range from running
		// backwards.
		if (c == null || (c.GetHeight() < b.GetHeight() && c.GetTag() != LayoutConstants.Unset))
		{
			c = b;
		}
		this.host = a;
		this.start = b;
		this.end = c;
		this.target = g;
	}

	public override bool IsEmpty()
	{
		return false;
	}

	public override int GetSize()
	{
		return 0;
	}

	public override string GetText()
	{
		string text = null;
		if (this.start != null)
		{
			int i = this.start.GetHeight();
			int j = this.end.GetHeight();
			// An Unset end tag means the end is open, so the host's current offset is used as the
			// upper bound.
			if (this.end.GetTag() == LayoutConstants.Unset)
			{
				j = ((IColorSpaceResolver)((object)this.host)).GetOffset();
			}
			text = ((IColorSpaceResolver)((object)this.host)).FormatRange(i, j);
		}
		else if (this.start is IVariantArray)
		{
			text = ((IStatsCollector)((object)this.host)).Compare(this.start, this.end);
		}
		else
		{
			text = StringTable.GetString(1522929746);
		}
		return text;
	}

	public override string ToString()
	{
		// The label prefix depends on the runtime type of target and the first matching type wins.
		// Only the TaggedElement case leaves out the range text from GetText.
		string result;
		if (this.target is TaggedElement)
		{
			result = StringTable.GetString(1522929730) + ((TaggedElement)((object)this.target)).GetLevel().ToString() + StringTable.GetString(1522931391);
		}
		else if (this.target is NumberedNode)
		{
			result = StringTable.GetString(1522929720) + ((NumberedNode)((object)this.target)).GetContainer()?.ToString() + StringTable.GetString(1522929684) + this.GetText() + StringTable.GetString(1522931391);
		}
		else if (this.target is NumberedEntry)
		{
			result = StringTable.GetString(1522929668) + this.target.GetLocation()?.ToString() + StringTable.GetString(1522929684) + this.GetText() + StringTable.GetString(1522931391);
		}
		else if (this.target is LabeledSpan)
		{
			result = StringTable.GetString(1522929918) + this.target.GetLocation()?.ToString() + StringTable.GetString(1522929684) + this.GetText() + StringTable.GetString(1522931391);
		}
		else
		{
			result = StringTable.GetString(1522929898) + this.GetText() + StringTable.GetString(1522931391);
		}
		return result;
	}
}
internal sealed class ContextPair
{
	/// <summary>
	/// Both references are read-only and are handed out as they were received. The pair only groups
	/// them for passing together.
	/// </summary>
	private readonly IContainer2 primary;

	private readonly IScopedConfig secondary;

	public ContextPair(IContainer2 a, IScopedConfig b)
	{
		this.primary = a;
		this.secondary = b;
	}

	public IContainer2 GetPrimary()
	{
		return this.primary;
	}

	public IScopedConfig GetSecondary()
	{
		return this.secondary;
	}
}
internal sealed class LocaleTable
{
	/// <summary>
	/// Each id keeps only the first name added for it. Later names for the same id still reach
	/// names but never replace this mapping.
	/// </summary>
	private System.Collections.Generic.Dictionary<int, string> namesById = new System.Collections.Generic.Dictionary<int, string>();

	/// <summary>
	/// This is used as a set of names. The int value is always 0 and only the keys matter, for
	/// Contains and GetNames.
	/// </summary>
	private System.Collections.Generic.Dictionary<string, int> names = new System.Collections.Generic.Dictionary<string, int>();

	public LocaleTable()
	{
	}

	internal LocaleTable(string a)
	{
		this.Add(a, 1033);
	}

	public bool IsEmpty()
	{
		return this.namesById.Count == 0;
	}

	/// <summary>
	/// A null name throws, while the record overload below skips records with a null value. A
	/// duplicate name or id is ignored, not rejected.
	/// </summary>
	public void Add(string a, int b)
	{
		if (a == null)
		{
			throw new ExceptionBase(StringTable.GetString(1522873074));
		}
		if (!this.names.ContainsKey(a))
		{
			this.names.Add(a, 0);
		}
		if (!this.namesById.ContainsKey(b))
		{
			this.namesById.Add(b, a);
		}
	}

	internal void Add(FontNameTable.NameRecord a)
	{
		if (a.GetValue() != null)
		{
			if (!this.names.ContainsKey(a.GetValue()))
			{
				this.names.Add(a.GetValue(), 0);
			}
			if (!this.namesById.ContainsKey((int)a.GetLanguageId()))
			{
				this.namesById.Add((int)a.GetLanguageId(), a.GetValue());
			}
		}
	}

	public bool Contains(string a)
	{
		return this.names.ContainsKey(a);
	}

	public string[] GetNames()
	{
		string[] array = new string[this.names.Keys.Count];
		int index = 0;
		foreach (string current in this.names.Keys)
		{
			array[index++] = current;
		}
		return array;
	}

	/// <summary>
	/// The name of the first listed id found in enumeration order is returned. If none of the five
	/// ids is present, the result is the first non-empty name seen. An empty table returns
	/// string.Empty.
	/// </summary>
	public string GetPrimaryName()
	{
		string text = string.Empty;
		foreach (int current in this.namesById.Keys)
		{
			if (string.IsNullOrEmpty(text))
			{
				text = this.namesById[current];
			}
			int id = current;
			if (id != 1033 && id != 3081 && id != 2057 && id != 4105 && id != 5129)
			{
				continue;
			}
			return this.namesById[current];
		}
		return text;
	}

	public int[] GetIds()
	{
		System.Collections.Generic.List<int> list = new System.Collections.Generic.List<int>();
		foreach (int current in this.namesById.Keys)
		{
			list.Add(current);
		}
		return list.ToArray();
	}

	public string GetName(int a)
	{
		if (!this.namesById.ContainsKey(a))
		{
			return string.Empty;
		}
		return this.namesById[a];
	}

	/// <summary>
	/// The hash stays reference-based, which is consistent with Equals, since a table is equal to
	/// another table only when it is the same object.
	/// </summary>
	public override int GetHashCode()
	{
		return base.GetHashCode();
	}

	public static bool operator ==(LocaleTable a, string b)
	{
		if ((object)a != null)
		{
			return a.Equals(b);
		}
		return b == null;
	}

	public static bool operator ==(string a, LocaleTable b)
	{
		if ((object)b != null)
		{
			return b.Equals(a);
		}
		return a == null;
	}

	public static bool operator !=(LocaleTable a, string b)
	{
		if ((object)a != null)
		{
			return !a.Equals(b);
		}
		return b != null;
	}

	public static bool operator !=(string a, LocaleTable b)
	{
		if ((object)b != null)
		{
			return !b.Equals(a);
		}
		return a != null;
	}

	/// <summary>
	/// Equality with a string is membership, so table == "X" is true whenever X is any registered
	/// name, not only the primary one.
	/// </summary>
	public override bool Equals(object a)
	{
		string text = a as string;
		if (text != null)
		{
			return this.Contains(text);
		}
		return (object)this == a;
	}
}
internal sealed class UsageRecordFactory
{
	/// <summary>
	/// At most two records are built. A count of zero or less and an amount of zero or less are
	/// each skipped, so an empty holder is possible.
	/// </summary>
	public UsageHolder2 BuildUsage(SubscriptionRecord a, decimal b, long c)
	{
		UsageHolder2 usage = new UsageHolder2();
		if (c > 0L)
		{
			usage.Usages.Add(this.CreateUsageRecord(a, StringTable.GetString(1523552151), c));
		}
		if (b > decimal.Zero)
		{
			// The decimal amount is scaled by 1048576 and the cast to long truncates. For example,
			// 1.5 becomes 1572864.
			usage.Usages.Add(this.CreateUsageRecord(a, StringTable.GetString(1523552138), (long)(b * new decimal(1048576))));
		}
		return usage;
	}

	private RequestLogEntry CreateUsageRecord(SubscriptionRecord a, string b, long c)
	{
		if (a == null)
		{
			// A null subscription throws before any field is filled, so the record is built only
			// for a real subscription.
			throw new System.Exception(StringTable.GetString(1523551842));
		}
		RequestLogEntry entry = new RequestLogEntry
		{
			RequestTraceId = System.Guid.NewGuid().ToString(),
			IdentityUserId = a.IdentityUserId
		};
		System.Nullable<System.Guid> nullable = a.IdentityUserFriendlyId;
		string friendlyId;
		// A missing friendly id becomes an empty string, not the text of an empty nullable.
		if (!nullable.HasValue)
		{
			friendlyId = string.Empty;
		}
		else
		{
			nullable = a.IdentityUserFriendlyId;
			friendlyId = nullable.ToString();
		}
		entry.IdentityUserFriendlyId = friendlyId;
		entry.ClientId = StringTable.GetString(1523554917);
		entry.CustomerId = a.CustomerId;
		entry.CustomerIp = string.Empty;
		entry.CustomerEmail = ((a.Customer != null && a.Customer.Email != null) ? a.Customer.Email : string.Empty);
		entry.CustomerPaidPlan = new System.Nullable<bool>(!a.PaymentPlan.IsFreeType);
		entry.CustomerRegistrationDate = ((a.Customer != null) ? new System.Nullable<System.DateTime>(a.Customer.RegistrationDate) : null);
		entry.CustomerSubscription = new System.Nullable<long>(a.Id);
		entry.Request = string.Empty;
		entry.MethodName = b;
		entry.Product = StringTable.GetString(1523551815);
		entry.Sdk = FontDescriptorHelper.GetFontDescriptor();
		entry.InputData = new System.Collections.Generic.List<DefaultTiffHandler>();
		entry.OutputData = new System.Collections.Generic.List<PlaceholderCadObject>();
		entry.ProcessedVolume = c;
		// Start and end come from two separate reads of UtcNow, so they can differ by a tick even
		// though the duration is set to 0.
		entry.RequestStartDate = System.DateTime.UtcNow;
		entry.RequestEndDate = System.DateTime.UtcNow;
		entry.ProcessedDuration = 0;
		entry.StackTrace = null;
		entry.ResponseSuccessful = true;
		entry.ResponseErrorCode = string.Empty;
		entry.ResponseHttpCode = 200L;
		entry.Description = StringTable.GetString(1523551805);
		entry.BillingSuccessfull = (a != null);
		entry.BillingResponse = null;
		return entry;
	}
}
internal sealed class HmacKeyPad
{
	private bool flag;

	private readonly byte[] buffer;

	private int[] values;

	/// <summary>
	/// The flag is set when any byte lies strictly between 128 and 192, that is from 129 to 191.
	/// The scan stops at the first such byte. The array is kept by reference, so ApplyPad changes
	/// the caller's bytes.
	/// </summary>
	internal HmacKeyPad(byte[] a)
	{
		int i = 0;
		while (i < a.Length)
		{
			if (a[i] > 128 && a[i] < 192)
			{
				this.flag = true;
				break;
			}
			i++;
		}
		this.buffer = a;
	}

	internal void ApplyPad(int a, int b, bool c)
	{
		// Buffers shorter than 16 bytes are left untouched, because indexes 3 and 15 must exist.
		if (this.buffer.Length < 16)
		{
			return;
		}
		// The Transform result is cast to byte, so only its low 8 bits are kept. For example, b =
		// 20 gives 410, which is stored as 154.
		if (this.buffer[3] == a)
		{
			this.buffer[15] = (byte)HmacKeyPad.Transform(b);
		}
		// The first ten bytes are always overwritten after the check above, so the comparison on
		// byte 3 sees the value from before this fill.
		for (int i = 0; i < 10; i++)
		{
			this.buffer[i] = (c ? (byte)3 : (byte)54);
		}
	}

	internal static int Transform(int a)
	{
		return a * a + 10;
	}

	internal bool Process(System.IO.MemoryStream a, byte[] b, int c)
	{
		// A count above 100 inverts the flag on each call, so two such calls restore its value.
		if (c > 100)
		{
			this.flag = !this.flag;
		}
		if (a != null && a.CanWrite)
		{
			a.Write(b, 0, b.Length);
		}
		// values is replaced with a fresh int copy of every byte on each call, whether or not the
		// stream was written.
		this.values = new int[b.Length];
		for (int i = 0; i < b.Length; i++)
		{
			this.values[i] = (int)b[i];
		}
		if (RuntimeState.GetSharedCount() == 48)
		{
			RuntimeState.SetSharedCount(255);
		}
		return b.Length == 65535;
	}

	internal bool GetFlag()
	{
		return this.flag;
	}

	internal void SetFlag(bool a)
	{
		this.flag = a;
	}

	internal byte[] GetBuffer()
	{
		return this.buffer;
	}

	internal int[] GetValues()
	{
		return this.values;
	}

	internal void SetValues(int[] a)
	{
		this.values = a;
	}
}
internal abstract partial class MaskingOperationBase : TiledRasterBase
{
	protected readonly SelneNo.Masking.Options.MaskingOptions options;

	private readonly System.Collections.Generic.IList<int> labels;

	private readonly System.Collections.Generic.Dictionary<int, SelneNo.Color> colors;

	private int level;

	private SelneNo.Masking.Options.IMaskingArgs maskingArgs;

	/// <summary>
	/// Fields are read in exactly the order WriteTypeName writes them after the base data: count,
	/// then key and colour pairs, then level. Changing either side alone breaks round-tripping. A
	/// duplicate key makes Dictionary.Add throw.
	/// </summary>
	protected MaskingOperationBase(SelneNo.RasterImage a, SelneNo.Masking.Options.MaskingOptions b, System.IO.BinaryReader c) : this(a, b)
	{
		int count = c.ReadInt32();
		if (count > 0)
		{
			ISerializer serializer = SerializerRegistry2.ResolveSerializer(typeof(SelneNo.Color));
			for (int i = 0; i < count; i++)
			{
				int key = c.ReadInt32();
				SelneNo.Color value = (SelneNo.Color)serializer.Deserialize(c);
				this.colors.Add(key, value);
			}
		}
		this.SetLevel(c.ReadInt32());
	}

	public int GetLevel()
	{
		return this.level;
	}

	public void SetLevel(int a)
	{
		this.level = a;
	}

	public SelneNo.Masking.Options.IMaskingArgs GetMaskingArgs()
	{
		return this.maskingArgs;
	}

	public void SetMaskingArgs(SelneNo.Masking.Options.IMaskingArgs a)
	{
		this.maskingArgs = a;
	}

	public abstract void Execute(SelneNo.AsyncTask.IAsyncTaskState p0, bool p1);

	public virtual SelneNo.Masking.Result.MaskingResult ComputeMask()
	{
		// Without Decompose the number of layers is capped at 2. For example, level 5 gives 5
		// layers with Decompose and 2 without. A level of zero or below adds no layers.
		int layerCount = this.options.Decompose ? this.GetLevel() : System.Math.Min(this.GetLevel(), 2);
		ObjectMaskingResult result = ObjectMaskingResult.Create(this.options, this.bounds, this.sourceImage, this.labels, this.colors);
		for (int i = 0; i < layerCount; i++)
		{
			result.AddLayer();
		}
		return result;
	}

	public override void WriteTypeName(System.IO.BinaryWriter a)
	{
		base.WriteTypeName(a);
		ISerializer serializer = SerializerRegistry2.ResolveSerializer(typeof(SelneNo.Color));
		a.Write(this.colors.Count);
		foreach (System.Collections.Generic.KeyValuePair<int, SelneNo.Color> current in this.colors)
		{
			a.Write(current.Key);
			serializer.Serialize(current.Value, a);
		}
		a.Write(this.GetLevel());
	}

	/// <summary>
	/// This runs the abstract Execute with a NullTaskState, for callers that have no task state to
	/// report to.
	/// </summary>
	public void Execute(bool a)
	{
		this.Execute(new NullTaskState(), a);
	}

	/// <summary>
	/// The indexer adds a new key or overwrites an existing colour, unlike the Add used when
	/// deserializing.
	/// </summary>
	protected void SetColor(SelneNo.Color a, int b)
	{
		this.colors[b] = a;
	}

	protected void SetLabel(int a, int b, int c)
	{
		// The (a, b) position is mapped to a flat index through GetPixelIndex. The other overload
		// takes that flat index directly.
		this.labels[this.GetPixelIndex(a, b)] = c;
	}

	protected void SetLabel(int a, int b)
	{
		this.labels[a] = b;
	}
}
/// <summary>
/// This is a mutable holder of public fields with no behaviour or validation. Every field starts at
/// its type's default until a caller fills it.
/// </summary>
internal sealed class ImageHeaderData
{
	public uint HeaderLength;

	public uint TableOffset;

	public bool HasCompression;

	public bool IsInterlaced;

	public int BitDepth;

	public int[] RedTable;

	public int[] GreenTable;

	public byte ColorType;

	public int Gamma;

	public uint PixelStride;

	public uint RowStride;

	public int Tolerance;

	public uint Checksum;

	public byte Flags;

	public uint Timestamp;

	public bool IsValid;

	public uint Length;
}
