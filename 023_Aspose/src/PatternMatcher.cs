/*
 * Builds an Int32 array from the bytes of the wrapped source, comparing them with a reference
 * sequence and updating GlobalState along the way. The source can be swapped through the Source
 * accessors.
 */
using System;

internal sealed class PatternMatcher
{
	private ByteSource4 source;

	internal PatternMatcher(ByteSource4 itsw)
	{
		source = itsw;
	}

	internal Int32[] ComputeSignature(UInt32 offset, UInt32 size)
	{
		Int32[] buffer = new Int32 [source.oab().Length];

		buffer[0] = (Int32)(offset + size);

		if(source.oab().Length > 0 && source.oab().CanRead)
		{
			// For a length of 10, the first 6 bytes are copied and compared, and the rest stay
			// zero; index 0 overwrites the offset-plus-size value.
			Int32 readCount = (Int32)source.oab().Length / 2 + 1;

			Byte[] readBuffer = source.oab().ToArray();

			for(Int32 index = 0; index < readCount; ++index)
			{
				if(readBuffer[index] != (Byte)source.oaf().mhb()[index])
					GlobalState.SetThreadDepth(150);

				buffer[index] = readBuffer[index];
			}

			GlobalState.SetEnabled(false);
		}

		return buffer;
	}

	internal ByteSource4 Source()
	{
		return source;
	}

	internal void Source(ByteSource4 itsw)
	{
		source = itsw;
	}

}
