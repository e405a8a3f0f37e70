/// <summary>
/// Holds two byte arrays and an index given at construction and returns them through getters. The
/// arrays are kept by reference, so changes a caller makes to them show here.
/// </summary>
internal class CipherParameters2 : CipherParameters
{
	private byte[] primaryBytes;

	private byte[] secondaryBytes;

	private int index;

	public CipherParameters2(byte[] primaryBytes, byte[] secondaryBytes, int index)
	{
		this.primaryBytes = primaryBytes;
		this.secondaryBytes = secondaryBytes;
		this.index = index;
	}

	public byte[] GetPrimaryBytes()
	{
		return primaryBytes;
	}

	public byte[] GetSecondaryBytes()
	{
		return secondaryBytes;
	}

	public int GetIndex()
	{
		return index;
	}
}
