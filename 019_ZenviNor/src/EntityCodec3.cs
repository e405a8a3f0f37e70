/*
 * Creates TextRecord4 elements, fills their text from a length-prefixed string in the header
 * stream, and attaches each one to the element on top of the state's stack. Both methods return
 * false on a null state or on an element that is not a TextRecord4.
 */
using System;

internal sealed class EntityCodec3 : CodecBase4
{
	internal override StyledElement CreateElement()
	{
		return new TextRecord4();
	}

	internal override bool ReadEntity(IRenderState2 state, StyledElement element)
	{
		if (state == null)
		{
			return false;
		}
		TextRecord4 textRecord = element as TextRecord4;
		if (textRecord == null)
		{
			return false;
		}
		if (state.GetHeader() == null)
		{
			return false;
		}
		try
		{
			byte b2 = state.GetHeader().ReadBytes(1)[0];
			int num;
			// A byte of 255 means a UInt16 length follows and 254 means an Int32 length follows;
			// any other byte is the length itself, so a byte of 12 passes 12 to ReadString.
			if (b2 == 255)
			{
				num = state.GetHeader().ReadUInt16();
			}
			else if (b2 == 254)
			{
				num = state.GetHeader().ReadInt32();
			}
			else
			{
				num = (int)b2;
			}
			textRecord.SetText(state.GetHeader().ReadString(num));
		}
		catch (Exception)
		{
			return false;
		}
		return true;
	}

	internal override bool ProcessEntity(IRenderState2 state, StyledElement element)
	{
		if (state == null)
		{
			return false;
		}
		TextRecord4 textRecord = element as TextRecord4;
		if (textRecord == null)
		{
			return false;
		}
		if (state.GetStack().Count > 0)
		{
			state.GetStack().Peek().AddChild(textRecord);
		}
		return true;
	}
}
