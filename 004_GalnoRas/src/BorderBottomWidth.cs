/*
 * Represents the CSS border-bottom-width value as a CssValue built around a line width, with
 * shared presets for the thin, medium and thick keywords and for the byte widths 1, 2 and 3. Both
 * Equals overloads and the == and != operators delegate to CssValue comparison helpers, so all of
 * them agree. Factory methods build new instances from a LineWidth or from a Length.
 */
using System.Diagnostics;
using GalnoRas.Editor.HtmlCss.Css.DataTypes;

internal sealed partial class BorderBottomWidth : CssValue, System.IEquatable<BorderBottomWidth>
{
	public const string Name = "border-bottom-width";

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	public static readonly BorderBottomWidth Thin = new BorderBottomWidth(LineWidth.Thin);

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	public static readonly BorderBottomWidth Medium = new BorderBottomWidth(LineWidth.Medium);

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	public static readonly BorderBottomWidth Thick = new BorderBottomWidth(LineWidth.Thick);

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	public static readonly BorderBottomWidth Width1 = new BorderBottomWidth((byte)1);

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	public static readonly BorderBottomWidth Width2 = new BorderBottomWidth((byte)2);

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	public static readonly BorderBottomWidth Width3 = new BorderBottomWidth((byte)3);

	public override string PropertyName()
	{
		return Name;
	}

	public bool Equals(BorderBottomWidth other)
	{
		return CssValue.AreEqualValues(this, other);
	}

	public override bool Equals(object obj)
	{
		return CssValue.AreEqualObjects(this, obj);
	}

	public override int GetHashCode()
	{
		return 444 * base.GetHashCode();
	}

	public static bool operator ==(BorderBottomWidth left, BorderBottomWidth right)
	{
		return CssValue.AreEqualValues(left, right);
	}

	public static bool operator !=(BorderBottomWidth left, BorderBottomWidth right)
	{
		return !CssValue.AreEqualValues(left, right);
	}

	public static BorderBottomWidth FromValue(LineWidth source)
	{
		return new BorderBottomWidth(source);
	}

	public static BorderBottomWidth FromLength(Length length)
	{
		// Only negative lengths are rejected, before any conversion. For example, -1px throws
		// ArgumentOutOfRangeException, while 0px passes and becomes a line width.
		if (length.IsNegative)
		{
			throw new System.ArgumentOutOfRangeException("length");
		}
		return new BorderBottomWidth(LineWidth.FromLength(length));
	}
}
