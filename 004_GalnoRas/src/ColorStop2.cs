using System;
using GalnoRas.Editor.HtmlCss.Css.DataTypes;

/// <summary>
/// Represents a color stop, defined according to specification https://drafts.csswg.org/css-images-4/#color-stop-syntax
/// 
/// A color stop is defined as a color and an optional position along the gradient line.
/// The position of a color stop defines where a stop appears along the gradient line, between the gradient's starting point and ending point.
/// </summary>
internal struct ColorStop2 : ICssDataType, IEquatable<ICssDataType>, IEquatable<ColorStop2>
{
	#region Private fields

	/// <summary>
	/// The kind is 0 for a stop made from a color alone and 1 for a stop with a position; the
	/// position field is read only when the kind is 1.
	/// </summary>
	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	private readonly byte kind;

	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	private readonly ArgbColor color;

	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	private readonly Length position;

	#endregion

	#region Constructors

	private ColorStop2(byte kind, ArgbColor color, Length position)
	{
		this.kind = kind;
		this.color = color;
		this.position = position;
	}

	#endregion


	#region Properties

	/// <summary>
	/// Determines if color stop matches <i>transparent</i>. Always returns false if 
	/// this color stop has a position.
	/// </summary>
	[System.Runtime.CompilerServices.SpecialName]
	public bool IsTransparent()
	{
		return kind == 0 && color.__n9b037eefa6ad24a08c8fa0b7();
	}

	/// <summary>
	/// Color of this color stop.
	/// </summary>
	public ArgbColor GetColor()
	{
		return color;
	}

	/// <summary>
	/// Determines if this color stop contains a position value
	/// </summary>
	internal bool HasPosition()
	{
		return kind == 1;
	}

	/// <summary>
	/// Gets the position value of this color stop.
	/// </summary>
	/// <exception cref="InvalidOperationException">This color stop was created without providing the
	/// position</exception>
	internal Length GetPosition()
	{
		if (!HasPosition())
		{
			throw new InvalidOperationException("Stop position is not defined in this color stop");
		}
		return position;
	}

	#endregion

	#region Public methods

	/// <inheritdoc />
	public string SerializeDefault()
	{
		// A transparent stop serializes as the keyword alone. Otherwise the output is the color,
		// followed by a space and the position when there is one.
		if (IsTransparent())
		{
			return "transparent";
		}
		string text = color.SerializeDefault();
		if (HasPosition())
		{
			text = text + " " + position.SerializeDefault();
		}
		return text;
	}

	/// <inheritdoc />
	public override string ToString()
	{
		return SerializeDefault();
	}

	#endregion

	#region Equality and hash code members

	private static bool AreEqual(ColorStop2 first, ColorStop2 second)
	{
		// The kind is compared first, so a positioned stop at unitless zero never equals a
		// color-only stop, even though both hold the same position value.
		if (first.kind != second.kind)
		{ 
			return false; 
		}
		if (first.color != second.color)
		{
			return false;
		}
		return first.position == second.position;
	}

	private static bool AreEqual(ColorStop2 first, object second)
	{
		if (!(second is ColorStop2))
		{
			return false;
		}
		return AreEqual(first, (ColorStop2)second);
	}

	/// <summary>
	/// Comparison of color stops by kind, color and position value
	/// </summary>
	public static bool operator ==(ColorStop2 first, ColorStop2 second)
	{
		return AreEqual(first, second);
	}

	/// <summary>
	/// Comparison of color stops by kind, color and position value
	/// </summary>
	public static bool operator !=(ColorStop2 first, ColorStop2 second)
	{
		return !AreEqual(first, second);
	}

	/// <summary>
	/// Comparison of this color stop with <b>other</b> by kind, color and position value
	/// </summary>
	public bool Equals(ColorStop2 other)
	{
		return AreEqual(this, other);
	}

	bool IEquatable<ICssDataType>.Equals(ICssDataType other)
	{
		// An ICssDataType that is not a ColorStop2 compares unequal.
		return AreEqual(this, other);
	}

	/// <inheritdoc />
	public override bool Equals(object obj)
	{
		return AreEqual(this, obj);
	}

	/// <inheritdoc />
	public override int GetHashCode()
	{
		int num = kind.GetHashCode();
		num = num * 397 ^ color.GetHashCode();
		// Every color-only stop holds the same zero position, so its hash depends only on the kind
		// and the color.
		if (HasPosition())
		{
			num = num * 397 ^ position.GetHashCode();
		}
		return num;
	}

	/// <summary>
	/// Creates a color stop, defined by <i>color</i>
	/// </summary>
	/// <param name="color">Transition color</param>
	public static ColorStop2 FromColor(ArgbColor color)
	{
		// The kind is 0 here, so the stored Length.UnitlessZero is never returned: GetPosition
		// throws for this stop.
		return new ColorStop2(0, color, Length.UnitlessZero);
	}

	/// <summary>
	/// Creates a color stop, defined by <i>color</i> and <i>position</i>
	/// </summary>
	/// <param name="color">Transition color</param>
	/// <param name="position">Position of this color stop in gradient line</param>
	public static ColorStop2 FromColorAndPosition(ArgbColor color, Length position)
	{
		// A unitless zero is accepted as a position, but any other unitless number throws.
		if (position.IsUnitlessNonZero)
		{
			throw new ArgumentOutOfRangeException("position", position.FloatValue, "Unitless non-zero values are prohibited in color stops");
		}
		return new ColorStop2(1, color, position);
	}

	#endregion
}
