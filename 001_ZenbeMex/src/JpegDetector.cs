/*
 * Returns true when JpegReader reads 0xFFD8 first and bpza later reports true; any exception
 * counts as false.
 */
using System.IO;

internal static class JpegDetector
{
	public static bool Detect(byte[] data)
	{
		try
		{
			using (MemoryStream inputStream = new MemoryStream(data))
			{
				JpegReader reader = new JpegReader(new BinaryInput(inputStream));
				reader.bpyx();
				if (reader.bpyy() != 0xFFD8)
				{
					return false;
				}
				while (reader.bpyx())
				{
					if (reader.bpza())
					{
						return true;
					}
				}
				return reader.bpza();
			}
		}
		catch
		{
			return false;
		}
	}
}
