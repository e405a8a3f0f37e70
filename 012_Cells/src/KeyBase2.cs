/*
 * Equality key combining a source context with the flags held by the base class. Two keys are
 * equal when their sources match by object.Equals and FlagsEqual holds. The hash XORs the base
 * hash with the source's hash, and a null source leaves the base hash unchanged.
 */
using System;
using System.Drawing.Imaging;

internal class KeyBase2 : FlaggedEquatable
{
	private readonly ContextInfo source;

	protected KeyBase2(bool flag, ContextInfo source)
		: base(flag)
	{
		this.source = source;
	}

	public ContextInfo GetSource()
	{
		return source;
	}

	public override bool Equals(object obj)
	{
		if (obj == (object)this)
		{
			return true;
		}
		KeyBase2 other = obj as KeyBase2;
		if (other == null)
		{
			return false;
		}
		return SameKeyAs(other);
	}

	protected bool SameKeyAs(KeyBase2 other)
	{
		if (!object.Equals(source, other.source))
		{
			return false;
		}
		return FlagsEqual(other);
	}

	public override int GetHashCode()
	{
		int num = base.GetHashCode();
		if (source != null)
		{
			num ^= source.GetHashCode();
		}
		return num;
	}
}
