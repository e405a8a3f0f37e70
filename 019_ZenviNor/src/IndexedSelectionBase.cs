/*
 * Abstract base for a selection of entity indices that is bound to an entry list and an entity
 * index and then serialized. Indices and per-position levels live in two parallel arrays that
 * SetIndices rebuilds together. Bind must run before Save, because Save looks up each index in the
 * bound entity index. CanWrite chains the readiness, subclass writing and validation hooks.
 */
using System;

internal abstract class IndexedSelectionBase
{
	private int[] indices;
	/// <summary>
	/// After SetIndices every level equals the index count minus one; the constructor leaves its
	/// single level at 0.
	/// </summary>
	private int[] levels;
	private EntryListBase context;
	private EntityIndex entityIndex;

	public abstract byte GetElementSize();

	protected abstract bool WriteEntry(BitWriter9 writer);

	public IndexedSelectionBase(int index)
	{
		this.indices = new int[1] { index };
		this.levels = new int[1];
	}

	public virtual bool Bind(EntryListBase context, EntityIndex entityIndex)
	{
		this.context = context;
		this.entityIndex = entityIndex;
		return true;
	}

	/// <summary>
	/// Emits a varint count, then for each index four single bytes (shape, owner, index, and locked
	/// as 1 or 0) followed by a varint of the flags.
	/// </summary>
	public virtual bool Save(BitWriter9 writer)
	{
		ResidualCoder.WriteVarint((uint) this.GetCount(), writer);
		for (int index = 0; index < this.GetCount(); ++index)
		{
			int entityId = this.indices[index];
			DataAccessor accessor = this.entityIndex.GetEntityAt(entityId);
			writer.Write((byte) accessor.Shape());
			writer.Write((byte) accessor.Owner());
			writer.Write((byte) accessor.Index());
			writer.Write(accessor.IsLocked() ? (byte) 1 : (byte) 0);
			ResidualCoder.WriteVarint((int) accessor.Flags(), writer);
		}
		return true;
	}

	public virtual bool CanWrite(BitWriter9 writer)
	{
		if (!this.IsReadyToWrite())
			return false;
		// Short-circuits, so ValidateEntry runs only when WriteEntry succeeded.
		if (!this.WriteEntry(writer) || !this.ValidateEntry(writer))
			return false;
		return true;
	}

	protected virtual bool IsReadyToWrite() => true;

	protected virtual bool ValidateEntry(BitWriter9 writer) => true;

	public virtual int GetOffset(int index) => 0;

	public virtual int FindIndex(int index, int start) => -1;

	public virtual bool HasEntry(int index) => false;

	/// <summary>
	/// Appends by copying into an array one longer; going through SetIndices resets every level, so
	/// {5} plus 7 gives indices {5, 7} and levels {1, 1}.
	/// </summary>
	public void AddIndex(int index)
	{
		int[] updated = this.indices;
		if (updated == null || updated.Length == 0)
		{
			updated = new int[1] {index};
		}
		else
		{
			updated = new int[this.indices.Length + 1];
			Array.Copy(this.indices, updated, this.indices.Length);
			updated[updated.Length - 1] = index;
		}
		this.SetIndices(updated);
	}

	public void SetIndices(int[] values)
	{
		this.indices = new int[values.Length];
		this.levels = new int[values.Length];
		for (int index = 0; index < values.Length; ++index)
		{
			this.indices[index] = values[index];
			this.levels[index] = this.indices.Length - 1;
		}
	}

	public int GetIndex(int position)
	{
		return this.indices[position];
	}

	public int GetCount()
	{
		return this.indices != null ? this.indices.Length :
		0;
	}

	public EntryListBase GetContext()
	{
		return this.context;
	}

	protected int GetLevel(int position)
	{
		if (this.levels == null)
			return -1;
		int length = this.levels.Length;
		return position >= length ? -1 : this.levels[position];
	}

	public virtual DataAccessor GetEntry(int index) => null;
}
