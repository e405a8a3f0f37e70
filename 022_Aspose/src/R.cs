/// <summary>
/// Groups small independent helpers for PSD handling: a pixel source that scales layer alpha by a
/// rectangular user mask, a marker attribute holding a text note, a list-backed composite node, a
/// layer resource loader that accepts a stream by its eight-byte header, an indexed-pixel converter
/// that repacks bits through a lookup table, and a holder for signing settings. None of these types
/// call one another. In the converter, InitializeFormat must run before ConvertRow, because
/// ConvertRow reads the table and the per-byte counts that InitializeFormat sets.
/// </summary>
internal sealed class LayerMaskAlphaSource : LayerMaskPixelSource {
	#region Constructor

	#region Public

    /// <summary>
    /// Mask bytes, one per pixel, stored row by row with width entries per row, covering the
    /// enclosing rectangle of the mask.
    /// </summary>
    private ChunkedByteArray maskBytes;

	private int left;

	private int top;

	private int width;

	private int height;

	private int backgroundAlpha;

	public LayerMaskAlphaSource(ChunkedByteArray colorData, ChunkedByteArray alphaData, ChunkedByteArray userMaskData, Aspose.PSD.FileFormats.Psd.Layers.LayerMaskData maskData, byte defaultValue) : base(colorData, alphaData, maskData, defaultValue)
	{
		maskBytes = userMaskData;
		// The constructor casts to LayerMaskDataFull, so any other LayerMaskData type throws
		// InvalidCastException. Width and height are right minus left and bottom minus top, so
		// left 10 and right 30 give a width of 20.
		left = ((Aspose.PSD.FileFormats.Psd.Layers.LayerMaskDataFull) maskData).EnclosingLeft;
		width = ((Aspose.PSD.FileFormats.Psd.Layers.LayerMaskDataFull) maskData).EnclosingRight - left;
		top = ((Aspose.PSD.FileFormats.Psd.Layers.LayerMaskDataFull) maskData).EnclosingTop;
		height = ((Aspose.PSD.FileFormats.Psd.Layers.LayerMaskDataFull) maskData).EnclosingBottom - top;
		// The background color is moved into the top byte so it can be returned directly as a
		// pixel with only alpha set.
		backgroundAlpha = ((Aspose.PSD.FileFormats.Psd.Layers.LayerMaskDataFull) maskData).BackgroundColor << 24;
	}

	#endregion
    #endregion
	#region Method

	#region Public

    public override int GetPixel(int x, int y, int channel)
	{
		// A pixel with full alpha such as 0xFF000000 is a negative int, so the shift sign-extends
		// it to -1. The & 255 below restores 255.
		int alpha = base.GetPixel(x, y, channel) >> 24;
		int maskX = x - left;
		int maskY = y - top;
		// Pixels outside the mask rectangle take the mask's background alpha, not the layer's own
		// alpha.
		if (maskX < 0 || maskY < 0 || maskX >= width || maskY >= height)
		{
			return backgroundAlpha;
		}
		int index = maskY * width + maskX;
		// A mask buffer shorter than width times height yields background alpha for the missing
		// tail rather than an out-of-range read.
		if (index >= maskBytes.GetLength())
		{
			return backgroundAlpha;
		}
		// Product of base alpha and mask, scaled back to 0-255: 0xFF and 0x80 give 0x80.
		return ((alpha & 255) * (maskBytes[(long) index] & 255) / 255) << 24;
	}

	#endregion
    #endregion
}

/// <summary>
/// AllowMultiple is false, so a target can carry at most one of these attributes, and Inherited is
/// false, so derived types do not receive it.
/// </summary>
[System.AttributeUsage(System.AttributeTargets.Class | System.AttributeTargets.Struct | System.AttributeTargets.Enum | System.AttributeTargets.Constructor | System.AttributeTargets.Method | System.AttributeTargets.Property | System.AttributeTargets.Field | System.AttributeTargets.Event | System.AttributeTargets.Interface | System.AttributeTargets.Delegate, AllowMultiple = false, Inherited = false)]
[PortingNoteAttribute2("Autoporter functionality. Not needed in java.")]
internal sealed class PortingNoteAttribute2 : System.Attribute
{
	#region Constructor

	#region Public

	public PortingNoteAttribute2()
	{
	}

	public PortingNoteAttribute2(string note)
	{
		comment = note;
	}

	#endregion
    #endregion

	#region Field

	#region Private

	private string comment;

    #endregion
    #endregion
	#region Property

	#region Public

	#region Comment

    public string Note
	{
		get
		{
			return comment;
		}
		set
		{
			comment = value;
		}
	}

	#endregion
  #endregion

    #endregion
}
/// <summary>
/// A node that owns an ordered list of children. Children are kept in insertion order, and
/// duplicates are allowed.
/// </summary>
internal sealed class CompositeNode : OwnedBase
{
	#region Constructor

	#region Public

	private readonly System.Collections.Generic.List<OwnedBase> children;

	public CompositeNode() : base(OwnedKind.Composite)
	{
		children = new System.Collections.Generic.List<OwnedBase>();
	}

	#endregion
    #endregion
	#region Method

	#region Public

	public void AddChild(OwnedBase child)
	{
		if (child == null)
		{
			// Passing a null child throws, so the list never holds null entries added through this
			// method.
			throw new System.ArgumentNullException(StringTable.DecodeString(2109727448));
		}
		children.Add(child);
	}

	/// <summary>
	/// Returns false when the child is absent. When the same child was added more than once, only
	/// its first occurrence is removed.
	/// </summary>
	public bool RemoveChild(OwnedBase child)
	{
		return children.Contains(child) && children.Remove(child);
	}

	public void ClearChildren()
	{
		children.Clear();
	}

	/// <summary>
	/// Returns a copy, so changing the array does not alter the node's children.
	/// </summary>
	public OwnedBase[] GetChildren()
	{
		return children.ToArray();
	}

	public int ChildCount()
	{
		return children.Count;
	}

	#endregion
    #endregion
}
internal sealed class LayerResourceLoader : LayerResourceReader, Aspose.PSD.FileFormats.Psd.Layers.ILayerResourceLoader
{
	#region Constructor

	#region Public

	public LayerResourceLoader() : base (32)
	{
	}

	#endregion
    #endregion
	#region Method

	#region Public

	public bool CanLoad(Aspose.PSD.StreamContainer stream, int size)
	{
		bool canLoad = false;
		byte[] header=new byte[8]
;

		// Fewer than eight bytes read leaves canLoad false.
		if (stream.Read(header) == 8)
		{
			int signature = BigEndianConverter.ReadInt32((System.Collections.Generic.IList<byte>) header, 0);
			int key = BigEndianConverter.ReadInt32((System.Collections.Generic.IList<byte>) header, 4);
			// Both big-endian words must match their fixed values. A match on only the first word
			// is rejected.
			canLoad = signature == 943868237 && 1282552626 == key;
		}
		return canLoad;
	}

	public Aspose.PSD.FileFormats.Psd.Layers.LayerResource Load(Aspose.PSD.StreamContainer stream, int size)
	{
		return ReadResource(stream, size);
	}

	#endregion
    #endregion
}
internal class IndexedPixelConverter : PixelConverterBase
{
	#region Constructor

	#region Public

	public IndexedPixelConverter() : base()
	{
	}

	#endregion
	#region Protected

	#endregion
    #endregion
	#region Method

	#region Protected

	/// <summary>
	/// The table has one 256-entry part per output byte made from a single input byte. Part k for
	/// input value v sits at k * 256 + v.
	/// </summary>
	protected byte[] remapTable;

	/// <summary>
	/// Number of output bytes produced per input byte. It is at least 1.
	/// </summary>
	private int bytesPerInputByte;

	/// <summary>
	/// Bits of an input byte consumed by each output byte. It is used to find which table part a
	/// bit offset starts in.
	/// </summary>
	private int inputBitsPerOutputByte;

	protected override void InitializeFormat()
	{
		if (sourcePalette == null)
		{
			throw new System.ArgumentNullException(StringTable.DecodeString(2109578819));
		}
		if (targetPalette == null)
		{
			throw new System.ArgumentNullException(StringTable.DecodeString(2109578871));
		}
		int pixelsPerOutputByte;
		int value;
		int sourceShift;
		int pixelCount;
		int tableOffset;
		byte packed;
		int targetShift;
		int i;
		int entryIndex;
		int newIndex;
		int targetColorCount = (int) System.Math.Pow(2d, targetBitsPerPixel);
		int targetPixelsPerByte = 8 / targetBitsPerPixel;
		int targetMask = targetColorCount - 1;

		int colorCount = (int) System.Math.Pow(2d, bitsPerPixel);
		int maxIndex = colorCount - 1;
		int pixelsPerByte = 8 / bitsPerPixel;
		// With targetBitsPerPixel 1 and bitsPerPixel 4: 8 pixels per input byte and 2 per output
		// byte, so 4 output bytes per input byte.
		bytesPerInputByte = targetPixelsPerByte / pixelsPerByte;
		pixelsPerOutputByte = pixelsPerByte;
		// With 4-bit input and 1-bit output, 8 / 2 would give 0. One output byte is then used, and
		// each output byte holds the 2 input pixels in its top bits.
		if (bytesPerInputByte == 0)
		{
			bytesPerInputByte = 1;
			pixelsPerOutputByte = targetPixelsPerByte;
		}
		inputBitsPerOutputByte = 8 / bytesPerInputByte;
		int tableSize = 256 * bytesPerInputByte;
		remapTable = new byte[tableSize];
		switch (ditheringMethod)
		{
			// Each input index is turned into its source palette color and matched to the nearest
			// target palette entry. Indices beyond the output range become targetOffset.
			case Aspose.PSD.DitheringMethods.PaletteConversion:
				CachedColorPalette palette = new CachedColorPalette(targetPalette);
				int[] entries = PixelConverterBase.ExpandPalette(sourcePalette, targetBitsPerPixel).Argb32Entries;
				for (value = 0; value < 256; value++)
				{
					sourceShift = 8 - targetBitsPerPixel;
					pixelCount = 0;
					tableOffset = 0;
					while (pixelCount < targetPixelsPerByte)
					{
						packed = 0;
						targetShift = 8 - bitsPerPixel;
						for (i = 0; i < pixelsPerOutputByte; i++)
						{
							// sourceShift walks down the input byte one pixel at a time, so with
							// 1-bit input it reads bits 7, 6, 5 and so on.
							entryIndex = value >> sourceShift & targetMask;
							int argb = entries[entryIndex];
							newIndex = palette.GetNearestColorIndex(argb);
							if (newIndex > maxIndex)
							{
								newIndex = targetOffset;
							}
							packed |= (byte) (newIndex << targetShift);
							sourceShift -= targetBitsPerPixel;
							targetShift -= bitsPerPixel;
						}
						remapTable[value + tableOffset] = packed;
						pixelCount += pixelsPerOutputByte;
						tableOffset += 256;
					}
				}
				break;
			// For the zero dithering value, indices pass through unchanged unless they exceed
			// maxIndex, in which case they become targetOffset.
			case default(Aspose.PSD.DitheringMethods):
				for (value = 0; value < 256; value++)
				{
					sourceShift = 8 - targetBitsPerPixel;
					pixelCount = 0;
					tableOffset = 0;
					while (pixelCount < targetPixelsPerByte)
					{
						packed = 0;
						targetShift = 8 - bitsPerPixel;
						for (i = 0; i < pixelsPerOutputByte; i++)
						{
							entryIndex = value >> sourceShift & targetMask;
							newIndex = entryIndex;
							if (entryIndex > maxIndex)
							{
								newIndex = targetOffset;
							}
							packed |= (byte) (newIndex << targetShift);
							sourceShift -= targetBitsPerPixel;
							targetShift -= bitsPerPixel;
						}
						remapTable[value + tableOffset] = packed;
						pixelCount += pixelsPerOutputByte;
						tableOffset += 256;
					}
				}
				break;
			// For other dithering methods, a per-index map built by ConvertIndexed gives each
			// output index.
			default:
				byte[] indexMap = this.ConvertIndexed(indexedConverter, targetFormat, sourceFormat, targetColorCount, colorCount);
				for (value = 0; value < 256; value++)
				{
					sourceShift = 8 - targetBitsPerPixel;
					pixelCount = 0;
					tableOffset = 0;
					while (pixelCount < targetPixelsPerByte)
					{
						packed = 0;
						targetShift = 8 - bitsPerPixel;
						for (i = 0; i < pixelsPerOutputByte; i++)
						{
							int mapIndex = value >> sourceShift & targetMask;
							int mapped = indexMap[mapIndex];
							packed |= (byte) (mapped << targetShift);
							sourceShift -= targetBitsPerPixel;
							targetShift -= bitsPerPixel;
						}
						remapTable[value + tableOffset] = packed;
						pixelCount += pixelsPerOutputByte;
						tableOffset += 256;
					}
				}
				break;
		}
	}

	protected override void ConvertRow(byte[] source, int sourceOffset, int left, int width, int height, byte[] destination, int destinationOffset, int destinationStride)
	{
		int row, tableIndex, written, byteIndex, partCount, part;
		int bitWidth = width * targetBitsPerPixel;
		int startPart;
		int sourceIndex, currentPart;
		// left is a bit offset into the input row, so left 4 with width 8 at 1 bit per pixel spans
		// input bytes 0 to 1.
		int lastSourceByte = (left + bitWidth - 1) / 8;
		int firstSourceByte = left / 8;
		int sourceByteCount = lastSourceByte - firstSourceByte + 1;
		// Continuing that example with 4 output bytes per input byte: target bytes 2 to 5, so
		// targetByteCount is 4.
		int firstTargetByte = left * bytesPerInputByte / 8;
		int lastTargetByte = ((bitWidth + left) * bytesPerInputByte - 1) / 8;
		int targetByteCount = lastTargetByte - firstTargetByte + 1;
		// The first input byte may begin mid-way, so the first output part is skipped ahead. Bit 4
		// at 2 bits per part gives part 2.
		startPart = (left / inputBitsPerOutputByte) % bytesPerInputByte;
		for (row = 0; row < height; row++)
		{
			sourceIndex = sourceOffset + rowStride * row;
			int rowStart = row * destinationStride + destinationOffset;
			tableIndex = startPart * 256;
			written = 0;
			currentPart = startPart;
			for (byteIndex = 0; byteIndex < sourceByteCount; byteIndex++)
			{
				byte sourceByte = source[sourceIndex++];
				// The first byte of a row emits only the parts from startPart on, and the last
				// byte stops once targetByteCount bytes are written. In the example this gives 2 +
				// 2 = 4.
				partCount = System.Math.Min(bytesPerInputByte, bytesPerInputByte - currentPart);
				partCount = System.Math.Min(partCount, targetByteCount - written);
				for (part = 0; part < partCount; part++)
				{
					byte mapped = remapTable[tableIndex + sourceByte];
					destination[rowStart + written++] = mapped;
					tableIndex += 256;
				}
				// Every input byte after the first starts again at part 0.
				tableIndex = 0;
				currentPart = 0;
			}
		}
	}

	#endregion
    #endregion
}
/// <summary>
/// A plain holder: each setter replaces its value without checks, and null values are kept as
/// given.
/// </summary>
internal sealed class SigningCredentials
{
	#region Fields

	private System.Security.Cryptography.X509Certificates.X509Certificate2 certificate;
    private string password;
    private string keyAlias;
    private DigestKind2 options;
    /// <summary>
    /// The MinValue default is always replaced, because the only constructor sets the expiry date.
    /// </summary>
    private System.DateTime expiryDate = System.DateTime.MinValue;

    #endregion
    #region Constructor

    #region Public

    public SigningCredentials(System.Security.Cryptography.X509Certificates.X509Certificate2 certificate, string password, string keyAlias, System.DateTime expiryDate, DigestKind2 options)
    {
        this.SetCertificate(certificate);
        this.SetPassword(password);
        this.SetKeyAlias(keyAlias);
        this.SetExpiryDate(expiryDate);
        this.SetOptions(options);
    }

    #endregion
    #endregion
    #region Property

    #region Public

    #region Certificate

    public System.Security.Cryptography.X509Certificates.X509Certificate2 GetCertificate()
    {
        return this.certificate;
    }

	public void SetCertificate(System.Security.Cryptography.X509Certificates.X509Certificate2 value)
	{
		this.certificate = value;
	}

	#endregion
    #region Password

    public string GetPassword()
    {
        return this.password;
    }

	public void SetPassword(string value)
	{
		this.password = value;
	}

	#endregion
    #region KeyAlias

    public string GetKeyAlias()
    {
        return this.keyAlias;
    }

	public void SetKeyAlias(string value)
	{
		this.keyAlias = value;
	}

	#endregion
    #region ExpiryDate

    public System.DateTime GetExpiryDate()
    {
        return this.expiryDate;
    }

	public void SetExpiryDate(System.DateTime value)
	{
		this.expiryDate = value;
	}

	#endregion
    #region Options

    public DigestKind2 GetOptions()
    {
        return this.options;
    }

	public void SetOptions(DigestKind2 value)
	{
		this.options = value;
	}

	#endregion

    #endregion
    #endregion
}
