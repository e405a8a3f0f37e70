/*
 * Keeps the last four pushed bytes in a circular buffer and packs them into an int, with the
 * newest byte in the lowest eight bits.
 */
namespace ZenbeMex
{
	internal sealed class ByteRingBuffer
	{
		private int position = -1;

		private readonly byte[] buffer = new byte[4];

		public ByteRingBuffer()
		{
		}

		internal void PushByte(byte value)
		{
			position = ((position >= 3) ? 0 : (position + 1));
			buffer[position] = value;
		}

		internal int AssembleValue()
		{
			int index = position;
			int result = 0;
			for (int i = 0; i < 32; i += 8)
			{
				result |= buffer[index] << i;
				index = ((index != 0) ? (index - 1) : 3);
			}
			return result;
		}
	}
}
