/*
 * Copies a resource record and adds a cached style that takes part in equality, hashing and the
 * string form. Two instances are equal only when they match both as records and by cached style.
 */
using System;

internal sealed class ClonedStyle : ResourceRecord
{
	private SignedBlock cachedStyle;

	/// <summary>
	/// Title, Category, Subtitle and Data are copied from the source, but cachedStyle is not, so it
	/// starts null.
	/// </summary>
	internal ClonedStyle(ResourceRecord source) : base(source)
	{
		base.Title = source.Title;
		base.Category = source.Category;
		base.Subtitle = source.Subtitle;
		base.Data = source.Data;
	}

	internal SignedBlock GetCachedStyle()
	{
		return this.cachedStyle;
	}

	internal void SetCachedStyle(SignedBlock style)
	{
		this.cachedStyle = style;
	}

	public override string ToString()
	{
		return string.Format(ResourceStrings2.GetString(-923735191), base.ToString(), this.GetCachedStyle());
	}

	protected bool IsSameStyle(ClonedStyle other)
	{
		return this.ContentEquals(other) && object.Equals(this.cachedStyle, other.cachedStyle);
	}

	public override bool Equals(object obj)
	{
		if (obj == null)
		{
			return false;
		}
		if (this == obj)
		{
			return true;
		}
		// Equality needs the exact same runtime type, not a subclass, before ContentEquals and the
		// cached styles are compared.
		if (obj.GetType() != base.GetType())
		{
			return false;
		}
		return this.IsSameStyle((ClonedStyle)obj);
	}

	public override int GetHashCode()
	{
		// A null cached style adds 0, so it hashes like the base record multiplied by 397.
		return base.GetHashCode() * 397 ^ ((this.cachedStyle != null) ? this.cachedStyle.GetHashCode() : 0);
	}

	public override TextFont CreateEntity(DeviceContext context)
	{
		return base.CreateEntity(context);
	}
}
