/*
 * Implements Triple-DES in encrypt-decrypt-encrypt form on 8-byte blocks. Initialize splits a 16
 * or 24 byte key into three DES working keys, building the middle one for the opposite direction.
 * ProcessBlock then runs a block through all three stages. Initialize must be called before any
 * block is processed.
 */
using System;

/// <summary>
/// Represents 64 bit block cipher algorithm Triple-DES
/// </summary>
internal class TripleDesCipher : BlockCipherBase2
{
    /// <summary>
    /// Working key of the first DES stage.
    /// </summary>
    int[] firstKey;

    /// <summary>
    /// Working key of the second DES stage.
    /// </summary>
    int[] secondKey;

    /// <summary>
    /// Working key of the third DES stage.
    /// </summary>
    int[] thirdKey;

    /// <summary>
    /// The direction of cryptographic transformation
    /// </summary>
    bool encrypting;

    /// <summary>
    /// Initializes the Triple-DES cipher object.
    /// </summary>
    public TripleDesCipher()
    {
    }


	#region Block cipher implementation

	public override void Initialize(bool forEncryption, ICipherParameters2 param)
    {
        KeyMaterial6 key = param as KeyMaterial6;
        // Both checks below throw before any field is changed, so rejected parameters leave an
        // earlier setup intact.
        if (key == null)
        {
            throw new ArgumentException(
				"TripleDES init parameter must be an instance of DesEdeParameters " + StringUtil.GetTypeName(param));
        }

        byte[] keyValue = key.eiav();
        if (keyValue.Length != 24 && keyValue.Length != 16)
        {
            throw new ArgumentException("TripleDES needs a 24 or 16 byte key");
        }

		encrypting = forEncryption;

        byte[] first = new byte[8];
        Array.Copy(keyValue, 0, first, 0, first.Length);
        firstKey = BlockCipherBase2.exzr(forEncryption, first);

        byte[] second = new byte[8];
        Array.Copy(keyValue, 8, second, 0, second.Length);
        // The middle stage gets the opposite direction: when encrypting, a block is encrypted with
        // key 1, decrypted with key 2, then encrypted with key 3.
        secondKey = BlockCipherBase2.exzr(!forEncryption, second);

        if (keyValue.Length == 24)
        {
            byte[] third = new byte[8];
            Array.Copy(keyValue, 16, third, 0, third.Length);
            thirdKey = BlockCipherBase2.exzr(forEncryption, third);
        }
        else
        {
            // A 16-byte key reuses the first working key as the third, giving the two-key variant
            // in which K3 equals K1.
            thirdKey = firstKey;
        }
    }

    public override string AlgorithmName
    {
        get
        {
			return "TripleDES";
        }
    }

    public override int BlockSize()
    {
        return 8;
    }

    public override int ProcessBlock(
        byte[]  input,
        int inOff,
        byte[]  output,
        int outOff)
    {
        // Only firstKey is checked, since it stays null until Initialize succeeds.
        if (firstKey == null)
        {
            throw new InvalidOperationException("TripleDES engine not initialised");
        }

        ArgumentChecker.efme(input, inOff, 8, "input buffer too short");

		ArgumentChecker.efmf(output, outOff, 8, "output buffer too short");

        uint l0 = ByteWordConverter.bxnk(input, inOff);
        uint l1 = ByteWordConverter.bxnk(input, inOff+4);

		if (encrypting)
		{
			BlockCipherBase2.exzr(firstKey, ref l0, ref l1);
			BlockCipherBase2.exzr(secondKey, ref l0, ref l1);
			BlockCipherBase2.exzr(thirdKey, ref l0, ref l1);
		}
		else
		{
			// Decryption runs the stages in reverse order, starting with the third key; this
			// undoes encryption because each working key was built for the matching direction.
			BlockCipherBase2.exzr(thirdKey, ref l0, ref l1);
			BlockCipherBase2.exzr(secondKey, ref l0, ref l1);
			BlockCipherBase2.exzr(firstKey, ref l0, ref l1);
		}

        ByteWordConverter.bxnj(l0, output, outOff);
        ByteWordConverter.bxnj(l1, output, outOff + 4);

		// Each call processes exactly one 8-byte block.
		return 8;
	}
	#endregion
}
