using System;
using System.Diagnostics;

/// <summary>
/// Represents the &lt;linear-gradient&gt; as specified in CSS Image Values and
/// Replaced Content Module Level 3.
/// https://drafts.csswg.org/css-images-3/#linear-gradient-syntax
/// </summary>
internal sealed partial class LinearGradient2 : GradientStopCollection, IEquatable<LinearGradient2>, IIdentifiable2, FillContent
{
	/// <summary>
	/// Holds the gradient's direction as a raw byte; ToString only compares GetDirection() against
	/// the DirectionKind values.
	/// </summary>
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private byte direction;

	/// <summary>
	/// Read only when the direction is Angle, so it may be null for any other direction.
	/// </summary>
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private CssAngle angle;

	/// <summary>
	/// Possible directions for a <see cref="LinearGradient2"/>.
	/// </summary>
	internal enum DirectionKind : byte
	{
		/// <summary>
		/// With NotSpecified, ToString writes no direction text, and the color stops follow the
		/// opening parenthesis directly.
		/// </summary>
		NotSpecified = 0,
		Corner = 1,
		Side = 2,
		Angle = 3,
	}

	/// <summary>
	/// Initializes a new instance of the <see cref="LinearGradient2"/> class.
	/// </summary>
	/// <param name="direction">The direction this <see cref="LinearGradient2"/> goes.</param>
	/// <param name="angle">The angle this <see cref="LinearGradient2"/> goes
	/// at, if it's done by angle, otherwise <c>null</c>.</param>
	/// <param name="firstStop">The first <see cref="ColorStop"/> this
	/// <see cref="LinearGradient2"/> will have.</param>
	/// <param name="lastStop">The last <see cref="ColorStop"/> this
	/// <see cref="LinearGradient2"/> will have.</param>
	private LinearGradient2(byte direction, CssAngle angle, ColorStop firstStop, ColorStop lastStop)
		: base(firstStop, lastStop)
	{
		this.direction = direction;
		this.angle = angle;
	}

	/// <summary>
	/// Returns a <see cref="System.String"/> that represents this instance.
	/// </summary>
	/// <returns>
	/// A <see cref="System.String"/> that represents this instance.
	/// </returns>
	public override string ToString()
	{
		string directionText;

		// Each direction branch ends with ", " so the stop list written by base.ToString() stays
		// comma-separated from the direction.
		if (GetDirection() == DirectionKind.Angle)
		{
			directionText = angle.ToString() + ", ";
		}
		else if (GetDirection() == DirectionKind.Corner)
		{
			directionText = "to " + FormatCorner(GetCorner()) + ", ";
		}
		else if (GetDirection() == DirectionKind.Side)
		{
			// The side's name is lower-cased to produce a CSS keyword after "to".
			directionText = "to " + GetSide().ToString().ToLowerInvariant() + ", ";
		}
		else
		{
			directionText = string.Empty;
		}

		// Produces Key(), then "(", the direction text, the stops and ")".
		return string.Format("{0}({1}{2})", Key(), directionText, base.ToString());
	}

	/// <summary>
	/// Determines whether the specified <see cref="LinearGradient2"/> is equal to another specified <see cref="LinearGradient2"/>.
	/// </summary>
	/// <param name="a">The first <see cref="LinearGradient2"/> to compare.</param>
	/// <param name="b">The second <see cref="LinearGradient2"/> to compare.</param>
	/// <returns><c>true</c> if <paramref name="a"/> is equal to <paramref name="b"/>;
	/// otherwise, <c>false</c>.</returns>
	public static bool operator ==(LinearGradient2 a, LinearGradient2 b)
	{
		// Both operators and both Equals overloads delegate to AreEqual, so they always agree on
		// what counts as equal.
		return AreEqual(a, b);
	}

	/// <summary>
	/// Determines whether the specified <see cref="LinearGradient2"/> is not equal to another specified <see cref="LinearGradient2"/>.
	/// </summary>
	/// <param name="a">The first <see cref="LinearGradient2"/> to compare.</param>
	/// <param name="b">The second <see cref="LinearGradient2"/> to compare.</param>
	/// <returns><c>true</c> if <paramref name="a"/> is not equal to <paramref name="b"/>;
	/// otherwise, <c>false</c>.</returns>
	public static bool operator !=(LinearGradient2 a, LinearGradient2 b)
	{
		return !AreEqual(a, b);
	}

	/// <summary>
	/// Determines whether the specific <see cref="LinearGradient2"/> is equal to another <see cref="LinearGradient2"/>.
	/// </summary>
	/// <param name="a">The <see cref="LinearGradient2"/> to compare to this instance.</param>
	/// <returns><c>true</c> if this instance and <paramref name="a"/> have the same value; otherwise, <c>false</c>.</returns>
	public bool Equals(LinearGradient2 a)
	{
		return AreEqual(this, a);
	}

	/// <summary>
	/// Determines whether the specific <see cref="T:System.Object" /> is equal to <see cref="LinearGradient2"/>.
	/// </summary>
	/// <param name="a">The <see cref="T:System.Object" /> to compare to this instance.</param>
	/// <returns><c>true</c> if this instance and <paramref name="a"/> have the same value; otherwise, <c>false</c>.</returns>
	public override bool Equals(object a)
	{
		// The object overload also goes straight to AreEqual, with no type check here.
		return AreEqual(this, a);
	}
}
