/*
 * Carries out block encryption and decryption through an engine, using the radix and tweak taken
 * from the key parameters and passing them to BlockCipherOps. Setup must run before either block
 * method. Setup stores the direction and parameters, initializes the engine with the negated
 * UseInverse flag and Key().Reverse(), and rejects any tweak whose length is not 7. A radix above
 * 256 works on 16-bit words, so bytes are packed into words, processed and unpacked again; a
 * smaller radix works on bytes directly. Construction throws when the DisableKey switch is set.
 */
using System;

internal sealed class KeyedTransform : CipherBase4
{
	public KeyedTransform() : this(DefaultSettingsFactory.CreateDefaultSettings())
	{
	}

	public KeyedTransform(IStreamDecoder engine) : base(engine)
	{
		if (CipherBase4.IsDisabled(BlockCipherOps.DisableKey))
		{
			throw new InvalidOperationException(StringTable.Get(1246161072));
		}
	}

	public override void Setup(bool forEncryption, ICipherParameters2 parameters)
	{
		this.forEncryption = forEncryption;
		// The cast throws InvalidCastException when the parameters are not KeyParameters.
		this.parameters = (KeyParameters)parameters;
		this.engine.Initialize(!this.parameters.UseInverse(), this.parameters.Key().Reverse());
		if (this.parameters.Tweak().Length != 7)
		{
			throw new ArgumentException(StringTable.Get(1246161061));
		}
	}

	protected override int EncryptBlocks(byte[] input, int inputOffset, int length, byte[] output, int outputOffset)
	{
		byte[] result;
		if (this.parameters.Radix() > 256)
		{
			// Each word takes two bytes, so an odd length such as 5 is rejected, while 6 bytes
			// become 3 words.
			if ((length & 1) != 0)
			{
				throw new ArgumentException(StringTable.Get(1246161141));
			}
			ushort[] words = ByteWordConverter.ToWords(input, inputOffset, length / 2);
			ushort[] processed = BlockCipherOps.EncryptWords(this.engine, this.parameters.Radix(), this.parameters.Tweak(), words, 0, words.Length);
			result = ByteWordConverter.ToBytes(processed, 0, processed.Length);
		}
		else
		{
			result = BlockCipherOps.EncryptBytes(this.engine, this.parameters.Radix(), this.parameters.Tweak(), input, inputOffset, length);
		}
		// Exactly length bytes of the result are copied, and length is reported as the count
		// written.
		Array.Copy(result, 0, output, outputOffset, length);
		return length;
	}

	protected override int DecryptBlocks(byte[] input, int inputOffset, int length, byte[] output, int outputOffset)
	{
		byte[] result;
		if (this.parameters.Radix() > 256)
		{
			if ((length & 1) != 0)
			{
				throw new ArgumentException(StringTable.Get(1246161141));
			}
			ushort[] words = ByteWordConverter.ToWords(input, inputOffset, length / 2);
			ushort[] processed = BlockCipherOps.DecryptWords(this.engine, this.parameters.Radix(), this.parameters.Tweak(), words, 0, words.Length);
			result = ByteWordConverter.ToBytes(processed, 0, processed.Length);
		}
		else
		{
			result = BlockCipherOps.DecryptBytes(this.engine, this.parameters.Radix(), this.parameters.Tweak(), input, inputOffset, length);
		}
		Array.Copy(result, 0, output, outputOffset, length);
		return length;
	}
}
