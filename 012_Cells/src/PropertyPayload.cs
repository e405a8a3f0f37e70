/*
 * A record of type 370 whose five data bytes hold an int, in BitConverter's machine byte order,
 * followed by a flag byte.
 */
using System.Runtime.CompilerServices;

internal sealed class PropertyPayload : RecordBase3
{
	internal PropertyPayload()
	{
		recordType = 370;
	}

	internal void SetValue(int value, byte flag)
	{
		data = new byte[5];
		System.Array.Copy(System.BitConverter.GetBytes(value), 0, data, 0, 4);
		data[4] = flag;
	}
}
