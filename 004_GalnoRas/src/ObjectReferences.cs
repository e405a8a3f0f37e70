/*
 * Keeps a list of reference entries, each linking one source id to target ids under a type name.
 * ReadPayload turns each child box into an entry and loads it at once; WritePayload saves the
 * entries in list order. Every query and edit calls RequireLoaded first, so the list is filled
 * before it is used. Entries use large ids when the mode is 1.
 */
using System;
using System.IO;
using System.Linq;
using GalnoRas.Metadata.Common;

internal sealed class ObjectReferences : HeaderedRecord
{
	private IReadOnlyList<OffsetTableField> references;

	public IReadOnlyList<OffsetTableField> References()
	{
		return references;
	}

	private void SetReferences(IReadOnlyList<OffsetTableField> value)
	{
		references = value;
	}

	/// <summary>
	/// Mode 1 selects large ids; any other mode uses the small form.
	/// </summary>
	private bool UsesLargeIds()
	{
		return GetMode() == 1;
	}

	public bool ContainsReference(uint fromId, uint toId, string type)
	{
		RequireLoaded();
		foreach (OffsetTableField reference in References())
		{
			// An entry matches only when its source id, one of its targets and its type all agree;
			// type is compared by ordinal string equality.
			if (reference.Offset4() != fromId || (!reference.Offsets().Contains(toId) || !(reference.Type == type)))
			{
				continue;
			}
			return true;
		}
		return false;
	}

	public bool HasReferenceFrom(uint fromId)
	{
		RequireLoaded();
		foreach (OffsetTableField reference in References())
		{
			if (reference.Offset4() == fromId)
			{
				return true;
			}
		}
		return false;
	}

	public void RemoveReferencesTo(uint id)
	{
		RequireLoaded();
		ReadOnlyList<OffsetTableField> list = (ReadOnlyList<OffsetTableField>)References();
		// Walks backward so a removal does not shift entries still to visit. An entry whose source
		// is the id is dropped whole; otherwise the id is removed from its targets, which may
		// leave it with none.
		for (int i = list.Count - 1; i >= 0; i--)
		{
			if (list[i].Offset4() == id)
			{
				list.RemoveItemAt(i);
			}
			else
			{
				ReadOnlyList<uint> offsets = (ReadOnlyList<uint>)list[i].Offsets();
				for (int j = offsets.Count - 1; j >= 0; j--)
				{
					if (offsets[j] == id)
					{
						offsets.RemoveItemAt(j);
					}
				}
			}
		}
	}

	public void AddReference(uint fromId, uint toId, string type)
	{
		RequireLoaded();
		// At most one entry per source id: adding a second one for the same source throws.
		if (HasReferenceFrom(fromId))
		{
			throw new ArgumentException("A reference with the same outgoing id already exists");
		}
		((ReadOnlyList<OffsetTableField>)References()).AddItem(new OffsetTableField(fromId, toId, type, UsesLargeIds(), GetSource()));
	}

	protected override void ReadPayload()
	{
		base.ReadPayload();
		System.Collections.Generic.List<BinaryBox> boxes = GetSource().ReadChildBoxes(null, GetOffset(), GetLongSize());
		ReadOnlyList<OffsetTableField> fields = new ReadOnlyList<OffsetTableField>();
		foreach (BinaryBox box in boxes)
		{
			// EnsureLoaded runs here so every stored field is loaded before queries use it.
			OffsetTableField field = new OffsetTableField(box, UsesLargeIds());
			field.EnsureLoaded();
			fields.AddItem(field);
		}
		SetReferences(fields);
	}

	protected override void WritePayload(Stream stream)
	{
		for (int i = 0; i < References().Count; i++)
		{
			References()[i].Save(stream);
		}
	}
}
