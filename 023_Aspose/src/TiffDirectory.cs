using System;
using System.Collections.Generic;
using System.IO;

/// <summary>
/// Represents TIFF image directory with all its properties.
/// </summary>
[Category(CategoryKind.Tiff)]
internal sealed class TiffDirectory : DirectoryBase
{
	/// <summary>
	/// Shared default that GetBackgroundColor falls back to when the stored color is empty and the
	/// page has no extra samples.
	/// </summary>
	private static readonly Color2 defaultBackgroundColor = Color2.GetDefault();

	/// <summary>
	/// One entry per field kind: adding an entry of a kind already present replaces it. Every
	/// access goes through a lock on this dictionary.
	/// </summary>
	private readonly Dictionary<FieldKind2, IfdEntry> entries = new Dictionary<FieldKind2, IfdEntry>();
	/// <summary>
	/// Holds converted field values for GetUInt64Values. It is cleared by ResetCache on every
	/// AddEntry, so a cached array never outlives a change made through AddEntry.
	/// </summary>
	private readonly Dictionary<FieldKind2, ulong[]> valueCache = new Dictionary<FieldKind2, ulong[]>();
	private ByteOrder byteOrder = ByteOrder.LittleEndian;
	private int paletteFlags;
	private Color2 backgroundColor = defaultBackgroundColor;
	private int maxMemory = 104857600;
	private JpegProcess jpegProcess = JpegProcess.Extended;
	private bool isCacheValid;
	private int quality;

	//===========================================================================================================
	// Class constructors

	/// <summary>
	/// Initializes a new instance of the <see cref="TiffDirectory"/> class.
	/// </summary>
	/// <param name="kind">Kind of the image to prepare the directory for.</param>
	/// <param name="byteOrder">Byte order of written bytes in BYTE, SHORT, LONG, SLONG, FLOAT, DOUBLE fields.</param>
	public TiffDirectory(ImageKind kind, ByteOrder byteOrder)
	{
		// Set before the preset switch, so kinds that set no photometric value of their own (the
		// CCITT, plain Deflate and plain LZW kinds) keep MinIsWhite.
		SetPhotometric(PhotometricInterpretation.MinIsWhite);
		switch (kind)
		{
			case ImageKind.CcittRle:
				SetCompression(TiffCompression.CcittRle);
				break;
			case ImageKind.CcittFax3:
				SetCompression(TiffCompression.CcittFax3);
				break;
			case ImageKind.CcittFax4:
				SetCompression(TiffCompression.CcittFax4);
				break;
			case ImageKind.Deflate:
				SetCompression(TiffCompression.Deflate);
				break;
			case ImageKind.RgbDeflate:
				SetCompression(TiffCompression.Deflate);
				SetPhotometric(PhotometricInterpretation.Rgb);
				SetBitsPerSample(new ushort[] { 8, 8, 8 });
				break;
			case ImageKind.RgbaDeflate:
				SetCompression(TiffCompression.Deflate);
				SetPhotometric(PhotometricInterpretation.Rgb);
				SetBitsPerSample(new ushort[] { 8, 8, 8, 8 });
				SetAlphaKind(FillMode2.Patterned);
				break;
			case ImageKind.CmykDeflate:
				SetCompression(TiffCompression.Deflate);
				SetPhotometric(PhotometricInterpretation.Separated);
				SetBitsPerSample(new ushort[] { 8, 8, 8, 8 });
				break;
			case ImageKind.CmykaDeflate:
				SetCompression(TiffCompression.Deflate);
				SetPhotometric(PhotometricInterpretation.Separated);
				SetBitsPerSample(new ushort[] { 8, 8, 8, 8, 8 });
				SetAlphaKind(FillMode2.Patterned);
				break;
			case ImageKind.RgbJpeg:
				SetCompression(TiffCompression.Jpeg);
				SetPhotometric(PhotometricInterpretation.Rgb);
				SetBitsPerSample(new ushort[] { 8, 8, 8 });
				break;
			case ImageKind.YcbcrJpeg:
				SetCompression(TiffCompression.Jpeg);
				SetPhotometric(PhotometricInterpretation.Ycbcr);
				SetBitsPerSample(new ushort[] { 8, 8, 8 });
				break;
			case ImageKind.Lzw:
				SetCompression(TiffCompression.Lzw);
				break;
			case ImageKind.RgbLzw:
				SetCompression(TiffCompression.Lzw);
				SetPhotometric(PhotometricInterpretation.Rgb);
				SetBitsPerSample(new ushort[] { 8, 8, 8 });
				break;
			case ImageKind.RgbaLzw:
				SetCompression(TiffCompression.Lzw);
				SetPhotometric(PhotometricInterpretation.Rgb);
				SetBitsPerSample(new ushort[] { 8, 8, 8, 8 });
				SetAlphaKind(FillMode2.Patterned);
				break;
			case ImageKind.CmykLzw:
				SetCompression(TiffCompression.Lzw);
				SetPhotometric(PhotometricInterpretation.Separated);
				SetBitsPerSample(new ushort[] { 8, 8, 8, 8 });
				break;
			case ImageKind.CmykaLzw:
				SetCompression(TiffCompression.Lzw);
				SetPhotometric(PhotometricInterpretation.Separated);
				SetBitsPerSample(new ushort[] { 8, 8, 8, 8, 8 });
				SetAlphaKind(FillMode2.Patterned);
				break;
			case ImageKind.Rgb:
				SetPhotometric(PhotometricInterpretation.Rgb);
				SetBitsPerSample(new ushort[] { 8, 8, 8 });
				break;
			case ImageKind.Rgba:
				SetPhotometric(PhotometricInterpretation.Rgb);
				SetBitsPerSample(new ushort[] { 8, 8, 8, 8 });
				SetAlphaKind(FillMode2.Patterned);
				break;
			case ImageKind.Cmyk:
				SetPhotometric(PhotometricInterpretation.Separated);
				SetBitsPerSample(new ushort[] { 8, 8, 8, 8 });
				break;
			case ImageKind.Cmyka:
				SetPhotometric(PhotometricInterpretation.Separated);
				SetBitsPerSample(new ushort[] { 8, 8, 8, 8, 8 });
				SetAlphaKind(FillMode2.Patterned);
				break;
		}

		// Runs after the switch, because only then is the final photometric value known. CMYK
		// pages that still have no ICC profile get the primary LUT resource stored as their
		// profile.
		if (GetPhotometric() == PhotometricInterpretation.Separated && GetIccProfile() == null)
		{
			using (ByteSource source = LutResources.LoadPrimaryLut().OpenSource())
			{
				// The profile bytes are copied into the IccProfile field by SetIccProfile (through
				// ToArray) while the source is still open.
				MemoryStream profile = (source.GetContent() as LockProvider).GetStream() as MemoryStream;
				SetIccProfile(profile);
			}
		}

		// The byte order is stored only after the presets are applied. The preset setters never
		// read it.
		this.byteOrder = byteOrder;
		// Every preset starts with quality 75. SetQuality accepts only 1 to 100.
		SetQuality(75);
	}

	/// <summary>
	/// Initializes a new instance of the <see cref="TiffDirectory"/> class.
	/// </summary>
	/// <param name="kind">Kind of the image to prepare the directory for.</param>
	public TiffDirectory(ImageKind kind)
		:this (kind, ByteOrder.LittleEndian)
	{
	}

	/// <summary>
	/// Initializes a new instance of the <see cref="TiffDirectory"/> class as copy of another instance.
	/// </summary>
	/// <param name="source">The <see cref="TiffDirectory"/> instance to copy.</param>
	/// <exception cref="ArgumentNullException">Thrown if source parameter is null.</exception>
	public TiffDirectory(TiffDirectory source)
		:base (source)
	{
		if (source == null)
		{
			throw new ArgumentNullException(ResourceStrings.GetString(-1405854904));
		}

		// The entries are cloned, so changes to this copy's fields do not touch the source's entry
		// objects.
		CopyEntries(source.entries.Values);
		byteOrder = source.byteOrder;
		paletteFlags = source.paletteFlags;
		IsReadOnly = source.IsReadOnly;
		backgroundColor = source.backgroundColor;
		maxMemory = source.maxMemory;
		jpegProcess = source.jpegProcess;

		// Attachment, resolution, transformer and metadata are copied only when present, so a null
		// in the source leaves the base defaults in place.
		if (source.GetAttachment() != null)
		{
			base.SetAttachment(source.GetAttachment());
		}

		if (source.GetResolution() != null)
		{
			// SetResolution also rewrites the X and Y resolution fields from the copied
			// resolution, replacing the cloned rational entries.
			SetResolution(source.GetResolution());
		}

		if (source.Transformer != null)
		{
			base.Transformer = source.Transformer;
		}

		if (source.Metadata != null)
		{
			base.Metadata = source.Metadata;
		}

		Descriptor = source.Descriptor;
		Groups = source.Groups;
		// Goes through the setter, so the copied value is range checked again.
		SetQuality(source.GetQuality());
		IsValid = source.IsValid;
		base.SetState(source.GetState());
	}

	/// <summary>
	/// Initializes a new instance of the <see cref="TiffDirectory"/> class.
	/// </summary>
	/// <param name="entries">List of TIFF directory entry fields</param>
	public TiffDirectory(IfdEntry[] entries)
	{
		if (entries == null)
		{
			throw new ArgumentNullException(ResourceStrings.GetString(-1405854881));
		}

		// The entries are cloned in array order. When two share a field kind, the last one wins.
		CopyEntries(entries);
		SetQuality(75);
	}

	/// <summary>
	/// Initializes a new instance of the <see cref="TiffDirectory"/> class without performing default initialization.
	/// </summary>
	[ConstructorMarker]
	private TiffDirectory()
	{
	}

	//===========================================================================================================
	// Class properties

	/// <summary>
	/// Gets number of stored TIFF directory entries.
	/// </summary>
	public int EntryCount()
	{
		return entries.Count;
	}

	/// <summary>
	/// Gets the JPEG process used for the image data.
	/// </summary>
	public JpegProcess GetFormat()
	{
		return jpegProcess;
	}

	/// <summary>
	/// Sets the JPEG process used for the image data.
	/// </summary>
	public void SetFormat(JpegProcess value)
	{
		jpegProcess = value;
	}

	/// <summary>
	/// Gets the memory limit in bytes.
	/// </summary>
	public int GetMaxMemory()
	{
		return maxMemory;
	}

	/// <summary>
	/// Sets the memory limit in bytes; non-positive values are ignored.
	/// </summary>
	public void SetMaxMemory(int value)
	{
		maxMemory = value > 0 ? value : maxMemory;
	}

	/// <summary>
	/// Gets or sets value indicating whether the directory is read only.
	/// </summary>
	[ArrayProperty]
	public bool IsReadOnly
	{
		get; set;
	}

	/// <summary>
	/// Gets the background color; without extra samples it is made opaque.
	/// </summary>
	internal Color2 GetBackgroundColor()
	{
		// With extra samples present, the stored color is returned unchanged, including its alpha.
		Color2 color = backgroundColor;
		if (!HasExtraSamples())
		{
			if (color == Color2.GetEmpty())
			{
				color = defaultBackgroundColor;
			}
			else
			{
				// Without an alpha channel the color is forced opaque. For example, 0x00123456
				// becomes 0xFF123456.
				color = Color2.FromArgb(unchecked((int)0xff000000) | color.ToArgb());
			}
		}
		return color;
	}

	/// <summary>
	/// Sets the background color.
	/// </summary>
	internal void SetBackgroundColor(Color2 value)
	{
		backgroundColor = value;
	}

	/// <summary>
	/// Gets value indicating whether the image described by the directory can be decoded.
	/// </summary>
	public bool IsDecodable()
	{
		// The filter chosen by CreateCodec decides. Passing true asks whether the page can be
		// decoded, while InvalidateDecoder passes false.
		return ApplyFilter(true);
	}

	/// <summary>
	/// Gets YCbCr subsampling factors.
	/// </summary>
	public ushort[] GetYcbcrSubSampling()
	{
		// A missing field counts as 2 by 2 subsampling.
		ushort[] subSampling = GetShortArray(FieldKind2.YcbcrSubSampling) ?? new ushort[] { 2, 2 };
		if (subSampling.Length != 2)
		{
			throw new ResultException(ResourceStrings.GetString(-1405854878));
		}

		// Each factor must be 1, 2 or 4.
		if (subSampling[0] != 1 && subSampling[0] != 2 && subSampling[0] != 4 || subSampling[1] != 1 && subSampling[1] != 2 && subSampling[1] != 4)
		{
			throw new ResultException(string.Format(ResourceStrings.GetString(-1405856587), subSampling[0], subSampling[1]));
		}

		// The vertical factor may not exceed the horizontal one. For example, {2, 1} passes and
		// {1, 2} throws.
		if (subSampling[1] > subSampling[0])
		{
			throw new ResultException(string.Format(ResourceStrings.GetString(-1405856540), subSampling[1], subSampling[0]));
		}
		return subSampling;
	}

	/// <summary>
	/// Sets YCbCr subsampling factors.
	/// </summary>
	public void SetYcbcrSubSampling(ushort[] value)
	{
		if (value == null)
		{
			throw new ArgumentNullException(ResourceStrings.GetString(-1405856709));
		}

		SetValues(FieldKind2.YcbcrSubSampling, value);
	}

	/// <summary>
	/// Gets YCbCr coefficients; null if photometric interpretation is not YCbCr.
	/// </summary>
	public Rational[] GetYcbcrCoefficients()
	{
		// Coefficients are reported only for YCbCr pages. Any other photometric value gives null,
		// even if the field is stored.
		if (GetPhotometric() == PhotometricInterpretation.Ycbcr)
		{
			Rational[] coefficients = GetRationals(FieldKind2.YcbcrCoefficients);
			if (coefficients != null)
			{
				if (coefficients.Length != 3)
				{
					throw new ResultException(ResourceStrings.GetString(-1405856690));
				}
				return coefficients;
			}
			// Defaults used when the field is absent: 0.299, 0.587 and 0.114.
			return new Rational[] { new Rational(299u, 1000u), new Rational(587u, 1000u), new Rational(114u, 1000u) };
		}
		return null;
	}

	/// <summary>
	/// Sets YCbCr coefficients.
	/// </summary>
	public void SetYcbcrCoefficients(Rational[] value)
	{
		if (value == null)
		{
			throw new ArgumentNullException(ResourceStrings.GetString(-1405856362));
		}

		if (value.Length != 3)
		{
			throw new ResultException(ResourceStrings.GetString(-1405856690));
		}

		SetValues(FieldKind2.YcbcrCoefficients, value);
	}

	/// <summary>
	/// Gets value indicating whether tiled image layout is used.
	/// </summary>
	public bool HasTiles()
	{
		// Both tile dimensions must be present. A page holding only one of them is treated as
		// stripped.
		return HasTag(FieldKind2.TileWidth) && HasTag(FieldKind2.TileLength);
	}

	public string GetArtist()
	{
		return GetAscii(FieldKind2.Artist);
	}

	public void SetArtist(string value)
	{
		SetAscii(FieldKind2.Artist, value);
	}

	/// <summary>
	/// Returns a value indicating whether TIFF directory contains field with specified field id.
	/// </summary>
	/// <param name="kind">Id of field.</param>
	/// <returns>Whether field exists.</returns>
	public bool HasTag(FieldKind2 kind)
	{
		lock (entries)
		{
			return entries.ContainsKey(kind);
		}
	}

	/// <summary>
	/// Gets byte order of written bytes in TIFF BYTE, SHORT, LONG, SLONG, FLOAT, DOUBLE fields.
	/// </summary>
	public ByteOrder GetByteOrder()
	{
		return byteOrder;
	}

	/// <summary>
	/// Sets byte order of written bytes in TIFF BYTE, SHORT, LONG, SLONG, FLOAT, DOUBLE fields.
	/// </summary>
	public void SetByteOrder(ByteOrder value)
	{
		byteOrder = value;
	}

	/// <summary>
	/// Gets ICC profile of the TIFF image.
	/// </summary>
	public MemoryStream GetIccProfile()
	{
		MemoryStream stream = null;
		byte[] data = GetByteArray(FieldKind2.IccProfile);
		if (data != null)
		{
			// Each call wraps a fresh copy of the field bytes, so the caller may read or change
			// the stream freely.
			stream = new MemoryStream(data);
		}

		return stream;
	}

	/// <summary>
	/// Sets ICC profile of the TIFF image; null removes it.
	/// </summary>
	public void SetIccProfile(MemoryStream value)
	{
		if (value != null)
		{
			// The whole stream content is stored, independent of its current position.
			SetValues(FieldKind2.IccProfile, value.ToArray());
			return;
		}

		RemoveTags(new FieldKind2[] { FieldKind2.IccProfile });
	}

	/// <summary>
	/// Gets or sets value indicating whether the directory is valid.
	/// </summary>
	[ArrayProperty]
	public bool IsValid
	{
		get; set;
	}

	/// <summary>
	/// Gets an array of number of bits per sample of the TIFF
	/// </summary>
	public ushort[] GetBitsPerSample()
	{
		ushort[] bitsPerSample = GetShortArray(FieldKind2.BitsPerSample);
		if (bitsPerSample == null)
		{
			// A missing field means one sample of 1 bit, whatever SamplesPerPixel says.
			return new ushort[] { 1 };
		}

		ushort samplesPerPixel = GetSamplesPerPixel();
		// A shorter array is padded by repeating its first value. For example, {8} with 3 samples
		// per pixel becomes {8, 8, 8}.
		if (bitsPerSample.Length < samplesPerPixel)
		{
			Array.Resize(ref bitsPerSample, (int)samplesPerPixel);
			for (int count = 0; count < samplesPerPixel; count++)
			{
				bitsPerSample[count] = bitsPerSample[0];
			}
		}
		return bitsPerSample;
	}

	/// <summary>
	/// Sets bits per sample and the matching samples per pixel count.
	/// </summary>
	public void SetBitsPerSample(ushort[] value)
	{
		if (value == null)
		{
			throw new ArgumentNullException(ResourceStrings.GetString(-1405856355));
		}

		// An empty array would set SamplesPerPixel to 0, so it is rejected.
		if (value.Length == 0)
		{
			throw new ArgumentOutOfRangeException(ResourceStrings.GetString(-1405856352), ResourceStrings.GetString(-1405856329));
		}

		SetValues(FieldKind2.BitsPerSample, value);
		// SamplesPerPixel always follows the array length, with no enum check, so callers must not
		// set it separately afterwards.
		SetChecked(FieldKind2.SamplesPerPixel, null, (ushort)value.Length);
	}

	/// <summary>
	/// Gets an array of number of various extra values describing the data in the associated channel.
	/// </summary>
	public ushort[] GetExtraSamples()
	{
		ushort[] extraSamples = GetShortArray(FieldKind2.ExtraSamples);
		if (extraSamples != null)
		{
			ushort[] bitsPerSample = GetShortArray(FieldKind2.BitsPerSample);
			int extraChannelsCount = extraSamples.Length;

			// The number of extra channels may exceed neither the stored bits per sample array nor
			// the samples per pixel count; a missing bits per sample array is reported the same way.
			if (bitsPerSample == null || (bitsPerSample.Length < extraChannelsCount) || (extraChannelsCount > GetSamplesPerPixel()))
			{
				throw new ResultException(string.Format(ResourceStrings.GetString(-1405856288), extraChannelsCount));
			}
		}
		return extraSamples;
	}

	/// <summary>
	/// Sets an array of number of number of various extra values describing the data in the associated channel.
	/// </summary>
	/// <param name="value">An array of extra values.</param>
	internal void SetExtraSamples(ushort[] value)
	{
		// Read before the field is changed, because the trailing channels counted here are
		// replaced below.
		uint origExtraChannelsCount = GetExtraSampleCount();
		if (value == null || value.Length == 0)
		{
			RemoveTag(FieldKind2.ExtraSamples);
			ushort[] bps = GetBitsPerSample();
			// The trailing channels counted at the start are cut from bits per sample, and
			// SamplesPerPixel then drops to match.
			Array.Resize(ref bps, bps.Length - (int)origExtraChannelsCount);
			SetBitsPerSample(bps);
			return;
		}

		SetValues(FieldKind2.ExtraSamples, value);
		ushort[] bitsPerSample = GetBitsPerSample();
		// The new values replace the old trailing channels. For example, bits {8, 8, 8, 8} with a
		// count of 1 and a value of one element gives index 3 and a new length of 4.
		int newChannelsIndex = bitsPerSample.Length - (int)origExtraChannelsCount;
		Array.Resize(ref bitsPerSample, newChannelsIndex + value.Length);
		Array.Copy(value, 0, bitsPerSample, newChannelsIndex, value.Length);
		SetBitsPerSample(bitsPerSample);
	}

	/// <summary>
	/// Gets a count of extra channels.
	/// </summary>
	internal uint GetExtraSampleCount()
	{
		return (uint)GetEntryLength(FieldKind2.ExtraSamples);
	}

	/// <summary>
	/// Gets compression of TIFF image data.
	/// </summary>
	public TiffCompression GetCompression()
	{
		// A missing field reads as 1.
		return (TiffCompression)GetShortValue(FieldKind2.Compression, (ushort)1);
	}

	public void SetCompression(TiffCompression value)
	{
		SetChecked(FieldKind2.Compression, typeof(TiffCompression), (ushort)value);
	}

	/// <summary>
	/// Gets the heuristic control of JPEG compression quality.
	/// </summary>
	public int GetQuality()
	{
		return quality;
	}

	/// <summary>
	/// Sets the heuristic control of JPEG compression quality.
	/// </summary>
	/// <param name="value">Number from 1 up to 100.</param>
	/// <exception cref="ArgumentOutOfRangeException">thrown if set value is not withing range 1-100</exception>
	public void SetQuality(int value)
	{
		// Values outside 1 to 100 throw and leave the quality unchanged.
		if ((value > 100) || (value < 1))
		{
			throw new ArgumentOutOfRangeException(ResourceStrings.GetString(-1405855162));
		}

		quality = value;
	}

	public string GetCopyright()
	{
		return GetAscii(FieldKind2.Copyright);
	}

	public void SetCopyright(string value)
	{
		SetAscii(FieldKind2.Copyright, value);
	}

	public ushort[] GetColorMap()
	{
		return GetShortArray(FieldKind2.ColorMap);
	}

	/// <summary>
	/// Sets the color map; it must hold three entries per possible pixel value.
	/// </summary>
	public void SetColorMap(ushort[] value)
	{
		if (value == null)
		{
			throw new ArgumentNullException(ResourceStrings.GetString(-1405856468));
		}

		// A color map is accepted only for single-sample pages.
		if (GetSamplesPerPixel() != 1)
		{
			throw new ResultException(ResourceStrings.GetString(-1405856461));
		}

		int bits = GetBitsTotal();
		if (bits == 0)
		{
			throw new ResultException(ResourceStrings.GetString(-1405853272));
		}

		// Three planes of 2^bits entries each. For example, 4 bits require 3 * 16 = 48 values and
		// 8 bits require 768.
		int expectedLength = (int)(3d * Math.Pow(2d, (double)bits));
		if (value.Length != expectedLength)
		{
			throw new ArgumentOutOfRangeException(ResourceStrings.GetString(-1405856391), ResourceStrings.GetString(-1405856116));
		}

		SetValues(FieldKind2.ColorMap, value);
	}

	/// <summary>
	/// Gets the palette built from the color map.
	/// </summary>
	public override ColorPalette3 GetPalette()
	{
		return BuildPalette();
	}

	/// <summary>
	/// Sets the color map from the palette; null or empty palette removes it.
	/// </summary>
	public override void SetPalette(ColorPalette3 value)
	{
		// A null or empty palette removes the color map but leaves paletteFlags as they were.
		if (value == null || value.GetCount() == 0)
		{
			RemoveTag(FieldKind2.ColorMap);
			return;
		}

		int[] colors = value.GetEntries();
		int count = value.GetCount();
		int bits = GetBitsTotal();
		if (bits == 0)
		{
			throw new ResultException(ResourceStrings.GetString(-1405856027));
		}

		// The layout is all reds, then all greens, then all blues. With 8 bits, mapSize is 256, so
		// green for entry 5 sits at 261 and blue at 517.
		int mapSize = (int)Math.Pow(2d, (double)bits);
		ushort[] colorMap = new ushort[3 * mapSize];
		// Extra palette entries beyond 2^bits are dropped, and missing ones stay black (zero).
		count = Math.Min(count, mapSize);
		for (int index = 0; index < count; index++)
		{
			int color = colors[index];
			int red = color >> 16 & 255;
			int green = color >> 8 & 255;
			int blue = color & 255;
			// Values are stored as 0 to 255, not scaled to 16 bits. BuildPalette accepts this
			// because it scales only when some value exceeds 255.
			colorMap[index] = (byte)red;
			colorMap[index + mapSize] = (byte)green;
			colorMap[index + mapSize * 2] = (byte)blue;
		}

		// Stored through SetColorMap, so the single-sample and length rules apply here too. The
		// flags are kept only after it succeeds.
		SetColorMap(colorMap);
		paletteFlags = value.GetFlags();
	}

	public string GetDateTime()
	{
		return GetAscii(FieldKind2.DateTime);
	}

	public void SetDateTime(string value)
	{
		SetAscii(FieldKind2.DateTime, value);
	}

	public string GetDocumentName()
	{
		return GetAscii(FieldKind2.DocumentName);
	}

	public void SetDocumentName(string value)
	{
		SetAscii(FieldKind2.DocumentName, value);
	}

	/// <summary>
	/// Gets the kind of the extra sample.
	/// </summary>
	public FillMode2 GetAlphaKind()
	{
		// The first extra sample value is read as the alpha kind. A missing field reads as 0.
		return (FillMode2)GetShortValue(FieldKind2.ExtraSamples, (ushort)0);
	}

	public void SetAlphaKind(FillMode2 value)
	{
		SetChecked(FieldKind2.ExtraSamples, typeof(FillMode2), (ushort)value);
	}

	/// <summary>
	/// Gets value indicating whether the image has an extra sample.
	/// </summary>
	public bool HasAlpha()
	{
		// 65535 serves as the "absent" marker. A stored first value of 65535 would also read as no
		// alpha.
		return GetShortValue(FieldKind2.ExtraSamples, (ushort)65535) != 65535;
	}

	/// <summary>
	/// Gets the explicit fill order.
	/// </summary>
	public Alignment GetFillOrder()
	{
		return (Alignment)GetShortValue(FieldKind2.FillOrder, (ushort)1);
	}

	public void SetFillOrder(Alignment value)
	{
		SetChecked(FieldKind2.FillOrder, typeof(Alignment), (ushort)value);
	}

	public ushort[] GetHalftoneHints()
	{
		return GetShortArray(FieldKind2.HalftoneHints);
	}

	public void SetHalftoneHints(ushort[] value)
	{
		if (value == null)
		{
			throw new ArgumentNullException(ResourceStrings.GetString(-1405856208));
		}

		if (value.Length != 2)
		{
			throw new ArgumentOutOfRangeException(ResourceStrings.GetString(-1405856185), ResourceStrings.GetString(-1405856182));
		}

		SetValues(FieldKind2.HalftoneHints, value);
	}

	public string GetImageDescription()
	{
		return GetAscii(FieldKind2.ImageDescription);
	}

	public void SetImageDescription(string value)
	{
		SetAscii(FieldKind2.ImageDescription, value);
	}

	public string GetInkNames()
	{
		return GetAscii(FieldKind2.InkNames);
	}

	public void SetInkNames(string value)
	{
		SetAscii(FieldKind2.InkNames, value);
	}

	public string GetMake()
	{
		return GetAscii(FieldKind2.Make);
	}

	public void SetMake(string value)
	{
		SetAscii(FieldKind2.Make, value);
	}

	/// <summary>
	/// Gets maximum sample values; defaults to the largest value allowed by bits per sample.
	/// </summary>
	public ushort[] GetMaxSampleValue()
	{
		ushort[] values = GetShortArray(FieldKind2.MaxSampleValue);
		if (values == null)
		{
			// The defaults are derived from GetBitsPerSample, so padded or default bit counts
			// apply. For example, 8 bits give 255 and 1 bit gives 1.
			ushort[] bitsPerSample = GetBitsPerSample();
			values = new ushort[bitsPerSample.Length];
			for (int index = 0; index < bitsPerSample.Length; index++)
			{
				ushort maxValue = (ushort)((int)Math.Pow(2d, (double)bitsPerSample[index]) - 1);
				values[index] = maxValue;
			}
		}
		return values;
	}

	public void SetMaxSampleValue(ushort[] value)
	{
		if (value == null)
		{
			throw new ArgumentNullException(ResourceStrings.GetString(-1405855868));
		}

		if (value.Length != GetSamplesPerPixel())
		{
			throw new ArgumentOutOfRangeException(ResourceStrings.GetString(-1405855861), ResourceStrings.GetString(-1405855842));
		}

		SetValues(FieldKind2.MaxSampleValue, value);
	}

	public ushort[] GetMinSampleValue()
	{
		ushort[] values = GetShortArray(FieldKind2.MinSampleValue);
		if (values == null)
		{
			// A missing field gives zeros, one per sample.
			values = new ushort[(int)GetSamplesPerPixel()];
		}
		return values;
	}

	public void SetMinSampleValue(ushort[] value)
	{
		if (value == null)
		{
			throw new ArgumentNullException(ResourceStrings.GetString(-1405855783));
		}

		if (value.Length != GetSamplesPerPixel())
		{
			throw new ArgumentOutOfRangeException(ResourceStrings.GetString(-1405855764), ResourceStrings.GetString(-1405855842));
		}

		SetValues(FieldKind2.MinSampleValue, value);
	}

	public string GetModel()
	{
		return GetAscii(FieldKind2.Model);
	}

	public void SetModel(string value)
	{
		SetAscii(FieldKind2.Model, value);
	}

	/// <summary>
	/// Gets the orientation of the image; the value held by the attached groups is taken over.
	/// </summary>
	public Orientation GetOrientation()
	{
		// A value held by the attached groups takes precedence over the stored Orientation field,
		// which is used only when the groups have none.
		OrientationValue? value = Groups?.Current();
		OrientationValue parsed;
		TryGetOrientation(this, out parsed);
		return (Orientation)value.GetValueOrDefault(parsed);
	}

	public void SetOrientation(Orientation value)
	{
		// When groups are attached the value goes to them, and the Orientation field is not
		// written.
		SetOrientationWith(this, (ForwardingSlot)Groups, (OrientationValue)value);
	}

	public string GetPageName()
	{
		return GetAscii(FieldKind2.PageName);
	}

	public void SetPageName(string value)
	{
		SetAscii(FieldKind2.PageName, value);
	}

	public ushort[] GetPageNumber()
	{
		return GetShortArray(FieldKind2.PageNumber);
	}

	public void SetPageNumber(ushort[] value)
	{
		if (value == null)
		{
			throw new ArgumentNullException(ResourceStrings.GetString(-1405855757));
		}

		if (value.Length != 2)
		{
			throw new ArgumentOutOfRangeException(ResourceStrings.GetString(-1405855994), ResourceStrings.GetString(-1405855987));
		}

		SetValues(FieldKind2.PageNumber, value);
	}

	/// <summary>
	/// Gets TIFF photometric value; if it is not stored, it is derived from the sample count.
	/// </summary>
	public PhotometricInterpretation GetPhotometric()
	{
		// 65535 marks the field as absent, and the value is then derived from the samples.
		ushort value = GetShortValue(FieldKind2.Photometric, (ushort)65535);
		if (value == 65535)
		{
			return GuessPhotometric();
		}
		return (PhotometricInterpretation)value;
	}

	public void SetPhotometric(PhotometricInterpretation value)
	{
		SetChecked(FieldKind2.Photometric, typeof(PhotometricInterpretation), (ushort)value);
	}

	public PlanarMode GetPlanarConfig()
	{
		return (PlanarMode)GetShortValue(FieldKind2.PlanarConfig, (ushort)1);
	}

	public void SetPlanarConfig(PlanarMode value)
	{
		SetChecked(FieldKind2.PlanarConfig, typeof(PlanarMode), (ushort)value);
	}

	public BlendLayer GetResolutionUnit()
	{
		return (BlendLayer)GetShortValue(FieldKind2.ResolutionUnit, (ushort)2);
	}

	public void SetResolutionUnit(BlendLayer value)
	{
		SetChecked(FieldKind2.ResolutionUnit, typeof(BlendLayer), (ushort)value);
	}

	public uint GetRowsPerStrip()
	{
		// Returns 0 when the field is absent.
		return GetFirstUInt32(FieldKind2.RowsPerStrip, 0u);
	}

	/// <summary>
	/// Sets rows per strip and removes the tile layout fields.
	/// </summary>
	public void SetRowsPerStrip(uint value)
	{
		// Strip and tile layouts exclude each other. Setting a strip field drops every tile field,
		// and the tile setters do the reverse.
		RemoveTags(new FieldKind2[] { FieldKind2.TileWidth, FieldKind2.TileLength, FieldKind2.TileOffsets, FieldKind2.TileByteCounts });
		// checkForByte is false, so the value is stored as SHORT up to 65535 and as LONG above
		// that, never as BYTE.
		SetNumericValues(FieldKind2.RowsPerStrip, new uint[] { value }, false);
	}

	public uint GetTileWidth()
	{
		return GetFirstUInt32(FieldKind2.TileWidth, 0u);
	}

	/// <summary>
	/// Sets tile width and removes the strip layout fields.
	/// </summary>
	public void SetTileWidth(uint value)
	{
		RemoveTags(new FieldKind2[] { FieldKind2.RowsPerStrip, FieldKind2.StripOffsets, FieldKind2.StripByteCounts });
		SetNumericValues(FieldKind2.TileWidth, new uint[] { value }, false);
	}

	public uint GetTileLength()
	{
		return GetFirstUInt32(FieldKind2.TileLength, 0u);
	}

	/// <summary>
	/// Sets tile length and removes the strip layout fields.
	/// </summary>
	public void SetTileLength(uint value)
	{
		RemoveTags(new FieldKind2[] { FieldKind2.RowsPerStrip, FieldKind2.StripOffsets, FieldKind2.StripByteCounts });
		SetNumericValues(FieldKind2.TileLength, new uint[] { value }, false);
	}

	/// <summary>
	/// Gets TIFF samples format of image, one per sample.
	/// </summary>
	public SampleFormat[] GetSampleFormat()
	{
		ushort[] values = GetShortArray(FieldKind2.SampleFormat);
		SampleFormat[] formats;
		if (values == null)
		{
			// Without the field, every sample is reported as an unsigned integer.
			formats = new SampleFormat[(int)GetSamplesPerPixel()];
			for (int index = 0; index < formats.Length; index++)
			{
				formats[index] = SampleFormat.UnsignedInteger;
			}
		}
		else
		{
			formats = new SampleFormat[values.Length];
			for (int index = 0; index < values.Length; index++)
			{
				formats[index] = (SampleFormat)values[index];
			}
		}
		return formats;
	}

	public void SetSampleFormat(SampleFormat[] value)
	{
		CheckArray(value, (int)GetSamplesPerPixel(), ResourceStrings.GetString(-1405857644));
		ushort[] values = new ushort[value.Length];
		for (int index = 0; index < value.Length; index++)
		{
			values[index] = (ushort)value[index];
		}
		SetValues(FieldKind2.SampleFormat, values);
	}

	public ushort GetSamplesPerPixel()
	{
		return GetShortValue(FieldKind2.SamplesPerPixel, (ushort)1);
	}

	public uint[] GetSmaxSampleValue()
	{
		// Missing values default to uint.MaxValue, one per sample.
		return GetUInt32Array(FieldKind2.SmaxSampleValue, uint.MaxValue, (int)GetSamplesPerPixel());
	}

	public void SetSmaxSampleValue(uint[] value)
	{
		CheckArray(value, (int)GetSamplesPerPixel(), ResourceStrings.GetString(-1405857644));
		SetNumericValues(FieldKind2.SmaxSampleValue, value, true);
	}

	public uint[] GetSminSampleValue()
	{
		return GetUInt32Array(FieldKind2.SminSampleValue, 0u, (int)GetSamplesPerPixel());
	}

	public void SetSminSampleValue(uint[] value)
	{
		CheckArray(value, (int)GetSamplesPerPixel(), ResourceStrings.GetString(-1405857644));
		SetNumericValues(FieldKind2.SminSampleValue, value, true);
	}

	public string GetSoftware()
	{
		return GetAscii(FieldKind2.Software);
	}

	public void SetSoftware(string value)
	{
		SetAscii(FieldKind2.Software, value);
	}

	public ulong[] GetStripByteCounts()
	{
		return GetUInt64Array(FieldKind2.StripByteCounts);
	}

	/// <summary>
	/// Sets strip byte counts unless tiled layout is used.
	/// </summary>
	public void SetStripByteCounts(ulong[] value)
	{
		// On a tiled page the call is ignored without an error. The same holds for
		// SetStripOffsets.
		if (!HasTiles())
		{
			RemoveTags(new FieldKind2[] { FieldKind2.TileOffsets, FieldKind2.TileByteCounts });
			SetNumericValues(FieldKind2.StripByteCounts, value, false);
		}
	}

	public ulong[] GetStripOffsets()
	{
		return GetUInt64Array(FieldKind2.StripOffsets);
	}

	/// <summary>
	/// Sets strip offsets unless tiled layout is used.
	/// </summary>
	public void SetStripOffsets(ulong[] value)
	{
		if (!HasTiles())
		{
			RemoveTags(new FieldKind2[] { FieldKind2.TileOffsets, FieldKind2.TileByteCounts });
			SetNumericValues(FieldKind2.StripOffsets, value, false);
		}
	}

	public ulong[] GetTileByteCounts()
	{
		return GetUInt64Array(FieldKind2.TileByteCounts);
	}

	/// <summary>
	/// Sets tile byte counts if tiled layout is used.
	/// </summary>
	public void SetTileByteCounts(ulong[] value)
	{
		// Without tile dimensions the call is ignored. Set TileWidth and TileLength first.
		if (HasTiles())
		{
			RemoveTags(new FieldKind2[] { FieldKind2.StripOffsets, FieldKind2.StripByteCounts });
			SetNumericValues(FieldKind2.TileByteCounts, value, false);
		}
	}

	public ulong[] GetTileOffsets()
	{
		return GetUInt64Array(FieldKind2.TileOffsets);
	}

	/// <summary>
	/// Sets tile offsets if tiled layout is used.
	/// </summary>
	public void SetTileOffsets(ulong[] value)
	{
		if (HasTiles())
		{
			RemoveTags(new FieldKind2[] { FieldKind2.StripOffsets, FieldKind2.StripByteCounts });
			SetNumericValues(FieldKind2.TileOffsets, value, false);
		}
	}

	public FrameFlags GetSubFileType()
	{
		return (FrameFlags)GetLongValue(FieldKind2.SubFileType, 0u);
	}

	public void SetSubFileType(FrameFlags value)
	{
		SetChecked(FieldKind2.SubFileType, typeof(FrameFlags), (uint)value);
	}

	public string GetTargetPrinter()
	{
		return GetAscii(FieldKind2.TargetPrinter);
	}

	public void SetTargetPrinter(string value)
	{
		SetAscii(FieldKind2.TargetPrinter, value);
	}

	public Thresholding GetThresholding()
	{
		return (Thresholding)GetShortValue(FieldKind2.Thresholding, (ushort)1);
	}

	public void SetThresholding(Thresholding value)
	{
		SetChecked(FieldKind2.Thresholding, typeof(Thresholding), (ushort)value);
	}

	/// <summary>
	/// Gets the total page count stored in the second page number value.
	/// </summary>
	public ushort GetTotalPages()
	{
		ushort pages = 0;
		ShortEntry entry = FindEntry(FieldKind2.PageNumber) as ShortEntry;
		// The total is the second PageNumber value. It reads 0 when the field is absent or holds
		// fewer than two values.
		if (entry != null && entry.Values != null && entry.Values.Length > 1)
		{
			pages = entry.Values[1];
		}
		return pages;
	}

	public Rational GetXPosition()
	{
		return GetRational(FieldKind2.Xposition);
	}

	public void SetXPosition(Rational value)
	{
		SetChecked(FieldKind2.Xposition, null, value);
	}

	public override Resolution GetResolution()
	{
		return base.GetResolution();
	}

	/// <summary>
	/// Sets the resolution and the matching resolution fields.
	/// </summary>
	public override void SetResolution(Resolution value)
	{
		// The base value is set first. The two setters below then update that same object through
		// UpdateResolution instead of creating a new one.
		base.SetResolution(value);
		if (value != null)
		{
			double horizontal = value.GetHorizontal();
			double vertical = value.GetVertical();
			SetXResolution(Rational.FromDouble(horizontal));
			SetYResolution(Rational.FromDouble(vertical));
			return;
		}

		// A null resolution removes both resolution fields.
		RemoveTags(new FieldKind2[] { FieldKind2.Xresolution, FieldKind2.Yresolution });
	}

	public Rational GetXResolution()
	{
		return GetRational(FieldKind2.Xresolution);
	}

	public void SetXResolution(Rational value)
	{
		SetChecked(FieldKind2.Xresolution, null, value);
		UpdateResolution(value, GetYResolution());
	}

	public Rational GetYPosition()
	{
		return GetRational(FieldKind2.Yposition);
	}

	public void SetYPosition(Rational value)
	{
		SetChecked(FieldKind2.Yposition, null, value);
	}

	public Rational GetYResolution()
	{
		return GetRational(FieldKind2.Yresolution);
	}

	public void SetYResolution(Rational value)
	{
		SetChecked(FieldKind2.Yresolution, null, value);
		UpdateResolution(GetXResolution(), value);
	}

	public T4Option GetT4Options()
	{
		return (T4Option)GetLongValue(FieldKind2.T4Options, 0u);
	}

	public void SetT4Options(T4Option value)
	{
		SetValues(FieldKind2.T4Options, new uint[] { (uint)value });
	}

	/// <summary>
	/// Gets a lossless predictor type to be applied to the image.
	/// </summary>
	public PlanarConfig GetPredictor()
	{
		return (PlanarConfig)GetShortValue(FieldKind2.Predictor, (ushort)1);
	}

	public void SetPredictor(PlanarConfig value)
	{
		SetChecked(FieldKind2.Predictor, typeof(PlanarConfig), (ushort)value);
	}

	/// <summary>
	/// Gets the vertical size of the image in pixels.
	/// </summary>
	public uint GetImageLength()
	{
		return GetFirstUInt32(FieldKind2.ImageLength, 0u);
	}

	public void SetImageLength(uint value)
	{
		SetNumericValues(FieldKind2.ImageLength, new uint[] { value }, false);
	}

	/// <summary>
	/// Gets the horizontal size of the image in pixels.
	/// </summary>
	public uint GetImageWidth()
	{
		return GetFirstUInt32(FieldKind2.ImageWidth, 0u);
	}

	public void SetImageWidth(uint value)
	{
		SetNumericValues(FieldKind2.ImageWidth, new uint[] { value }, false);
	}

	/// <summary>
	/// Gets the pointer to Exif IFD.
	/// </summary>
	public SingleValueList GetExifIfd()
	{
		// uint.MaxValue stands for "no pointer", and an empty list is returned.
		uint pointer = GetFirstUInt32(FieldKind2.ExifIfdPointer, uint.MaxValue);
		if (uint.MaxValue == pointer)
		{
			return new SingleValueList();
		}
		return new SingleValueList(pointer);
	}

	/// <summary>
	/// Sets the pointer to Exif IFD if the value holds an offset.
	/// </summary>
	internal void SetExifIfd(SingleValueList value)
	{
		SingleValueList exif = value;
		// An empty list leaves any existing pointer field in place.
		if (exif == null || !exif.HasItems())
		{
			return;
		}
		SetValue(FieldKind2.ExifIfdPointer, exif);
	}

	/// <summary>
	/// Gets all TIFF directory entry fields.
	/// </summary>
	/// <returns>Copy of entries list.</returns>
	public IfdEntry[] GetEntries()
	{
		IfdEntry[] result = null;
		lock (entries)
		{
			// The array is a snapshot, but its elements are the stored entry objects themselves.
			result = ListConverter.ToArray<IfdEntry>(entries.Values);
		}
		return result;
	}

	/// <summary>
	/// Replaces all TIFF fields.
	/// </summary>
	/// <param name="value">Fields array</param>
	public void SetEntries(IfdEntry[] value)
	{
		lock (entries)
		{
			// A null array empties the directory.
			entries.Clear();
			if (value != null)
			{
				for (int index = 0; index < value.Length; index++)
				{
					AddEntry(value[index]);
				}
			}
		}
	}

	/// <summary>
	/// Gets count of TIFF directory entry fields.
	/// </summary>
	public int GetEntryCount()
	{
		lock (entries)
		{
			return IfdEntry.CountEntries(entries.Values);
		}
	}

	/// <summary>
	/// Gets the sum of bits per sample.
	/// </summary>
	public int GetBitsTotal()
	{
		// Uses the padded and default counts. For example, RGB at 8 bits gives 24, and a missing
		// field gives 1.
		ushort[] bitsPerSample = GetBitsPerSample();
		int total = 0;
		if (bitsPerSample != null)
		{
			foreach (ushort bits in bitsPerSample)
			{
				total += bits;
			}
		}
		return total;
	}

	public string GetXPTitle()
	{
		return GetUnicode(FieldKind2.XPTitle);
	}

	public void SetXPTitle(string value)
	{
		SetUnicode(FieldKind2.XPTitle, value);
	}

	public string GetXPComment()
	{
		return GetUnicode(FieldKind2.XPComment);
	}

	public void SetXPComment(string value)
	{
		SetUnicode(FieldKind2.XPComment, value);
	}

	public string GetXPAuthor()
	{
		return GetUnicode(FieldKind2.XPAuthor);
	}

	public void SetXPAuthor(string value)
	{
		SetUnicode(FieldKind2.XPAuthor, value);
	}

	public string GetXPKeywords()
	{
		return GetUnicode(FieldKind2.XPKeywords);
	}

	public void SetXPKeywords(string value)
	{
		SetUnicode(FieldKind2.XPKeywords, value);
	}

	public string GetXPSubject()
	{
		return GetUnicode(FieldKind2.XPSubject);
	}

	public void SetXPSubject(string value)
	{
		SetUnicode(FieldKind2.XPSubject, value);
	}

	internal T6Option? GetT6Options()
	{
		// Only the first element of the field is read.
		Array values = FindEntry(FieldKind2.T6Options)?.GetValue() as Array;
		if (values != null)
		{
			return (T6Option)values.GetValue(0);
		}
		return null;
	}

	internal bool HasExtraSamples()
	{
		return ContainsTag(FieldKind2.ExtraSamples);
	}

	public override EntryGroups Transformer
	{
		get
		{
			return base.Groups;
		}

		set
		{
			// Any assigned value is wrapped in a ForwardingSlot bound to this directory.
			// SetOrientation relies on that type when it casts Groups.
			base.Groups = value == null ? null : new ForwardingSlot(this, value);
		}
	}

	public static int CountEntriesIn(IfdEntry[] value)
	{
		return IfdEntry.CountEntries(value);
	}

	/// <summary>
	/// Removes TIFF directory entry field if such field exist.
	/// </summary>
	/// <param name="kind">Field id</param>
	/// <returns>True if field has beed removed.</returns>
	public bool RemoveTag(FieldKind2 kind)
	{
		lock (entries)
		{
			return entries.Remove(kind);
		}
	}

	/// <summary>
	/// Removes fields with specified IDs.
	/// </summary>
	/// <param name="kinds">Array of field ids.</param>
	/// <returns>Whether any field has been removed.</returns>
	public bool RemoveTags(FieldKind2[] kinds)
	{
		lock (entries)
		{
			int oldSize = entries.Count;
			foreach (FieldKind2 kind in kinds)
			{
				entries.Remove(kind);
			}
			// True when at least one listed field existed. Kinds that are absent are skipped.
			return (entries.Count < oldSize);
		}
	}

	public void InvalidateDecoder()
	{
		ApplyFilter(false);
	}

	/// <summary>
	/// Sets multiple fields in the directory.
	/// </summary>
	/// <param name="value">Array of fields to be added.</param>
	/// <exception cref="ArgumentNullException">Thrown if input array of fields is null.</exception>
	public void AddEntries(IfdEntry[] value)
	{
		if (value == null)
		{
			throw new ArgumentNullException(ResourceStrings.GetString(-1405857619));
		}

		for (int index = 0; index < value.Length; index++)
		{
			AddEntry(value[index]);
		}
	}

	/// <summary>
	/// Sets single field in the directory.
	/// </summary>
	/// <param name="entry">Field to be added.</param>
	public void AddEntry(IfdEntry entry)
	{
		// The cache is dropped even when the argument turns out to be null.
		ResetCache();
		if (entry == null)
		{
			throw new ArgumentNullException(ResourceStrings.GetString(-1405857616));
		}

		lock (entries)
		{
			entries[entry.GetKind()] = entry;
		}

		// Dropped again after the update, so values cached by another thread between the first
		// reset and the update are not kept.
		ResetCache();
	}

	/// <summary>
	/// Gets field with specified id if it is included in the directory.
	/// </summary>
	public IfdEntry FindEntry(FieldKind2 kind)
	{
		IfdEntry entry = null;
		lock (entries)
		{
			if (entries.ContainsKey(kind))
			{
				entry = entries[kind];
			}
		}
		return entry;
	}

	/// <summary>
	/// Gets orientation of the image.
	/// </summary>
	/// <param name="directory">Source TIFF directory.</param>
	/// <param name="value">Parsed orientation value.</param>
	/// <returns>Value indicating whether orientation was read.</returns>
	internal static bool TryGetOrientation(TiffDirectory directory, out OrientationValue value)
	{
		bool isRead = false;
		value = OrientationValue.TopLeft;
		// A field stored as anything but a ShortEntry makes the cast in GetTag throw.
		ushort[] orientation = directory.GetTag<ShortEntry>(FieldKind2.Orientation)?.Values;
		if (orientation != null && orientation.Length >= 1)
		{
			isRead = true;
			value = (OrientationValue)orientation[0];
		}

		return isRead;
	}

	/// <summary>
	/// Sets orientation of the image.
	/// </summary>
	/// <param name="directory">Source TIFF directory.</param>
	/// <param name="slot">Slot provided by a parent object; takes the value if present.</param>
	/// <param name="value">Orientation value.</param>
	internal static void SetOrientationWith(TiffDirectory directory, ForwardingSlot slot, OrientationValue value)
	{
		if (slot != null)
		{
			slot.Current(value);
			return;
		}
		SetOrientationValue(directory, value);
	}

	/// <summary>
	/// Sets orientation of the image; the default orientation removes the field.
	/// </summary>
	/// <param name="directory">Source TIFF directory.</param>
	/// <param name="value">Orientation value.</param>
	internal static void SetOrientationValue(TiffDirectory directory, OrientationValue value)
	{
		// TopLeft and lower values remove the field, so the default orientation is never written.
		if (value <= OrientationValue.TopLeft)
		{
			if (directory != null)
			{
				directory.RemoveTag(FieldKind2.Orientation);
				return;
			}
		}
		else if (directory != null)
		{
			// GetOrCreateTag creates a ShortEntry when the field is missing.
			directory.GetOrCreateTag<ShortEntry>(FieldKind2.Orientation).Values = new ushort[] { (ushort)value };
		}
	}

	/// <summary>
	/// Gets JPEG tables as byte array.
	/// </summary>
	/// <returns>Tables or null if there is no such field.</returns>
	internal byte[] GetJpegTables()
	{
		IfdEntry entry = FindEntry(FieldKind2.JpegTables);
		if (entry != null)
		{
			return (byte[])entry.GetValue();
		}

		return null;
	}

	/// <summary>
	/// Gets TIFF field with specified id.
	/// </summary>
	/// <param name="kind">TIFF field identifier.</param>
	/// <returns>Field instance or null if there is no such field.</returns>
	internal T GetTag<T>(FieldKind2 kind) where T : IfdEntry
	{
		IfdEntry entry = FindEntry(kind);
		if (entry != null)
		{
			return (T)entry;
		}
		return default(T);
	}

	/// <summary>
	/// Gets TIFF field with specified id. If field does not exist it is created.
	/// </summary>
	/// <param name="kind">Field identifier.</param>
	/// <returns>Field instance.</returns>
	internal T GetOrCreateTag<T>(FieldKind2 kind) where T : IfdEntry
	{
		IfdEntry entry = FindEntry(kind);
		if (entry == null)
		{
			// A ShortEntry is always created, so T must accept a ShortEntry or the cast below
			// throws.
			entry = new ShortEntry(kind);
			AddEntry(entry);
		}
		return (T)entry;
	}

	/// <summary>
	/// Returns a value indicating whether TIFF directory contains field with specified field id.
	/// </summary>
	/// <param name="kind">Id of field.</param>
	/// <returns>Whether field exists.</returns>
	internal bool ContainsTag(FieldKind2 kind)
	{
		lock (entries)
		{
			return entries.ContainsKey(kind);
		}
	}

	internal override ColorPalette3 GetDefaultColorMap()
	{
		PhotometricInterpretation photometric = GetPhotometric();
		// MinIsWhite and MinIsBlack always get an empty color table.
		if (photometric <= PhotometricInterpretation.MinIsBlack)
		{
			return EmptyColorTable.Create();
		}
		ColorPalette3 palette = base.GetDefaultColorMap();
		// Pages below 24 bits get an empty table when the base class provides none.
		if ((palette == null) && (GetBitsTotal() < 24))
		{
			palette = EmptyColorTable.Create();
		}
		return palette;
	}

	internal override CallContext GetCallContext()
	{
		CallContext context = new CallContext();
		ColorPalette3 palette = null;
		ColorSpace3 colorSpace = ColorSpace3.Rgb;
		PhotometricInterpretation photometric = GetPhotometric();
		switch (photometric)
		{
			case PhotometricInterpretation.MinIsWhite:
			case PhotometricInterpretation.MinIsBlack:
				palette = EmptyColorTable.Create();
				break;
			case PhotometricInterpretation.Palette:
				palette = GetPalette();
				// A palette with fewer than two colors is replaced by an empty table sized from
				// the total bit count.
				if ((GetPalette() == null) || (GetPalette().GetCount() < 2))
				{
					palette = EmptyColorTable.Create(GetBitsTotal());
				}
				break;
			case PhotometricInterpretation.Separated:
				colorSpace = ColorSpace3.Cmyk;
				break;
			case PhotometricInterpretation.Ycbcr:
				colorSpace = ColorSpace3.YCbCr;
				break;
		}
		// The pixel format is built from the padded bits per sample, one entry per sample.
		int[] bits = Array.ConvertAll(GetBitsPerSample(), value => (int)value);
		context.SetPixelFormat(new PixelFormat2(bits, colorSpace, null, false));
		context.SetPalette(palette);
		return context;
	}

	/// <summary>
	/// Gets values of the field as 64-bit numbers, cached until the next change.
	/// </summary>
	internal ulong[] GetUInt64Values(FieldKind2 kind)
	{
		if (!ContainsTag(kind))
		{
			return null;
		}

		lock (valueCache)
		{
			ulong[] values = null;
			// On a miss the freshly converted array is returned and a copy of it is cached. Later
			// hits return clones of the cached array.
			if (!isCacheValid || !valueCache.ContainsKey(kind))
			{
				values = GetUInt64Array(kind);
				isCacheValid = true;
				valueCache[kind] = (ulong[])values?.Clone();
			}
			else
			{
				values = (ulong[])valueCache[kind].Clone();
			}
			return values;
		}
	}

	internal IEnumerable<IfdEntry> GetEntriesEnumerable()
	{
		// Iterates a snapshot taken under the lock, so changes to the directory while the
		// sequence is being read do not affect it.
		foreach (IfdEntry entry in GetEntries())
		{
			yield return entry;
		}
	}

	/// <summary>
	/// Forces cached values to be read again next time.
	/// </summary>
	private void ResetCache()
	{
		lock (valueCache)
		{
			isCacheValid = false;
			valueCache.Clear();
		}
	}

	/// <summary>
	/// Converts color map value to palette.
	/// </summary>
	/// <returns>Palette or null if there is no color map.</returns>
	private ColorPalette3 BuildPalette()
	{
		ColorPalette3 palette = null;
		ushort[] color = GetColorMap();
		if (color != null)
		{
			bool needConversion = false;
			// The map is treated as 16-bit only if some value exceeds 255. Otherwise the values
			// are taken as 8-bit.
			for (int index = 0; index < color.Length; index++)
			{
				if (color[index] > byte.MaxValue)
				{
					needConversion = true;
					break;
				}
			}

			ushort[] eightBit;
			if (needConversion)
			{
				ushort[] reduced = new ushort[color.Length];
				for (int index = 0; index < reduced.Length; index++)
				{
					// Keeps the high byte. For example, 0xFF00 becomes 0xFF and 0x8080 becomes
					// 0x80.
					reduced[index] = (ushort)(color[index] >> 8 & 0xff);
				}
				eightBit = reduced;
			}
			else
			{
				eightBit = color;
			}

			// Any remainder from a length that is not a multiple of 3 is ignored.
			int count = eightBit.Length / 3;
			if (count > 0)
			{
				int[] map = new int[count];
				for (int index = 0; index < map.Length; index++)
				{
					// Always opaque. Red comes from the first third, green from the second and
					// blue from the last.
					map[index] = unchecked((int)0xff000000) | (((byte)eightBit[index]) << 16) | (((byte)eightBit[index + count]) << 8)
						| ((byte)eightBit[index + (count << 1)]);
				}

				palette = new ArgbPixelBuffer(map, paletteFlags);
			}
		}

		return palette;
	}

	/// <summary>
	/// Checks an array on lying in dimension.
	/// </summary>
	/// <param name="values">Array to check.</param>
	/// <param name="dimension">Dimension of array to check values against</param>
	/// <param name="varName">Argument name to show of exception if thrown.</param>
	private void CheckArray(Array values, int dimension, string varName)
	{
		if (values == null)
		{
			throw new ArgumentNullException(ResourceStrings.GetString(-1405857593));
		}

		if (values.Length != dimension)
		{
			throw new ArgumentOutOfRangeException(ResourceStrings.GetString(-1405857590), string.Concat(ResourceStrings.GetString(-1405857583), varName));
		}
	}

	private ulong[] GetUInt64Array(FieldKind2 kind)
	{
		ulong[] result = null;
		IfdEntry entry = FindEntry(kind);
		if (entry != null && entry.GetValue() is Array)
		{
			Array value = entry.GetValue() as Array;
			result = new ulong[value.Length];
			for (int cnt = 0; cnt < value.Length; cnt++)
			{
				// Convert.ToUInt64 throws on negative signed values, so signed fields do not pass
				// through this reader.
				result[cnt] = Convert.ToUInt64(value.GetValue(cnt));
			}
		}

		return result;
	}

	private uint[] GetUInt32Array(FieldKind2 kind)
	{
		uint[] result = null;
		IfdEntry entry = FindEntry(kind);
		if (entry != null && entry.GetValue() is Array)
		{
			Array value = entry.GetValue() as Array;
			result = new uint[value.Length];
			for (int cnt = 0; cnt < value.Length; cnt++)
			{
				result[cnt] = Convert.ToUInt32(value.GetValue(cnt));
			}
		}

		return result;
	}

	private byte[] GetByteArray(FieldKind2 kind)
	{
		byte[] result = null;
		IfdEntry entry = FindEntry(kind);
		if (entry != null && entry.GetValue() is Array)
		{
			Array value = entry.GetValue() as Array;
			result = new byte[value.Length];
			for (int cnt = 0; cnt < value.Length; cnt++)
			{
				result[cnt] = Convert.ToByte(value.GetValue(cnt));
			}
		}

		return result;
	}

	private uint[] GetUInt32Array(FieldKind2 kind, uint defVal, int desiredLength)
	{
		uint[] values = GetUInt32Array(kind);
		if (values == null)
		{
			values = new uint[desiredLength];
			for (int cnt = 0; cnt < values.Length; cnt++)
			{
				values[cnt] = defVal;
			}
		}

		return values;
	}

	private ulong GetEntryLength(FieldKind2 kind)
	{
		IfdEntry entry = FindEntry(kind);
		if (entry != null)
		{
			return entry.ByteLength();
		}

		return 0;
	}

	/// <summary>
	/// Stores values as bytes, shorts or longs, whichever is the smallest to hold them.
	/// </summary>
	private void SetNumericValues(FieldKind2 kind, uint[] value, bool checkForByte)
	{
		uint maxValue = 0;
		for (int index = 0; index < value.Length; index++)
		{
			// Only the largest value decides the storage type. For example, {300, 70000} is stored
			// as LONG and {10, 200} as SHORT.
			if (value[index] > maxValue)
			{
				maxValue = value[index];
			}
		}

		// BYTE storage is used only when the caller allows it, as for SMin and SMax.
		if (checkForByte && (maxValue <= byte.MaxValue))
		{
			byte[] bytes = new byte[value.Length];
			for (int index = 0; index < value.Length; index++)
			{
				bytes[index] = (byte)value[index];
			}

			IfdEntry prop = FindEntry(kind);
			// A stored entry of another type is removed first, so PrepareEntry builds a new entry
			// of the chosen type.
			if ((prop != null) && (prop.GetFieldType() != TiffFieldType.Byte))
			{
				RemoveTag(kind);
			}
			SetValues(kind, bytes);
			return;
		}

		if (maxValue <= ushort.MaxValue)
		{
			ushort[] us = new ushort[value.Length];
			for (int jx = 0; jx < value.Length; jx++)
			{
				us[jx] = (ushort)value[jx];
			}

			IfdEntry prop = FindEntry(kind);
			if ((prop != null) && (prop.GetFieldType() != TiffFieldType.Short))
			{
				RemoveTag(kind);
			}
			SetValues(kind, us);
			return;
		}

		IfdEntry fld = FindEntry(kind);
		if (fld != null && fld.GetFieldType() != TiffFieldType.Long)
		{
			RemoveTag(kind);
		}
		SetValues(kind, value);
	}

	/// <summary>
	/// Stores values as bytes, shorts, longs or long8, whichever is the smallest to hold them.
	/// </summary>
	private void SetNumericValues(FieldKind2 kind, ulong[] value, bool checkForByte)
	{
		ulong maxValue = 0;
		for (int index = 0; index < value.Length; index++)
		{
			if (value[index] > maxValue)
			{
				maxValue = value[index];
			}
		}

		if (checkForByte && (maxValue <= byte.MaxValue))
		{
			byte[] propVal = Array.ConvertAll(value, item => (byte)item);
			IfdEntry prop = FindEntry(kind);
			if ((prop != null) && (prop.GetFieldType() != TiffFieldType.Byte))
			{
				RemoveTag(kind);
			}
			SetValues(kind, propVal);
			return;
		}

		if (maxValue <= ushort.MaxValue)
		{
			ushort[] propVal = Array.ConvertAll(value, item => (ushort)item);
			IfdEntry prop = FindEntry(kind);
			if ((prop != null) && (prop.GetFieldType() != TiffFieldType.Short))
			{
				RemoveTag(kind);
			}
			SetValues(kind, propVal);
			return;
		}

		// Values above uint.MaxValue fall through to LONG8 storage.
		if (maxValue <= uint.MaxValue)
		{
			uint[] propVal = Array.ConvertAll(value, item => (uint)item);
			IfdEntry prop = FindEntry(kind);
			if ((prop != null) && (prop.GetFieldType() != TiffFieldType.Long))
			{
				RemoveTag(kind);
			}
			SetValues(kind, propVal);
			return;
		}

		{
			IfdEntry prop = FindEntry(kind);
			if (prop != null && prop.GetFieldType() != TiffFieldType.Long8)
			{
				RemoveTag(kind);
			}
			SetValues(kind, value);
		}
	}

	/// <summary>
	/// Adds copies of the given fields.
	/// </summary>
	private void CopyEntries(IEnumerable<IfdEntry> source)
	{
		foreach (IfdEntry entry in source)
		{
			AddEntry(entry.Clone());
		}
	}

	/// <summary>
	/// Sets a byte field denoted by kind by value.
	/// </summary>
	private void SetValues(FieldKind2 kind, byte[] value)
	{
		// PrepareEntry reuses the stored entry when its type matches. The values are then replaced
		// in place, and AddEntry re-registers it and resets the cache.
		ByteEntry entry = (ByteEntry)PrepareEntry(kind, new ValueFactory());
		entry.Values = value;
		// Associate the field to be saved.
		AddEntry(entry);
	}

	/// <summary>
	/// Sets a short field denoted by kind by value.
	/// </summary>
	private void SetValues(FieldKind2 kind, ushort[] value)
	{
		ShortEntry entry = (ShortEntry)PrepareEntry(kind, new ShortEntryFactory());
		entry.Values = value;
		// Associate the field to be saved.
		AddEntry(entry);
	}

	/// <summary>
	/// Sets a long field denoted by kind by value.
	/// </summary>
	private void SetValues(FieldKind2 kind, uint[] value)
	{
		IndexedBlock entry = (IndexedBlock)PrepareEntry(kind, new BlockFactory());
		entry.Values = value;
		// Associate the field to be saved.
		AddEntry(entry);
	}

	/// <summary>
	/// Sets a long8 field denoted by kind by value.
	/// </summary>
	private void SetValues(FieldKind2 kind, ulong[] value)
	{
		UInt64ArrayValue entry = PrepareEntry(kind, new DefaultBlockFactory()) as UInt64ArrayValue;
		entry.SetElements(value);
		// Associate the field to be saved.
		AddEntry(entry);
	}

	/// <summary>
	/// Sets an offset field denoted by kind from the values that hold an offset.
	/// </summary>
	private void SetValues(FieldKind2 kind, SingleValueList[] value)
	{
		List<uint> offsets = new List<uint>();
		if (value == null)
		{
			return;
		}

		foreach (SingleValueList item in value)
		{
			// Lists without items are skipped. If none hold a value, the field is left as it is.
			if (item.HasItems())
			{
				offsets.Add(item.Value);
			}
		}

		if (offsets.Count > 0)
		{
			FixedCodeTable entry = (FixedCodeTable)PrepareEntry(kind, new CodeTableFactory());
			entry.Values = offsets.ToArray();
			// Associate the field to be saved.
			AddEntry(entry);
		}
	}

	/// <summary>
	/// Sets a rational field denoted by kind by value.
	/// </summary>
	private void SetValues(FieldKind2 kind, Rational[] value)
	{
		RationalEntry entry = (RationalEntry)PrepareEntry(kind, new BlockFactory4());
		entry.Values = value;
		// Associate the field to be saved.
		AddEntry(entry);
	}

	/// <summary>
	/// Sets a short field if value is defined for the type.
	/// </summary>
	/// <exception cref="ArgumentOutOfRangeException">thrown if value is not defined for type.</exception>
	private void SetChecked(FieldKind2 kind, Type type, ushort value)
	{
		// With a null type any value is accepted.
		if (type != null && !Enum.IsDefined(type, value))
		{
			throw new ArgumentOutOfRangeException(ResourceStrings.GetString(-1405857776), ResourceStrings.GetString(-1405857753));
		}

		SetValues(kind, new ushort[] { value });
	}

	/// <summary>
	/// Sets a long field if value is defined for the type.
	/// </summary>
	/// <exception cref="ArgumentOutOfRangeException">Thrown if value is not defined for type.</exception>
	private void SetChecked(FieldKind2 kind, Type type, uint value)
	{
		if (type != null && !Enum.IsDefined(type, value))
		{
			throw new ArgumentOutOfRangeException(ResourceStrings.GetString(-1405857721), ResourceStrings.GetString(-1405857753));
		}

		SetValues(kind, new uint[] { value });
	}

	private void SetValue(FieldKind2 kind, SingleValueList value)
	{
		SetValues(kind, new SingleValueList[] { value });
	}

	/// <summary>
	/// Sets a rational field if value is defined for the type.
	/// </summary>
	/// <exception cref="ArgumentOutOfRangeException">Thrown if value is not defined for type.</exception>
	private void SetChecked(FieldKind2 kind, Type type, Rational value)
	{
		if (type != null && !Enum.IsDefined(type, value))
		{
			throw new ArgumentOutOfRangeException(ResourceStrings.GetString(-1405857718), ResourceStrings.GetString(-1405857753));
		}

		SetValues(kind, new Rational[] { value });
	}

	private ushort[] GetShortArray(FieldKind2 kind)
	{
		ushort[] values = null;
		ShortEntry entry = FindEntry(kind) as ShortEntry;
		if (entry != null)
		{
			values = entry.Values;
		}
		return values;
	}

	private ushort GetShortValue(FieldKind2 kind, ushort fallback)
	{
		ushort value = fallback;
		ShortEntry entry = FindEntry(kind) as ShortEntry;
		if (entry != null && entry.Values != null && entry.Values.Length != 0)
		{
			value = entry.Values[0];
		}
		return value;
	}

	private uint GetLongValue(FieldKind2 kind, uint fallback)
	{
		uint value = fallback;
		IndexedBlock entry = FindEntry(kind) as IndexedBlock;
		if (entry != null && entry.Values != null && entry.Values.Length != 0)
		{
			value = entry.Values[0];
		}
		return value;
	}

	private uint GetFirstUInt32(FieldKind2 kind, uint fallback)
	{
		uint value = fallback;
		IfdEntry entry = FindEntry(kind);
		if (entry != null && entry.GetValue() != null && entry.GetValue() is Array && (entry.GetValue() as Array).Length > 0)
		{
			value = Convert.ToUInt32((entry.GetValue() as Array).GetValue(0));
		}
		return value;
	}

	/// <summary>
	/// Sets an ASCII field; null removes it.
	/// </summary>
	private void SetAscii(FieldKind2 kind, string value)
	{
		if (value == null)
		{
			RemoveTag(kind);
			return;
		}

		AsciiEntry entry = (AsciiEntry)PrepareEntry(kind, new GlyphFactory());
		entry.Text = value;
		// Associate the field to be saved.
		AddEntry(entry);
	}

	/// <summary>
	/// Sets a byte field holding UTF-16 text; null removes it.
	/// </summary>
	private void SetUnicode(FieldKind2 kind, string value)
	{
		if (value == null)
		{
			RemoveTag(kind);
			return;
		}

		ByteEntry entry = (ByteEntry)PrepareEntry(kind, new ValueFactory());
		// A terminator string is appended before encoding as UTF-16 little endian, and GetUnicode
		// trims NUL characters on reading.
		entry.Values = System.Text.Encoding.Unicode.GetBytes(string.Concat(value, ResourceStrings.GetString(-1405624143)));
		// Associate the field to be saved.
		AddEntry(entry);
	}

	private Rational GetRational(FieldKind2 kind)
	{
		Rational value = null;
		RationalEntry entry = FindEntry(kind) as RationalEntry;
		if (entry != null && entry.Values != null && entry.Values.Length != 0)
		{
			value = entry.Values[0];
		}
		return value;
	}

	private Rational[] GetRationals(FieldKind2 kind)
	{
		Rational[] values = null;
		RationalEntry entry = FindEntry(kind) as RationalEntry;
		if (entry != null && entry.Values != null && entry.Values.Length != 0)
		{
			values = new Rational[entry.Values.Length];
			Array.Copy(entry.Values, values, entry.Values.Length);
		}
		return values;
	}

	private string GetAscii(FieldKind2 kind)
	{
		string value = null;
		AsciiEntry entry = FindEntry(kind) as AsciiEntry;
		if (entry != null)
		{
			value = entry.Text;
		}
		return value;
	}

	private string GetUnicode(FieldKind2 kind)
	{
		string value = null;
		ByteEntry entry = FindEntry(kind) as ByteEntry;
		if (entry != null)
		{
			// Leading and trailing NUL characters are removed.
			value = System.Text.Encoding.Unicode.GetString(entry.Values).Trim('\0');
		}
		return value;
	}

	/// <summary>
	/// Gets the stored field of the given id if its type matches the decoded one, otherwise a new field.
	/// </summary>
	private IfdEntry PrepareEntry(FieldKind2 kind, IEntryDecoder decoder)
	{
		// The decoder is used only to learn the wanted field type, and its entry is returned when
		// nothing matching is stored.
		IfdEntry created = decoder.Decode((ushort)kind);
		IfdEntry entry = null;
		lock (entries)
		{
			if (entries.ContainsKey(kind))
			{
				entry = entries[kind];
				if (entry.GetFieldType() != created.GetFieldType())
				{
					// Called while the lock is held. Monitor locks are reentrant, so RemoveTag's
					// own lock on the same dictionary does not block.
					RemoveTag(kind);
					entry = null;
				}
			}
		}

		if (entry == null)
		{
			entry = created;
		}
		return entry;
	}

	internal static IFlagFilter CreateCodec(TiffDirectory directory)
	{
		// Checked before compression, so Baseline always selects PhotometricValidator regardless
		// of the compression or photometric value.
		if (directory.GetFormat() == JpegProcess.Baseline)
		{
			return new PhotometricValidator(directory);
		}

		if (directory.GetCompression() == TiffCompression.Jpeg)
		{
			switch (directory.GetPhotometric())
			{
				case PhotometricInterpretation.MinIsBlack:
					return new JpegSampleValidator2(directory);
				case PhotometricInterpretation.Rgb:
					return new PhotometricValidator2(directory);
				case PhotometricInterpretation.Ycbcr:
					return new JpegSampleValidator(directory);
			}
		}
		// JPEG pages with any other photometric value, and all non-JPEG pages, use
		// DirectoryValidator.
		return new DirectoryValidator(directory);
	}

	private bool ApplyFilter(bool value)
	{
		return CreateCodec(this).Filter(value);
	}

	/// <summary>
	/// Derives photometric interpretation from the sample count.
	/// </summary>
	private PhotometricInterpretation GuessPhotometric()
	{
		ushort[] bitsPerSample = GetShortArray(FieldKind2.BitsPerSample);
		int samples = bitsPerSample == null ? 1 : bitsPerSample.Length;
		ushort samplesPerPixel = GetSamplesPerPixel();
		// The larger of the bits per sample length and SamplesPerPixel counts. One sample means
		// MinIsWhite, more means RGB.
		samples = samples < samplesPerPixel ? samplesPerPixel : samples;
		if (samples <= 1)
		{
			return PhotometricInterpretation.MinIsWhite;
		}
		return PhotometricInterpretation.Rgb;
	}

	/// <summary>
	/// Updates the resolution when both resolution fields are set.
	/// </summary>
	private void UpdateResolution(Rational horizontal, Rational vertical)
	{
		// Nothing changes until both rationals are present.
		if (horizontal != null && vertical != null)
		{
			if (GetResolution() == null)
			{
				base.SetResolution(new Resolution(horizontal.ToDouble(), vertical.ToDouble()));
				return;
			}

			GetResolution().SetHorizontal(horizontal.ToDouble());
			GetResolution().SetVertical(vertical.ToDouble());
		}
	}

	/// <summary>
	/// Creates copy of all fields.
	/// </summary>
	/// <returns>A new copy of the directory.</returns>
	public override DirectoryBase Clone()
	{
		// A deep copy through the copy constructor, with entries cloned.
		return new TiffDirectory(this);
	}
}
