/*
 * Models the border-bottom-right-radius value as a sealed BorderRadiusValue with three preset
 * instances and a Create factory. The presets differ only in the leading number (1, 2 or 3) and
 * share LengthPair2.Default, while Create passes 0 with any pair. Every equality entry point,
 * whether typed, object, base-class or IVersionedItem, goes through AreEqual, so all comparisons
 * agree.
 */
using System;
using System.Diagnostics;

internal sealed partial class BorderBottomRightRadiusValue : BorderRadiusValue, System.IEquatable<BorderBottomRightRadiusValue>
{
	public const string Name = "border-bottom-right-radius";
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	public static readonly BorderBottomRightRadiusValue Standard = new BorderBottomRightRadiusValue(1, LengthPair2.Default);
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	public static readonly BorderBottomRightRadiusValue Relative = new BorderBottomRightRadiusValue(2, LengthPair2.Default);
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	public static readonly BorderBottomRightRadiusValue Absolute = new BorderBottomRightRadiusValue(3, LengthPair2.Default);
	public override string Version()
	{
		// Returns the same text as the Name constant.
		return "border-bottom-right-radius";
	}
	public bool Equals(BorderBottomRightRadiusValue other)
	{
		return AreEqual(this, other);
	}
	public override bool Equals(object obj)
	{
		return AreEqual(this, obj);
	}
	protected override bool EqualsCore(BorderRadiusValue other)
	{
		return AreEqual(this, other);
	}
	public override bool Equals(IVersionedItem other)
	{
		return AreEqual(this, other);
	}
	public override int GetHashCode()
	{
		// Built only from the base hash, so values the base hashes alike still hash alike here; in
		// an unchecked context the multiplication wraps instead of throwing.
		return 666 * base.GetHashCode();
	}
	public static bool operator ==(BorderBottomRightRadiusValue left, BorderBottomRightRadiusValue right)
	{
		return AreEqual(left, right);
	}
	public static bool operator !=(BorderBottomRightRadiusValue left, BorderBottomRightRadiusValue right)
	{
		return !AreEqual(left, right);
	}
	public static BorderBottomRightRadiusValue Create(LengthPair2 value)
	{
		// Uses 0 as the leading number, which none of the three presets use.
		return new BorderBottomRightRadiusValue(0, value);
	}
}
