/// <summary>
/// Holds fifteen formatting values for a table cell, each starting from a default that
/// CellProperties.GetDefault supplies once under a numeric key, with margin defaults passed through
/// UnitConverter.ConvertTwips. Every setter calls ThrowIfHashed before it writes. Equals and
/// HashCoreFields read the same fifteen values through the getters, so the two must stay in step.
/// CopyCellFormat builds a copy by running every setter on a fresh instance, passing shading and
/// borders through their Clone methods, while GetShading and GetBorders create a collection bound
/// to GetSource() only when their field is null.
/// </summary>
internal sealed class CellFormat2 : StyleRef2 {
	/// <summary>
	/// No default lookup exists for noWrap and allowBreak, so both start false.
	/// </summary>
	private bool noWrap;

	private bool allowBreak;

	[ZenbeMex.XAttr.MemberMarker]
	private BorderCollection3 borders = DefaultBorders;

	[ZenbeMex.XAttr.MemberMarker]
	private BorderCollection2 shading = DefaultShading;

	private ZenbeMex.TextOrientation textDirection = DefaultTextDirection;

	private bool fitText = DefaultFitText;

	private bool mergedWithPrevious = DefaultMergedWithPrevious;

	private ZenbeMex.Tables.PreferredWidth preferredWidth = DefaultPreferredWidth;

	private ZenbeMex.Tables.CellVerticalAlignment verticalAlignment = DefaultVerticalAlignment;

	private int leftMargin = DefaultLeftMargin;

	private int rightMargin = DefaultRightMargin;

	private int topMargin = DefaultTopMargin;

	private int bottomMargin = DefaultBottomMargin;

	/// <summary>
	/// Both fallbacks start from the same converted defaults as leftMargin and topMargin, but they
	/// are stored, compared and hashed on their own.
	/// </summary>
	private int leftMarginFallback = DefaultLeftMargin;

	private int topMarginFallback = DefaultTopMargin;

	/// <summary>
	/// The shared defaults are built with a null source and true, while the collections that
	/// GetShading and GetBorders build lazily use GetSource() and false.
	/// </summary>
	private static readonly BorderCollection3 DefaultBorders = new BorderCollection3(null, true);

	private static readonly BorderCollection2 DefaultShading = new BorderCollection2(null, true);

	/// <summary>
	/// Each default is read by numeric key and cast to the field's type; a value of another type
	/// would make the cast throw while the type is initialized, which fails every later use of
	/// CellFormat2.
	/// </summary>
	private static readonly ZenbeMex.TextOrientation DefaultTextDirection = (ZenbeMex.TextOrientation)CellProperties.GetDefault(3050);

	private static readonly bool DefaultFitText = (bool)CellProperties.GetDefault(3180);

	/// <summary>
	/// The merge default is reduced to a bool: it is true only when the stored CellMerge is
	/// Previous, so every other merge value becomes false.
	/// </summary>
	private static readonly bool DefaultMergedWithPrevious = (ZenbeMex.Tables.CellMerge)CellProperties.GetDefault(3030) == ZenbeMex.Tables.CellMerge.Previous;

	private static readonly ZenbeMex.Tables.PreferredWidth DefaultPreferredWidth = (ZenbeMex.Tables.PreferredWidth)CellProperties.GetDefault(3020);

	private static readonly ZenbeMex.Tables.CellVerticalAlignment DefaultVerticalAlignment = (ZenbeMex.Tables.CellVerticalAlignment)CellProperties.GetDefault(3060);

	/// <summary>
	/// Margin defaults are read as int and stored only after UnitConverter.ConvertTwips, so the
	/// defaults held here are the converted values, not the raw ones.
	/// </summary>
	private static readonly int DefaultLeftMargin = UnitConverter.ConvertTwips((int)CellProperties.GetDefault(3090));

	private static readonly int DefaultRightMargin = UnitConverter.ConvertTwips((int)CellProperties.GetDefault(3070));

	private static readonly int DefaultTopMargin = UnitConverter.ConvertTwips((int)CellProperties.GetDefault(3100));

	private static readonly int DefaultBottomMargin = UnitConverter.ConvertTwips((int)CellProperties.GetDefault(3080));

	/// <summary>
	/// A reference match returns true at once; otherwise each cast to CellFormat2 runs only after
	/// IsEqualTo(obj) has returned true. Width, shading and borders are compared with
	/// object.Equals, and reading shading or borders may create them lazily on either side during
	/// the comparison.
	/// </summary>
	public override bool Equals(object obj) => obj == (object)this || (this.IsEqualTo(obj) && this.GetVerticalAlignment() == ((CellFormat2)obj).GetVerticalAlignment() && this.GetLeftMargin() == ((CellFormat2)obj).GetLeftMargin() && this.GetRightMargin() == ((CellFormat2)obj).GetRightMargin() && this.GetTopMargin() == ((CellFormat2)obj).GetTopMargin() && this.GetBottomMargin() == ((CellFormat2)obj).GetBottomMargin() && this.GetMergedWithPrevious() == ((CellFormat2)obj).GetMergedWithPrevious() && this.GetFitText() == ((CellFormat2)obj).GetFitText() && this.GetNoWrap() == ((CellFormat2)obj).GetNoWrap() && this.GetTextDirection() == ((CellFormat2)obj).GetTextDirection() && this.GetAllowBreak() == ((CellFormat2)obj).GetAllowBreak() && object.Equals((object)this.GetPreferredWidth(), (object)((CellFormat2)obj).GetPreferredWidth()) && object.Equals((object)this.GetShading(), (object)((CellFormat2)obj).GetShading()) && object.Equals((object)this.GetBorders(), (object)((CellFormat2)obj).GetBorders()) && this.GetTopMarginFallback() == ((CellFormat2)obj).GetTopMarginFallback() && this.GetLeftMarginFallback() == ((CellFormat2)obj).GetLeftMarginFallback());

	/// <summary>
	/// Adding a property to this list but not to Equals, or the other way round, lets two formats
	/// that are equal hash differently.
	/// </summary>
	protected override void HashCoreFields() {
		this.HashInt((int)this.GetVerticalAlignment());
		this.HashInt(this.GetLeftMargin());
		this.HashInt(this.GetRightMargin());
		this.HashInt(this.GetTopMargin());
		this.HashInt(this.GetBottomMargin());
		this.HashBool(this.GetMergedWithPrevious());
		this.HashBool(this.GetFitText());
		this.HashBool(this.GetNoWrap());
		this.HashInt((int)this.GetTextDirection());
		this.HashBool(this.GetAllowBreak());
		this.HashItem<ZenbeMex.Tables.PreferredWidth>(this.GetPreferredWidth());
		this.HashItem<BorderCollection2>(this.GetShading());
		this.HashItem<BorderCollection3>(this.GetBorders());
		this.HashInt(this.GetLeftMarginFallback());
		this.HashInt(this.GetTopMarginFallback());
	}

	internal ZenbeMex.Tables.CellVerticalAlignment GetVerticalAlignment() => verticalAlignment;

	internal void SetVerticalAlignment(ZenbeMex.Tables.CellVerticalAlignment value) {
		// If ThrowIfHashed throws, the field keeps its old value, because the write comes after
		// the check in every setter.
		this.ThrowIfHashed();
		verticalAlignment = value;
	}

	internal int GetLeftMargin() => leftMargin;

	internal void SetLeftMargin(int value) {
		this.ThrowIfHashed();
		leftMargin = value;
	}

	internal int GetLeftMarginFallback() => leftMarginFallback;

	internal void SetLeftMarginFallback(int value) {
		this.ThrowIfHashed();
		leftMarginFallback = value;
	}

	internal int GetRightMargin() => rightMargin;

	internal void SetRightMargin(int value) {
		this.ThrowIfHashed();
		rightMargin = value;
	}

	internal int GetTopMargin() => topMargin;

	internal void SetTopMargin(int value) {
		this.ThrowIfHashed();
		topMargin = value;
	}

	internal int GetTopMarginFallback() => topMarginFallback;

	internal void SetTopMarginFallback(int value) {
		this.ThrowIfHashed();
		topMarginFallback = value;
	}

	internal int GetBottomMargin() => bottomMargin;

	internal void SetBottomMargin(int value) {
		this.ThrowIfHashed();
		bottomMargin = value;
	}

	internal ZenbeMex.Tables.PreferredWidth GetPreferredWidth() => preferredWidth;

	internal void SetPreferredWidth(ZenbeMex.Tables.PreferredWidth value) {
		this.ThrowIfHashed();
		preferredWidth = value;
	}

	internal bool GetMergedWithPrevious() => mergedWithPrevious;

	internal void SetMergedWithPrevious(bool value) {
		this.ThrowIfHashed();
		mergedWithPrevious = value;
	}

	internal bool GetFitText() => fitText;

	internal void SetFitText(bool value) {
		this.ThrowIfHashed();
		fitText = value;
	}

	internal bool GetNoWrap() => noWrap;

	internal void SetNoWrap(bool value) {
		this.ThrowIfHashed();
		noWrap = value;
	}

	internal ZenbeMex.TextOrientation GetTextDirection() => textDirection;

	internal void SetTextDirection(ZenbeMex.TextOrientation value) {
		this.ThrowIfHashed();
		textDirection = value;
	}

	internal bool IsVerticalText() => CellFormat2.IsVerticalOrientation(this.GetTextDirection());

	/// <summary>
	/// Downward, Upward and the two far-east vertical values count as vertical; any other value,
	/// including one outside the enum, gives false.
	/// </summary>
	internal static bool IsVerticalOrientation(ZenbeMex.TextOrientation orientation) {
		bool result;
		switch (orientation) {
		case ZenbeMex.TextOrientation.Downward:
		case ZenbeMex.TextOrientation.Upward:
		case ZenbeMex.TextOrientation.VerticalFarEast:
		case ZenbeMex.TextOrientation.VerticalRotatedFarEast:
			result = true;
			break;
		default:
			result = false;
			break;
		}
		return result;
	}

	[ZenbeMex.XAttr.DisplayName]
	internal BorderCollection2 GetShading() {
		// A new collection is created only when the field is null, which after construction
		// happens only through SetShading(null). Otherwise the stored instance itself is returned,
		// and that is the shared static default until SetShading replaces it.
		if (shading == null) {
			shading = new BorderCollection2(this.GetSource(), false);
		}
		return shading;
	}

	internal void SetShading(BorderCollection2 value) {
		this.ThrowIfHashed();
		shading = value;
	}

	[ZenbeMex.XAttr.DisplayName]
	internal BorderCollection3 GetBorders() {
		if (borders == null) {
			borders = new BorderCollection3(this.GetSource(), false);
		}
		return borders;
	}

	internal void SetBorders(BorderCollection3 value) {
		this.ThrowIfHashed();
		borders = value;
	}

	internal bool GetAllowBreak() => allowBreak;

	internal void SetAllowBreak(bool value) {
		this.ThrowIfHashed();
		allowBreak = value;
	}

	/// <summary>
	/// A null source yields a fresh format that holds only defaults and has null caches. Reading
	/// shading or borders from a non-null source may first create them on that source.
	/// </summary>
	internal static CellFormat2 CopyCellFormat(CellFormat2 source) {
		if (source == null) {
			return new CellFormat2(null);
		}
		// The copy takes the source's GetSource() value, which also becomes the source of any
		// collections it later builds lazily.
		CellFormat2 copy = new CellFormat2(source.GetSource());
		copy.SetVerticalAlignment(source.GetVerticalAlignment());
		copy.SetLeftMargin(source.GetLeftMargin());
		copy.SetRightMargin(source.GetRightMargin());
		copy.SetTopMargin(source.GetTopMargin());
		copy.SetBottomMargin(source.GetBottomMargin());
		copy.SetPreferredWidth(source.GetPreferredWidth());
		copy.SetMergedWithPrevious(source.GetMergedWithPrevious());
		copy.SetFitText(source.GetFitText());
		copy.SetNoWrap(source.GetNoWrap());
		copy.SetTextDirection(source.GetTextDirection());
		copy.SetShading(BorderCollection2.Clone(source.GetShading()));
		copy.SetBorders(BorderCollection3.Clone(source.GetBorders()));
		copy.SetLeftMarginFallback(source.GetLeftMarginFallback());
		copy.SetTopMarginFallback(source.GetTopMarginFallback());
		copy.SetAllowBreak(source.GetAllowBreak());
		return copy;
	}

	/// <summary>
	/// Only passes caches to the base, so every field keeps its declared default.
	/// </summary>
	internal CellFormat2(MappingCaches caches)
		: base(caches) {
	}
}
