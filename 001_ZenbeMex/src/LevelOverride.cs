/*
 * Per-level override for a list. Its flags decide whether the start number comes from the
 * DefaultStart field or from the wrapped ListLevel. Equality and hashing ignore the start fields
 * when InheritsLevel is set.
 */
using System;
using ZenbeMex;

#pragma warning disable

/// <exclude/>
internal sealed class LevelOverride
{
	internal bool HasStartAt;
	internal bool InheritsLevel;
	internal int Position;
	internal int Index;
	private ZenbeMex.Lists.ListLevel _listLevel;
	internal int DefaultStart = 1;

	internal LevelOverride()
	{
	}

	internal LevelOverride(DocumentBase doc, int level)
	{
		_listLevel = new ZenbeMex.Lists.ListLevel(doc, level);
	}

	internal LevelOverride CopyForDocument(DocumentBase doc)
	{
		// MemberwiseClone copies the flags and numbers, and the level is then replaced by
		// _listLevel.fggn(doc) instead of staying shared with the source.
		LevelOverride clone = (LevelOverride)MemberwiseClone();
		clone._listLevel = _listLevel.fggn(doc);
		return clone;
	}

	internal int GetStartNumber()
	{
		// The level's StartAt is used only when both HasStartAt and InheritsLevel are true. For
		// example, HasStartAt alone still returns DefaultStart, which is 1 unless changed.
		if (!HasStartAt || !InheritsLevel)
			return DefaultStart;

		return GetListLevel().StartAt;
	}

	internal ZenbeMex.Lists.ListLevel GetListLevel()
	{
		return _listLevel;
	}

	internal void SetLevel(ZenbeMex.Lists.ListLevel listLevel)
	{
		if (_listLevel != null)
			throw new InvalidOperationException("List level is already set.");

		_listLevel = listLevel;
	}

	internal bool IsEquivalentTo(LevelOverride other, UniqueSet<RevisionPair> dataComparer)
	{
		if (!GetListLevel().fggn(other.GetListLevel(), dataComparer))
			return false;
		if (InheritsLevel || other.InheritsLevel)
			return true; //We decide to consider all nulls are same
		return HasStartAt == other.HasStartAt && (!HasStartAt || (DefaultStart == other.DefaultStart));
	}

	public override int GetHashCode()
	{
		int hashcode = GetListLevel().GetHashCode();

		if (InheritsLevel)
			return hashcode; // Ignore the rest so some nulls may equal a new value
		hashcode = ((hashcode * 397) ^ HasStartAt.GetHashCode());
		if (HasStartAt)
			hashcode = ((hashcode * 397) ^ DefaultStart.GetHashCode());
		return hashcode;
	}
}
