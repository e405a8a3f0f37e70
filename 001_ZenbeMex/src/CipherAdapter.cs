/*
 * Adapts ICipher to HashChain. SetKey stores a KeyChain for encryption or a SerializedPair for
 * verification. Encrypt and VerifySignature each read only their own field, so the matching SetKey
 * call must come first.
 */
using System;


internal sealed class CipherAdapter : ICipher
{
	
	public CipherAdapter()
	{
	}
	
	public void SetKey(bool forEncryption, ICipherParameters2 parameters)
	{
		if (forEncryption)
		{
			// Two calls can set both fields. A parameters object of the other type fails the cast
			// with InvalidCastException.
			this.mKeyChain = (KeyChain) parameters;
		}
		else
		{
			this.mPair = (SerializedPair) parameters;
		}
	}
	
	public byte[] Encrypt(byte[] source)
	{
		try
		{
			return HashChain.Seal(this.mKeyChain, source).GetPayload();
		}
		catch (System.IO.IOException e)
		{
			throw new System.Exception(StringTable.cgza(1246141939) + e.Message);
		}
	}
	
	public bool VerifySignature(byte[] password, byte[] encryptedHash)
	{
		try
		{
			return HashChain.Verify(this.mPair, ChainProof.evtb(encryptedHash, this.mPair.Size()), password);
		}
		catch (System.IO.InvalidDataException e)
		{
			throw new System.Exception(StringTable.cgza(1246114117) + e.Message);
		}
		catch (System.IO.IOException e)
		{
			throw new System.Exception(StringTable.cgza(1246114117) + e.Message);
		}
	}
	
	private KeyChain mKeyChain;
	private SerializedPair mPair;
}
