/// <summary>
/// Packs four integers into a 12-byte record of type 297: two bytes of the first value, one byte of
/// the second, four bytes of the difference between the third and the first, and one byte of the
/// fourth halved.
/// </summary>
internal sealed class HeaderBlock : RecordBase3
{
	internal HeaderBlock(int[] values)
	{
		this.RecordType = 297;
		this.Data = new byte[12];
		byte[] bytes = System.BitConverter.GetBytes(values[0]);
		System.Array.Copy(bytes, 0, this.Data, 0, 2);
		this.Data[2] = (byte)values[1];
		bytes = System.BitConverter.GetBytes(values[2] - values[0]);
		System.Array.Copy(bytes, 0, this.Data, 4, 4);
		this.Data[8] = (byte)(values[3] >> 1);
	}
}
