/*
 * Holds small raster helpers that share state through their base classes: a 16-bit view over a
 * byte buffer, photometric and compression validators, size formulas over raster fields, a reader
 * for a variable-length header block, and option holders with defaults and copy constructors. The
 * validators either return false or throw, depending on a silent flag. The header reader reads a
 * fixed block, adds extension fields when the declared size allows, then repositions the stream to
 * the entry's end. Defining TRACE keeps the Trace.WriteLine call in the reader compiled in.
 */
#define TRACE

using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Text;

/// <summary>
/// Reads each element as two bytes, low byte first, from the underlying ByteList.
/// </summary>
internal sealed class WordList : ByteList
{
	public WordList(int size)
		: base(size)
	{
	}

	/// <summary>
	/// Index i maps to bytes 2i and 2i+1; for example, setting index 3 to 0x1234 stores 0x34 at
	/// byte 6 and 0x12 at byte 7. The base setter keeps only the low 8 bits of each value it
	/// receives.
	/// </summary>
	public override int this[int index]
	{
		get
		{
			int num = index * 2;
			return base[num] | base[num + 1] << 8;
		}
		set
		{
			int num = index * 2;
			base[num] = value;
			base[num + 1] = value >> 8;
		}
	}
}
internal sealed class JpegColorValidator : fbb, cnv
{
	public JpegColorValidator(ralnono directory)
		: base(directory)
	{
	}

	/// <summary>
	/// For Jpeg or Ojpeg compression, accepts only exactly three equal sample sizes from 2 to 8,
	/// such as {8,8,8}. {8,8} or {8,8,4} fail, returning false when silent and throwing otherwise.
	/// Other compressions, and inputs that pass, go on to the base check.
	/// </summary>
	public override bool CheckPhotometric(bool silent)
	{
		if (aasm == dzy.Jpeg || aasm == dzy.Ojpeg)
		{
			if (aasj.Length != 3 || aasj[0] != aasj[1] || aasj[0] != aasj[2] || aasj[0] < 2 || aasj[0] > 8)
			{
				if (silent)
				{
					return false;
				}
				throw new BufferSizeException(string.Format(ExceptionMessages.PhotometricSppMismatch, aasq(aasj), aask, aasm), bh.PhotometricSppMismatch);
			}
		}
		return base.CheckPhotometric(silent);
	}
}
internal sealed class SizeCalculator : RasterBase, ddi
{
	public SizeCalculator(ralnono directory)
		: base(directory)
	{
	}

	public SizeCalculator(ralnono directory, int first, int second)
		: base(directory, first, second)
	{
	}

	/// <summary>
	/// Multiplies acpj by acpk by one more than acpp, then adds 2; for example, 4, 5 and acpp 1
	/// give 4*5*2+2 = 42.
	/// </summary>
	public int ComputeHeaderSize()
	{
		return acpj * acpk * (1 + acpp) + 2;
	}

	public long ComputeTotalSize()
	{
		// Scales the per-unit size from ComputeHeaderSize by acpn and acpo.
		return acpn * acpo * ComputeHeaderSize();
	}
}
internal partial class ByteList : IList<byte>, ICollection<byte>, IEnumerable<byte>, IEnumerable
{
	/// <summary>
	/// Allocates a new zeroed array of the given size, so Count equals that size.
	/// </summary>
	public ByteList(int size)
	{
		length = size;
		buffer = new byte[size];
	}

	/// <summary>
	/// Keeps the caller's array as the buffer without copying it, so later writes through either
	/// reference are seen by both.
	/// </summary>
	public ByteList(byte[] data)
	{
		length = data.Length;
		buffer = data;
	}

	/// <summary>
	/// The setter stores only the low 8 bits of the value, so 0x1FF becomes 0xFF; WordList
	/// overrides this to address byte pairs.
	/// </summary>
	public virtual int this[int index]
	{
		get
		{
			return buffer[index];
		}
		set
		{
			buffer[index] = (byte)value;
		}
	}

	byte IList<byte>.this[int index]
	{
		get
		{
			return buffer[index];
		}
		set
		{
			buffer[index] = value;
		}
	}

	/// <summary>
	/// Returns the internal buffer itself, so callers can change the list's contents through it.
	/// </summary>
	public byte[] GetBytes()
	{
		return buffer;
	}

	public int Count => length;

	public bool IsReadOnly => false;

	/// <summary>
	/// The list has a fixed size: members that add or remove elements throw NotSupportedException,
	/// and so do Contains and IndexOf.
	/// </summary>
	public void Add(byte item)
	{
		throw new NotSupportedException();
	}

	public void Clear()
	{
		throw new NotSupportedException();
	}

	public bool Contains(byte item)
	{
		throw new NotSupportedException();
	}

	public void CopyTo(byte[] array, int arrayIndex)
	{
		buffer.CopyTo(array, arrayIndex);
	}

	public IEnumerator<byte> GetEnumerator()
	{
		// Walks the whole underlying array; both constructors set length to that array's length.
		foreach (byte value in buffer)
		{
			yield return value;
		}
	}

	public int IndexOf(byte item)
	{
		throw new NotSupportedException();
	}

	public void Insert(int index, byte item)
	{
		throw new NotSupportedException();
	}

	public bool Remove(byte item)
	{
		throw new NotSupportedException();
	}

	public void RemoveAt(int index)
	{
		throw new NotSupportedException();
	}

	IEnumerator IEnumerable.GetEnumerator()
	{
		return GetEnumerator();
	}
}
internal sealed class PageSettings : bde
{
	public PageSettings(akg source)
		: base(source)
	{
	}

	public PageSettings()
	{
	}
}
internal sealed class HeaderReader : azz
{
	internal override bool ReadHeader(ref eoq entry, Stream stream)
	{
		bool result = false;
		try
		{
			BinaryReader binaryReader = new BinaryReader(stream);
			uint num = 0u;
			// Reads nothing unless the entry reports a size of at least 88 bytes.
			if (entry.aocb() >= 88)
			{
				num = (uint)entry.aocb();
				// The block start is taken as 8 bytes before the current position, and the later
				// text offset and final skip are measured from it.
				long position = stream.Position - 8;
				aph header = new aph(entry);
				// The fixed fields take 8+1 Int32, 3 UInt32, 2 UInt16 and 7 UInt32 reads, which is
				// 80 bytes; with the 8 bytes before the position this reaches the 88-byte minimum.
				header.mou().nby().kob(binaryReader.ReadInt32());
				header.mou().nby().koc(binaryReader.ReadInt32());
				header.mou().nby().kod(binaryReader.ReadInt32());
				header.mou().nby().koe(binaryReader.ReadInt32());
				header.mou().nbz().kob(binaryReader.ReadInt32());
				header.mou().nbz().koc(binaryReader.ReadInt32());
				header.mou().nbz().kod(binaryReader.ReadInt32());
				header.mou().nbz().koe(binaryReader.ReadInt32());
				header.mou().nby((aii)binaryReader.ReadInt32());
				header.mou().nby(binaryReader.ReadUInt32());
				header.mou().nbz(binaryReader.ReadUInt32());
				header.mou().nca(binaryReader.ReadUInt32());
				header.mou().nby(binaryReader.ReadUInt16());
				header.mou().nbz(binaryReader.ReadUInt16());
				header.mou().ncb(binaryReader.ReadUInt32());
				header.mou().ncc(binaryReader.ReadUInt32());
				header.mou().ncd(binaryReader.ReadUInt32());
				header.mou().alop().vrg(binaryReader.ReadUInt32());
				header.mou().alop().vrh(binaryReader.ReadUInt32());
				header.mou().alou().vrg(binaryReader.ReadUInt32());
				header.mou().alou().vrh(binaryReader.ReadUInt32());
				// A text offset of at least 88 replaces the entry size as the size used to pick
				// extensions, but only if the text fits inside the entry; for example, size 120,
				// offset 100 and count 10 give 100+20 = 120, so 100 is used.
				if (header.mou().ncc() >= 88 && (ulong)(header.mou().ncc() + header.mou().ncb() * 2) <= (ulong)entry.aocb())
				{
					num = header.mou().ncc();
				}
				// 100 is 88 plus the three UInt32 read here, and 108 adds the two UInt32 read
				// next; each wrapper is built from the header before it.
				if (num >= 100)
				{
					header = new bul(header);
					((bul)header).qkq().qui(binaryReader.ReadUInt32());
					((bul)header).qkq().quj(binaryReader.ReadUInt32());
					((bul)header).qkq().quk(binaryReader.ReadUInt32());
					if (num >= 108)
					{
						header = new egz((bul)header);
						((egz)header).ymt().yyx(binaryReader.ReadUInt32());
						((egz)header).ymt().yyy(binaryReader.ReadUInt32());
					}
				}
				// With a zero offset the text is stored as empty and nothing is read.
				if (header.mou().ncc() > 0)
				{
					stream.Seek(position + header.mou().ncc(), SeekOrigin.Begin);
					// The count is doubled, so ncb counts two-byte units, decoded as UTF-16.
					byte[] bytes = binaryReader.ReadBytes((int)header.mou().ncb() * 2);
					header.mou(Encoding.Unicode.GetString(bytes));
				}
				else
				{
					header.mou(string.Empty);
				}
				// Counts the bytes left between the stream position and the entry's end, then
				// skips them; a negative count means the reads went past the entry's end and
				// raises bry.
				int num2 = (int)(position + entry.aocb() - stream.Position);
				if (num2 > 0)
				{
					stream.Seek(num2, SeekOrigin.Current);
				}
				else if (num2 < 0)
				{
					throw new bry(ExceptionMessages.ColorSpaceCrcValueMismatch);
				}
				entry = header;
			}
		}
		catch (Exception ex)
		{
			Trace.WriteLine(ExceptionMessages.UnableToReadIccCrc + ex.Message);
			throw new Exception(ExceptionMessages.FailedToVerifyIccCrc);
		}
		return result;
	}
}
internal sealed class BufferCalculator : RasterBase, IImageReducer
{
	public BufferCalculator(ralnono directory)
		: base(directory)
	{
	}

	public byte[] PassThrough(byte[] data)
	{
		return data;
	}

	public int ComputeDataSize()
	{
		// Returns acpp plus 3; for example, acpp 2 gives 5.
		return 1 + acpp + 2;
	}

	public long ComputeTotalDataSize()
	{
		// Scales the per-unit size by acpl and acpm.
		return acpl * acpm * ComputeDataSize();
	}
}
internal sealed partial class ImageSettings : bde
{
	public int GetBitDepth()
	{
		return bitDepth;
	}

	public void SetBitDepth(int value)
	{
		bitDepth = value;
	}

	public gmm GetSampleFormat()
	{
		return sampleFormat;
	}

	public void SetSampleFormat(gmm value)
	{
		sampleFormat = value;
	}

	internal gfz GetExtraData()
	{
		return extraData;
	}

	internal void SetExtraData(gfz value)
	{
		extraData = value;
	}

	/// <summary>
	/// Defaults to Bitfields at 32 bits with a 96 by 96 resolution.
	/// </summary>
	public ImageSettings()
	{
		sampleFormat = gmm.Bitfields;
		bitDepth = 32;
		lfp(new bxp(96.0, 96.0));
	}

	/// <summary>
	/// The base constructor copies the shared state first; extraData is not copied here.
	/// </summary>
	public ImageSettings(ImageSettings other)
		: base(other)
	{
		sampleFormat = other.sampleFormat;
		bitDepth = other.GetBitDepth();
	}
}
internal sealed class ByteSizeCalculator : RasterBase, ddi
{
	public ByteSizeCalculator(ralnono directory)
		: base(directory)
	{
	}

	public ByteSizeCalculator(ralnono directory, int first, int second)
		: base(directory, first, second)
	{
	}

	public int ComputeHeaderSize()
	{
		// Same form as SizeCalculator but without the factor of one plus acpp; for example, 4 and
		// 5 give 22.
		return acpj * acpk + 2;
	}

	public long ComputeTotalSize()
	{
		return acpn * acpo * ComputeHeaderSize();
	}
}
internal sealed class DefaultResolutionSettings : ewe
{
	public DefaultResolutionSettings()
	{
		lfp(new bxp(96.0, 96.0));
		akcn = fgz.Rgba32imagepixel;
	}
}
internal sealed class BaselineOptionsValidator : fbb, cnv
{
	public BaselineOptionsValidator(ralnono directory)
		: base(directory)
	{
		// Rejects the directory in the constructor when the low 16 bits of the value from akyu are
		// not zero.
		gkm num = directory.akyu();
		if ((ushort)num != 0)
		{
			throw new BufferSizeException(string.Format(ExceptionMessages.InvalidColormapOffset, num));
		}
	}

	/// <summary>
	/// Checks only the combinations listed below and does not call the base check. Each failure
	/// sets the result to false when silent and throws otherwise, so a silent call reports false
	/// for any failing case.
	/// </summary>
	public override bool CheckPhotometric(bool silent)
	{
		ctn photometric = aask;
		dzy compression = aasm;
		ushort[] bitsPerSample = aasj;
		bool result = true;
		switch (aask)
		{
		case ctn.MinIsWhite:
		case ctn.MinIsBlack:
			// Grayscale needs one sample. One bit allows None, Packbits and CcittRle, 4 or 8 bits
			// allow only None and Packbits, and any other depth fails.
			if (aasj.Length != 1)
			{
				if (silent)
				{
					result = false;
				}
				else
				{
					throw new BufferSizeException(ExceptionMessages.SamplesPerPixelIsInvalid, bh.PhotometricSppMismatch);
				}
			}
			else if (bitsPerSample[0] == 1)
			{
				switch (compression)
				{
				case dzy.None:
				case dzy.Packbits:
				case dzy.CcittRle:
					break;
				default:
					if (silent)
					{
						result = false;
					}
					else
					{
						throw new BufferSizeException(string.Format(ExceptionMessages.BitsPerSampleImproperlySet, compression, dzy.None, dzy.CcittRle, dzy.Packbits), bh.PhotometricCompressionMismatch);
					}
					break;
				}
			}
			else if (bitsPerSample[0] == 4 || bitsPerSample[0] == 8)
			{
				switch (compression)
				{
				case dzy.None:
				case dzy.Packbits:
					break;
				default:
					if (silent)
					{
						result = false;
					}
					else
					{
						throw new BufferSizeException(string.Format(ExceptionMessages.BitsPerSampleImproperlySet, compression, dzy.None, dzy.Packbits), bh.PhotometricCompressionMismatch);
					}
					break;
				}
			}
			else if (silent)
			{
				result = false;
			}
			else
			{
				throw new BufferSizeException(string.Format(ExceptionMessages.PhotometricBitsPerSample, photometric, 4, 8), bh.PhotometricBitsPerSampleMismatch);
			}
			break;
		case ctn.Palette:
			// Palette needs one sample of 4 or 8 bits, with None or Packbits compression.
			if (aasj.Length != 1)
			{
				if (silent)
				{
					result = false;
				}
				else
				{
					throw new BufferSizeException(ExceptionMessages.SamplesPerPixelIsInvalid, bh.PhotometricSppMismatch);
				}
			}
			else if (bitsPerSample[0] != 4 && bitsPerSample[0] != 8)
			{
				if (silent)
				{
					result = false;
				}
				else
				{
					throw new BufferSizeException(string.Format(ExceptionMessages.PhotometricBitsPerSample, photometric, 4, 8), bh.PhotometricBitsPerSampleMismatch);
				}
			}
			else
			{
				switch (compression)
				{
				case dzy.None:
				case dzy.Packbits:
					break;
				default:
					if (silent)
					{
						result = false;
					}
					else
					{
						throw new BufferSizeException(string.Format(ExceptionMessages.PhotometricCompression, compression, dzy.None, dzy.Packbits), bh.PhotometricCompressionMismatch);
					}
					break;
				}
			}
			break;
		case ctn.Rgb:
			// RGB needs at least three samples, and more are accepted. Only the first three are
			// checked, and each must be 8 bits, with None or Packbits compression.
			if (bitsPerSample.Length < 3)
			{
				if (silent)
				{
					result = false;
				}
				else
				{
					throw new BufferSizeException(ExceptionMessages.SamplesPerPixelIsInvalid, bh.PhotometricSppMismatch);
				}
			}
			else if (bitsPerSample[0] != 8 || bitsPerSample[1] != 8 || bitsPerSample[2] != 8)
			{
				if (silent)
				{
					result = false;
				}
				else
				{
					throw new BufferSizeException(string.Format(ExceptionMessages.Bits8, aask, 8), bh.PhotometricBitsPerSampleMismatch);
				}
			}
			else
			{
				switch (compression)
				{
				case dzy.None:
				case dzy.Packbits:
					break;
				default:
					if (silent)
					{
						result = false;
					}
					else
					{
						throw new BufferSizeException(string.Format(ExceptionMessages.PhotometricCompression, compression, dzy.None, dzy.Packbits), bh.PhotometricCompressionMismatch);
					}
					break;
				}
			}
			break;
		// Any other photometric value fails.
		default:
			if (silent)
			{
				result = false;
			}
			else
			{
				throw new BufferSizeException(string.Format(ExceptionMessages.CollectsImagePixelInformation, aask, compression, aasq(bitsPerSample)), bh.Baseline6OptionsMismatch);
			}
			break;
		}
		return result;
	}
}
internal sealed class BlockDecoder : djh
{
	public BlockDecoder(azy source, ralnono directory, int left, int top, int width, int height, long[][] offsets)
		: base(source)
	{
		// Builds the block source from the region and offsets, then calls amdx on it at once,
		// before the constructor returns.
		xeq = new bmr(source, directory, left, top, width, height, offsets);
		xeq.amdx();
	}
}
internal sealed class IndexCalculator : RasterBase, ddi
{
	public IndexCalculator(ralnono directory)
		: base(directory)
	{
	}

	public IList<byte> PassThrough(IList<byte> data)
	{
		return data;
	}

	public int ComputeSize()
	{
		// Uses the same formula as BufferCalculator: acpp plus 3, scaled by acpl and acpm in
		// ComputeTotalSize.
		return 1 + acpp + 2;
	}

	public long ComputeTotalSize()
	{
		return acpl * acpm * ComputeSize();
	}
}
internal sealed partial class DecoderOptions : bde
{
	public bool GetEnabled()
	{
		return enabled;
	}

	public void SetEnabled(bool value)
	{
		enabled = value;
	}

	public int GetLimit()
	{
		return limit;
	}

	public void SetLimit(int value)
	{
		// Accepts 0 to 65535 inclusive; values outside that range throw and leave the current
		// limit unchanged.
		if (value < 0 || value > 65535)
		{
			throw new ArgumentOutOfRangeException(ExceptionMessages.ColorResolut);
		}
		limit = value;
	}

	public byte GetPrecision()
	{
		return precision;
	}

	public void SetPrecision(byte value)
	{
		// A byte cannot be negative, so this check gives a range of 0 to 7.
		if (value > 7)
		{
			throw new ArgumentOutOfRangeException("value", ExceptionMessages.OutOfrange0To7);
		}
		precision = value;
	}

	public bool GetCompressed()
	{
		return compressed;
	}

	public void SetCompressed(bool value)
	{
		compressed = value;
	}

	public byte GetOffset()
	{
		return offset;
	}

	public void SetOffset(byte value)
	{
		offset = value;
	}

	public byte GetDensity()
	{
		return density;
	}

	public void SetDensity(byte value)
	{
		density = value;
	}

	public bool GetSmooth()
	{
		return smooth;
	}

	public void SetSmooth(bool value)
	{
		smooth = value;
	}

	public bool GetVerbose()
	{
		return verbose;
	}

	public void SetVerbose(bool value)
	{
		verbose = value;
	}

	public int GetDepth()
	{
		return depth;
	}

	public void SetDepth(int value)
	{
		depth = value;
	}

	public cdy GetContext()
	{
		return context;
	}

	public void SetContext(cdy value)
	{
		context = value;
	}

	public bool GetLogging()
	{
		return logging;
	}

	public void SetLogging(bool value)
	{
		logging = value;
	}

	/// <summary>
	/// Defaults are smooth on, enabled on, a limit of 1 and a fresh context from cdy.rks().
	/// </summary>
	public DecoderOptions()
	{
		smooth = true;
		enabled = true;
		limit = 1;
		context = cdy.rks();
	}

	/// <summary>
	/// Copies smooth, density, offset, compressed, precision and ajyi from the source. Enabled and
	/// limit keep the defaults of true and 1, and the context is a new cdy.rks() rather than the
	/// source's. Verbose, logging and depth are not assigned here.
	/// </summary>
	public DecoderOptions(DecoderOptions other)
		: base(other)
	{
		smooth = true;
		enabled = true;
		limit = 1;
		smooth = other.smooth;
		density = other.density;
		offset = other.offset;
		compressed = other.compressed;
		precision = other.precision;
		ajyi = other.ajyi;
		context = cdy.rks();
	}
}
