/*
 * Provides big-endian helpers for writing and reading fixed-width integers and length-prefixed
 * byte arrays, on streams and at offsets in byte arrays. It also builds and checks a fixed
 * two-byte header (3, 1) and writes a four-byte seconds timestamp. DeriveKeyMaterial splits a
 * secret into two halves, expands each with ExpandHash under a different digest, and XORs the two
 * outputs. CheckFlags requires that a certificate's key-usage extension, when present, carries
 * every requested bit.
 */
using System;
using System.IO;

internal sealed class BigEndianIO
{
		internal static void WriteUInt8(byte value, Stream output)
		{
			output.WriteByte(value);
		}

		internal static void SetByteAt(byte value, byte[] buffer, int offset)
		{
			buffer[offset] = value;
		}

		/// <summary>
		/// Writes only the low 16 bits, high byte first; 0x1234 becomes 0x12 then 0x34, and any
		/// higher bits are dropped.
		/// </summary>
		internal static void WriteInt16(int value, Stream output)
		{
			output.WriteByte((byte)(value >> 8));
			output.WriteByte((byte)value);
		}

		internal static void SetInt16At(int value, byte[] buffer, int offset)
		{
			buffer[offset] = (byte)(value >> 8);
			buffer[offset + 1] = (byte)value;
		}

		/// <summary>
		/// Three bytes, most significant first; 0x0A0B0C is written as 0x0A, 0x0B, 0x0C.
		/// </summary>
		internal static void WriteInt24(int value, Stream output)
		{
			output.WriteByte((byte)(value >> 16));
			output.WriteByte((byte)(value >> 8));
			output.WriteByte((byte)value);
		}

		internal static void SetInt24At(int value, byte[] buffer, int offset)
		{
			buffer[offset] = (byte)(value >> 16);
			buffer[offset + 1] = (byte)(value >> 8);
			buffer[offset + 2] = (byte)value;
		}

		internal static void WriteInt64(long value, Stream output)
		{
			output.WriteByte((byte)(value >> 56));
			output.WriteByte((byte)(value >> 48));
			output.WriteByte((byte)(value >> 40));
			output.WriteByte((byte)(value >> 32));
			output.WriteByte((byte)(value >> 24));
			output.WriteByte((byte)(value >> 16));
			output.WriteByte((byte)(value >> 8));
			output.WriteByte((byte)value);
		}

		internal static void SetInt64At(long value, byte[] buffer, int offset)
		{
			buffer[offset] = (byte)(value >> 56);
			buffer[offset + 1] = (byte)(value >> 48);
			buffer[offset + 2] = (byte)(value >> 40);
			buffer[offset + 3] = (byte)(value >> 32);
			buffer[offset + 4] = (byte)(value >> 24);
			buffer[offset + 5] = (byte)(value >> 16);
			buffer[offset + 6] = (byte)(value >> 8);
			buffer[offset + 7] = (byte)value;
		}

		/// <summary>
		/// The prefix is the length cast to byte, so it matches the payload only for arrays up to
		/// 255 bytes; a 300-byte array would get prefix 44.
		/// </summary>
		internal static void WriteByteArrayWithByteLength(byte[] data, Stream output)
		{
            WriteUInt8((byte)data.Length, output);
            output.Write(data, 0, data.Length);
		}

		/// <summary>
		/// The prefix holds 16 bits, so the payload must be at most 65535 bytes;
		/// ReadByteArrayWithIntLength reads this two-byte form back.
		/// </summary>
		internal static void WriteByteArrayWithShortLength(byte[] data, Stream output)
		{
            WriteInt16(data.Length, output);
            output.Write(data, 0, data.Length);
		}

        /// <summary>
        /// The prefix holds 24 bits, so lengths up to 16777215 fit.
        /// </summary>
        internal static void WriteByteArrayWithIntLength(byte[] data, Stream output)
		{
            WriteInt24(data.Length, output);
            output.Write(data, 0, data.Length);
		}

		internal static void WriteByteArray(byte[] data, Stream output)
		{
			output.Write(data, 0, data.Length);
		}

		/// <summary>
		/// Each element goes through WriteInt16, so two bytes are written per value.
		/// </summary>
		internal static void WriteInt32Array(int[] values, Stream output)
		{
			for (int i = 0; i < values.Length; i++)
			{
				WriteInt16(values[i], output);
			}
		}

		internal static byte ReadUInt8(Stream input)
		{
			// Stream.ReadByte returns -1 at end of stream, which is turned into
			// EndOfStreamException here.
			int num = input.ReadByte();
			if (num < 0)
			{
				throw new EndOfStreamException();
			}
            return (byte)num;
		}

		internal static int ReadInt16(Stream input)
		{
			int num = input.ReadByte();
			int num2 = input.ReadByte();
			// If either read hit end of stream, its -1 makes the OR negative, so one test covers
			// both bytes.
			if ((num | num2) < 0)
			{
				throw new EndOfStreamException();
			}
            return num << 8 | num2;
		}

		internal static int ReadInt24(Stream input)
		{
			int num = input.ReadByte();
			int num2 = input.ReadByte();
			int num3 = input.ReadByte();
			if ((num | num2 | num3) < 0)
			{
				throw new EndOfStreamException();
			}
            return num << 16 | num2 << 8 | num3;
		}

        internal static void ReadFully(byte[] buffer, Stream input)
		{
			// Throws when StreamUtility.ReadBlock returns fewer bytes than the buffer holds.
			if (StreamUtility.ReadBlock(input, buffer, 0, buffer.Length) < buffer.Length)
			{
				throw new EndOfStreamException();
			}
		}

		internal static byte[] ReadByteArrayWithByteLength(Stream input)
		{
			byte size = ReadUInt8(input);
			byte[] array = new byte[(int)size];
            ReadFully(array, input);
			return array;
		}

		/// <summary>
		/// Reads a two-byte length and then exactly that many bytes; a zero length yields an empty
		/// array.
		/// </summary>
		internal static byte[] ReadByteArrayWithIntLength(Stream input)
		{
			int num = ReadInt16(input);
			byte[] array = new byte[num];
            ReadFully(array, input);
			return array;
		}

		internal static void ValidateHeaderBytes(byte[] data, ByteChannel channel)
		{
			// Accepts only the bytes 3 then 1, the same pair that WriteHeader and SetHeaderBytes
			// produce; data needs at least two elements.
			if (data[0] != 3 || data[1] != 1)
			{
                throw new ErrorWrapper(ErrorCode.ProtocolVersion);
            }
		}

        internal static void ValidateHeaderStream(Stream input, ByteChannel channel)
        {
            int byte0 = input.ReadByte();
            int byte1 = input.ReadByte();
            // A -1 from end of stream also fails this comparison and reports the same
            // protocol-version error.
            if (byte0 != 3 || byte1 != 1)
            {
                throw new ErrorWrapper(ErrorCode.ProtocolVersion);
            }
        }

		internal static void WriteTimestamp(byte[] buffer, int offset)
		{
			// Milliseconds are divided by 1000 to get whole seconds, cast to int, and stored in
			// four bytes, most significant first.
			int value = (int)(UnixTime.NowUnixMilliseconds() / 1000L);
			buffer[offset] = (byte)(value >> 24);
			buffer[offset + 1] = (byte)(value >> 16);
			buffer[offset + 2] = (byte)(value >> 8);
			buffer[offset + 3] = (byte)value;
		}

		internal static void WriteHeader(Stream output)
		{
			output.WriteByte((byte)3);
			output.WriteByte((byte)1);
		}

		internal static void SetHeaderBytes(byte[] buffer, int offset)
		{
			buffer[offset] = 3;
			buffer[offset + 1] = 1;
		}

		/// <summary>
		/// Fills output by chaining blocks: array starts as seed, and each round first maps it to
		/// the next chained value, then produces one output block from that value followed by seed.
		/// </summary>
		private static void ExpandHash(IByteStream digest, byte[] secret, byte[] seed, byte[] output)
		{
			HmacDigest hMac = new HmacDigest(digest);
			KeyParameter key = new KeyParameter(secret);
			byte[] array = seed;
			int num = digest.GetPosition();
			// Round count is the output length divided by the block size, rounded up; for 48 bytes
			// with 20-byte blocks, (48 + 19) / 20 = 3.
			num = (output.Length + num - 1) / num;
			byte[] array2 = new byte[hMac.Position()];
			byte[] array3 = new byte[hMac.Position()];
			for (int i = 0; i < num; i++)
			{
				hMac.Write(key);
				hMac.WriteBytes(array, 0, array.Length);
				hMac.WriteBytesAt(array2, 0);
				// From here on the chained value replaces seed as the first input of each round,
				// while seed is still appended for the output block.
				array = array2;
				hMac.Write(key);
				hMac.WriteBytes(array, 0, array.Length);
				hMac.WriteBytes(seed, 0, seed.Length);
				hMac.WriteBytesAt(array3, 0);
				// The final round copies only what is left; with 20-byte blocks and 48 output
				// bytes, round 2 copies Math.Min(20, 48 - 40) = 8 bytes.
				Array.Copy(array3, 0, output, digest.GetPosition() * i, Math.Min(digest.GetPosition(), output.Length - digest.GetPosition() * i));
			}
		}

		internal static byte[] DeriveKeyMaterial(byte[] secret, string label, byte[] seed, int size)
		{
			byte[] array = TextEncodingHelper.AsciiStringToBytes(label);
			// Each half is ceil(len/2) bytes; for a 47-byte secret both halves are 24 bytes and
			// share byte 23, while a 48-byte secret splits into two disjoint 24-byte halves.
			int num = (secret.Length + 1) / 2;
			byte[] array2 = new byte[num];
			byte[] array3 = new byte[num];
			Array.Copy(secret, 0, array2, 0, num);
			Array.Copy(secret, secret.Length - num, array3, 0, num);
			// The ASCII label is placed before the seed, and both expansions use this combined
			// value.
			byte[] array4 = ConcatBytes(array, seed);
			byte[] array5 = new byte[size];
			byte[] array6 = new byte[size];
            IByteStream md5 = new Md5Digest();
			IByteStream sha1 = new Sha1Hasher();
            ExpandHash(md5, array2, array4, array6);
            ExpandHash(sha1, array3, array4, array5);
			// The result is the byte-wise XOR of the two expansions, which are both exactly size
			// bytes.
			for (int i = 0; i < size; i++)
			{
				array5[i] ^= array6[i];
			}
			return array5;
		}

		internal static byte[] ConcatBytes(byte[] first, byte[] second)
		{
			byte[] array = new byte[first.Length + second.Length];
			Buffer.BlockCopy(first, 0, array, 0, first.Length);
			Buffer.BlockCopy(second, 0, array, first.Length, second.Length);
			return array;
		}

		internal static void CheckFlags(CertificateEntry2 certificate, int flags)
		{
			// A certificate with no extensions, or with no key-usage extension, passes without any
			// check.
			Asn1Extension extensions = certificate.GetTbsCertificate().GetExtensions();
			if (extensions != null)
			{
				ScopeKey extension = extensions.GetExtension(Asn1Extension.KeyUsageOid);
				if (extension != null)
				{
					DerBitString keyUsage = KeyUsage.FromObject(extension);
					// Only the first byte of the bit string is compared, so flags must fit in 8
					// bits; with flags 0xA0 and byte 0x80, 0x80 & 0xA0 = 0x80 is not 0xA0, so it
					// throws.
					int num = keyUsage.GetBytes3()[0];
					if ((num & flags) != flags)
					{
						throw new ErrorWrapper(ErrorCode.CertificateUnknown);
					}
				}
			}
		}
}
