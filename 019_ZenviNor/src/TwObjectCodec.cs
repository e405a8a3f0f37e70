/*
 * Reads text records from a render state's header stream and, on processing, attaches each record
 * to the children of the element on top of the state's stack.
 */
using System;

internal sealed class TwObjectCodec : CodecBase4
{
	internal override StyledElement CreateEntity()
	{
		return new TextRecord9();
	}

	internal override bool ReadEntity(IRenderState2 state, StyledElement element)
	{
		TextRecord9 record = default(TextRecord9);
		if (state == null)
		{
			return false;
		}
		if ((record = element as TextRecord9) == null)
		{
			return false;
		}
		if (state.GetHeader() == null)
		{
			return false;
		}
		try
		{
			// A nonzero tag throws and is caught below, so only tag 0 is accepted.
			record.SetTag(state.GetHeader().ReadBytes(1)[0]);
			if (record.GetTag() != 0)
			{
				throw new Exception("Block Flag is not supported.");
			}
			byte titleLength = state.GetHeader().ReadBytes(1)[0];
			record.SetTitle(state.GetHeader().ReadString(titleLength));
			record.SetKind(state.GetHeader().ReadBytes(1)[0]);
			byte descriptionLength = state.GetHeader().ReadBytes(1)[0];
			// The description is prefixed by a one-byte length and read only when that length is
			// nonzero.
			if (descriptionLength > 0)
			{
				record.SetDescription(state.GetHeader().ReadString(descriptionLength));
			}
			int cnt = state.GetHeader().ReadInt32();
			record.SetPayload(state.GetHeader().ReadBytes(cnt));
		}
		catch (Exception)
		{
			// Any failure, including a short read, returns false and may leave the record partly
			// filled.
			return false;
		}
		return true;
	}

	internal override bool ProcessEntity(IRenderState2 state, StyledElement element)
	{
		TextRecord9 record = default(TextRecord9);
		if (state == null)
		{
			return false;
		}
		if ((record = element as TextRecord9) == null)
		{
			return false;
		}
		if (state.GetStack().Count > 0)
		{
			state.GetStack().Peek().GetChildren()
				.AddChild(record);
		}
		return base.ProcessEntity(state, element);
	}
}
