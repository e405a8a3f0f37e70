/*
 * Exposes the computed CSS values of one styled node, or of one pseudo-element of it, through one
 * accessor per property or property group. Single-property accessors map a CssProperty2 key to an
 * index through the StyleResolver, let it compute the value for the config node under this
 * instance's pseudo-element name, and wrap the result in a typed holder. Group accessors instead
 * pass the whole style to a reader's Create factory. Pseudo-element styles are new ComputedStyle
 * instances over the same config. Nested types enumerate or test the property indices whose
 * scope.bmmy entry is non-null.
 */
using System.Collections.Generic;
using PseudoElementType = Aspose.Css.Model.PseudoElementType;

internal sealed partial class ComputedStyle : CssPropertyRules
{
	/// <summary>
	/// A reusable sequence over the property keys present in a scope. Every GetEnumerator call
	/// starts a fresh PropertyEnumerator at index zero, so the sequence can be walked more than
	/// once, and each walk tests the scope at the moment it runs.
	/// </summary>
	public sealed class PropertyEnumerable : IEnumerable<CssProperty2>
	{
		private readonly StyleResolver resolver;

		private readonly StyleScope scope;

		internal PropertyEnumerable(StyleScope styleScope, StyleResolver styleResolver)
		{
			#region 方法体

			scope = styleScope;
			resolver = styleResolver;

			#endregion
		}

		public IEnumerator<CssProperty2> GetEnumerator()
		{
			#region 方法体

			return new PropertyEnumerator(scope, resolver);

			#endregion
		}

		/// <summary>
		/// Non-generic form required by IEnumerable; it forwards to the generic version so both
		/// forms yield the same keys.
		/// </summary>
		System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
		{
			#region 方法体

			return GetEnumerator();

			#endregion
		}
	}

	/// <summary>
	/// Walks property indices from 0 to count-1 and yields the key of each index whose scope.bmmy
	/// entry is non-null, skipping the rest.
	/// </summary>
	private sealed class PropertyEnumerator : IEnumerator<CssProperty2>
	{
		/// <summary>
		/// Captured once from the resolver when the enumerator is built, so a later change in
		/// GetPropertyCount does not move where this walk stops.
		/// </summary>
		private readonly int count;
		private StyleResolver resolver;
		/// <summary>
		/// Next index to test; it is advanced past each yielded index so the following MoveNext
		/// resumes after it.
		/// </summary>
		private int position;
		private StyleScope scope;

		private CssProperty2 current;

		public PropertyEnumerator(StyleScope styleScope, StyleResolver styleResolver)
		{
			#region 方法体

			scope = styleScope;
			resolver = styleResolver;
			count = styleResolver.GetPropertyCount();

			#endregion
		}

		/// <summary>
		/// Only drops the scope and resolver references; nothing else is released.
		/// </summary>
		public void Dispose()
		{
			#region 方法体

			scope = null;
			resolver = null;

			#endregion
		}

		/// <summary>
		/// Example: with count 4 and non-null entries only at 1 and 3, the first call skips 0,
		/// yields the key for 1 and leaves position at 2. The second call yields 3 and leaves 4.
		/// The third finds position equal to count and returns false, as does every later call.
		/// </summary>
		public bool MoveNext()
		{
			while (position < count)
			{
				if (scope.bmmy(position) != null)
				{
					current = resolver.GetKeyByIndex(position);
					position++;
					return true;
				}

				position++;
			}

			return false;
		}

		public void Reset()
		{
			#region 方法体

			// Only the index is rewound; current keeps the last yielded key until the next
			// successful MoveNext.
			position = 0;

			#endregion
		}

		/// <summary>
		/// Returns the key stored by the last successful MoveNext, or the default CssProperty2
		/// before any such call.
		/// </summary>
		public CssProperty2 Current
		{
			get
			{
				if (position == -1)
					return default(CssProperty2);
				return current;
			}
		}

		object System.Collections.IEnumerator.Current
		{
			#region 方法体

			get { return Current; }

			#endregion
		}
	}

	/// <summary>
	/// Answers presence queries for one scope, using the same non-null scope.bmmy test as
	/// HasProperty and the enumerator.
	/// </summary>
	internal sealed class PropertySetFilter
	{
		private readonly StyleResolver resolver;

		private readonly StyleScope scope;

		private IDocumentSession session;

		internal PropertySetFilter(StyleScope styleScope, IDocumentSession documentSession)
		{
			#region 方法体

			scope = styleScope;
			// The resolver comes from the session's document through an as-cast, so it is null
			// when that document is not a StyleResolver.
			resolver = documentSession.GetDocument() as StyleResolver;
			session = documentSession;

			#endregion
		}

		public bool IsSet(CssProperty2 property)
		{
			#region 方法体

			return scope.bmmy(resolver.GetIndexByKey(property)) != null;

			#endregion
		}
	}

	/// <summary>
	/// ThreadStatic gives each thread its own copy, starting at 0, so GetDepth and SetDepth read
	/// and write only the calling thread's value.
	/// </summary>
	[System.ThreadStatic]
	static int depth;

	private readonly IDocumentSession session;
	private readonly IScopedConfig config;
    private readonly StyleResolver resolver;
    private readonly string pseudoElementName;

	private readonly StyleScope scope;

	/// <summary>
	/// Cache slots filled on first use by AfterStyle, BeforeStyle and Content; once set, they are
	/// returned by every later call on this instance.
	/// </summary>
	private ComputedStyle afterStyle;

	private ComputedStyle beforeStyle;

	private ContentSequence contentSequence;

	/// <summary>
	/// Builds the style for the node itself, with no pseudo-element, by delegating to the
	/// two-argument constructor with PseudoElementType.Undefined.
	/// </summary>
	internal ComputedStyle(IScopedConfig scopedConfig)
		: this(scopedConfig, PseudoElementType.Undefined)
	{
		#region 方法体

		#endregion
	}

    /// <summary>
    /// Returns a new filter bound to this style's scope and session. The filter takes its resolver
    /// from the session's document rather than from this style's resolver field.
    /// </summary>
    internal ComputedStyle.PropertySetFilter GetSetFilter() {
    #region 方法体
    
    return new ComputedStyle.PropertySetFilter(scope, session);
    
    #endregion
    }

    /// <summary>
    /// Unlike BeforeStyle and AfterStyle, this accessor and the other pseudo-style accessors here
    /// build a new ComputedStyle on every call, so repeated calls return distinct objects.
    /// </summary>
    public ComputedStyle FirstLineStyle()
    {
    #region 方法体

    return CreatePseudoStyle(PseudoElementType.FirstLine);

    #endregion
    }

    public ComputedStyle FirstLetterStyle()
    {
    #region 方法体

    return CreatePseudoStyle(PseudoElementType.FirstLetter);

    #endregion
    }

    public static int GetDepth() {
        #region 方法体
        
        return depth;
        
        #endregion
    }
    public static void SetDepth(int value) {
        #region 方法体
        
        depth = value;
        
        #endregion
    }
    /// <summary>
    /// The first call creates the Before pseudo-style and stores it; later calls return that stored
    /// instance.
    /// </summary>
    public ComputedStyle BeforeStyle() {
        #region 方法体
        
        if (beforeStyle == null)
            return beforeStyle = CreatePseudoStyle(PseudoElementType.Before);

        return beforeStyle;
        
        #endregion
    }
    public ComputedStyle AfterStyle() {
        #region 方法体
        
        if (afterStyle == null)
            return afterStyle = CreatePseudoStyle(PseudoElementType.After);

        return afterStyle;
        
        #endregion
    }

    public ComputedStyle LinkStyle() {
    #region 方法体
    
    return CreatePseudoStyle(PseudoElementType.Link);
    
    #endregion
    }

    public ComputedStyle TargetStyle()
    {
    #region 方法体

    return CreatePseudoStyle(PseudoElementType.Target);

    #endregion
    }

    public ComputedStyle VisitedStyle()
    {
    #region 方法体

    return CreatePseudoStyle(PseudoElementType.Visited);

    #endregion
    }

    public ComputedStyle ActiveStyle()
    {
    #region 方法体

    return CreatePseudoStyle(PseudoElementType.Active);

    #endregion
    }
    public ComputedStyle DefaultStyle() {
    #region 方法体
    
    return CreatePseudoStyle(PseudoElementType.Default);
    
    #endregion
    }

    public ComputedStyle SelectionStyle()
    {
    #region 方法体

    return CreatePseudoStyle(PseudoElementType.Selection);

    #endregion
    }

    public ComputedStyle MarkerStyle()
    {
    #region 方法体

    return CreatePseudoStyle(PseudoElementType.Marker);

    #endregion
    }

    /// <summary>
    /// Group accessors like this one pass this style itself to a Create factory rather than a
    /// single ResolveValue result.
    /// </summary>
    public AnimationStyleReader Background()
    {
    #region 方法体

        return AnimationStyleReader.Create(this);
    
    #endregion
    }

    /// <summary>
    /// Single-property accessors like this one resolve one CssProperty2 through ResolveValue, so
    /// the value reflects this instance's pseudo-element name, and then wrap it with the holder
    /// type's factory.
    /// </summary>
    public AlignmentAdjustmentHolder AlignmentAdjust()
    {
    #region 方法体

    return AlignmentAdjustmentHolder.Create(ResolveValue(CssProperty2.AlignmentAdjust));

    #endregion
    }
    public BackgroundResult Azimuth() {
    #region 方法体
    
    return BackgroundResult.Create(ResolveValue(CssProperty2.Azimuth));

    #endregion
    }

    public BackgroundStyleAccessor Border()
    {
    #region 方法体

    return BackgroundStyleAccessor.Create(this);

    #endregion
    }

    public StyleValueHolder BaselineShift()
    {
    #region 方法体

    return StyleValueHolder.Create(ResolveValue(CssProperty2.BaselineShift));

    #endregion
    }

    public ElementStyleReader Bounds()
    {
    #region 方法体

    return ElementStyleReader.Create(this);

    #endregion
    }

    public BookmarkNode BorderStyle()
    {
    #region 方法体

    return BookmarkNode.Create(this);

    #endregion
    }

    public ProfileWrapper Bottom()
    {
    #region 方法体

    return ProfileWrapper.Create(ResolveValue(CssProperty2.Bottom));

    #endregion
    }

    public ehq Clip()
    {
    #region 方法体

    return ehq.ayvp(ResolveValue(CssProperty2.Clip));

    #endregion
    }

    public BoundsDescriptor Crop()
    {
    #region 方法体

    return BoundsDescriptor.Create(ResolveValue(CssProperty2.Crop));

    #endregion
    }

    /// <summary>
    /// Reads the Color property through GetColor; the internal parameterless GetColor() further
    /// down returns the same value.
    /// </summary>
    public System.Drawing.Color ColorValue()
    {
    #region 方法体

    return GetColor(CssProperty2.Color);

    #endregion
    }

    /// <summary>
    /// On the first call, combines the resolved Content and Quotes values into one sequence and
    /// caches it, so each of these two properties is resolved at most once per instance through
    /// this method.
    /// </summary>
    public ContentSequence Content()
    {
    #region 方法体

    if (contentSequence == null)
        return contentSequence = ContentSequence.Create(ResolveValue(CssProperty2.Content), ResolveValue(CssProperty2.Quotes));

    return contentSequence;

    #endregion
    }

    public ColumnLayout Counters() {
    #region 方法体
    
    return ColumnLayout.Create(this);
    
    #endregion
    }

	public jld CueAfter()
	{
		#region 方法体

		return jld.clux(ResolveValue(CssProperty2.CueAfter));

		#endregion
	}

	public jld CueBefore()
	{
		#region 方法体

		return jld.clux(ResolveValue(CssProperty2.CueBefore));

		#endregion
	}
    public CursorInfo Cursor() {
        #region 方法体
        
        return CursorInfo.Create(ResolveValue(CssProperty2.Cursor));
        
        #endregion
    }

    public PathCollection BoxShadow()
    {
    #region 方法体

    return PathCollection.Create(ResolveValue(CssProperty2.BoxShadow));

    #endregion
    }

    public DisplayInfo Display()
    {
    #region 方法体

    return DisplayInfo.Create(ResolveValue(CssProperty2.Display));

    #endregion
    }
  
    public DropInitialProperties Filter()
    {
    #region 方法体

    return DropInitialProperties.Create(this);

    #endregion
    }

    public jld Icon()
    {
    #region 方法体

    return jld.clux(ResolveValue(CssProperty2.Icon));

    #endregion
    }
    /// <summary>
    /// GetUnit-based accessors return the measure itself instead of wrapping a ResolveValue result.
    /// </summary>
    public CssMeasure ImageOrientation() {
        #region 方法体

        return GetUnit(CssProperty2.ImageOrientation);

        #endregion
    }

    public LayerFlagsReader ImageResolution()
    {
    #region 方法体

    return LayerFlagsReader.Create(ResolveValue(CssProperty2.ImageResolution));

    #endregion
    }

    public ElementTypeInfo InlineBoxAlign()
    {
    #region 方法体

    return ElementTypeInfo.Create(ResolveValue(CssProperty2.InlineBoxAlign));

    #endregion
    }

    public RotationValueInfo Elevation()
    {
    #region 方法体

    return RotationValueInfo.Create(ResolveValue(CssProperty2.Elevation));

    #endregion
    }

    public BoxValuePair FloatOffset()
    {
    #region 方法体

    return BoxValuePair.Create(ResolveValue(CssProperty2.FloatOffset));

    #endregion
    }

    public FlexItem Flow()
    {
    #region 方法体

    return FlexItem.Create(this);

    #endregion
    }
    public FontPropertyAccessor Font() {
    #region 方法体
    
    return FontPropertyAccessor.Create(this);
    
    #endregion
    }

    public GridStyleReader Grid()
    {
    #region 方法体

    return GridStyleReader.Create(this);

    #endregion
    }

    public ProfileWrapper Height()
    {
    #region 方法体

    return ProfileWrapper.Create(ResolveValue(CssProperty2.Height));

    #endregion
    }

    public eab Hyphens()
    {
    #region 方法体

    return eab.awzu(this);

    #endregion
    }

    public ProfileWrapper Left()
    {
    #region 方法体

    return ProfileWrapper.Create(ResolveValue(CssProperty2.Left));

    #endregion
    }

    public ResolvedTypeInfo LetterSpacing()
    {
    #region 方法体

    return ResolvedTypeInfo.Create(ResolveValue(CssProperty2.LetterSpacing));

    #endregion
    }

    public ResolvedFontSource LineHeight()
    {
    #region 方法体

    return ResolvedFontSource.Create(ResolveValue(CssProperty2.LineHeight));

    #endregion
    }
    public ContextWrapper4 ListStyle() {
    #region 方法体
    
    return ContextWrapper4.Create(this);
    
    #endregion
    }

    public jkp Margin() {
    #region 方法体
    
    return jkp.clrv(this);
    
    #endregion
    }

	public imu Mask()
	{
		#region 方法体

		return imu.cfqz(this);

		#endregion
	}

    public ExtendedResourceBlock MaxHeight()
    {
    #region 方法体

    return ExtendedResourceBlock.Create(ResolveValue(CssProperty2.MaxHeight));

    #endregion
    }

    public ExtendedResourceBlock MaxWidth()
    {
    #region 方法体

    return ExtendedResourceBlock.Create(ResolveValue(CssProperty2.MaxWidth));

    #endregion
    }

    public ExtendedResourceBlock MinHeight()
    {
    #region 方法体

    return ExtendedResourceBlock.Create(ResolveValue(CssProperty2.MinHeight));

    #endregion
    }

    public ExtendedResourceBlock MinWidth()
    {
    #region 方法体

    return ExtendedResourceBlock.Create(ResolveValue(CssProperty2.MinWidth));

    #endregion
    }

    public eix MoveTo()
    {
    #region 方法体

    return eix.azbv(ResolveValue(CssProperty2.MoveTo));

    #endregion
    }

    public ShorthandPair ObjectPosition()
    {
    #region 方法体

    return ShorthandPair.Create(ResolveValue(CssProperty2.ObjectPosition));

    #endregion
    }
    public MarqueeAnimation Outline() {
    #region 方法体
    
    return MarqueeAnimation.Create(this);
    
    #endregion
    }

	public float Opacity()
	{
		#region 方法体

		return GetUnit(CssProperty2.Opacity).GetValue();

		#endregion
	}

    /// <summary>
    /// The cast to int truncates toward zero, so a stored 2.9 becomes 2 and -1.5 becomes -1. Order
    /// and Widows convert the same way.
    /// </summary>
    public int Orphans()
    {
        #region 方法体

        return (int)GetUnit(CssProperty2.Orphans).GetValue();

        #endregion
    }
    public int Order() {
        #region 方法体
        
        return (int)GetUnit(CssProperty2.Order).GetValue();
        
        #endregion
    }

    public eit Padding()
    {
    #region 方法体

    return eit.azbn(this);

    #endregion
    }

    public OverflowYAccessor Page()
    {
    #region 方法体

    return OverflowYAccessor.bdqe(this);

    #endregion
    }
    public PaddingAccessor Pause() {
    #region 方法体
    
    return PaddingAccessor.Create(this);
    
    #endregion
    }

    public aku Position()
    {
    #region 方法体

    return aku.Create(this);

    #endregion
    }

    public CssMeasure PitchRange() {
        #region 方法体
        
        return GetUnit(CssProperty2.PitchRange);
        
		#endregion
    }
	public PitchedFontValue Pitch()
	{
		#region 方法体

		return PitchedFontValue.Create(ResolveValue(CssProperty2.Pitch));

		#endregion
	}

	public CssUrlReader PlayDuringSound()
	{
		#region 方法体

		return CssUrlReader.Create(ResolveValue(CssProperty2.PlayDuring));

		#endregion
	}

	/// <summary>
	/// Returns the PlayDuring measure itself, while PlayDuringSound wraps the resolved value of the
	/// same property.
	/// </summary>
	public CssLength PlayDuringRaw()
	{
		#region 方法体

		return GetUnit(CssProperty2.PlayDuring);

		#endregion
	}
	public kkk PerspectiveOrigin()
	{
		#region 方法体

		return kkk.csty(ResolveValue(CssProperty2.PerspectiveOrigin));

		#endregion
	}

    /// <summary>
    /// Builds a key-value list from the resolved Quotes value and returns its pairs; unlike
    /// Content, this result is not cached.
    /// </summary>
    public IList<KeyValueListValue.NameValuePair> QuoteList()
    {
        #region 方法体
        
        return KeyValueListValue.Create(ResolveValue(CssProperty2.Quotes)).GetPairs();
        
        #endregion
    }

    public RestSpacingValue Radius()
    {
    #region 方法体

    return RestSpacingValue.Create(this);

    #endregion
    }

	public CssMeasure Richness()
	{
		#region 方法体

		return GetUnit(CssProperty2.Richness);

		#endregion
	}

    public ProfileWrapper Right()
    {
    #region 方法体

    return ProfileWrapper.Create(ResolveValue(CssProperty2.Right));

    #endregion
    }

	public CssMeasure Rotation()
	{
		#region 方法体

		return GetUnit(CssProperty2.Rotation);

		#endregion
	}

	public ColorPairEntry RotationPoint()
	{
		#region 方法体

		return ColorPairEntry.Create(ResolveValue(CssProperty2.RotationPoint));

		#endregion
	}

	public ContextWrapper Ruby()
	{
		#region 方法体

		return ContextWrapper.Create(this);

		#endregion
	}

	public CssMeasure Stress()
	{
		#region 方法体

		return GetUnit(CssProperty2.Stress);

		#endregion
	}

    public abm StringSet()
    {
    #region 方法体

    return abm.wjz(ResolveValue(CssProperty2.StringSet));

    #endregion
    }

	public SpeechRateHolder SpeechRate()
	{
		#region 方法体

		return SpeechRateHolder.Create(ResolveValue(CssProperty2.SpeechRate));

		#endregion
	}

	public CssMeasure TabSize()
	{
		#region 方法体

		return GetUnit(CssProperty2.TabSize);

		#endregion
	}
	public DisplayFlagValue TextCombineUpright()
	{
		#region 方法体

		return DisplayFlagValue.Create(ResolveValue(CssProperty2.TextCombineUpright));

		#endregion
	}

	public DecorationStyle TextDecoration()
	{
		#region 方法体

		return DecorationStyle.Create(this);

		#endregion
	}

    public TextEmphasis TextEmphasis()
    {
    #region 方法体

        return global::TextEmphasis.Create(this);
    #endregion
    }


    public CssMeasure TextIndent()
    {
        #region 方法体

        return GetUnit(CssProperty2.TextIndent);

        #endregion
    }


    public ClassNameList TextOverflow()
    {
        #region 方法体

        return ClassNameList.Create(ResolveValue(CssProperty2.TextOverflow));

        #endregion
    }

    public ResolvedStyle TextShadow()
    {
    #region 方法体

    return ResolvedStyle.Create(ResolveValue(CssProperty2.TextShadow));

    #endregion
    }

    /// <summary>
    /// Reads no property of this style; every call returns a new ItemCollection6 built by its
    /// parameterless constructor.
    /// </summary>
    public ItemCollection6 LayoutSettings() {
        #region 方法体
        
        return new ItemCollection6();
        
        #endregion
    }

    public kkk TransformOrigin()
    {
    #region 方法体

    return kkk.csty(ResolveValue(CssProperty2.TransformOrigin));

    #endregion
    }

    public TransitionStyle Transition()
    {
    #region 方法体

    return TransitionStyle.Create(this);

    #endregion
    }

    public ProfileWrapper Top()
    {
    #region 方法体

    return ProfileWrapper.Create(ResolveValue(CssProperty2.Top));

    #endregion
    }

	public InlineVerticalAlignState VerticalAlign()
	{
		#region 方法体

		return InlineVerticalAlignState.Create(ResolveValue(CssProperty2.VerticalAlign));

		#endregion
	}

	public VolumeResult Volume()
	{
		#region 方法体

		return VolumeResult.Create(ResolveValue(CssProperty2.Volume));

		#endregion
	}

    public CssValueHolder VoiceBalance()
    {
    #region 方法体

    return CssValueHolder.Create(ResolveValue(CssProperty2.VoiceBalance));

    #endregion
    }

	public dmo VoiceDuration()
	{
		#region 方法体

		return dmo.asjd(ResolveValue(CssProperty2.VoiceDuration));

		#endregion
	}

    /// <summary>
    /// Resolves VoiceFamily, builds a VoiceList from it and returns that list's voices.
    /// </summary>
    public IList<VoiceList.VoiceSpec> VoiceFamilies()
    {
        #region 方法体
        
        return VoiceList.Create(ResolveValue(CssProperty2.VoiceFamily)).GetVoices();
        
        #endregion
    }

    public int Widows()
    {
    #region 方法体

    return (int)GetUnit(CssProperty2.Widows).GetValue();

    #endregion
    }
    public ProfileWrapper Width() {
        #region 方法体
        
        return ProfileWrapper.Create(ResolveValue(CssProperty2.Width));
        
        #endregion
    }

    public ResolvedTypeInfo WordSpacing()
    {
    #region 方法体

    return ResolvedTypeInfo.Create(ResolveValue(CssProperty2.WordSpacing));

    #endregion
    }

    public ProfileWrapper ZIndex()
    {
    #region 方法体

    return ProfileWrapper.Create(ResolveValue(CssProperty2.ZIndex));

    #endregion
    }

    internal System.Drawing.Color GetColor()
    {
    #region 方法体

    return GetColor(CssProperty2.Color);

    #endregion
    }
    /// <summary>
    /// Factory for a style with no pseudo-element; it is equivalent to calling the one-argument
    /// constructor.
    /// </summary>
    public static ComputedStyle Create(IScopedConfig scopedConfig)
    {
        #region 方法体

        return new ComputedStyle(scopedConfig);
        #endregion
    }

    /// <summary>
    /// Same presence test as PropertySetFilter.IsSet, but it uses this style's own resolver field.
    /// </summary>
    public bool HasProperty(CssProperty2 property)
    {
        #region 方法体

        int index = resolver.GetIndexByKey(property);
        return null != scope.bmmy(index);

        #endregion
    }

    /// <summary>
    /// Looks up the property's index in the resolver and asks the resolver to compute the value for
    /// the config node under this instance's pseudo-element name. Config is passed through an
    /// as-cast, so a config that is not a StyleNode reaches ComputeValue as null.
    /// </summary>
    internal override ValueCodeBase ResolveValue(CssProperty2 property)
    {
        #region 方法体

        var i = resolver.GetIndexByKey(property);
        return resolver.ComputeValue(config as StyleNode, pseudoElementName, i);

        #endregion
    }

    /// <summary>
    /// Does the same lookup, but computes the value for the given pseudo-element name instead of
    /// this instance's. One style can therefore read another pseudo-element's value for the same
    /// node.
    /// </summary>
    internal override ValueCodeBase ResolveValue(CssProperty2 property, string name)
    {
    #region 方法体

    var i = resolver.GetIndexByKey(property);
    return resolver.ComputeValue(config as StyleNode, name, i);

    #endregion
    }


    /// <summary>
    /// Each pseudo style is built from this instance's config, so the pseudo-element type is the
    /// only argument that differs from the node's own style.
    /// </summary>
    private ComputedStyle CreatePseudoStyle(PseudoElementType pseudoElement) {
    #region 方法体
    
    return new ComputedStyle(config, pseudoElement);
    
    #endregion
    }
    
    /// <summary>
    /// Each call wraps the current scope and resolver in a new enumerable; presence is tested
    /// lazily during enumeration.
    /// </summary>
    public ComputedStyle.PropertyEnumerable GetProperties() {
    #region 方法体
    
    return new ComputedStyle.PropertyEnumerable(scope, resolver);
    
    #endregion
    }


}
