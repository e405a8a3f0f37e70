/*
 * Filters border pairs. A pair passes only if it matches each part of the bundle that is set: the
 * main format by equality, and the left and right collections against the pair's start and end.
 * The left and right collections are cloned on every get and set, so the bundle keeps its own
 * copies. The main format is held and returned by reference.
 */
using System;

internal sealed class FormatBundle : IAcceptor2<OptionalBorderPair>, ICloneable
{
	private OptionalBorderPair mainFormat;

	private SignerCollection leftFormat;

	private SignerCollection rightFormat;

	public FormatBundle()
	{
	}

	/// <summary>
	/// Goes through the getters, so the copy gets fresh clones of the left and right collections
	/// but shares the main format object.
	/// </summary>
	private FormatBundle(FormatBundle d)
	{
		this.mainFormat = d.GetMainFormat();
		this.leftFormat = d.GetLeftFormat();
		this.rightFormat = d.GetRightFormat();
	}

	private static SignerCollection CloneOrNull(SignerCollection d)
	{
		if (d != null)
		{
			return (SignerCollection)d.Clone();
		}
		return null;
	}

	public OptionalBorderPair GetMainFormat()
	{
		return this.mainFormat;
	}

	public void SetMainFormat(OptionalBorderPair d)
	{
		this.mainFormat = d;
	}

	public SignerCollection GetLeftFormat()
	{
		return FormatBundle.CloneOrNull(this.leftFormat);
	}

	public void SetLeftFormat(SignerCollection d)
	{
		this.leftFormat = FormatBundle.CloneOrNull(d);
	}

	public SignerCollection GetRightFormat()
	{
		return FormatBundle.CloneOrNull(this.rightFormat);
	}

	public void SetRightFormat(SignerCollection d)
	{
		this.rightFormat = FormatBundle.CloneOrNull(d);
	}

	public bool Accept(OptionalBorderPair d)
	{
		// A null field places no constraint on its part, so an empty bundle accepts every non-null
		// pair; a null pair is always rejected.
		return d != null && (this.mainFormat == null || this.mainFormat.Equals(d)) && (this.leftFormat == null || this.leftFormat.actl(d.GetStart())) && (this.rightFormat == null || this.rightFormat.actl(d.GetEnd()));
	}

	public object Clone()
	{
		return new FormatBundle(this);
	}
}
