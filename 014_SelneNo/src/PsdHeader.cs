/*
 * Holds the fixed 26-byte image header and moves it between a stream and typed fields: signature,
 * version, channel count, height, width, bits per channel and color mode, all big-endian.
 * ReadHeader reads the block, builds a PsdLargeHeader for version 2 or a PsdHeader for version 1,
 * fills the fields directly and runs IsValid before handing the object back. Write runs the same
 * validation and emits the same layout. GetVersion and GetMaxDimension are virtual, so the
 * subclass decides the version it writes and the size limit IsValid enforces. GetPixelDataFormat
 * turns the channel count, bit depth and color mode into a pixel layout description.
 */
using SelneNo;
using SelneNo.CoreExceptions.ImageFormats;
using SelneNo.FileFormats.Psd;
using System;

internal class PsdHeader
{
	/// <summary>
	/// Compared with the first four bytes of the stream, read big-endian; the default constructor
	/// passes this same literal.
	/// </summary>
	private const int SignaturePsd = 943870035;

	/// <summary>
	/// Set only through a constructor and written first by Write, so a header keeps the signature
	/// it was created or read with.
	/// </summary>
	private readonly int _signature;

	private short _channelsCount;

	private int _height;

	private int _width;

	private short _bitDepth;

	private ColorModes _colorMode;

	private bool _isVerified;

	/// <summary>
	/// Returned by the base GetMaxDimension; IsValid rejects a height or width above it, so 30001
	/// fails and 30000 passes.
	/// </summary>
	const int BACKWARD_COMPATIBILITY_MODE_WIDTH_HEIGHT_LIMIT = 30000;

	/// <summary>
	/// Lets a subclass supply its own signature while still sharing the field layout and
	/// validation.
	/// </summary>
	private protected PsdHeader(int signature)
	{
		this._signature = signature;
	}

	public PsdHeader() : this(943870035) {}

	/// <summary>
	/// Copies every field except _isVerified, so a copy made here or through Clone starts
	/// unverified.
	/// </summary>
	public PsdHeader(PsdHeader source)
	{
		this._signature = source._signature;
		this._channelsCount = source._channelsCount;
		this._height = source._height;
		this._width = source._width;
		this._bitDepth = source._bitDepth;
		this._colorMode = source._colorMode;
	}

	public int GetSignature() => this._signature;

	/// <summary>
	/// Written at bytes 4–5 by Write; a subclass overrides it to change the version in the output.
	/// </summary>
	public virtual short GetVersion() => 1;

	public short GetChannelCount() => this._channelsCount;

	public void SetChannelCount(short value) => this._channelsCount = value;

	public int GetHeight() => this._height;

	public void SetHeight(int value) => this._height = value;

	public int GetWidth() => this._width;

	public void SetWidth(int value) => this._width = value;

	public short GetBitsPerChannel() => this._bitDepth;

	public void SetBitsPerChannel(short value) => this._bitDepth = value;

	public ColorModes GetColorMode() => this._colorMode;

	public void SetColorMode(ColorModes value) => this._colorMode = value;

	/// <summary>
	/// IsValid reads this for both dimension checks and for the ranges quoted in its messages.
	/// </summary>
	public virtual int GetMaxDimension() => PsdHeader.BACKWARD_COMPATIBILITY_MODE_WIDTH_HEIGHT_LIMIT;

	/// <summary>
	/// Builds one bit-depth entry per channel, for example 4 channels at 16 bits give
	/// {16,16,16,16}. The color mode then picks the PixelFormat and a name from the string table,
	/// and modes not listed return Rgb32Bpp, which does not use the array.
	/// </summary>
	public PixelDataFormat GetPixelDataFormat()
	{
		int[] numArray = new int[this._channelsCount];

		for (int i = 0; i < this._channelsCount; ++i)
			numArray[i] = this._bitDepth;

		switch (this.GetColorMode())
		{
			case ColorModes.Bitmap:
				return new PixelDataFormat(numArray, PixelFormat.Rgb, StringTable.GetString(1522745810), false);
			case ColorModes.Grayscale:
				return new PixelDataFormat(numArray, PixelFormat.Grayscale, StringTable.GetString(1522745793), false);
			case ColorModes.Indexed:
				return new PixelDataFormat(numArray, PixelFormat.Ycck, StringTable.GetString(1522693532), false);
			case ColorModes.Rgb:
				return new PixelDataFormat(numArray, PixelFormat.Rgb, StringTable.GetString(1522745777), false);
			case ColorModes.Cmyk:
				return new PixelDataFormat(numArray, PixelFormat.Cmyk, StringTable.GetString(1522916957), false);
			default:
				return PixelDataFormat.Rgb32Bpp;
		}
	}

	internal bool IsVerified
	{
		get => this._isVerified;
		set => this._isVerified = value;
	}

	public static PsdHeader Read(StreamContainer inputStream)
	{
		return PsdHeader.ReadHeader(inputStream, true);
	}

	public static PsdHeader TryRead(StreamContainer inputStream)
	{
		return PsdHeader.ReadHeader(inputStream, false);
	}

	/// <summary>
	/// Expects this layout: signature int32 at 0, version int16 at 4, six bytes at 6–11 that are
	/// not read, channels int16 at 12, height int32 at 14, width int32 at 18, depth int16 at 22 and
	/// color mode int16 at 24. A failed check that does not throw leaves the result null.
	/// </summary>
	public static PsdHeader ReadHeader(StreamContainer inputStream, bool isThrow)
	{
		PsdHeader psdHeader = null;
		if (inputStream != null)
		{
			byte[] buffer = new byte[26];
			// A read shorter than 26 bytes counts as a missing header.
			if (inputStream.Read(buffer) == 26)
			{
				if (BigEndianConverter.ReadBigEndianInt32(buffer, 0) == SignaturePsd)
				{
					short int16BigEndian = BigEndianConverter.ReadBigEndianInt16(buffer, 4);
					// Any version other than 1 or 2 throws here whatever isThrow is.
					if (int16BigEndian == 1 || int16BigEndian == 2)
					{
						PsdHeader psdHeader2;
						if (int16BigEndian == 2)
						{
							// The concrete type matters before validation, because IsValid calls
							// the virtual GetMaxDimension on this object.
							psdHeader2 = new PsdLargeHeader();
						}
						else
						{
							psdHeader2 = new PsdHeader();
						}

						// Fields are assigned directly, bypassing the setters. The color mode is
						// cast without a range check; Enum.IsDefined in IsValid catches undefined
						// values.
						psdHeader2._channelsCount = BigEndianConverter.ReadBigEndianInt16(buffer, 12);
						psdHeader2._height = BigEndianConverter.ReadBigEndianInt32(buffer, 14);
						psdHeader2._width = BigEndianConverter.ReadBigEndianInt32(buffer, 18);
						psdHeader2._bitDepth = BigEndianConverter.ReadBigEndianInt16(buffer, 22);
						short int16BigEndian2 = BigEndianConverter.ReadBigEndianInt16(buffer, 24);
						psdHeader2._colorMode = (ColorModes)int16BigEndian2;

						// Only a header that passes every IsValid rule is returned.
						if (IsValid(psdHeader2, isThrow))
							psdHeader = psdHeader2;
					}
					else
						throw new PsdImageException("Version not supported");
				}
				else if (!isThrow)
					throw new PsdImageException("Invalid signature");
			}
			else if (!isThrow)
				throw new PsdImageException("Header dont found");
		}
		else if (!isThrow)
			throw new ArgumentNullException("Input stream cannot be null or nothing");
		return psdHeader;
	}

	/// <summary>
	/// Passes false, so the first broken rule throws PsdImageException instead of returning.
	/// </summary>
	public void Validate()
	{
		IsValid(this, false);
	}

	public void Write(StreamContainer outputStream)
	{
		if (outputStream == null)
			throw new ArgumentNullException("Input stream cannot be null or nothing");

		// Validation runs before anything is written, so an invalid header throws without emitting
		// a partial block.
		this.Validate();
		outputStream.Write(BigEndianConverter.GetBytesBigEndianInt32(this._signature));
		outputStream.Write(BigEndianConverter.GetBytesBigEndianInt16(this.GetVersion()));
		// Six zero bytes fill offsets 6–11, so the output is 4+2+6+2+4+4+2+2 = 26 bytes, the size
		// ReadHeader expects.
		outputStream.Write(new byte[6]);
		outputStream.Write(BigEndianConverter.GetBytesBigEndianInt16(this._channelsCount));
		outputStream.Write(BigEndianConverter.GetBytesBigEndianInt32(this._height));
		outputStream.Write(BigEndianConverter.GetBytesBigEndianInt32(this._width));
		outputStream.Write(BigEndianConverter.GetBytesBigEndianInt16(this._bitDepth));
		// The color mode is cast to a 16-bit value to fit the two-byte field.
		outputStream.Write(BigEndianConverter.GetBytesBigEndianInt16((short)this._colorMode));
	}

	/// <summary>
	/// Virtual so a subclass can return a copy of its own type.
	/// </summary>
	public virtual PsdHeader Clone()
	{
		return new PsdHeader(this);
	}

	/// <summary>
	/// Checks the rules in a fixed order and stops at the first one that fails, which decides the
	/// message the caller sees.
	/// </summary>
	private static bool IsValid(PsdHeader header, bool isThrow)
	{
		bool result = false;

		// Allowed channel counts are 1 through 56.
		if (header._channelsCount < 1 || header._channelsCount > 56)
		{
			if (!isThrow)
				throw new PsdImageException("Invalid channels count");

			return result;
		}

		if (header._height < 1 || header._height > header.GetMaxDimension())
		{
			if (!isThrow)
			{
				throw new PsdImageException($"Invalid height, value can be from 1 to {header.GetMaxDimension()}");
			}

			return result;
		}

		if (header._width < 1 || header._width > header.GetMaxDimension())
		{
			if (!isThrow)
			{
				throw new PsdImageException($"Invalid width, value can be from 1 to {header.GetMaxDimension()}");
			}

			return result;
		}

		// Only 1, 8, 16 and 32 bits per channel pass.
		if (header._bitDepth != 1 && header._bitDepth != 8 && header._bitDepth != 16 && header._bitDepth != 32)
		{
			if (!isThrow)
				throw new PsdImageException("Invalid pixel depth, can be 1, 8, 16, 32");

			return result;
		}

		if (!Enum.IsDefined(typeof(ColorModes), header._colorMode))
		{
			if (!isThrow)
				throw new PsdImageException("Invalid color mode");

			return result;
		}

		// A depth of 1 is allowed only with Bitmap; for example depth 1 with Rgb fails here.
		if (header._bitDepth == 1 && header._colorMode != ColorModes.Bitmap)
		{
			if (!isThrow)
				throw new PsdImageException("Value of Pixel Depth for the color mode doesn\'t equal to 1.");

			return result;
		}

		// Indexed and Duotone require 8 bits, and this check throws whatever isThrow is.
		if (header._colorMode == ColorModes.Indexed || header._colorMode == ColorModes.Duotone)
		{
			if (header._bitDepth != 8)
			{
				throw new PsdImageException("Value of Pixel Depth for Indexed color mode or Duotone mode doesn't equal to 8.");
			}
		}

		result = true;
		return result;
	}
}
