/*
 * Reads a DWF WHIP object holding a list of composite entries and a revision number, in one of two
 * encodings chosen by the token kind.
 */
using System;
using System.Collections.Generic;
using ZenviNor.FileFormats.Dwf.Whip.Objects;
using ZenviNor.FileFormats.Dwf.Whip.Primitives;


/// <summary>
/// ReadFrom appends entries to the list built in the constructor, so reading into the same instance
/// twice accumulates entries.
/// </summary>
internal sealed class IndexedEntryObject : DwfWhipObject
{
	private List<DwfWhipCompositeObject> _entries;

	private int _revision;

	private int _itemCount;

	internal IndexedEntryObject()
	{
		SetEntries(new List<DwfWhipCompositeObject>());
	}

	internal List<DwfWhipCompositeObject> GetEntries() => _entries;

	private void SetEntries(List<DwfWhipCompositeObject> value)
	{
		_entries = value;
	}

	internal int GetRevision() => _revision;

	private void SetRevision(int value)
	{
		_revision = value;
	}

	internal int GetItemCount() => _itemCount;

	private void SetItemCount(int value)
	{
		_itemCount = value;
	}

	internal override void ReadFrom(WhipReader reader, IWhipDataReader whipReader)
	{
		base.ReadFrom(reader, whipReader);

		// Both branches depend on the parser's own reading methods, so any other reader is
		// rejected before anything past the base header is consumed.
		if (!(whipReader is DwfWhipParser))
			throw new Exception("Bad reader type");

		WhipReader reader1;
		WhipReader reader2;
		int i, j;

		switch (reader.GetTokenKind())
		{
			// In this branch the count and revision come from ReadId, and each entry is read by a
			// fresh WhipReader and deserialized.
			case ObjectKind.Unbuffered:
				SetItemCount(whipReader.ReadId());
				for (i = 0; i < GetItemCount(); i++)
				{
					reader1 = new WhipReader();
					reader1.ReadFrom(whipReader, false);
					// The entry kind is a little-endian 16-bit value from tag bytes 5 and 6;
					// tag[5]=0x10 and tag[6]=0x02 give 0x0210.
					var vp = new DwfWhipCompositeObject((reader1.GetTag()[6] << 8) + reader1.GetTag()[5]);
					vp.Deserialize(reader1, whipReader);
					GetEntries().Add(vp);
				}
				SetRevision(whipReader.ReadId());
				// Handing the outer reader back to the parser happens only after the revision has
				// been read.
				reader.WriteTo(whipReader);
				break;
			case ObjectKind.Buffered:
				// In this branch the count and revision are 4-byte integers decoded with
				// BitConverter, so host byte order applies, and entries use DeserializeFields.
				SetItemCount(BitConverter.ToInt32(whipReader.ReadBytes(4), 0));
				for (j = 0; j < GetItemCount(); j++)
				{
					reader2 = new WhipReader();
					reader2.ReadFrom(whipReader, false);
					var bi = new DwfWhipCompositeObject((reader2.GetBuffer()[6] << 8) + reader2.GetBuffer()[5]);
					bi.DeserializeFields(reader2, whipReader, true);
					GetEntries().Add(bi);
				}
				SetRevision(BitConverter.ToInt32(whipReader.ReadBytes(4), 0));
				// The buffered form must end with one byte equal to 125; any other value throws
				// after all entries are already added.
				if (whipReader.ReadBytes(1)[0] != 125) throw new Exception("Bad padchunk");
				break;
			default:
				throw new Exception("Bad reader type");
		}
		// This is reached only when a branch finishes without throwing, so a failed read leaves
		// the object unmaterialized.
		IsMaterialized = true;
	}

}
