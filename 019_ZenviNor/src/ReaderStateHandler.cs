/*
 * Reads a ColorPalette8 element from a block's header, then attaches it to the owner at the top of
 * the state stack before base processing.
 */
using System;

internal sealed class ReaderStateHandler : CodecBase4
{
    internal override StyledElement CreateElement()
	{
        return new ColorPalette8();
	}

	internal override bool ReadEntity(IRenderState2 blockInfo, StyledElement node)
	{
		// A null block is the only case that throws; other bad input returns false.
		if (blockInfo == null)
			throw new Exception(ResourceStrings2.GetString(-923393497));
		var blockEntity = node as ColorPalette8;
		if (blockEntity == null)
			return false;
		if (blockInfo.GetHeader() == null)
			return false;
		try
		{
			// Model 0 reads count triples of floats, so a count of 4 reads 12. Any other model
			// reads a string of count characters as the name.
			blockEntity.SetModel(blockInfo.GetHeader().ReadIntegers(1)[0]);
			blockEntity.SetCount(blockInfo.GetHeader().ReadInt());
			if (blockEntity.GetModel() == 0)
                blockEntity.SetComponents(blockInfo.GetHeader().ReadFloats(3 * blockEntity.GetCount()));
			else
                blockEntity.SetName(blockInfo.GetHeader().ReadString(blockEntity.GetCount()));
		}
		catch (Exception)
		{
			// Any read failure reports false instead of throwing.
			bool result = false;
			return result;
        }
        return true;
	}
	internal override bool ProcessEntity(IRenderState2 retVal, StyledElement element)
	{
		if (retVal == null)
			return false;
		ColorPalette8 lBlockEntity = element as ColorPalette8;
		if (lBlockEntity == null)
			return false;
		// With an empty stack the element is not attached to any owner.
		if (retVal.GetStack().Count > 0)
            retVal.GetStack().Peek().GetOwner().AddChild(lBlockEntity);
		return base.ProcessEntity(retVal, element);
    }
}
