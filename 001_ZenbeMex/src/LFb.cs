/*
 * Supplies two interchangeable backends, d and v, that hash a whole input buffer into output and
 * expand a key into a requested number of output bytes. Each backend keeps its engines in fields
 * and reuses them on every call.
 */
#pragma warning disable
using System.Runtime.CompilerServices;

internal abstract class LFb
{
	internal abstract void LFbiFd(byte[] output, byte[] input, int offset);
	internal abstract void LFbiFv(byte[] output, byte[] input);
	internal abstract void LFbiFc(byte[] output, byte[] key, int keyLength, int length);

	protected LFb()
	{
	}

	internal sealed class d : LFb
	{
		private readonly dFh hash256;
		private readonly tFh hash512;
		private readonly VF7 cipher;

		protected internal d()
		{
			hash256 = new dFh();
			this.hash512 = new tFh();
			this.cipher = new VF7(NFf.d());
		}

		internal override void LFbiFd(byte[] output, byte[] input, int offset)
		{
			// Hashes every byte of input and writes the result into output starting at offset.
			hash256.gFciFn(input, 0, input.Length);
			hash256.gFciFB(output, offset);
		}

		internal override void LFbiFv(byte[] output, byte[] input)
		{
			this.hash512.gFciFn(input, 0, input.Length);
			this.hash512.gFciFB(output, 0);
		}

		internal override void LFbiFc(byte[] output, byte[] key, int keyLength, int length)
		{
			// The cipher is set up again on each call from the first keyLength bytes of key and a
			// 16-byte zero IV.
			pF5 parameters = new pF5((PFe)new gFZ(key, 0, keyLength), new byte[16]);
			this.cipher.XFhiFv(true, parameters);
			byte[] zeros = new byte[length];
			// Output comes from enciphering a zero buffer 16 bytes per call; for a length of 48
			// the call runs at positions 0, 16 and 32, so length should be a multiple of 16.
			for (int position = 0; position < length; position += 16)
			{
				this.cipher.XFhiFt(zeros, position, output, position);
			}
		}
	}

	protected internal sealed class v : LFb
	{
		private readonly cFh hash256;
		private readonly cFh hash512;
		private readonly eFc xof;

		internal v() : base()
		{
			this.xof = new pFc(128);
			this.hash256 = new cFh(256);
			hash512 = new cFh(512);
		}

		internal override void LFbiFd(byte[] output, byte[] input, int offset)
		{
			this.hash256.gFciFn(input, 0, input.Length);
			this.hash256.gFciFB(output, offset);
		}

		internal override void LFbiFv(byte[] output, byte[] input)
		{
			hash512.gFciFn(input, 0, input.Length);
			hash512.gFciFB(output, 0);
		}

		internal override void LFbiFc(byte[] output, byte[] key, int keyLength, int length)
		{
			// gFciFb runs before the key is absorbed; the first length bytes then drawn from xof
			// fill output from index 0.
			this.xof.gFciFb();
			this.xof.gFciFn(key, 0, keyLength);
			this.xof.eFciFd(output, 0, length);
		}
	}
}
