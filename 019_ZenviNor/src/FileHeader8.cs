/*
 * Holds the header fields of an image file as plain values behind getter and setter pairs, and
 * converts some of them to and from packed bytes. PackFlags and UnpackFlags move the boolean flags
 * through single bit positions of one byte. PackFormatBits and UnpackFormatBits carry two-bit enum
 * codes, keeping only the low two bits of each code. GetValidGamma maps the stored gamma into a
 * fixed range. The setters do no checking.
 */
using System.Collections;

internal sealed class FileHeader8
{
	private bool compressed;

	private bool previewPresent;

	private bool encrypted;

	private bool checksummed;

	private bool readOnly;

	private bool hidden;

	private int majorVersion;

	private int minorVersion;

	private ImageChunkKind compression;

	private xro encoding;

	private PredictionKind colorMode;

	private CompressionMode3 byteOrder;

	private long dataOffset;

	private int width;

	private int height;

	private int depth;

	private int planeCount;

	private short bitsPerPixel;

	private int xResolution;

	private int yResolution;

	private int pixelCount;

	private int paletteSize;

	/// <summary>
	/// SetHeaderBytes stores the caller's array reference, so later writes to that array show
	/// through GetHeaderBytes.
	/// </summary>
	private byte[] headerBytes;

	private float gamma;

	public bool IsCompressed()
	{
		return this.compressed;
	}

	public void SetCompressed(bool value)
	{
		this.compressed = value;
	}

	public bool IsPreviewPresent()
	{
		return this.previewPresent;
	}

	public void SetPreviewPresent(bool value)
	{
		this.previewPresent = value;
	}

	public bool IsEncrypted()
	{
		return this.encrypted;
	}

	public void SetEncrypted(bool value)
	{
		this.encrypted = value;
	}

	public bool IsChecksummed()
	{
		return this.checksummed;
	}

	public void SetChecksummed(bool value)
	{
		this.checksummed = value;
	}

	public bool IsReadOnly()
	{
		return this.readOnly;
	}

	public void SetReadOnly(bool value)
	{
		this.readOnly = value;
	}

	public bool IsHidden()
	{
		return this.hidden;
	}

	public void SetHidden(bool value)
	{
		this.hidden = value;
	}

	public int GetMajorVersion()
	{
		return this.majorVersion;
	}

	public void SetMajorVersion(int value)
	{
		this.majorVersion = value;
	}

	public int GetMinorVersion()
	{
		return this.minorVersion;
	}

	public void SetMinorVersion(int value)
	{
		this.minorVersion = value;
	}

	public ImageChunkKind GetCompression()
	{
		return this.compression;
	}

	public void SetCompression(ImageChunkKind value)
	{
		this.compression = value;
	}

	public xro GetEncoding()
	{
		return this.encoding;
	}

	public void SetEncoding(xro value)
	{
		this.encoding = value;
	}

	public PredictionKind GetColorMode()
	{
		return this.colorMode;
	}

	public void SetColorMode(PredictionKind value)
	{
		this.colorMode = value;
	}

	public CompressionMode3 GetByteOrder()
	{
		return this.byteOrder;
	}

	public void SetByteOrder(CompressionMode3 value)
	{
		this.byteOrder = value;
	}

	public long GetDataOffset()
	{
		return this.dataOffset;
	}

	public void SetDataOffset(long value)
	{
		this.dataOffset = value;
	}

	public int GetWidth()
	{
		return this.width;
	}

	public void SetWidth(int value)
	{
		this.width = value;
	}

	public int GetHeight()
	{
		return this.height;
	}

	public void SetHeight(int value)
	{
		this.height = value;
	}

	public int GetDepth()
	{
		return this.depth;
	}

	public void SetDepth(int value)
	{
		this.depth = value;
	}

	public int GetPlaneCount()
	{
		return this.planeCount;
	}

	public void SetPlaneCount(int value)
	{
		this.planeCount = value;
	}

	public short GetBitsPerPixel()
	{
		return this.bitsPerPixel;
	}

	public void SetBitsPerPixel(short value)
	{
		this.bitsPerPixel = value;
	}

	public int GetXResolution()
	{
		return this.xResolution;
	}

	public void SetXResolution(int value)
	{
		this.xResolution = value;
	}

	public int GetYResolution()
	{
		return this.yResolution;
	}

	public void SetYResolution(int value)
	{
		this.yResolution = value;
	}

	public int GetPixelCount()
	{
		return this.pixelCount;
	}

	public void SetPixelCount(int value)
	{
		this.pixelCount = value;
	}

	public int GetPaletteSize()
	{
		return this.paletteSize;
	}

	public void SetPaletteSize(int value)
	{
		this.paletteSize = value;
	}

	public byte[] GetHeaderBytes()
	{
		return this.headerBytes;
	}

	public void SetHeaderBytes(byte[] bytes)
	{
		this.headerBytes = bytes;
	}

	/// <summary>
	/// Fills bits 1 to 5 of an eight-entry array, leaving bits 0, 6 and 7 false.
	/// EndianBitConverter.BoolsToBytes then turns the array into bytes, and only the first byte is
	/// returned.
	/// </summary>
	public byte PackFlags()
	{
		bool[] bits = new bool[8];
		bits[1] = this.IsHidden();
		bits[2] = this.IsReadOnly();
		bits[3] = this.IsChecksummed();
		bits[4] = this.IsEncrypted();
		bits[5] = this.IsPreviewPresent();
		return EndianBitConverter.BoolsToBytes(bits)[0];
	}

	public void UnpackFlags(byte b)
	{
		// A BitArray built from a byte numbers its bits from the least significant, so index 5 is
		// mask 0x20. For b = 0x24 only bits 2 and 5 are set, which gives read-only and preview
		// true, and hidden and checksummed false.
		BitArray bitArray = new BitArray(new byte[1] { b });
		this.SetPreviewPresent(bitArray[5]);
		this.SetChecksummed(bitArray[3]);
		this.SetReadOnly(bitArray[2]);
		this.SetHidden(bitArray[1]);
	}

	/// <summary>
	/// Each enum code goes through an int BitArray, whose index 0 is its least significant bit, and
	/// its two low bits land in adjacent slots in swapped order. Encoding 2 gives bits[5] false and
	/// bits[4] true.
	/// </summary>
	public byte PackFormatBits()
	{
		bool[] bits = new bool[8];
		BitArray bitArray2 = new BitArray(new int[1] { (int)this.GetEncoding() });
		bits[5] = bitArray2[0];
		bits[4] = bitArray2[1];
		bitArray2 = new BitArray(new int[1] { (int)this.GetColorMode() });
		bits[3] = bitArray2[0];
		bits[2] = bitArray2[1];
		bitArray2 = new BitArray(new int[1] { (int)this.GetByteOrder() });
		bits[1] = bitArray2[0];
		bits[0] = bitArray2[1];
		return EndianBitConverter.BoolsToBytes(bits)[0];
	}

	public void UnpackFormatBits(byte b)
	{
		// Bits 2 and 3 of b give the color mode and bits 0 and 1 give the byte order. For example,
		// b = 0x0E yields color mode 3 and byte order 2, and bits above 3 are ignored.
		this.SetColorMode((PredictionKind)(b >> 2 & 3));
		this.SetByteOrder((CompressionMode3)(b & 3));
	}

	public float GetGamma()
	{
		return this.gamma;
	}

	public void SetGamma(float value)
	{
		this.gamma = value;
	}

	public float GetValidGamma(bool flag)
	{
		// With flag set, a gamma in (0, 100] is returned unchanged and anything else falls back to
		// 80, including NaN, since every comparison with it is false. Without flag the accepted
		// range narrows to (0, 80], so a stored 90 returns 90 or 80 depending on flag.
		if (flag)
		{
			if (this.GetGamma() <= 0f)
			{
				return 80f;
			}
			if (this.GetGamma() <= 100f)
			{
				return this.GetGamma();
			}
			return 80f;
		}
		if (this.GetGamma() > 0f && this.GetGamma() <= 80f)
		{
			return this.GetGamma();
		}
		return 80f;
	}
}
