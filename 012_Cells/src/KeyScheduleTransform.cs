/*
 * Sets up cipher state from a 32-byte key and a 24-byte nonce. After the base setup, it loads
 * nonce words, runs 20 rounds into a scratch array, and replaces eight state words with round
 * output minus input. It then loads the remaining nonce words.
 */
using System;
using System.Security;

internal sealed class KeyScheduleTransform : KeyStreamCipher2
{
	public override string GetText()
	{
		return StringPool.Lookup(-188393070);
	}

	protected override int NonceLength()
	{
		return 24;
	}

	protected override void SetKey(byte[] key, byte[] nonce)
	{
		if (key == null)
		{
			throw new ArgumentException(GetText() + StringPool.Lookup(-188393373));
		}
		if (key.Length != 32)
		{
			throw new ArgumentException(GetText() + StringPool.Lookup(-188393386));
		}
		base.SetKey(key, nonce);
		ArrayUtil.bgqy(nonce, 8, awds, 8, 2);
		uint[] state = new uint[awds.Length];
		KeyStreamCipher2.RunRounds(20, awds, state);
		// Each new word is output minus the input word at 0, 5, 10, 15 or 6 to 9. Words 6 and 7
		// must be read here, before the final copy overwrites them.
		awds[1] = state[0] - awds[0];
		awds[2] = state[5] - awds[5];
		awds[3] = state[10] - awds[10];
		awds[4] = state[15] - awds[15];
		awds[11] = state[6] - awds[6];
		awds[12] = state[7] - awds[7];
		awds[13] = state[8] - awds[8];
		awds[14] = state[9] - awds[9];
		ArrayUtil.bgqy(nonce, 16, awds, 6, 2);
	}
}
