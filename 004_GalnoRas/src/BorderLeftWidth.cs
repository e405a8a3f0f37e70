/*
 * Holds a CSS border-left-width value as a sealed wrapper over CssValueBase. Keyword presets are
 * built from BorderWidth2 members, and three more presets are built from raw byte codes. Equality
 * and both operators go through CssValueBase.AreEqual, so comparisons follow the base's rules.
 */
using System;
using System.Diagnostics;

internal sealed partial class BorderLeftWidth : CssValueBase, IEquatable<BorderLeftWidth>
{
	public const string Name = "border-left-width";

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	public static readonly BorderLeftWidth Thin = new BorderLeftWidth(BorderWidth2.acer);

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	public static readonly BorderLeftWidth Medium = new BorderLeftWidth(BorderWidth2.aces);

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	public static readonly BorderLeftWidth Thick = new BorderLeftWidth(BorderWidth2.acet);

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	public static readonly BorderLeftWidth Code1 = new BorderLeftWidth((byte)1);

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	public static readonly BorderLeftWidth Code2 = new BorderLeftWidth((byte)2);

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	public static readonly BorderLeftWidth Code3 = new BorderLeftWidth((byte)3);

	/// <summary>
	/// Returns the same text as the Name constant.
	/// </summary>
	public override string Version()
	{
		return "border-left-width";
	}

	public bool Equals(BorderLeftWidth other)
	{
		return CssValueBase.AreEqual((CssValueBase)this, (CssValueBase)other);
	}

	public override bool Equals(object other)
	{
		return CssValueBase.AreEqual((CssValueBase)this, other);
	}

	/// <summary>
	/// The base hash is multiplied by 333, so values that are equal under AreEqual keep equal
	/// hashes only if their base hashes match.
	/// </summary>
	public override int GetHashCode()
	{
		return 333 * base.GetHashCode();
	}

	public static bool operator ==(BorderLeftWidth pVal1, BorderLeftWidth pVal2)
	{
		return CssValueBase.AreEqual((CssValueBase)pVal1, (CssValueBase)pVal2);
	}

	public static bool operator !=(BorderLeftWidth pVal1, BorderLeftWidth pVal2)
	{
		return !CssValueBase.AreEqual((CssValueBase)pVal1, (CssValueBase)pVal2);
	}

	public static BorderLeftWidth FromValue(BorderWidth2 sourceEnum)
	{
		return new BorderLeftWidth(sourceEnum);
	}

	public static BorderLeftWidth FromBytes(CssLength2 pTwip)
	{
		// A length for which aass returns true is rejected before any conversion; any other length
		// goes through BorderWidth2.FromLength.
		if (pTwip.aass())
		{
			throw new ArgumentOutOfRangeException("length");
		}
		return new BorderLeftWidth(BorderWidth2.FromLength(pTwip));
	}
}
