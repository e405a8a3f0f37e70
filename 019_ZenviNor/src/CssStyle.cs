/*
 * Exposes computed CSS property values for one style, along with its pseudo-element and
 * pseudo-class variants. Each typed getter works the same way: Resolve maps a CssProperty to an
 * index through the StyleResolver, then asks the resolver for the computed value using the
 * document and a fallback string. Other getters hand the whole style to a group object's Create
 * method, which is given this style rather than one resolved value. A separate flag table records
 * which property slots hold an object; HasProperty, PropertyPresence and the PropertyList
 * enumerator all test presence by reading that table at the resolver's index. The Before and After
 * styles and the content value are built on first use and cached, while the other variants are
 * rebuilt on every call.
 */
using System;

internal sealed partial class CssStyle : ComponentRegistry
{
	/// <summary>
	/// Answers "is this property set" from a flag table and a resolver passed in at creation, so
	/// callers can check presence without holding the CssStyle itself.
	/// </summary>
	internal sealed class PropertyPresence
	{
		private readonly StyleResolver resolver;

		private readonly ObjectFlagTable flags;

		private IResourceTable resourceTable;

		internal PropertyPresence(ObjectFlagTable flags, IResourceTable resourceTable)
		{
			this.flags = flags;
			// The resolver comes from the resource table's resources, cast with `as`, so it is
			// null when those resources are not a StyleResolver.
			resolver = resourceTable.GetResources() as StyleResolver;
			this.resourceTable = resourceTable;
		}

		public bool HasValue(CssProperty property)
		{
			// A slot counts as present when the flag table returns a non-null object at the
			// resolver's index. This is the same test HasProperty uses.
			int num = resolver.GetPropertyIndex(property);
			return flags.GetObject(num) != null;
		}
	}

	/// <summary>
	/// An enumerable over the properties that are present. Each GetEnumerator call returns a fresh
	/// PropertyEnumerator, so separate foreach loops scan independently from slot zero.
	/// </summary>
	public sealed class PropertyList : System.Collections.Generic.IEnumerable<CssProperty>, System.Collections.IEnumerable
	{
		private readonly StyleResolver resolver;

		private readonly ObjectFlagTable flags;

		internal PropertyList(ObjectFlagTable flags, StyleResolver resolver)
		{
			this.flags = flags;
			this.resolver = resolver;
		}

		public System.Collections.Generic.IEnumerator<CssProperty> GetEnumerator()
		{
			return new PropertyEnumerator(flags, resolver);
		}

		System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
		{
			return GetEnumerator();
		}
	}

	private sealed class PropertyEnumerator : System.Collections.Generic.IEnumerator<CssProperty>, IDisposable, System.Collections.IEnumerator
	{
		/// <summary>
		/// The slot count is read once when the enumerator is created, so the scan covers only the
		/// slots that existed at that moment.
		/// </summary>
		private readonly int count;

		private StyleResolver resolver;

		private int index;

		private ObjectFlagTable flags;

		private CssProperty current;

		public PropertyEnumerator(ObjectFlagTable flags, StyleResolver resolver)
		{
			this.flags = flags;
			this.resolver = resolver;
			count = resolver.GetPropertyCount();
		}

		public void Dispose()
		{
			flags = null;
			resolver = null;
		}

		/// <summary>
		/// Scans forward from index and skips slots whose flag object is null. For a slot that is
		/// set, it stores that slot's key in current and moves index past it. Example with count 4
		/// and slots 1 and 3 set: the first call skips 0 and yields key(1) with index 2. The second
		/// call skips 2 and yields key(3) with index 4. The third call returns false.
		/// </summary>
		public bool MoveNext()
		{
			while (index < count)
			{
				if (flags.GetObject(index) != null)
				{
					current = resolver.GetPropertyKey(index);
					// Index is advanced before returning, so the next MoveNext starts at the
					// following slot instead of yielding this one again.
					index++;
					return true;
				}
				index++;
			}
			return false;
		}

		public void Reset()
		{
			// Only the scan position is rewound. Current keeps its last value until the next
			// successful MoveNext.
			index = 0;
		}

		public CssProperty Current
		{
			get
			{
				if (index == -1)
				{
					return default(CssProperty);
				}
				return current;
			}
		}

		object System.Collections.IEnumerator.Current => Current;
	}

	private readonly IResourceTable resourceTable;

	private readonly IDrawingDocument document;

	private readonly StyleResolver resolver;

	private readonly string fallbackValue;

	private readonly ObjectFlagTable flags;

	/// <summary>
	/// Lazily filled by AfterStyle; once set, the same instance is returned for the life of this
	/// style.
	/// </summary>
	private CssStyle afterStyle;

	private CssStyle beforeStyle;

	/// <summary>
	/// Holds the result of GetContent after its first call. Because assignment uses ??, a null
	/// result is recomputed on every call.
	/// </summary>
	private ShorthandValue content;

	/// <summary>
	/// ThreadStatic gives each thread its own copy, which starts at zero on any thread that has not
	/// called SetDepth.
	/// </summary>
	[ThreadStatic]
	private static int depth;

	/// <summary>
	/// Passes the shared flag table and resource table, so the checker sees later changes to this
	/// style's flags.
	/// </summary>
	internal PropertyPresence CreatePresenceChecker()
	{
		return new PropertyPresence(flags, resourceTable);
	}

	/// <summary>
	/// Builds a new CssStyle for the pseudo-element on every call. Unlike Before and After, this
	/// result is not cached.
	/// </summary>
	public CssStyle FirstLineStyle()
	{
		return GetPseudoStyle(PseudoClassKind.FirstLine);
	}

	public CssStyle FirstLetterStyle()
	{
		return GetPseudoStyle(PseudoClassKind.FirstLetter);
	}

	public static int GetDepth()
	{
		return depth;
	}

	public static void SetDepth(int value)
	{
		depth = value;
	}

	/// <summary>
	/// Built on first call and then reused, so repeated calls return the same object.
	/// </summary>
	public CssStyle BeforeStyle()
	{
		return beforeStyle ?? (beforeStyle = GetPseudoStyle(PseudoClassKind.Before));
	}

	public CssStyle AfterStyle()
	{
		return afterStyle ?? (afterStyle = GetPseudoStyle(PseudoClassKind.After));
	}

	public CssStyle LinkStyle()
	{
		return GetPseudoStyle(PseudoClassKind.Link);
	}

	public CssStyle TargetStyle()
	{
		return GetPseudoStyle(PseudoClassKind.Target);
	}

	public CssStyle VisitedStyle()
	{
		return GetPseudoStyle(PseudoClassKind.Visited);
	}

	public CssStyle ActiveStyle()
	{
		return GetPseudoStyle(PseudoClassKind.Active);
	}

	public CssStyle DefaultStyle()
	{
		return GetPseudoStyle(PseudoClassKind.Default);
	}

	public CssStyle SelectionStyle()
	{
		return GetPseudoStyle(PseudoClassKind.Selection);
	}

	public CssStyle MarkerStyle()
	{
		return GetPseudoStyle(PseudoClassKind.Marker);
	}

	/// <summary>
	/// Group accessors like this pass the whole style to Create instead of one resolved value.
	/// </summary>
	public AnimationStyle GetTextStyle()
	{
		return AnimationStyle.Create(this);
	}

	/// <summary>
	/// Each single-property getter resolves one value through Resolve and wraps it. Each call
	/// resolves the value again.
	/// </summary>
	public ValueHolder15 GetAlignmentAdjust()
	{
		return ValueHolder15.Create(Resolve(CssProperty.AlignmentAdjust));
	}

	public ObjectHandleWrapper GetAzimuth()
	{
		return ObjectHandleWrapper.Create(Resolve(CssProperty.Azimuth));
	}

	public BackgroundSettings GetBorder()
	{
		return BackgroundSettings.Create(this);
	}

	public ReferenceHolder GetBaselineShift()
	{
		return ReferenceHolder.Create(Resolve(CssProperty.BaselineShift));
	}

	public TextPropertyBuilder GetBackground()
	{
		return TextPropertyBuilder.Create(this);
	}

	public BookmarkSource GetBox()
	{
		return BookmarkSource.Create(this);
	}

	public ResourceWrapper GetBottom()
	{
		return ResourceWrapper.Create(Resolve(CssProperty.Bottom));
	}

	public CornerPointSet GetClip()
	{
		return CornerPointSet.Create(Resolve(CssProperty.Clip));
	}

	public ClipBoundaryState GetCrop()
	{
		return ClipBoundaryState.Create(Resolve(CssProperty.Crop));
	}

	/// <summary>
	/// Reads the color through GetRecord, the same call GetColorOrDefault makes.
	/// </summary>
	public Color2 GetColor()
	{
		return GetRecord(CssProperty.Color);
	}

	/// <summary>
	/// Content is resolved once and cached together with quotes; both are resolved for this
	/// style's own pseudo-element.
	/// </summary>
	public ShorthandValue GetContent()
	{
		return content ?? (content = ShorthandValue.Create(Resolve(CssProperty.Content), Resolve(CssProperty.Quotes)));
	}

	public ColumnLayout GetCounter()
	{
		return ColumnLayout.Create(this);
	}

	public NamedEntry5 GetCueAfter()
	{
		return NamedEntry5.Create(Resolve(CssProperty.CueAfter));
	}

	public NamedEntry5 GetCueBefore()
	{
		return NamedEntry5.Create(Resolve(CssProperty.CueBefore));
	}

	public TextBinding GetCursor()
	{
		return TextBinding.Create(Resolve(CssProperty.Cursor));
	}

	public ElementGroupReader GetBoxShadow()
	{
		return ElementGroupReader.Create(Resolve(CssProperty.BoxShadow));
	}

	public ParsedRecord2 GetDisplay()
	{
		return ParsedRecord2.Create(Resolve(CssProperty.Display));
	}

	public DropCapOptions GetFont()
	{
		return DropCapOptions.Create(this);
	}

	public NamedEntry5 GetIcon()
	{
		return NamedEntry5.Create(Resolve(CssProperty.Icon));
	}

	public WeightedOwner GetImageOrientation()
	{
		return GetDescriptor(CssProperty.ImageOrientation);
	}

	public CompositeAttribute GetImageResolution()
	{
		return CompositeAttribute.Create(Resolve(CssProperty.ImageResolution));
	}

	public ValueHandleWrapper GetInlineBoxAlign()
	{
		return ValueHandleWrapper.Create(Resolve(CssProperty.InlineBoxAlign));
	}

	public AngleSetting GetElevation()
	{
		return AngleSetting.Create(Resolve(CssProperty.Elevation));
	}

	public EndpointPair2 GetFloatOffset()
	{
		return EndpointPair2.Create(Resolve(CssProperty.FloatOffset));
	}

	public FlexItemProperties GetList()
	{
		return FlexItemProperties.Create(this);
	}

	public FontPropertyProvider GetMargin()
	{
		return FontPropertyProvider.Create(this);
	}

	public GridElementSet GetOutline()
	{
		return GridElementSet.Create(this);
	}

	public ResourceWrapper GetHeight()
	{
		return ResourceWrapper.Create(Resolve(CssProperty.Height));
	}

	public TargetNameSetting GetPadding()
	{
		return TargetNameSetting.Create(this);
	}

	public ResourceWrapper GetLeft()
	{
		return ResourceWrapper.Create(Resolve(CssProperty.Left));
	}

	public ProfileDefaultEntry GetLetterSpacing()
	{
		return ProfileDefaultEntry.Create(Resolve(CssProperty.LetterSpacing));
	}

	public ProfileLinkEntry GetLineHeight()
	{
		return ProfileLinkEntry.Create(Resolve(CssProperty.LineHeight));
	}

	public StreamWrapper4 GetLine()
	{
		return StreamWrapper4.Create(this);
	}

	public ListStyleImageNode GetDirection()
	{
		return ListStyleImageNode.Create(this);
	}

	public MarginProperties GetTransition()
	{
		return MarginProperties.Create(this);
	}

	public ContextWrapper GetMaxHeight()
	{
		return ContextWrapper.Create(Resolve(CssProperty.MaxHeight));
	}

	public ContextWrapper GetMaxWidth()
	{
		return ContextWrapper.Create(Resolve(CssProperty.MaxWidth));
	}

	public ContextWrapper GetMinHeight()
	{
		return ContextWrapper.Create(Resolve(CssProperty.MinHeight));
	}

	public ContextWrapper GetMinWidth()
	{
		return ContextWrapper.Create(Resolve(CssProperty.MinWidth));
	}

	public Marker GetMoveTo()
	{
		return Marker.Create(Resolve(CssProperty.MoveTo));
	}

	public KeyPair GetObjectPosition()
	{
		return KeyPair.Create(Resolve(CssProperty.ObjectPosition));
	}

	public MarqueeProperty GetOverflow()
	{
		return MarqueeProperty.Create(this);
	}

	public float GetOpacity()
	{
		return GetDescriptor(CssProperty.Opacity).Weight();
	}

	/// <summary>
	/// The float weight is cast to int, which truncates toward zero: 2.9 becomes 2 and -1.5 becomes
	/// -1. GetOrder and GetWidows work the same way.
	/// </summary>
	public int GetOrphans()
	{
		return (int)GetDescriptor(CssProperty.Orphans).Weight();
	}

	public int GetOrder()
	{
		return (int)GetDescriptor(CssProperty.Order).Weight();
	}

	public PageBreakProperties GetPageBreak()
	{
		return PageBreakProperties.Create(this);
	}

	public OverflowYProvider GetPaint()
	{
		return OverflowYProvider.Create(this);
	}

	public PaddingProperties GetPosition()
	{
		return PaddingProperties.Create(this);
	}

	public PauseStyle GetRuby()
	{
		return PauseStyle.Create(this);
	}

	public WeightedOwner GetPitchRange()
	{
		return GetDescriptor(CssProperty.PitchRange);
	}

	public SourceWrapper2 GetPitch()
	{
		return SourceWrapper2.CreateFromSource(Resolve(CssProperty.Pitch));
	}

	/// <summary>
	/// Parses the resolved play-during value. GetPlayDuringRaw returns the descriptor for the same
	/// property without parsing.
	/// </summary>
	public DeclarationHeader GetPlayDuring()
	{
		return DeclarationHeader.Parse(Resolve(CssProperty.PlayDuring));
	}

	public CssLength GetPlayDuringRaw()
	{
		return GetDescriptor(CssProperty.PlayDuring);
	}

	public OriginPoint GetPerspectiveOrigin()
	{
		return OriginPoint.Create(Resolve(CssProperty.PerspectiveOrigin));
	}

	/// <summary>
	/// Builds a new pair list from the resolved quotes value on each call, so changes made to the
	/// returned list do not affect the style.
	/// </summary>
	public System.Collections.Generic.IList<PairList.NamePair> GetQuotesList()
	{
		return PairList.Create(Resolve(CssProperty.Quotes)).Pairs();
	}

	public SpacingBounds GetRegion()
	{
		return SpacingBounds.Create(this);
	}

	public WeightedOwner GetRichness()
	{
		return GetDescriptor(CssProperty.Richness);
	}

	public ResourceWrapper GetRight()
	{
		return ResourceWrapper.Create(Resolve(CssProperty.Right));
	}

	public WeightedOwner GetRotation()
	{
		return GetDescriptor(CssProperty.Rotation);
	}

	public OperandPair2 GetRotationPoint()
	{
		return OperandPair2.CreatePair(Resolve(CssProperty.RotationPoint));
	}

	public DocumentWrapper GetRotationAxis()
	{
		return DocumentWrapper.FromSource(this);
	}

	public WeightedOwner GetStress()
	{
		return GetDescriptor(CssProperty.Stress);
	}

	public ItemCollection13 GetStringSet()
	{
		return ItemCollection13.Create(Resolve(CssProperty.StringSet));
	}

	public DescriptorHolder GetSpeechRate()
	{
		return DescriptorHolder.Create(Resolve(CssProperty.SpeechRate));
	}

	public WeightedOwner GetTabSize()
	{
		return GetDescriptor(CssProperty.TabSize);
	}

	public SourceBinding GetTextCombineUpright()
	{
		return SourceBinding.Create(Resolve(CssProperty.TextCombineUpright));
	}

	public TextDecorationColorProvider GetTextAlign()
	{
		return TextDecorationColorProvider.Create(this);
	}

	public TextEmphasisProperties GetTextDecorationLine()
	{
		return TextEmphasisProperties.Create(this);
	}

	public WeightedOwner GetTextIndent()
	{
		return GetDescriptor(CssProperty.TextIndent);
	}

	public EntryCollection8 GetTextOverflow()
	{
		return EntryCollection8.Create(Resolve(CssProperty.TextOverflow));
	}

	public ParsedEntity GetTextShadow()
	{
		return ParsedEntity.Create(Resolve(CssProperty.TextShadow));
	}

	/// <summary>
	/// Returns a new InitialValues that does not depend on this style's state.
	/// </summary>
	public InitialValues CreateInitial()
	{
		return new InitialValues();
	}

	public OriginPoint GetTransformOrigin()
	{
		return OriginPoint.Create(Resolve(CssProperty.TransformOrigin));
	}

	public TransitionStyle GetTransform()
	{
		return TransitionStyle.Create(this);
	}

	public ResourceWrapper GetTop()
	{
		return ResourceWrapper.Create(Resolve(CssProperty.Top));
	}

	public EldeTixSource GetVerticalAlign()
	{
		return EldeTixSource.Create(Resolve(CssProperty.VerticalAlign));
	}

	public PaletteHolder GetVolume()
	{
		return PaletteHolder.Create(Resolve(CssProperty.Volume));
	}

	public ViewportReference GetVoiceBalance()
	{
		return ViewportReference.Create(Resolve(CssProperty.VoiceBalance));
	}

	public ParserWrapper GetVoiceDuration()
	{
		return ParserWrapper.Create(Resolve(CssProperty.VoiceDuration));
	}

	/// <summary>
	/// Like GetQuotesList, this returns a freshly created item list built from the resolved
	/// voice-family value.
	/// </summary>
	public System.Collections.Generic.IList<EnumValueList.Item> GetVoiceFamilyList()
	{
		return EnumValueList.Create(Resolve(CssProperty.VoiceFamily)).Items();
	}

	public int GetWidows()
	{
		return (int)GetDescriptor(CssProperty.Widows).Weight();
	}

	public ResourceWrapper GetWidth()
	{
		return ResourceWrapper.Create(Resolve(CssProperty.Width));
	}

	public ProfileDefaultEntry GetWordSpacing()
	{
		return ProfileDefaultEntry.Create(Resolve(CssProperty.WordSpacing));
	}

	public ResourceWrapper GetZIndex()
	{
		return ResourceWrapper.Create(Resolve(CssProperty.ZIndex));
	}

	/// <summary>
	/// Same lookup as GetColor, available to internal callers.
	/// </summary>
	internal Color2 GetColorOrDefault()
	{
		return GetRecord(CssProperty.Color);
	}

	public static CssStyle Create(IDrawingDocument document)
	{
		return new CssStyle(document);
	}

	/// <summary>
	/// Tests only whether the slot's flag object is non-null; it does not resolve or check the
	/// value itself.
	/// </summary>
	public bool HasProperty(CssProperty property)
	{
		int num = resolver.GetPropertyIndex(property);
		return flags.GetObject(num) != null;
	}

	/// <summary>
	/// Converts the property to its resolver index, then computes the value with this style's
	/// fallback string. The document is passed as IResourceStore through `as`, so it arrives as
	/// null when the document does not implement that interface.
	/// </summary>
	internal override CodedValue Resolve(CssProperty key)
	{
		int cssPropertyIndex = resolver.GetPropertyIndex(key);
		return resolver.GetComputedValue(document as IResourceStore, fallbackValue, cssPropertyIndex);
	}

	/// <summary>
	/// Same lookup as Resolve(key), but the caller's default replaces the style's fallback value.
	/// </summary>
	internal override CodedValue Resolve(CssProperty key, string defaultValue)
	{
		int cssPropertyIndex = resolver.GetPropertyIndex(key);
		return resolver.GetComputedValue(document as IResourceStore, defaultValue, cssPropertyIndex);
	}

	/// <summary>
	/// Builds a variant style on the same document for the given pseudo-selector. Caching, if any,
	/// is left to the caller, as BeforeStyle and AfterStyle do.
	/// </summary>
	private CssStyle GetPseudoStyle(PseudoClassKind pseudoSelector)
	{
		return new CssStyle(document, pseudoSelector);
	}

	/// <summary>
	/// Shares the live flag table and resolver rather than copying them, so enumeration reflects
	/// the flags as they stand when each enumerator scans.
	/// </summary>
	public PropertyList GetProperties()
	{
		return new PropertyList(flags, resolver);
	}
}
