/*
 * Pairs a codec with an image data kind on top of a handle, with value equality that also requires
 * the base handles to match.
 */
using System;

internal sealed class ItemPair : HandleHolder3
{
	private CodecBase2 first;

	private ImageDataKind second;

	public CodecBase2 GetFirst()
	{
		return first;
	}

	public void SetFirst(CodecBase2 value)
	{
		first = value;
	}

	public ImageDataKind GetSecond()
	{
		return second;
	}

	public void SetSecond(ImageDataKind value)
	{
		second = value;
	}

	public override string ToString()
	{
		return string.Format(ResourceStrings2.GetString(-923730650), base.ToString(), first, second);
	}

	private bool IsEqualTo(ItemPair other)
	{
		if (!HandleEquals(other))
		{
			return false;
		}
		if (!object.Equals(first, other.first))
		{
			return false;
		}
		return second == other.second;
	}

	public override bool Equals(object obj)
	{
		if (obj == null)
		{
			return false;
		}
		if (object.ReferenceEquals(this, obj))
		{
			return true;
		}
		return obj is ItemPair && IsEqualTo((ItemPair)obj);
	}

	public override int GetHashCode()
	{
		// The hash mixes the base hash, first's hash (0 when null) and second with the multiplier
		// 397, covering the same fields that IsEqualTo compares.
		int hash = base.GetHashCode() * 397;
		int firstHash = first != null ? first.GetHashCode() : 0;
		return (hash ^ firstHash) * 397 ^ (int)second;
	}

	internal override int GetKind()
	{
		// The kind is the codec's kind offset by 8, so first must be set before calling.
		return 8 + first.GetKind();
	}
}
