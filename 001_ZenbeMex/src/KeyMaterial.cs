/// <summary>
/// Pairs two byte arrays; the constructor stores the references it is given.
/// </summary>
internal sealed class KeyMaterial
{
	internal KeyMaterial(byte[] first, byte[] second)
	{
		this.FirstBytes = first;
		this.SecondBytes = second;
	}

	internal byte[] FirstBytes;

	internal byte[] SecondBytes;
}
