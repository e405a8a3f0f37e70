using System;
using System.Text;

/// <summary>
/// Holds a non-negative width and height together with a label.
/// </summary>
[ArrayLayout(ClassKind.Sequential)]
internal sealed class PageMargins : NamedSetting {
	[Length] private float width;

	[Length] private float height;

	private string label;

	/// <summary>
	/// Width and height start at 0 and Label starts at null.
	/// </summary>
	[ConstructorMarker]
	public PageMargins() : base(ResourceCache.Lookup(596771641), ResourceCache.Lookup(596771629)) { }

	/// <summary>
	/// Both arguments are checked here, and the setters check again with their own parameter names.
	/// </summary>
	public PageMargins(float originX, float originY) : this() {
		if (originX < 0.0) {
			throw new ArgumentOutOfRangeException(ResourceCache.Lookup(596771705), ResourceCache.Lookup(596771692));
		}

		if (originY < 0.0) {
			throw new ArgumentOutOfRangeException(ResourceCache.Lookup(596771508), ResourceCache.Lookup(596771515));
		}

		SetWidth(originX);
		SetHeight(originY);
	}

	/// <summary>
	/// Gets the width.
	/// </summary>
	public float GetWidth() {
		return width;
	}

	/// <summary>
	/// Sets the width.
	/// </summary>
	/// <exception cref="ArgumentOutOfRangeException">
	/// Thrown when <paramref name="value"/> is less than 0.
	/// </exception>
	public void SetWidth(float value) {
		// NaN is not less than 0, so NaN passes and is stored.
		if (value < 0.0) {
			throw new ArgumentOutOfRangeException(ResourceCache.Lookup(596771456), ResourceCache.Lookup(596771692));
		}

		width = value;
	}

	/// <summary>
	/// Gets the height.
	/// </summary>
	public float GetHeight() {
		return height;
	}

	/// <summary>
	/// Sets the height.
	/// </summary>
	/// <exception cref="ArgumentOutOfRangeException">
	/// Thrown when <paramref name="value"/> is less than 0.
	/// </exception>
	public void SetHeight(float value) {
		if (value < 0.0) {
			throw new ArgumentOutOfRangeException(ResourceCache.Lookup(596771575), ResourceCache.Lookup(596771515));
		}

		height = value;
	}

	/// <summary>
	/// Gets or sets the label.
	/// </summary>
	[Length]
	public string Label { get => label; set => label = value; }

	/// <summary>
	/// One looked-up format is used for all three lines, with the line break passed as an argument.
	/// A null Label formats as empty text.
	/// </summary>
	public override string Describe() {
		StringBuilder stringBuilder = new StringBuilder();
		LengthValue converterX = new LengthValue(GetWidth());
		LengthValue converterY = new LengthValue(GetHeight());

		stringBuilder.AppendFormat(ResourceCache.Lookup(596776933), ResourceCache.Lookup(596771578), converterX.Describe(), '\n');
		stringBuilder.AppendFormat(ResourceCache.Lookup(596776933), ResourceCache.Lookup(596771564), converterY.Describe(), '\n');
		stringBuilder.AppendFormat(ResourceCache.Lookup(596776933), ResourceCache.Lookup(596771550), Label, '\n');
		return stringBuilder.ToString();
	}
}
