/*
 * Collects associated data and message bytes in memory, then runs CCM on the whole packet at once
 * in DoFinal or ProcessPacket. It builds a CBC-MAC over a header block, the length-prefixed
 * associated text and the plaintext, and encrypts the tag and the message with a counter-mode
 * cipher seeded from the nonce. Init must run first: it stores the direction, nonce, tag size and
 * key, and clears the buffers. The streaming Process calls return 0 and write nothing, so all
 * output appears in DoFinal, which then resets. macBlock keeps the last tag computed or received,
 * and GetMac reads it.
 */
using System;
using System.IO;

		/// <summary>
		/// Implements CCM authenticated encryption on top of a cipher with a 16-byte block.
		/// </summary>
		internal sealed class CcmAeadCipher: BlockBase, IBlockTransform {
		private readonly IStreamTransform cipher;
		/// <summary>
		/// Sixteen bytes, but only the first macSize bytes are the tag; GetMac copies just those.
		/// </summary>
		private readonly byte[] macBlock;
		private bool forEncryption;
		private byte[] nonce;

		
		/// <summary>
		/// Associated text from the parameters; CalculateMac feeds it to the MAC ahead of the bytes
		/// buffered in associatedText.
		/// </summary>
		private byte[] initialAssociatedText;

		
		private readonly MemoryStream associatedText = new MemoryStream();

		
		private readonly MemoryStream data = new MemoryStream();

		
		/// <summary>
		/// Tag length in bytes, as converted by VerifyMacSize from a bit count.
		/// </summary>
		private int macSize;

		
		private CipherParameters keyParam;

		private static readonly int BlockSize = 16;

		
		public CcmAeadCipher(IStreamTransform engine) {
			cipher = engine;
			macBlock = new byte[BlockSize];
			// GetBlockSize returns this same GetPosition value, and construction fails unless it
			// is 16.
			if (engine.GetPosition() != BlockSize) {
				String message = "cipher required with a block size of ";
				int size = BlockSize;
				throw new ArgumentException(message + size.ToString() + "CBC mode.");
			}
		}

		public IStreamTransform Engine() {
			return cipher;
		}

		public void Init(bool encrypting, CipherParameters parameters) {
			forEncryption = encrypting;
			if (parameters is AeadParameters) {
				AeadParameters aeadParameters = (AeadParameters) parameters;
				nonce = aeadParameters.GetNonce();
				initialAssociatedText = aeadParameters.GetAssociatedText();
				// The bit count is turned into bytes, so 128 bits give a 16-byte tag; the IV-only
				// branch below asks for 64 bits, giving 8 bytes.
				macSize = VerifyMacSize(encrypting, aeadParameters.GetMacSize());
				CipherParameters key = aeadParameters.GetKey();
				// A null key leaves the earlier key in place, so a later Init can change only the
				// nonce.
				if (key != null) {
					keyParam = key;
				}
			}
			else {
				if (parameters is CascadeStream) {
					CascadeStream ivParameters = (CascadeStream) parameters;
					nonce = ivParameters.GetIV();
					initialAssociatedText = null;
					macSize = VerifyMacSize(encrypting, 64);
					CipherParameters key = ivParameters.GetParameters();
					if (key != null) {
						keyParam = key;
					}
				}
				else {
					throw new ArgumentException(
						"invalid parameters passed to EAX");
				}
			}
			// The 7 to 13 byte range keeps q = 15 - nonce length between 2 and 8 in
			// ProcessPacketInto.
			if (nonce == null || nonce.Length < 7 || nonce.Length > 13) {
				throw new ArgumentException(
					"nonce must have length from 7 to 13 octets");
			}
			Reset();
		}

		public string AlgorithmName {
			get {
				return cipher.GetText() + "/EAX";
			}
		}

		public int GetBlockSize() {
			return cipher.GetPosition();
		}

		public void ProcessAadByte(byte input) {
			associatedText.WriteByte(input);
		}

		public void ProcessAadBytes(byte[] input, int offset, int length) {
			associatedText.Write(input, offset, length);
		}

		public int ProcessByte(byte input, byte[] output, int outOff) {
			data.WriteByte(input);
			return 0;
		}

		public int ProcessBytes(byte[] input, int inOff, int length, byte[] output, int outOff) {
			ArgumentGuard.CheckInputLength(input, inOff, length, "input buffer too short");
			data.Write(input, inOff, length);
			return 0;
		}

		public int DoFinal(byte[] output, int outOff) {
			byte[] buffer = data.GetBuffer();
			// GetBuffer returns the whole backing array, so Position marks how many bytes in it
			// are real.
			int length = (int) data.Position;
			int written = ProcessPacketInto(buffer, 0, length, output, outOff);
			Reset();
			return written;
		}

		public void Reset() {
			cipher.Reset();
			associatedText.SetLength(0);
			data.SetLength(0);
		}

		public byte[] GetMac() {
			byte[] mac = ByteUtil.CopyRange(macBlock, 0, macSize);
			return mac;
		}

		public int GetUpdateOutputSize(int length) {
			return 0;
		}

		/// <summary>
		/// For example, with 20 bytes buffered, 0 new bytes and an 8-byte tag, this returns 28 when
		/// encrypting and 12 when decrypting.
		/// </summary>
		public int GetOutputSize(int length) {
			int total = (int) data.Length + length;
			if (forEncryption) {
				return total + macSize;
			}
			if (total >= macSize) {
				return total - macSize;
			}
			return 0;
		}

		public byte[] ProcessPacket(byte[] input, int inOff, int inLen) {
			byte[] output;
			if (forEncryption) {
				output = new byte[inLen + macSize];
			}
			else {
				if (inLen < macSize) {
					throw new CryptoException2(
						"data too short");
				}
				output = new byte[inLen - macSize];
			}
			ProcessPacketInto(input, inOff, inLen, output, 0);
			return output;
		}

		public int ProcessPacketInto(byte[] input, int inOff, int inLen, byte[] output, int outOff) {
			if (keyParam == null) {
				throw new InvalidOperationException(
					"eax cipher unitialised.");
			}
			int nonceLength = nonce.Length;
			// q is the number of bytes left for the message length. With a 13-byte nonce, q is 2
			// and packets must be under 1 << 16 = 65536 bytes. At q of 4 or more, any int length
			// fits, so there is no check.
			int q = 15 - nonceLength;
			if (q < 4) {
				int limitLength = 1 << 8 * q;
				if (inLen >= limitLength) {
					throw new InvalidOperationException(
						"CCM packet too large for choice of q.");
				}
			}
			byte[] iv = new byte[BlockSize];
			// The counter block holds q - 1 in its flags byte, then the nonce, and zeros after it.
			// The first block this ctrCipher transforms is the tag, and the message uses the
			// blocks after it.
			iv[0] = (byte) (q - 1 & 7);
			nonce.CopyTo(iv, 1);
			// A new counter cipher is made for each packet, so each call starts again from this
			// IV.
			IStreamTransform ctrCipher = new CounterModeCipher2(cipher);
			ctrCipher.Initialize(forEncryption, new CascadeStream(keyParam, iv));
			int inIndex = inOff;
			int outIndex = outOff;
			int outputLength;
			if (forEncryption) {
				outputLength = inLen + macSize;
				ArgumentGuard.CheckOutputLength(output, outOff, outputLength, "output buffer too short");
				// The tag is computed over the plaintext before encryption.
				CalculateMac(input, inOff, inLen, macBlock);
				byte[] encMac = new byte[BlockSize];
				ctrCipher.TransformBlock(macBlock, 0, encMac, 0);
				// Full blocks are processed only while more than one block remains, so the last 1
				// to 16 bytes go through a zero-padded block. For inLen 40 the loop handles
				// offsets 0 and 16 and leaves 8 bytes; for inLen 32 it leaves one full block of
				// 16.
				for (; inIndex < inOff + inLen - BlockSize; inIndex += BlockSize) {
					ctrCipher.TransformBlock(input, inIndex, output, outIndex);
					outIndex += BlockSize;
				}
				byte[] block = new byte[BlockSize];
				Array.Copy(input, inIndex, block, 0, inLen + inOff - inIndex);
				ctrCipher.TransformBlock(block, 0, block, 0);
				Array.Copy(block, 0, output, outIndex, inLen + inOff - inIndex);
				// Only the first macSize bytes of the encrypted tag are appended after the
				// ciphertext.
				Array.Copy(encMac, 0, output, outOff + inLen, macSize);
			}
			else {
				if (inLen < macSize) {
					throw new CryptoException2(
						"data too short");
				}
				outputLength = inLen - macSize;
				ArgumentGuard.CheckOutputLength(output, outOff, outputLength, "output buffer too short");
				// The received tag is the last macSize bytes of the input. It is decrypted with
				// the first keystream block, and the keystream bytes past the tag are then zeroed.
				Array.Copy(input, inOff + outputLength, macBlock, 0, macSize);
				ctrCipher.TransformBlock(macBlock, 0, macBlock, 0);
				for (int i = macSize; i != macBlock.Length; i++) {
					macBlock[i] = 0;
				}
				for (; inIndex < inOff + outputLength - BlockSize; inIndex += BlockSize) {
					ctrCipher.TransformBlock(input, inIndex, output, outIndex);
					outIndex += BlockSize;
				}
				byte[] block = new byte[BlockSize];
				Array.Copy(input, inIndex, block, 0, outputLength - (inIndex - inOff));
				ctrCipher.TransformBlock(block, 0, block, 0);
				Array.Copy(block, 0, output, outIndex, outputLength - (inIndex - inOff));
				byte[] calculatedMac = new byte[BlockSize];
				// The MAC is computed again over the recovered plaintext and compared with the
				// decrypted tag.
				CalculateMac(output, outOff, outputLength, calculatedMac);
				if (!ByteUtil.AreEqual(macBlock, calculatedMac)) {
					throw new CryptoException2(
						"mac check in EAX failed");
				}
			}
			return outputLength;
		}

		private int CalculateMac(byte[] input, int offset, int length, byte[] macOutput) {
			BlockCipher3 mac = new CbcMacEngine(cipher, macSize * 8);
			mac.Init(keyParam);
			byte[] b0 = new byte[16];
			if (HasAssociatedText()) {
				b0[0] |= 64;
			}
			// The flags byte holds 64 when associated text is present, then (tag bytes - 2) / 2 in
			// bits 3 to 5, then q - 1 in bits 0 to 2. For an 8-byte tag from the MAC engine, a
			// 13-byte nonce and associated text, the byte is 64 | 24 | 1 = 89.
			b0[0] |= (byte) (((mac.GetMacSize() - 2) / 2 & 7) << 3);
			b0[0] |= (byte) (15 - nonce.Length - 1 & 7);
			Array.Copy(nonce, 0, b0, 1, nonce.Length);
			int remaining = length;
			int count = 1;
			// The message length is written big-endian into the end of the block. For example, 300
			// puts 0x2C in byte 15 and 0x01 in byte 14.
			while (remaining > 0) {
				b0[b0.Length - count] = (byte) remaining;
				remaining >>= 8;
				count++;
			}
			mac.BlockUpdate(b0, 0, b0.Length);
			if (HasAssociatedText()) {
				int textLength = GetAssociatedTextLength();
				int extra;
				// Lengths under 65280 use a 2-byte prefix. Larger lengths use the marker bytes
				// 0xFF 0xFE followed by a 4-byte length.
				if (textLength < 65280) {
					mac.Update((byte) (textLength >> 8));
					mac.Update((byte) textLength);
					extra = 2;
				}
				else {
					mac.Update((byte) 255);
					mac.Update((byte) 254);
					mac.Update((byte) (textLength >> 24));
					mac.Update((byte) (textLength >> 16));
					mac.Update((byte) (textLength >> 8));
					mac.Update((byte) textLength);
					extra = 6;
				}
				if (initialAssociatedText != null) {
					mac.BlockUpdate(initialAssociatedText, 0, initialAssociatedText.Length);
				}
				if (associatedText.Position > 0) {
					byte[] buffer = associatedText.GetBuffer();
					int bufferLength = (int) associatedText.Position;
					mac.BlockUpdate(buffer, 0, bufferLength);
				}
				// The length prefix and the text are padded with zeros to a multiple of 16. For
				// example, 2 + 20 = 22 leaves 6 bytes, so 10 zero bytes follow.
				extra = (extra + textLength) % 16;
				if (extra != 0) {
					for (int i = extra; i < 16; i++) {
						mac.Update((byte) 0);
					}
				}
			}
			mac.BlockUpdate(input, offset, length);
			return mac.DoFinal(macOutput, 0);
		}

		private int VerifyMacSize(bool encrypting, int requestedMacBits) {
			bool check = encrypting;
			if (check) {
				// When encrypting, the bit count must be a multiple of 16 from 32 to 128.
				// Decryption skips this check and only converts to bytes.
				if (requestedMacBits < 32 || requestedMacBits > 128 || (requestedMacBits & 15) != 0) {
					throw new ArgumentException(
						"tag length in octets must be one of {4,6,8,10,12,14,16}");
				}
			}
			return requestedMacBits >> 3;
		}

		private int GetAssociatedTextLength() {
			int streamLength = (int) associatedText.Length;
			// The length is the sum of both sources, which keeps the length prefix in CalculateMac
			// equal to the bytes actually fed.
			int initialLength = initialAssociatedText == null? 0 : initialAssociatedText.Length;
			return streamLength + initialLength;
		}

		private bool HasAssociatedText() {
			return GetAssociatedTextLength() > 0;
		}
	}
