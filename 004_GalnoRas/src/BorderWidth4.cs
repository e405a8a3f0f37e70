/*
 * Holds a value for the border-top-width property, with three keyword instances and three
 * instances built from the integers 1 to 3. New values come from FromKeyword or a checked
 * FromLength. Both Equals overloads and both operators delegate to the base class's AreEqual.
 */
using System;
using System.Diagnostics;
using System.Runtime.CompilerServices;

internal sealed partial class BorderWidth4 : CssValueBase, IEquatable<BorderWidth4>
{
	public const string Name = "border-top-width";

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	public static readonly BorderWidth4 KeywordWidthA = new BorderWidth4(BorderWidth2.acer);

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	public static readonly BorderWidth4 KeywordWidthB = new BorderWidth4(BorderWidth2.aces);

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	public static readonly BorderWidth4 KeywordWidthC = new BorderWidth4(BorderWidth2.acet);

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	public static readonly BorderWidth4 Ordinal1 = new BorderWidth4(1);

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	public static readonly BorderWidth4 Ordinal2 = new BorderWidth4(2);

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	public static readonly BorderWidth4 Ordinal3 = new BorderWidth4(3);

	[SpecialName]
	public override string Version()
	{
		return Name;
	}

	public bool Equals(BorderWidth4 other)
	{
		return AreEqual((CssValueBase)this, (CssValueBase)other);
	}

	public override bool Equals(object other)
	{
		return AreEqual((CssValueBase)this, other);
	}

	public override int GetHashCode()
	{
		// The base hash is scaled by 111, so a base hash of 2 gives 222; overflow wraps because C#
		// arithmetic is unchecked by default.
		return 111 * base.GetHashCode();
	}

	public static bool operator ==(BorderWidth4 left, BorderWidth4 right)
	{
		return AreEqual((CssValueBase)left, (CssValueBase)right);
	}

	public static bool operator !=(BorderWidth4 left, BorderWidth4 right)
	{
		return !AreEqual((CssValueBase)left, (CssValueBase)right);
	}

	public static BorderWidth4 FromKeyword(BorderWidth2 keyword)
	{
		return new BorderWidth4(keyword);
	}

	public static BorderWidth4 FromLength(CssLength2 length)
	{
		// A length for which aass() returns true is rejected before any instance is built; any
		// other length is converted through BorderWidth2.FromLength.
		if (length.aass())
		{
			throw new ArgumentOutOfRangeException("length");
		}
		return new BorderWidth4(BorderWidth2.FromLength(length));
	}
}
