/*
 * Writes a small record: a two-byte header whose bytes depend on extended, an int first only when
 * extended, an int second, and then one final byte.
 */
using System.IO;
namespace Aspose.Cells.GridDesktop
{
	internal sealed class TagWriter : RecordBase3
	{
		internal static void WriteTagged(Stream stream, bool extended, int first, int second, byte last)
		{
			int length = 2;
			byte[] array;
			if (extended)
			{
				array = new byte[11];
				array[0] = 3;
				array[1] = 9;
				length += ValueConverter.WriteInt32(array, length, first);
			}
			else
			{
				array = new byte[7];
				array[0] = 14;
				array[1] = 5;
			}
			length += ValueConverter.WriteInt32(array, length, second);
			array[length++] = last;
			stream.Write(array, 0, length);
		}
	}
}
