/*
 * Decodes an IndexedRecord7 from the state's header as two variable-width values. When the state's
 * stack is not empty, the record is set as the geometry of its top node before the base processing
 * runs. A null state in ReadEntity throws. A wrong entity type, a missing header or any read
 * exception returns false.
 */
using System;

internal sealed class StateNodeParser : CodecBase4
{
	internal override StyledElement CreateEntity()
	{
		return new IndexedRecord7();
	}

	internal override bool ReadEntity(IRenderState2 state, StyledElement entity)
	{
		if (state == null)
		{
			throw new Exception(ResourceStrings2.GetString(-923393497));
		}
		IndexedRecord7 record = entity as IndexedRecord7;
		if (record == null)
		{
			return false;
		}
		if (state.GetHeader() == null)
		{
			return false;
		}
		try
		{
			record.SetFirstValue(state.GetHeader().ReadBytes(1)[0]);
			record.SetSecondValue(state.GetHeader().ReadBytes(1)[0]);
			// Both extensions are gated on the first value only. For example, bytes 0x85 and 0x10
			// followed by words 2 and 3 give first = 0x285 and second = 0x310. Bit 23 of first is
			// then clear, so nothing more is read.
			if ((record.GetFirstValue() & 0x80) != 0)
			{
				record.SetFirstValue(record.GetFirstValue() | (state.GetHeader().ReadWord() << 8));
			}
			// First still has bit 7 set at this point, so the second value is extended whenever
			// the first was. The second value's own bits never trigger a read.
			if ((record.GetFirstValue() & 0x80) != 0)
			{
				record.SetSecondValue(record.GetSecondValue() | (state.GetHeader().ReadWord() << 8));
			}
			// Bit 23 can only be set by the word that was shifted in. It adds one more byte to
			// each value at bit 24.
			if ((record.GetFirstValue() & 0x800000) != 0)
			{
				record.SetFirstValue(record.GetFirstValue() | (state.GetHeader().ReadBytes(1)[0] << 24));
			}
			if ((record.GetFirstValue() & 0x800000) != 0)
			{
				record.SetSecondValue(record.GetSecondValue() | (state.GetHeader().ReadBytes(1)[0] << 24));
			}
		}
		catch (Exception)
		{
			return false;
		}
		return true;
	}

	internal override bool ProcessEntity(IRenderState2 state, StyledElement entity)
	{
		if (state == null)
		{
			return false;
		}
		IndexedRecord7 record = entity as IndexedRecord7;
		if (record == null)
		{
			return false;
		}
		// With an empty stack no geometry is assigned, but base processing still runs.
		if (state.GetStack().Count > 0)
		{
			state.GetStack().Peek().SetGeometry(record);
		}
		return base.ProcessEntity(state, record);
	}
}
