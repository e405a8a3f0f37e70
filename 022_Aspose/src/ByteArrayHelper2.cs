using System;

internal sealed class ByteArrayHelper2
{
        /// <summary>
        ///     Remove leading zeros from the byte array
        /// </summary>
        /// <param name="bytes">Source byte array</param>
        /// <returns>
        ///     Byte array with leading zeros removed
        /// </returns>
        public static byte[] TrimLeadingZeros(byte[] bytes)
	{
		// Scans to the first nonzero byte but stops at the last one, so an all-zero array keeps
		// one zero byte.
		int num = 0;
		byte[] obj;
		int num2;
		do
		{
			obj = bytes;
			num2 = num;
			num = num2 + 1;
		}
		while (obj[num2] == 0 && num < bytes.Length);
		num--;
		if (num > 0)
		{
			byte[] array = new byte[bytes.Length - num];
			Buffer.BlockCopy(bytes, num, array, 0, array.Length);
			return array;
		}
		return bytes;
	}

        /// <summary>
        /// Copies the source array into the end of a new array of the given length
        /// </summary>
        /// <param name="bytes">The source array</param>
        /// <param name="length">The predefined length</param>
        public static byte[] PadTo(byte[] bytes, int length)
	{
		byte[] array = new byte[length];
		Buffer.BlockCopy(bytes, 0, array, array.Length - bytes.Length, bytes.Length);
		return array;
	}

	/// <param name="source">The source.</param>
	/// <param name="value">The value.</param>
	public static byte[] Transform(CipherPair source, byte[] value)
	{
		return source.Apply(value);
	}
}
