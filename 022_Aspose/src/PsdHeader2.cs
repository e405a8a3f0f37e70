/*
 * Reads, checks and writes the fixed 26-byte header of a PSD image and derives a pixel format from
 * it. ReadHeader decodes big-endian fields, picks VersionedFormat for version 2 and PsdHeader2 for
 * version 1, then runs CheckHeader. When CheckHeader returns false, the read yields null. Write
 * calls Validate first, so a header failing CheckHeader is never emitted. Clone and the copy
 * constructor copy the six header fields.
 */
using System;
using Aspose.PSD;
using Aspose.PSD.CoreExceptions.ImageFormats;
using Aspose.PSD.FileFormats.Psd;

internal class PsdHeader2
{
	/// <summary>
	/// The default constructor sets the same value that ReadHeader requires at offset 0.
	/// </summary>
	private readonly int signature;
	private short channelCount;
	private int height;
	private int width;
	private short depth;
	private ColorModes colorMode;
	private DoubleFactory resources;
	private PsdLoadSettings extraInfo;

	public PsdHeader2()
	{
		this.signature = 943870035;
		this.ExtraInfo(new PsdLoadSettings());
	}

	public PsdHeader2(PsdHeader2 other)
	{
		this.signature = other.signature;
		this.channelCount = other.channelCount;
		this.height = other.height;
		this.width = other.width;
		this.depth = other.depth;
		this.colorMode = other.colorMode;
	}

	public int Signature()
	{
		return this.signature;
	}

	/// <summary>
	/// Write emits whatever this returns, and it is virtual so a subtype can return a different
	/// version.
	/// </summary>
	public virtual short Version()
	{
		return 1;
	}

	public short ChannelCount()
	{
		return this.channelCount;
	}

	public void ChannelCount(short channelCount)
	{
		this.channelCount = channelCount;
	}

	public int Height()
	{
		return this.height;
	}

	public void Height(int height)
	{
		this.height = height;
	}

	public int Width()
	{
		return this.width;
	}

	public void Width(int width)
	{
		this.width = width;
	}

	public short Depth()
	{
		return this.depth;
	}

	public void Depth(short depth)
	{
		this.depth = depth;
	}

	public ColorModes ColorMode()
	{
		return this.colorMode;
	}

	public void ColorMode(ColorModes colorMode)
	{
		this.colorMode = colorMode;
	}

	/// <summary>
	/// Upper limit for both width and height in CheckHeader; it is virtual so a subtype can change
	/// it.
	/// </summary>
	public virtual int MaxDimension()
	{
		return 30000;
	}

	public PixelDataFormat GetPixelFormat()
	{
		// Every channel gets the same bit depth, so 3 channels at depth 8 give {8, 8, 8}. Color
		// modes not listed below fall back to Rgb32Bpp.
		int[] channelBits = new int[(int)this.channelCount];
		for (int i = 0; i < this.channelCount; i++)
		{
			channelBits[i] = this.depth;
		}
		switch (this.ColorMode())
		{
		case ColorModes.Bitmap:
			return new PixelDataFormat(channelBits, PixelFormat.Rgb, StringTable.DecodeString(2109642123), false);
		case ColorModes.Grayscale:
			return new PixelDataFormat(channelBits, PixelFormat.Grayscale, StringTable.DecodeString(2109642164), false);
		case ColorModes.Indexed:
			return new PixelDataFormat(channelBits, PixelFormat.Ycck, StringTable.DecodeString(2109492509), false);
		case ColorModes.Rgb:
			return new PixelDataFormat(channelBits, PixelFormat.Rgb, StringTable.DecodeString(2109642148), false);
		case ColorModes.Cmyk:
			return new PixelDataFormat(channelBits, PixelFormat.Cmyk, StringTable.DecodeString(2109492672), false);
		}
		return PixelDataFormat.Rgb32Bpp;
	}

	internal DoubleFactory Resources()
	{
		return this.resources;
	}

	internal void Resources(DoubleFactory resources)
	{
		this.resources = resources;
	}

	internal PsdLoadSettings ExtraInfo()
	{
		return this.extraInfo;
	}

	private void ExtraInfo(PsdLoadSettings extraInfo)
	{
		this.extraInfo = extraInfo;
	}

	public static PsdHeader2 Read(StreamContainer stream)
	{
		return PsdHeader2.ReadHeader(stream, true);
	}

	public static PsdHeader2 TryRead(StreamContainer stream)
	{
		return PsdHeader2.ReadHeader(stream, false);
	}

	public static PsdHeader2 ReadHeader(StreamContainer stream, bool suppressErrors)
	{
		PsdHeader2 result = null;
		if (stream != null)
		{
			// The signature is at offset 0 (4 bytes) and the version at 4 (2), followed by six
			// reserved bytes. Channels are at 12 (2), height at 14 (4), width at 18 (4), depth at
			// 22 (2) and color mode at 24 (2), for 26 bytes in all.
			byte[] buffer = new byte[26];
			int bytesRead = stream.Read(buffer);
			// Fewer than 26 bytes is treated as failure, giving an exception or null when errors
			// are suppressed.
			if (bytesRead == 26)
			{
				int signature = BigEndianConverter.ReadInt32(buffer, 0);
				if (signature == 943870035)
				{
					int version = (int)BigEndianConverter.ReadInt16(buffer, 4);
					if (version == 1 || version == 2)
					{
						PsdHeader2 header;
						if (version == 2)
						{
							header = new VersionedFormat();
						}
						else
						{
							header = new PsdHeader2();
						}
						header.channelCount = BigEndianConverter.ReadInt16(buffer, 12);
						header.height = BigEndianConverter.ReadInt32(buffer, 14);
						header.width = BigEndianConverter.ReadInt32(buffer, 18);
						header.depth = BigEndianConverter.ReadInt16(buffer, 22);
						int colorMode = (int)BigEndianConverter.ReadInt16(buffer, 24);
						// The raw value is cast without checking; CheckHeader later rejects values
						// not defined in ColorModes.
						header.colorMode = (ColorModes)colorMode;
						if (PsdHeader2.CheckHeader(header, suppressErrors))
						{
							result = header;
						}
					}
					else
					{
						throw new PsdImageException(StringTable.DecodeString(2109642194));
					}
				}
				else if (!suppressErrors)
				{
					throw new PsdImageException(StringTable.DecodeString(2109642045));
				}
			}
			else if (!suppressErrors)
			{
				throw new PsdImageException(StringTable.DecodeString(2109642088));
			}
		}
		else if (!suppressErrors)
		{
			throw new ArgumentNullException(StringTable.DecodeString(2109641900));
		}
		return result;
	}

	public void Validate()
	{
		PsdHeader2.CheckHeader(this, false);
	}

	public void Write(StreamContainer stream)
	{
		if (stream == null)
		{
			throw new ArgumentNullException(StringTable.DecodeString(2109641947));
		}
		this.Validate();
		// Field order and widths mirror ReadHeader's offsets, with six zero bytes filling the
		// reserved gap.
		stream.Write(BigEndianConverter.ToBytes(this.signature));
		stream.Write(BigEndianConverter.ToBytes(this.Version()));
		stream.Write(new byte[6]);
		stream.Write(BigEndianConverter.ToBytes(this.channelCount));
		stream.Write(BigEndianConverter.ToBytes(this.height));
		stream.Write(BigEndianConverter.ToBytes(this.width));
		stream.Write(BigEndianConverter.ToBytes(this.depth));
		stream.Write(BigEndianConverter.ToBytes((short)this.colorMode));
	}

	public virtual PsdHeader2 Clone()
	{
		return new PsdHeader2(this);
	}

	/// <summary>
	/// Checks run in order: channels 1 to 56, then height and width 1 to MaxDimension, then depth
	/// 1, 8, 16 or 32. Next come a defined color mode, depth 1 only with color mode value 0, and
	/// depth 8 for Indexed and Duotone. The method returns true only when all checks pass, and with
	/// suppressErrors false any failure throws.
	/// </summary>
	private static bool CheckHeader(PsdHeader2 header, bool suppressErrors)
	{
		bool result = false;
		if (header.channelCount >= 1 && header.channelCount <= 56)
		{
			if (header.height >= 1 && header.height <= header.MaxDimension())
			{
				if (header.width >= 1 && header.width <= header.MaxDimension())
				{
					if (header.depth == 1 || header.depth == 8 || header.depth == 16 || header.depth == 32)
					{
						if (Enum.IsDefined(typeof(ColorModes), header.colorMode))
						{
							// Depth 1 combined with any mode other than value 0 fails here.
							if (header.depth == 1 && (int)header.colorMode != 0)
							{
								if (!suppressErrors)
								{
									throw new PsdImageException(StringTable.DecodeString(2109641926));
								}
							}
							else
							{
								if (header.colorMode == ColorModes.Indexed || header.colorMode == ColorModes.Duotone)
								{
									if (header.depth != 8)
									{
										throw new PsdImageException(StringTable.DecodeString(2109641739));
									}
								}
								result = true;
							}
						}
						else if (!suppressErrors)
						{
							throw new PsdImageException(StringTable.DecodeString(2109641804));
						}
					}
					else if (!suppressErrors)
					{
						throw new PsdImageException(StringTable.DecodeString(2109697022));
					}
				}
				else if (!suppressErrors)
				{
					throw new PsdImageException(string.Format(StringTable.DecodeString(2109696817), header.MaxDimension()));
				}
			}
			else if (!suppressErrors)
			{
				throw new PsdImageException(string.Format(StringTable.DecodeString(2109696834), header.MaxDimension()));
			}
		}
		else if (!suppressErrors)
		{
			throw new PsdImageException(StringTable.DecodeString(2109696876));
		}
		return result;
	}
}
