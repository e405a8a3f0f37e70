/*
 * Encodes record bodies, bit fields and ASN.1 items, computes a two-pass keyed digest, compares
 * lookup keys and renders drawings to image files or bitmaps, each in its own type. The bitmap
 * exporter is the only stateful type. It owns its bitmap, output stream and drawing surface, and
 * releases them through Dispose or Finish. When a metafile is recorded, Process or ToBitmap fills
 * it before ApplyResolution reads it back. The other types share no state with one another.
 */
using System;
using System.Drawing;
using System.IO;

/// <summary>
/// Builds a record with type code 586 and a 7-byte body whose layout depends on the kind that
/// name.aofs() reports.
/// </summary>
internal sealed class OleLinkRecord : RecordBase3
{
	internal OleLinkRecord(NameDefinition name, CellReference3 reference)
	{
		typeCode = 586;
		bodyBytes = new byte[7];
		// Kind 0 copies the first two bytes of BitConverter.GetBytes(apdt()) to offset 0 and those
		// of apdq() to offset 2, while bytes 4 to 6 stay zero.
		if (name.aofs() == 0)
		{
			System.Array.Copy(System.BitConverter.GetBytes(reference.apdt()), 0, bodyBytes, 0, 2);
			System.Array.Copy(System.BitConverter.GetBytes(reference.apdq()), 0, bodyBytes, 2, 2);
		}
		else if (name.aofs() == LinkKind.OLELink)
		{
			// For every other kind only apdt() is written, bytes 2 to 5 stay zero and the last
			// byte is set to 1.
			System.Array.Copy(System.BitConverter.GetBytes(reference.apdt()), 0, bodyBytes, 0, 2);
			bodyBytes[6] = 1;
		}
		else
		{
			System.Array.Copy(System.BitConverter.GetBytes(reference.apdt()), 0, bodyBytes, 0, 2);
			bodyBytes[6] = 1;
		}
	}
}
/// <summary>
/// Turns input data into a ResourceBundle by hashing it twice with a keyed hash, each time behind a
/// different label, and then feeding both digests to a number generator.
/// </summary>
internal sealed class PasswordVerifier : hk
{
	protected readonly LookupPair pair;

	protected readonly ns generator;

	protected readonly BlockCipher3 Cipher;

	public PasswordVerifier(LookupPair lookupPair, ns numberGenerator, BlockCipher3 cipher)
	{
		pair = lookupPair;
		generator = numberGenerator;
		Cipher = cipher;
	}

	/// <summary>
	/// Label bytes are decoded once from pooled strings, and one label is hashed ahead of each of
	/// the two passes over the data.
	/// </summary>
	private static readonly byte[] TrailingLabel = Base64Codec.aeeq(StringPool.Lookup(-187988990));

	private static readonly byte[] LeadingLabel = Base64Codec.aeeq(StringPool.Lookup(-187937841));

	/// <summary>
	/// Seeds a new generator with the pair and StreamIO.azea(2), and keys a new HmacAlgorithm with
	/// the given key bytes before wrapping all three.
	/// </summary>
	public static PasswordVerifier Create(LookupPair lookupPair, byte[] key)
	{
		ns numberGenerator = new ns();
		numberGenerator.nho(lookupPair, StreamIO.azea(2));
		HmacAlgorithm hmac = new HmacAlgorithm(StreamIO.azea(2));
		hmac.InitializeKey(new KeyBytes(key));
		return new PasswordVerifier(lookupPair, numberGenerator, hmac);
	}

	/// <summary>
	/// The first pass hashes LeadingLabel then data, and the second hashes TrailingLabel then data,
	/// each into a buffer of HashSize() bytes. The generator combines first digest, data and second
	/// digest into a number. The bundle keeps the pair, that number and the first digest, so the
	/// pass order decides which digest is stored.
	/// </summary>
	public ResourceBundle ComputeVerifier(byte[] data)
	{
		Cipher.Write(LeadingLabel, 0, LeadingLabel.Length);
		Cipher.Write(data, 0, data.Length);
		byte[] array = new byte[Cipher.HashSize()];
		Cipher.ComputeHash(array, 0);
		Cipher.Write(TrailingLabel, 0, TrailingLabel.Length);
		Cipher.Write(data, 0, data.Length);
		byte[] second = new byte[Cipher.HashSize()];
		Cipher.ComputeHash(second, 0);
		BigNumber2 number = generator.nho(array, data, second);
		return new ResourceBundle(pair, number, array);
	}
}
/// <summary>
/// Content-based key over a font target, a name, an index and a kind, with matching Equals and
/// GetHashCode overrides.
/// </summary>
internal sealed class ResourceKey2
{
	internal FontSpec Target;

	internal string Name;

	internal int Index;

	internal Alignment8 Kind;

	/// <summary>
	/// Short form: Index stays 0 and Kind keeps its default value.
	/// </summary>
	internal ResourceKey2(FontSpec target, string name)
	{
		Target = target;
		Name = name;
	}

	internal ResourceKey2(FontSpec target, string name, int index, Alignment8 kind)
	{
		Target = target;
		Name = name;
		Index = index;
		Kind = kind;
	}

	public override bool Equals(object obj)
	{
		ResourceKey2 other = null;
		if (obj == null)
		{
			return false;
		}
		other = obj as ResourceKey2;
		if (other == null)
		{
			return false;
		}
		return EqualsCore(other);
	}

	/// <summary>
	/// Targets match when both are null, or when both are non-null and tig reports them equal. Only
	/// then are Name, Index and Kind compared.
	/// </summary>
	private bool EqualsCore(ResourceKey2 other)
	{
		if (other == null)
		{
			return false;
		}
		bool flag = false;
		if (Target == null)
		{
			if (other.Target == null)
			{
				flag = true;
			}
		}
		if (Target != null && other.Target != null && Target.tig(other.Target))
		{
			flag = true;
		}
		if (!flag)
		{
			return false;
		}
		if (Name.Equals(other.Name) && Index == other.Index && Kind == other.Kind)
		{
			return true;
		}
		return false;
	}

	/// <summary>
	/// Adds target hash, name hash, Index and Kind, using 0 for a null target or name. For example,
	/// a null target, a null name, Index 3 and a Kind value of 2 give 5.
	/// </summary>
	public override int GetHashCode()
	{
		int num = TargetHash();
		int num2 = NameHash();
		int num3 = num + num2 + Index + (int)Kind;
		return num3;
	}

	private int TargetHash()
	{
		if (Target != null)
		{
			return Target.GetHashCode();
		}
		return 0;
	}

	private int NameHash()
	{
		if (Name != null)
		{
			return Name.GetHashCode();
		}
		return 0;
	}
}
/// <summary>
/// Draws onto a GDI+ surface for a target bitmap, then either writes the result to a stream in a
/// chosen image format or hands the bitmap back.
/// </summary>
internal sealed class BitmapExporter : GraphicsCanvas2
{
	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	[TrackedAttribute]
	private ChangeObserver observer;

	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	private Stream output;

	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	private Bitmap bitmap;

	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	private System.Drawing.Imaging.ImageFormat format;

	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	private RenderOptions5 options;

	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	private MemoryStream metafileStream;

	/// <summary>
	/// Null render options are replaced with defaults, so later reads of options do not fail on
	/// null.
	/// </summary>
	internal BitmapExporter(Graphics graphics, Bitmap target, System.Drawing.Imaging.ImageFormat imageFormat, RenderOptions5 renderOptions, Stream stream, ChangeObserver changeObserver, RenderContext4 context)
		: base(graphics, renderOptions, context)
	{
		bitmap = target;
		format = imageFormat;
		options = ((renderOptions != null) ? renderOptions : new RenderOptions5());
		output = stream;
		observer = changeObserver;
	}

	public override RenderOptions5 GetRenderOptions()
	{
		return options;
	}

	/// <summary>
	/// Passes true only when an observer exists, which lets Process call observer.Execute without
	/// its own null check.
	/// </summary>
	public override void Prepare()
	{
		if (observer != null)
		{
			Process(true);
		}
		else
		{
			Process(false);
		}
	}

	/// <summary>
	/// Returns at once unless both a bitmap and an output stream exist, and applies smoothing and
	/// text hint from options first. With bnck set and a retrying observer, an EMF canvas built
	/// with the observer records into metafileStream, which SaveBitmap reads back through
	/// ApplyResolution. Otherwise the current transform is cached and the observer draws directly.
	/// The finally block disposes bitmap and surface even if saving throws.
	/// </summary>
	internal void Process(bool notify)
	{
		if (bitmap == null || output == null)
		{
			return;
		}
		Surface.SmoothingMode = options.bnfb();
		Surface.TextRenderingHint = options.bnfa();
		try
		{
			if (options.bnck && observer != null && observer.AllowRetry())
			{
				metafileStream = new MemoryStream();
				Canvas canvas = ImageFactory.CreateImage(ImageFactory.ModeFixed, bitmap.Width, bitmap.Height, System.Drawing.Imaging.ImageFormat.Emf, null, metafileStream, observer, new FontFallbackResolver());
				((MetafileRenderer)canvas).Scaled = true;
				canvas.Prepare();
				SaveBitmap(bitmap, output);
			}
			else
			{
				CacheTransform(Surface.Transform);
				if (notify)
				{
					observer.Execute();
				}
				SaveBitmap(bitmap, output);
			}
		}
		finally
		{
			Dispose();
		}
	}

	/// <summary>
	/// Like Process, but returns the image instead of saving it. The finally block calls Finish,
	/// which releases only the surface, because the caller receives the bitmap. With bnck set, the
	/// result passes through ApplyResolution and may be a new resampled bitmap.
	/// </summary>
	public override Bitmap ToBitmap()
	{
		if (bitmap == null)
		{
			return null;
		}
		Bitmap result;
		try
		{
			if (options.bnck && observer != null && observer.AllowRetry())
			{
				if (options.bnck)
				{
					metafileStream = new MemoryStream();
					Canvas canvas = ImageFactory.CreateImage(ImageFactory.ModeFixed, bitmap.Width, bitmap.Height, System.Drawing.Imaging.ImageFormat.Emf, null, metafileStream, observer, new FontFallbackResolver());
					((MetafileRenderer)canvas).Scaled = true;
					canvas.Prepare();
					result = ApplyResolution(bitmap);
				}
				else
				{
					observer.Execute();
					result = bitmap;
				}
			}
			else if (options.bnck)
			{
				CacheTransform(Surface.Transform);
				if (observer != null)
				{
					observer.Execute();
				}
				result = ApplyResolution(bitmap);
			}
			else
			{
				CacheTransform(Surface.Transform);
				if (observer != null)
				{
					observer.Execute();
				}
				result = bitmap;
			}
		}
		finally
		{
			Finish();
		}
		return result;
	}

	/// <summary>
	/// Releases the surface and clears state. Repeated calls do nothing further to the surface,
	/// since Surface is set to null.
	/// </summary>
	public override void Finish()
	{
		if (Surface != null)
		{
			Surface.Dispose();
			Surface = null;
		}
		State(null);
	}

	/// <summary>
	/// Disposes the bitmap and then the surface through Finish. Afterwards Process returns early
	/// and ToBitmap returns null, because bitmap is null.
	/// </summary>
	public override void Dispose()
	{
		if (bitmap != null)
		{
			bitmap.Dispose();
			bitmap = null;
		}
		Finish();
	}

	/// <summary>
	/// Option bndf blocks smoothing changes unless force is true.
	/// </summary>
	public override void ApplySmoothing(System.Drawing.Drawing2D.SmoothingMode smoothingMode, bool force)
	{
		if (force || !options.bndf)
		{
			SmoothingMode(smoothingMode);
		}
	}

	/// <summary>
	/// Option bndd blocks text-hint changes in the same way unless force is true.
	/// </summary>
	public override void ApplyTextHint(System.Drawing.Text.TextRenderingHint textRenderingHint, bool force)
	{
		if (force || !options.bndd)
		{
			TextRenderingHint(textRenderingHint);
		}
	}

	/// <summary>
	/// JPEG and TIFF have their own writers. Any other format saves the result of ApplyResolution
	/// and disposes it, which also disposes source when ApplyResolution returned that same
	/// instance.
	/// </summary>
	private void SaveBitmap(Bitmap source, Stream stream)
	{
		if (format == System.Drawing.Imaging.ImageFormat.Jpeg)
		{
			SaveJpeg(source, stream);
		}
		else if (format == System.Drawing.Imaging.ImageFormat.Tiff)
		{
			SaveTiff(source, stream);
		}
		else
		{
			Bitmap image = ApplyResolution(source);
			image.Save(stream, format);
			image.Dispose();
		}
	}

	/// <summary>
	/// Quality comes from bnep() and must lie in 0 to 100; otherwise ArgumentOutOfRangeException is
	/// thrown before any bitmap is touched.
	/// </summary>
	private void SaveJpeg(Bitmap source, Stream stream)
	{
		RenderOptions5 renderOptions = options;
		if (renderOptions.bnep() < 0 || renderOptions.bnep() > 100)
		{
			throw new System.ArgumentOutOfRangeException(StringPool.Lookup(-188059294));
		}
		using (Bitmap image = ApplyResolution(source))
		{
			System.Drawing.Imaging.EncoderParameter qualityParameter = new System.Drawing.Imaging.EncoderParameter(System.Drawing.Imaging.Encoder.Quality, (long)renderOptions.bnep());
			System.Drawing.Imaging.ImageCodecInfo encoder = FindEncoder(StringPool.Lookup(-187701281));
			System.Drawing.Imaging.EncoderParameters encoderParameters = new System.Drawing.Imaging.EncoderParameters(1);
			encoderParameters.Param[0] = qualityParameter;
			image.Save(stream, encoder, encoderParameters);
		}
	}

	private void SaveTiff(Bitmap source, Stream stream)
	{
		// The encoder from BaseEncoder.Create receives the render options and the adjusted bitmap,
		// and both are disposed once writing ends.
		using (Bitmap image = ApplyResolution(source))
		{
			using (BaseEncoder encoder = BaseEncoder.Create(options, 0, false, stream))
			{
				encoder.WriteBitmap(image);
			}
		}
	}

	/// <summary>
	/// With a retrying observer, the bitmap is rebuilt from the recorded metafile. Otherwise, when
	/// bnck is set, only the resolution metadata of source changes and the same instance is
	/// returned.
	/// </summary>
	internal Bitmap ApplyResolution(Bitmap source)
	{
		if (observer != null && observer.AllowRetry())
		{
			return ResampleImage(source);
		}
		if (options != null && options.bnck)
		{
			source.SetResolution(options.bnej(), options.bnek());
		}
		return source;
	}

	/// <summary>
	/// Returns source unchanged unless bnck is set and a metafile was recorded. The size scales
	/// metafile pixels by option resolution over surface DPI and rounds to nearest: width 100,
	/// bnej() 150 and DpiX 96 give 156.25 + 0.5, so 156. Surface must still exist, which holds
	/// because callers run this before Finish. Source is disposed and the stream closed, so each
	/// recording is used once.
	/// </summary>
	internal Bitmap ResampleImage(Bitmap source)
	{
		RenderOptions5 renderOptions = options;
		if (renderOptions.bnck)
		{
			Stream stream = metafileStream;
			if (stream != null)
			{
				// Rewinds so the image is read from the start, wherever recording left the
				// position.
				stream.Seek(0L, SeekOrigin.Begin);
				Image image = Image.FromStream(stream);
				int width = (int)(image.Width * renderOptions.bnej() / Surface.DpiX + 0.5f);
				int height = (int)(image.Height * renderOptions.bnek() / Surface.DpiY + 0.5f);
				Bitmap result = new Bitmap(width, height, System.Drawing.Imaging.PixelFormat.Format32bppArgb);
				result.SetResolution(renderOptions.bnej(), renderOptions.bnek());
				Graphics graphics = Graphics.FromImage(result);
				try
				{
					int num = 0;
					Rectangle destRect = new Rectangle(0, 0, result.Width, result.Height);
					Rectangle srcRect = new Rectangle(0, 0, image.Width + num, image.Height + num);
					graphics.DrawImage(image, destRect, srcRect, GraphicsUnit.Pixel);
				}
				finally
				{
					if (graphics != null)
					{
						((System.IDisposable)graphics).Dispose();
					}
				}
				image.Dispose();
				stream.Close();
				if (source != null)
				{
					source.Dispose();
				}
				return result;
			}
		}
		return source;
	}

	/// <summary>
	/// Copies into a 32bpp ARGB bitmap and keeps the source resolution unless
	/// DateConverter3.bbyy(source) returns true.
	/// </summary>
	private Bitmap CopyTo32Bpp(Bitmap source)
	{
		Bitmap result = new Bitmap(source.Width, source.Height, System.Drawing.Imaging.PixelFormat.Format32bppArgb);
		if (!DateConverter3.bbyy(source))
		{
			result.SetResolution(source.HorizontalResolution, source.VerticalResolution);
		}
		Graphics graphics = Graphics.FromImage(result);
		graphics.DrawImageUnscaled(source, 0, 0);
		graphics.Dispose();
		return result;
	}

	/// <summary>
	/// Linear search over the installed GDI+ encoders by exact MIME type, returning null when none
	/// matches.
	/// </summary>
	private System.Drawing.Imaging.ImageCodecInfo FindEncoder(string mimeType)
	{
		System.Drawing.Imaging.ImageCodecInfo[] imageEncoders = System.Drawing.Imaging.ImageCodecInfo.GetImageEncoders();
		for (int i = 0; i < imageEncoders.Length; i++)
		{
			if (imageEncoders[i].MimeType == mimeType)
			{
				return imageEncoders[i];
			}
		}
		return null;
	}
}
/// <summary>
/// ASN.1 sequence of up to five optional numbered items followed by one required bit string.
/// </summary>
internal sealed class QueryOptions2 : SerializableBase
{
	private readonly Algorithm firstItem;

	private readonly Algorithm secondItem;

	private readonly DerBitString thirdItem;

	private readonly Algorithm fourthItem;

	private readonly BlobValue extraOptions;

	private readonly DerBitString lastItem;

	/// <summary>
	/// Sorts each leading Source element into a field by its GetCount() value 0 to 4, and skips any
	/// other value. The first element that is not a Source ends the loop and becomes lastItem. For
	/// example, [1, 4, bit string] fills secondItem, extraOptions and lastItem and leaves the rest
	/// null.
	/// </summary>
	private QueryOptions2(ElementSet elements)
	{
		int num = 0;
		while (elements[num] is Source)
		{
			Source source = (Source)elements[num];
			switch (source.GetCount())
			{
			case 0:
				firstItem = Algorithm.cbac(source, false);
				break;
			case 1:
				secondItem = Algorithm.cbac(source, false);
				break;
			case 2:
				thirdItem = DerBitString.FromEncodable(source, false);
				break;
			case 3:
				fourthItem = Algorithm.cbac(source, false);
				break;
			case 4:
				extraOptions = BlobValue.FromObject(source, false);
				break;
			}
			num++;
		}
		lastItem = DerBitString.FromObject(elements[num]);
	}

	/// <summary>
	/// Only last is required and a null one throws ArgumentNullException, while the other five
	/// items may be null.
	/// </summary>
	public QueryOptions2(Algorithm first, Algorithm second, DerBitString third, Algorithm fourth, BlobValue extra, DerBitString last)
	{
		if (last == null)
		{
			throw new System.ArgumentNullException(StringPool.Lookup(-188235523));
		}
		firstItem = first;
		secondItem = second;
		thirdItem = third;
		fourthItem = fourth;
		extraOptions = extra;
		lastItem = last;
	}

	/// <summary>
	/// Returns an existing instance as is, parses any other non-null value as an element set, and
	/// maps null to null.
	/// </summary>
	public static QueryOptions2 FromObject(object value)
	{
		if (value is QueryOptions2)
		{
			return (QueryOptions2)value;
		}
		if (value != null)
		{
			return new QueryOptions2(ElementSet.FromObject(value));
		}
		return null;
	}

	public Algorithm GetFirstItem()
	{
		return firstItem;
	}

	public Algorithm GetSecondItem()
	{
		return secondItem;
	}

	public DerBitString GetThirdItem()
	{
		return thirdItem;
	}

	public Algorithm GetFourthItem()
	{
		return fourthItem;
	}

	public BlobValue GetExtraOptions()
	{
		return extraOptions;
	}

	public DerBitString GetLastItem()
	{
		return lastItem;
	}

	/// <summary>
	/// Writes the items with the same numbers 0 to 4 that the private constructor reads, then
	/// lastItem without a number, so writing and parsing agree on field order.
	/// </summary>
	public override Asn1Object GetIdentity()
	{
		ElementCollection elements = new ElementCollection();
		elements.xgz(false, 0, firstItem);
		elements.xgz(false, 1, secondItem);
		elements.xgz(false, 2, thirdItem);
		elements.xgz(false, 3, fourthItem);
		elements.xgz(false, 4, extraOptions);
		elements.xgz(lastItem);
		return new DerSequence(elements);
	}
}
/// <summary>
/// Reads and writes 14-bit and 20-bit fields that are either absolute or stored relative to a base
/// value, wrapping at 2^14 or 2^20.
/// </summary>
internal sealed class BinaryFieldCodec
{
	/// <summary>
	/// Keeps the low 14 bits of a 2-byte value and drops the top two bits.
	/// </summary>
	internal static int ReadUInt14(byte[] data, int offset)
	{
		byte[] value = data;
		int startIndex = offset;
		return System.BitConverter.ToUInt16(value, startIndex) & 0x3FFF;
	}

	/// <summary>
	/// Keeps the low 20 bits of a 4-byte value.
	/// </summary>
	internal static int ReadUInt20(byte[] data, int offset)
	{
		byte[] value = data;
		int startIndex = offset;
		return System.BitConverter.ToInt32(value, startIndex) & 0xFFFFF;
	}

	/// <summary>
	/// With flag bit 0x80 clear, the raw 32-bit value is returned unmasked. With it set, the offset
	/// is added to baseValue and wrapped past 0xFFFFF: offset 1048571 with base 10 gives 1048581,
	/// minus 1048576, which is 5.
	/// </summary>
	internal static int ReadRelative20(byte[] data, int offset, int baseValue, byte flags)
	{
		if ((flags & 0x80) == 0)
		{
			return System.BitConverter.ToInt32(data, offset);
		}
		int num = System.BitConverter.ToInt32(data, offset);
		if (num + baseValue > 0xFFFFF)
		{
			return num + baseValue - 1048575 - 1;
		}
		return num + baseValue;
	}

	/// <summary>
	/// Absolute or non-relative values are written as plain 4 bytes. Relative ones store value -
	/// baseValue, and a negative difference keeps only its low 20 bits: 5 - 10 = -5 is FB FF FF FF,
	/// which becomes FB FF 0F 00 (1048571), and ReadRelative20 with base 10 turns that back into 5.
	/// </summary>
	internal static void WriteRelative32(byte[] data, int offset, int value, int baseValue, bool absolute, bool relative)
	{
		if (absolute || !relative)
		{
			System.Array.Copy(System.BitConverter.GetBytes(value), 0, data, offset, 4);
			return;
		}
		int num = value - baseValue;
		byte[] array = System.BitConverter.GetBytes(value - baseValue);
		if (num < 0)
		{
			array[3] = 0;
			array[2] &= 15;
		}
		System.Array.Copy(array, 0, data, offset, 4);
	}

	/// <summary>
	/// Fills the low byte and the low six bits of the next byte, keeping that byte's top two bits.
	/// The relative form stores value - baseValue, so 5 with base 10 becomes 0x3FFB (16379).
	/// </summary>
	internal static void WriteRelative14(byte[] data, int offset, int value, int baseValue, bool absolute, bool relative)
	{
		byte[] array = null;
		if (absolute || !relative)
		{
			array = System.BitConverter.GetBytes((short)value);
		}
		else
		{
			array = System.BitConverter.GetBytes((short)(value - baseValue));
		}
		data[offset] = array[0];
		data[offset + 1] = (byte)((array[1] & 0x3F) | (data[offset + 1] & 0xC0));
	}

	/// <summary>
	/// Uses the same encoding as WriteRelative14.
	/// </summary>
	internal static void WriteRelativeShort(byte[] data, int offset, int value, int baseValue, bool absolute, bool relative)
	{
		byte[] array = null;
		if (absolute || !relative)
		{
			array = System.BitConverter.GetBytes((short)value);
		}
		else
		{
			array = System.BitConverter.GetBytes((short)(value - baseValue));
		}
		data[offset] = array[0];
		data[offset + 1] = (byte)((array[1] & 0x3F) | (data[offset + 1] & 0xC0));
	}

	/// <summary>
	/// Flag bit 0x40 selects relative reading, and the sum with baseValue wraps past 16383: 16379 +
	/// 10 = 16389, minus 16384, gives 5.
	/// </summary>
	internal static int ReadRelative14(byte[] data, int offset, int baseValue, byte flags)
	{
		if ((flags & 0x40) == 0)
		{
			return System.BitConverter.ToUInt16(data, offset) & 0x3FFF;
		}
		int num = System.BitConverter.ToUInt16(data, offset) & 0x3FFF;
		if (num + baseValue > 16383)
		{
			return num + baseValue - 16383 - 1;
		}
		return num + baseValue;
	}
}
/// <summary>
/// Boolean operand whose flag determines its type value, its name and its comparisons.
/// </summary>
internal sealed class ToggleOperand : CellValue5
{
	internal bool flag;

	internal ToggleOperand(bool value)
	{
		flag = value;
	}

	/// <summary>
	/// Shared instances for the two flag values.
	/// </summary>
	internal static ToggleOperand TrueFlag = new ToggleOperand(true);

	internal static ToggleOperand FalseFlag = new ToggleOperand(false);

	/// <summary>
	/// Maps the flag to the locale's true or false constant.
	/// </summary>
	[System.Runtime.CompilerServices.SpecialName]
	internal override object GetOperandType()
	{
		if (flag)
		{
			return LocaleConstants.TrueValue;
		}
		return LocaleConstants.FalseValue;
	}

	/// <summary>
	/// Each flag value has its own pooled name string.
	/// </summary>
	[System.Runtime.CompilerServices.SpecialName]
	internal override string GetOperandName()
	{
		if (flag)
		{
			return StringPool.Lookup(-187751908);
		}
		return StringPool.Lookup(-187751928);
	}

	[System.Runtime.CompilerServices.SpecialName]
	internal override ValueKind6 GetDataType()
	{
		return ValueKind6.Boolean;
	}

	[System.Runtime.CompilerServices.SpecialName]
	internal override bool GetFlag()
	{
		return flag;
	}

	/// <summary>
	/// Copies base state first, then takes the flag from other through GetFlag.
	/// </summary>
	internal override void CopyFrom(CellValue5 other)
	{
		base.CopyFrom(other);
		flag = other.GetFlag();
	}

	/// <summary>
	/// Matches only when the base comparison passes and both flags agree.
	/// </summary>
	internal override bool MatchesOperand(CellValue5 other)
	{
		if (base.MatchesOperand(other))
		{
			return flag == other.GetFlag();
		}
		return false;
	}
}
internal sealed class RecordLoader : UniqueIdentifier
{
	/// <summary>
	/// Encodes value with KeyEncoder, wraps the result and casts its identity to BlobValue. Any
	/// failure, including an identity of another type, is rethrown as hma with the original
	/// exception text appended to a pooled message.
	/// </summary>
	private static BlobValue ReadBlob(FlaggedEquatable value)
	{
		BlobValue result = null;
		try
		{
			result = (BlobValue)new UniqueIdentifier(KeyEncoder.Encode(value)).GetIdentity();
		}
		catch (System.Exception ex)
		{
			throw new hma(StringPool.Lookup(-188455007) + ex.ToString());
		}
		return result;
	}
}
