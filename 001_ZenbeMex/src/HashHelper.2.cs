/// <summary>
/// Byte-array helpers that strip leading zero bytes, left-pad with zeros to a fixed length, and
/// hand data to a HashState's Decrypt.
/// </summary>
internal static class HashHelper
	{
		public static byte[] TrimLeadingZeros(byte[] data)
		{
			int index = 0;
			// Stopping before the last byte keeps one byte, so {0,0} becomes {0}.
			while (index < data.Length - 1 && data[index] == 0)
			{
				index++;
			}
			
			if (index > 0)
			{
				byte[] resultBuffer = new byte[data.Length - index];
				System.Buffer.BlockCopy(data, index, resultBuffer, 0, resultBuffer.Length);
				return resultBuffer;
			}
			else
			{
				// Returns the same array, not a copy.
				return data;
			}
		}
		public static byte[] PadLeft(byte[] data, int length)
		{
			byte[] result = new byte[length];
			// Input longer than length gives a negative offset, and BlockCopy throws.
			System.Buffer.BlockCopy(data, 0, result, result.Length - data.Length, data.Length);
			return result;
		}
		
		public static byte[] ApplyTransform(HashState state, byte[] data)
		{
			return state.Decrypt(data);
		}
	}
