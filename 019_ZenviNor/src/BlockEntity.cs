/*
 * Specializes PreviewWriter for a block. It writes the isReady flag for owner handles and writes
 * sortOrder only for non-xref blocks. It also replaces the block name with one of two fixed names
 * when the table name contains either. Private helpers build HandleEntry records: code 3 for
 * object handles and code 4 for insert start positions. The nested filters and helpers match or
 * convert those entries by code and handle.
 */
using ZenviNor.FileFormats.Cad.Dwg.AcDBObjects;
using ZenviNor.FileFormats.Cad.CadObjects;
using System;
using ZenviNor.FileFormats.Cad;

internal class BlockEntity : PreviewWriter
{
	protected override void WriteOwnerHandles()
	{
		WriteFlag(isReady);
	}

	protected override void WriteXRefFlag(bool isXRef)
	{
		// Non-xref blocks get the sortOrder integer; for an xref nothing is written in this step.
		if (!isXRef)
		{
			WriteInteger(sortOrder);
		}
	}

	protected override string GetBlockName()
	{
		string name = blockTable.BlockName;
		// Both checks test the original table name. If it contains both substrings, the second
		// check runs last and its name wins. If it contains neither, the table name is returned
		// unchanged.
		if (blockTable.BlockName.Contains(ResourceStrings2.GetString(-923316792)))
		{
			name = ResourceStrings2.GetString(-923316792);
		}
		if (blockTable.BlockName.Contains(ResourceStrings2.GetString(-923302551)))
		{
			name = ResourceStrings2.GetString(-923302551);
		}
		return name;
	}
	
	/// <summary>
	/// Builds a code 3 entry from the pair's second value, its numeric handle, with the index taken
	/// from CountSignificantBytes of that handle. The entity half of the pair is not read.
	/// </summary>
	private HandleEntry CreateEntityEntry(Pair<ZenviNor.FileFormats.Cad.CadObjects.CadEntityBase, long> pair)
	{
		HandleEntry entry = new HandleEntry();
		entry.SetCode(3);
		entry.SetIndex(CountSignificantBytes(pair.GetSecond()));
		entry.SetHandle(pair.GetSecond());
		return entry;
	}

	private HandleEntry CreateHandleEntry(long handle)
	{
		HandleEntry entry = new HandleEntry();
		entry.SetCode(3);
		entry.SetIndex(CountSignificantBytes(handle));
		entry.SetHandle(handle);
		return entry;
	}

	/// <summary>
	/// True when the insert names this block, using case-sensitive ordinal string equality.
	/// </summary>
	private bool IsBlockInsert(InsertEntityConverter insert)
	{
		string insertName = insert.GetInsertObject().Name;
		return insertName == blockTable.BlockName;
	}

	/// <summary>
	/// Same layout as CreateHandleEntry but with code 4, keyed by the insert's start position
	/// instead of an object handle.
	/// </summary>
	private HandleEntry CreateInsertEntry(InsertEntityConverter insert)
	{
		HandleEntry entry = new HandleEntry();
		entry.SetCode(4);
		entry.SetIndex(CountSignificantBytes(insert.GetStartPosition()));
		entry.SetHandle(insert.GetStartPosition());
		return entry;
	}

	/// <summary>
	/// Each filter first requires its expected code and only then compares handles, so an entry
	/// with the right handle but another code is rejected.
	/// </summary>
	private sealed class HandleFilter
	{
		public long Handle;
		internal bool Matches(HandleEntry entry)
		{
			if (entry.GetCode() != 3)
				return false;
			return entry.GetHandle() == Handle;
		}
	}

	private sealed class EntityFilter
	{
		public DictionaryObject Entity;
		internal bool Matches(HandleEntry entry)
		{
			if (entry.GetCode() != 3)
				return false;
			return entry.GetHandle() == Entity.GetStartPosition();
		}
	}

	private sealed class SoftOwnerFilter
	{
		public long SoftOwnerHandle;
		internal bool Matches(HandleEntry entry)
		{
			if (entry.GetCode() != 3)
				return false;
			return entry.GetHandle() == SoftOwnerHandle;
		}
	}

	private sealed class ReactorFilter
	{
		public long ReactorHandle;
		internal bool Matches(HandleEntry entry)
		{
			if (entry.GetCode() != 4)
				return false;
			return entry.GetHandle() == ReactorHandle;
		}
	}

	[System.Serializable]
	private sealed class ReferenceHelpers
	{
		public static System.Predicate<HandleEntry> NullReferenceMatcher;
		public static Converter2<ZenviNor.FileFormats.Cad.CadObjects.CadEntityBase, Pair<ZenviNor.FileFormats.Cad.CadObjects.CadEntityBase, long>> PairFactory;
		public static Converter2<Pair<ZenviNor.FileFormats.Cad.CadObjects.CadEntityBase, long>, long> HandleSelector;
		public static Converter2<HandleEntry, long> EntryHandleSelector;
		public static readonly BlockEntity.ReferenceHelpers Instance = new BlockEntity.ReferenceHelpers();

		internal bool IsNullReference(HandleEntry entry)
		{
			// A null reference must have code 5, index 0 and handle 0 all at once.
			if (entry.GetCode() != 5)
				return false;
			if (entry.GetIndex() != 0)
				return false;
			return entry.GetHandle() == 0L;
		}

		internal Pair<ZenviNor.FileFormats.Cad.CadObjects.CadEntityBase, long> CreatePair(ZenviNor.FileFormats.Cad.CadObjects.CadEntityBase entity)
		{
			// ObjectHandle is parsed as hexadecimal, so "1A" is paired with 26; text that is not
			// valid hex throws FormatException.
			return new Pair<ZenviNor.FileFormats.Cad.CadObjects.CadEntityBase, long>(entity, System.Convert.ToInt64(entity.ObjectHandle, 0x10));
		}

		internal long GetPairHandle(Pair<ZenviNor.FileFormats.Cad.CadObjects.CadEntityBase, long> pair)
		{
			return pair.GetSecond();
		}

		internal long GetReferenceHandle(HandleEntry entry)
		{
			return entry.GetHandle();
		}
	}
}
