/*
 * Reads TransformHolder properties by code: code 1 reads a base property, code 2 reads a matrix
 * into the holder, and other codes are ignored; tagged instances go into the context cache, and
 * plain Encode throws.
 */
using System;

internal sealed class CommandHandler : ComponentBase2, IEncoder<TransformHolder>
{
	public CommandHandler()
	{
	}
	
	public void Encode(StreamFilterState context, TransformHolder instance)
	{
		throw new NotSupportedException();
	}
	
	public void EncodeWithQuality(StreamFilterState context, TransformHolder instance, byte propertyCode, int size)
	{
		if (propertyCode != 1)
		{
			if (propertyCode == 2)
			{
				instance.SetTransform(context.GetReader().ReadMatrix());
			}
		}
		else
		{
			this.ReadBaseProperty(context);
		}
	}
	
	public void EncodeWithTag(StreamFilterState context, TransformHolder instance, ushort obj)
	{
		context.GetCache().Add(instance);
	}
}
