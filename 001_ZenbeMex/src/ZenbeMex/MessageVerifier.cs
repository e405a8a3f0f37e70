/*
 * Checks a framed message in a byte buffer by recomputing a digest and comparing it to the digest
 * the parsed payload carries. The digest covers a key derived once in the constructor, the
 * caller's associated data and the parsed payload, in that order. Failed checks and IOExceptions
 * yield null, and only a digest mismatch is reported to the listener.
 */
using System.IO;

namespace ZenbeMex
{
	internal sealed class MessageVerifier
	{
		public MessageVerifier(dFB algorithm)
		{
			this.algorithm = algorithm;
			this.key = MFJ.m(algorithm.dFBiFV(), 32);
		}
		public LFn Verify(byte[] associatedData, byte[] buffer, int offset, int count, cFn listener)
		{
			LFn result;
			try
			{
				int length = sFn.s(buffer, offset, count);
				if (length < 0)
				{
					result = null;
				}
				else
				{
					// E.g. a length of 60 gives 48, which passes; a length of 50 gives 38 and is
					// rejected.
					int payloadLength = length - 12;
					if (payloadLength < 39)
					{
						result = null;
					}
					else
					{
						int dataOffset = offset + 13;
						MemoryStream source = AFn.e(buffer, dataOffset, length);
						if (source == null)
						{
							result = null;
						}
						else
						{
							MemoryStream dest = new MemoryStream(payloadLength);
							EF2 parsed = EF2.T(source, dest);
							if (parsed == null)
							{
								result = null;
							}
							else
							{
								long sequence = VFt.eK(buffer, offset + 5);
								byte[] expectedDigest = parsed.u();
								MFB digest = this.algorithm.dFBiFr(3);
								digest.MFBiFd(this.key, 0, this.key.Length);
								digest.MFBiFv(associatedData, 0, associatedData.Length);
								dest.WriteTo(new GFz(digest));
								byte[] actualDigest = digest.MFBiFc();
								if (xFt.u(actualDigest, expectedDigest))
								{
									byte[] data = VFt.er(buffer, dataOffset, dataOffset + length);
									result = new LFn(sequence, data, parsed);
								}
								else
								{
									AFn.N(listener, sequence, actualDigest);
									result = null;
								}
							}
						}
					}
				}
			}
			catch (IOException)
			{
				result = null;
			}
			return result;
		}
		private readonly dFB algorithm;
		private readonly byte[] key;
	}
}
