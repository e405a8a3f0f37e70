/*
 * Models a JPEG 2000 colour specification whose payload begins with a method byte followed by two
 * more header bytes. Method 1 stores an enumerated colour space as a big-endian 32-bit value at
 * offset 3. Method 2 stores an ICC profile from offset 3 to the end. The three constructors build
 * it from a profile stream, an enumerated space, or raw record data. The setters keep payload,
 * method, colorSpace and stream in step by re-encoding the payload when they are given a usable
 * value.
 */
#pragma warning disable
using System;
using System.IO;
using SelneNo;
using SelneNo.CoreExceptions.ImageFormats;

sealed class Jpeg2000ColorSpec : ByteDataRecord
	{
	private Stream stream;

	private Jpeg2000ColorSpec.ColorSpecMethod method;

	private Jpeg2000ColorSpec.ColorSpace colorSpace = Jpeg2000ColorSpec.ColorSpace.SRgb;

	public Jpeg2000ColorSpec(Stream profile) : base(1668246642, EncodeStream(profile))
		{
		stream = profile;
		method = Jpeg2000ColorSpec.ColorSpecMethod.IccProfile;
		colorSpace = Jpeg2000ColorSpec.ColorSpace.Unknown;
		}

	public Jpeg2000ColorSpec(Jpeg2000ColorSpec.ColorSpace space) : base(1668246642, EncodeColorSpace(space))
		{
		colorSpace = space;
		method = Jpeg2000ColorSpec.ColorSpecMethod.Enumerated;
		}

	public Jpeg2000ColorSpec(int type, byte[] data) : base(type, data)
		{
		// Raw data needs at least 7 bytes, which is the 3 header bytes plus a 4-byte value. This
		// length check runs before the method byte is looked at, so it applies to ICC payloads as
		// well.
		if (payload.Length < 7)
			{
			throw new Jpeg2000Exception(string.Format(StringDecoder.DecodeString(312994548), payload.Length));
			}
		method = (Jpeg2000ColorSpec.ColorSpecMethod)payload[0];
		switch (method)
			{
		case Jpeg2000ColorSpec.ColorSpecMethod.Enumerated:
			colorSpace = (Jpeg2000ColorSpec.ColorSpace)(int)ByteOrderConverter.ReadUInt32BigEndian(payload, 3);
			break;
		case Jpeg2000ColorSpec.ColorSpecMethod.IccProfile:
			// The stream is a view over the payload array starting after the header.
			stream = new MemoryStream(payload, 3, payload.Length - 3);
			colorSpace = Jpeg2000ColorSpec.ColorSpace.Unknown;
			break;
		default:
			throw new Jpeg2000Exception(string.Format(StringDecoder.DecodeString(312994449), method));
			}
		}

	public Stream GetStream()
		{
		return stream;
		}

	public void SetStream(Stream value)
		{
		stream = value;
		// A null or zero-length stream is stored, but payload, method and colorSpace stay as they
		// were.
		if (stream != null && stream.Length > 0L)
			{
			payload = EncodeStream(stream);
			method = Jpeg2000ColorSpec.ColorSpecMethod.IccProfile;
			colorSpace = Jpeg2000ColorSpec.ColorSpace.Unknown;
			}
		}

	public Jpeg2000ColorSpec.ColorSpace GetColorSpace()
		{
		return colorSpace;
		}

	public void SetColorSpace(Jpeg2000ColorSpec.ColorSpace value)
		{
		colorSpace = value;
		// Setting Unknown only changes the field; the payload keeps its previous encoding and the
		// stream is not cleared.
		if (colorSpace != Jpeg2000ColorSpec.ColorSpace.Unknown)
			{
			payload = EncodeColorSpace(colorSpace);
			method = Jpeg2000ColorSpec.ColorSpecMethod.Enumerated;
			stream = null;
			}
		}

	internal static byte[] EncodeStream(Stream profile)
		{
		if (profile == null)
			{
			throw new ArgumentNullException(StringDecoder.DecodeString(312994375));
			}
		if (profile.Length <= 0)
			{
			throw new Jpeg2000Exception(string.Format(StringDecoder.DecodeString(312994394), profile.Length));
			}
		// The header is method 2 followed by two zero bytes.
		byte[] header = new byte[] { 2, 0, 0 };
		byte[] data = new byte[profile.Length];
		// Rewinds the stream so the whole profile is read whatever its earlier position. If the
		// stream ends early, the loop stops and the remaining bytes stay zero.
		profile.Position = 0L;
		int offset = 0;
		while (offset < data.Length)
			{
			int read = profile.Read(data, offset, data.Length - offset);
			if (read <= 0)
				{
				break;
				}
			offset += read;
			}
		byte[] result = new byte[header.Length + profile.Length];
		Array.Copy(header, 0, result, 0, header.Length);
		Array.Copy(data, 0, result, header.Length, data.Length);
		return result;
		}

	internal static byte[] EncodeColorSpace(Jpeg2000ColorSpec.ColorSpace space)
		{
		if (space == Jpeg2000ColorSpec.ColorSpace.Unknown)
			{
			throw new Jpeg2000Exception(string.Format(StringDecoder.DecodeString(312994423), space));
			}
		byte[] header = new byte[] { 1, 0, 0 };
		// The enum number itself is written. For example, SRgb (16) gives the payload 01 00 00 00
		// 00 00 10.
		uint value = (uint)space;
		byte[] result;
		using (MemoryStream memoryStream = new MemoryStream())
			{
			memoryStream.Write(header, 0, header.Length);
			using (StreamDataWriter writer = new StreamDataWriter(EndianBitConverter2.GetBigEndianConverter(), memoryStream, true))
				{
				writer.Write(value);
				}
			result = memoryStream.ToArray();
			}
		return result;
		}

	/// <summary>
	/// These values match the method byte at payload[0]; no constructor leaves the method as
	/// Unknown.
	/// </summary>
	internal enum ColorSpecMethod : int
		{
		Enumerated = 1,
		IccProfile = 2,
		Unknown = 0
		}

	/// <summary>
	/// These numbers are what EncodeColorSpace writes and what the raw constructor reads at offset
	/// 3. Unknown marks an ICC-profile spec and is rejected by EncodeColorSpace.
	/// </summary>
	internal enum ColorSpace : int
		{
		SRgb = 16,
		Monochrome = 17,
		YCbCr = 22,
		Unknown = 0
		}
	}
