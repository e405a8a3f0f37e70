/*
 * Computes a shared value from two key pairs. Init stores a long-term private key and its group
 * parameters. GenerateMessage creates a fresh key pair from those parameters, keeps its private
 * value and returns its public value. CalculateAgreement combines both private values with the
 * peer's two public values modulo p, so GenerateMessage must run before it.
 */
using System;

internal sealed class DiffieHellmanEngine
{
	private KeyedEquatable privateKey;
	private ItemSource parameters;
	private BigNumber privateValue;
	private RandomSource2 random;

	public void Init(ICipherParameters cipherParameters)
	{
		RandomPair randomPair;
		FlagHolder keyParameters;
		if (cipherParameters is RandomPair)
		{
			randomPair = (RandomPair)cipherParameters;
			random = randomPair.GetSecondaryRandom();
			keyParameters = (FlagHolder)randomPair.GetPrimaryRandom();
		}
		else
		{
			random = new RandomSource2();
			keyParameters = (FlagHolder)cipherParameters;
		}

		if (!(keyParameters is KeyedEquatable))
			throw new ArgumentException("DHEngine expects DHPrivateKeyParameters");

		privateKey = (KeyedEquatable)keyParameters;
		parameters = privateKey.GetParameters();
	}

	public BigNumber GenerateMessage()
	{
		LayoutProvider generator = new LayoutProvider();
		generator.Load(new SourceBinding(random, parameters));
		LayoutResult keyPair = generator.GetPage();
		privateValue = ((KeyedEquatable)keyPair.GetPrivate()).GetKey();
		return ((OwnerBoundKey)keyPair.GetPublic()).GetOwner();
	}

	public BigNumber CalculateAgreement(OwnerBoundKey publicKey, BigNumber message)
	{
		if (publicKey == null)
			throw new ArgumentNullException("pub");

		if (message == null)
			throw new ArgumentNullException("message");

		if (!publicKey.GetParameters().Equals(this.parameters))
			throw new ArgumentException("Diffie-Hellman public key has wrong parameters.");

		BigNumber modulus = parameters.GetP();
		// The result is message^x · peerPublic^r mod p, where x is the stored long-term key and r
		// is the value kept by GenerateMessage; e.g. p=23, message 8, x=3, peer 4, r=2 gives 6·16
		// mod 23 = 4.
		return message.ModPow(privateKey.GetKey(), modulus)
			.Multiply(publicKey.GetOwner().ModPow(privateValue, modulus))
			.Mod(modulus);
	}
}
