/*
 * Bundles a hash with its salt and spin count. All three are set only by the constructor and are
 * read back through getters.
 */
namespace ZenbeMex.Encryption;

internal class EncryptionResult : Qsb
{
	private byte[] hash;

	private byte[] salt;

	private int spinCount;

	public byte[] GetHash()
	{
		return hash;
	}

	public byte[] GetSalt()
	{
		return salt;
	}

	public int GetSpinCount()
	{
		return spinCount;
	}

	public EncryptionResult(byte[] hash, byte[] salt, int spinCount)
	{
		this.hash = hash;
		this.salt = salt;
		this.spinCount = spinCount;
	}
}
