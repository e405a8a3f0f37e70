/// <summary>
/// Models the CSS background shorthand as five parts (image, position, size, repeat, color), each
/// starting at its own default and replaceable through setters that reject global values. The
/// shorthand counts as default only when all five parts do. In that case CssText gives "none" and
/// WriteCss emits one "background" declaration. Otherwise CssText joins the non-default parts, and
/// WriteCss hands off to each part's own WriteCss. Equality compares the five parts pairwise with
/// their == operators.
/// </summary>
internal sealed class BackgroundProperty : IValueItem, ICssValue, System.IEquatable<IValueItem>, System.IEquatable<BackgroundProperty>
{
	public const string Name = "background";

	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	private BackgroundImageValue image;

	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	private BackgroundPosition3 position;

	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	private BackgroundSizeValue size;

	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	private BackgroundRepeat repeat;

	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	private BackgroundColorValue color;

	/// <summary>
	/// Every part starts at its default, with position parsed from the keyword pair "left" "top".
	/// </summary>
	public BackgroundProperty()
	{
		image = new BackgroundImageValue();
		position = BackgroundPosition3.ParsePair("left", "top");
		size = BackgroundSizeValue.Default;
		repeat = BackgroundRepeat.Default;
		color = BackgroundColorValue.Color;
	}

	/// <summary>
	/// A null image is swapped for a new empty BackgroundImageValue, so image is never null; size
	/// and color are not taken here and stay at their defaults.
	/// </summary>
	public BackgroundProperty(BackgroundImageValue backgroundImage, BackgroundPosition3 backgroundPosition, BackgroundRepeat backgroundRepeat)
	{
		if (backgroundImage == null) {
			image = new BackgroundImageValue();
		} else {
			image = backgroundImage;
		}

		position = backgroundPosition;
		size = BackgroundSizeValue.Default;
		repeat = backgroundRepeat;
		color = BackgroundColorValue.Color;
	}

	public BackgroundProperty(BackgroundImageValue backgroundImage, BackgroundPosition3 backgroundPosition, BackgroundSizeValue backgroundSize, BackgroundRepeat backgroundRepeat, BackgroundColorValue backgroundColor)
	{
		if (backgroundImage == null) {
			image = new BackgroundImageValue();
		} else {
			image = backgroundImage;
		}

		position = backgroundPosition;
		size = backgroundSize;
		repeat = backgroundRepeat;
		color = backgroundColor;
	}

	[System.Runtime.CompilerServices.SpecialName]
	public string PropertyName()
	{
		return Name;
	}

	[System.Runtime.CompilerServices.SpecialName]
	public bool IsValid()
	{
		return false;
	}

	[System.Runtime.CompilerServices.SpecialName]
	public CssValueKind ValueKind()
	{
		return (CssValueKind)51;
	}

	/// <summary>
	/// Checks run in the order image, position, size, repeat, color and stop at the first
	/// non-default part, so the result is true only when all five are default.
	/// </summary>
	[System.Runtime.CompilerServices.SpecialName]
	public bool IsDefault()
	{
		if (!image.IsDefault()) {
			return false;
		}

		if (!position.IsDefault()) {
			return false;
		}

		if (!size.IsDefault()) {
			return false;
		}

		if (repeat.IsDefault()) {
			return color.IsDefault();
		}

		return false;
	}

	[System.Runtime.CompilerServices.SpecialName]
	public bool IsGlobal()
	{
		return false;
	}

	public BackgroundImageValue GetImage()
	{
		return image;
	}

	/// <summary>
	/// Null resets image to a new BackgroundImageValue rather than storing null, which keeps calls
	/// such as image.IsDefault() in IsDefault and CssText working; a global value throws
	/// ArgumentException naming "value".
	/// </summary>
	public void SetImage(BackgroundImageValue value)
	{
		if (value == null) {
			image = new BackgroundImageValue();
			return;
		}

		if (value.IsGlobal()) {
			throw new System.ArgumentException(string.Format("Specified {0} should not contain a Global value", "background-image"), "value");
		}

		image = value;
	}

	public BackgroundPosition3 GetPosition()
	{
		return position;
	}

	public void SetPosition(BackgroundPosition3 value)
	{
		if (value.IsGlobal()) {
			throw new System.ArgumentException(string.Format("Specified {0} should not contain a Global value", "background-position"), "value");
		}

		position = value;
	}

	public BackgroundSizeValue GetSize()
	{
		return size;
	}

	public void SetSize(BackgroundSizeValue value)
	{
		if (value.IsGlobal()) {
			throw new System.ArgumentException(string.Format("Specified {0} should not contain a Global value", "background-size"), "value");
		}

		size = value;
	}

	public BackgroundRepeat GetRepeat()
	{
		return repeat;
	}

	public void SetRepeat(BackgroundRepeat value)
	{
		if (value.IsGlobal()) {
			throw new System.ArgumentException(string.Format("Specified {0} should not contain a Global value", "background-repeat"), "value");
		}

		repeat = value;
	}

	public BackgroundColorValue GetColor()
	{
		return color;
	}

	public void SetColor(BackgroundColorValue value)
	{
		if (value.IsGlobal()) {
			throw new System.ArgumentException(string.Format("Specified {0} should not contain a Global value", "background-color"), "value");
		}

		color = value;
	}

	[System.Runtime.CompilerServices.SpecialName]
	public string CssText()
	{
		if (IsDefault()) {
			return "none";
		}

		System.Text.StringBuilder sb = new System.Text.StringBuilder();
		if (!image.IsDefault() && !image.IsGlobal()) {
			sb.Append(image.CssText());
		}

		if (!repeat.IsDefault() && !repeat.IsGlobal()) {
			sb.Append(' ');
			sb.Append(repeat.CssText());
		}

		if (!position.IsDefault() && !position.IsGlobal()) {
			sb.Append(' ');
			sb.Append(position.CssText());
		}

		if (!size.IsDefault() && !size.IsGlobal()) {
			sb.Append(' ');
			sb.Append(size.CssText());
		}

		if (!color.IsDefault() && !color.IsGlobal()) {
			sb.Append(' ');
			sb.Append(color.CssText());
		}

		return sb.ToString().Trim();
	}

	public string ToCssString(IStringAttributes styleContext)
	{
		System.Text.StringBuilder stringBuilder = new System.Text.StringBuilder();
		using (System.IO.StringWriter writer = new System.IO.StringWriter(stringBuilder)) {
			WriteCss(styleContext, writer);
		}

		return stringBuilder.ToString();
	}

	public void WriteCss(IStringAttributes styleContext, System.IO.TextWriter writer)
	{
		if (IsDefault()) {
			HtmlSerializer.WriteCssDeclaration(Name, CssText(), styleContext, writer);
			return;
		}

		image.WriteCss(styleContext, writer);
		position.WriteCss(styleContext, writer);
		size.WriteCss(styleContext, writer);
		repeat.WriteCss(styleContext, writer);
		color.WriteCss(styleContext, writer);
	}

	private static bool AreEqual(BackgroundProperty left, BackgroundProperty right)
	{
		if ((object)left == (object)right) {
			return true;
		}

		if ((object)right == null) {
			return false;
		}

		if ((object)left == null) {
			return false;
		}

		return left.image == right.image && left.position == right.position && left.size == right.size && left.repeat == right.repeat && left.color == right.color;
	}

	public bool Equals(BackgroundProperty other)
	{
		return AreEqual(this, other);
	}

	bool System.IEquatable<IValueItem>.Equals(IValueItem other)
	{
		return Equals((object)other);
	}

	public override bool Equals(object obj)
	{
		if (obj == null) {
			return false;
		}

		return AreEqual(this, obj as BackgroundProperty);
	}

	public static bool operator ==(BackgroundProperty left, BackgroundProperty right)
	{
		return AreEqual(left, right);
	}

	public static bool operator !=(BackgroundProperty left, BackgroundProperty right)
	{
		return !AreEqual(left, right);
	}
}
