/*
 * Groups unrelated internal helpers that share no state. One reads a two-byte record. One holds
 * the CSS text-align-last keyword value. One reads and writes the XMP packet in a JPEG APP1
 * segment. Others cover SELECT child rules, image caching for a signature operation, a registry
 * that hands out sequential ids, GDI+ encoding of bitmaps, and rendering TIFF frames as PNG pages.
 * Each class works on its own; the order of calls matters only inside ImageSignature3 and
 * Registry.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing.Imaging;
using System.IO;
using GalnoRas.Conversion.FileTypes;
using GalnoRas.Conversion.Options.Convert;

internal sealed class BytePairReader : BinaryRecordBase
{
	/// <summary>
	/// Each int is cast to a byte, so only its low eight bits survive. For example, 0x1FF is stored
	/// as 0xFF. The array always has length 2.
	/// </summary>
	private static byte[] CreateBytes(int first, int second)
	{
		byte[] bytes = new byte[2];
		bytes[0] = (byte)first;
		bytes[1] = (byte)second;
		return bytes;
	}

	public int GetFirstByte()
	{
		// Masking with 255 keeps the result in 0..255. The inherited Data must have at least one
		// element.
		return Data[0] & 255;
	}

	public int GetSecondByte()
	{
		// Same as GetFirstByte, but for index 1, so Data needs at least two elements.
		return Data[1] & 255;
	}
}

internal struct TextAlignValue : IValueItem, ICssValue, IEquatable<IValueItem>, IEquatable<TextAlignValue>
{
	public const string Name = "text-align-last";

	/// <summary>
	/// A single code from 0 to 9 selects the keyword. Equality, hashing and Keyword all depend on
	/// this byte alone.
	/// </summary>
	private readonly byte value;

	private TextAlignValue(byte value)
	{
		this.value = value;
	}

	/// <summary>
	/// default(TextAlignValue) also has code 0, so an unassigned value compares equal to Auto and
	/// prints as "auto".
	/// </summary>
	public static readonly TextAlignValue Auto = new TextAlignValue(0);

	public static readonly TextAlignValue Start = new TextAlignValue(1);

	public static readonly TextAlignValue End = new TextAlignValue(2);

	public static readonly TextAlignValue Left = new TextAlignValue(3);

	public static readonly TextAlignValue Right = new TextAlignValue(4);

	public static readonly TextAlignValue Center = new TextAlignValue(5);

	public static readonly TextAlignValue Justify = new TextAlignValue(6);

	/// <summary>
	/// Codes 7 to 9 are the CSS-wide keywords, which IsGlobal detects with a range check.
	/// </summary>
	public static readonly TextAlignValue Inherit = new TextAlignValue(7);

	public static readonly TextAlignValue Initial = new TextAlignValue(8);

	public static readonly TextAlignValue Unset = new TextAlignValue(9);

	public string PropertyName
	{
		get { return Name; }
	}

	public bool IsValid
	{
		get { return true; }
	}

	public CssValueKind Kind
	{
		get { return CssValueKind.Keyword; }
	}

	public string Keyword
	{
		get
		{
			switch (value)
			{
				case 0:
					return "auto";
				case 1:
					return "start";
				case 2:
					return "end";
				case 3:
					return "left";
				case 4:
					return "right";
				case 5:
					return "center";
				case 6:
					return "justify";
				case 7:
					return "inherit";
				case 8:
					return "initial";
				case 9:
					return "unset";
			}
			// Reached only for a code outside 0..9. The static fields never produce one, because
			// the constructor is private.
			throw new InvalidOperationException(string.Format("Unexpected value '{0}' has occurred", value));
		}
	}

	public bool IsAuto
	{
		get { return value == 0; }
	}

	public bool IsGlobal
	{
		get { return value >= 7 && value <= 9; }
	}

	public string ToCssString(IStringAttributes attributes)
	{
		// The property name is always text-align-last, whatever the keyword.
		return HtmlSerializer.FormatCssDeclaration(Name, Keyword, attributes);
	}

	public void WriteCss(IStringAttributes attributes, TextWriter writer)
	{
		HtmlSerializer.WriteCssDeclaration(Name, Keyword, attributes, writer);
	}

	public bool Equals(TextAlignValue other)
	{
		return value == other.value;
	}

	bool IEquatable<IValueItem>.Equals(IValueItem other)
	{
		// The value is boxed and passed to Equals(object), so any IValueItem that is not a
		// TextAlignValue with the same code compares unequal.
		return Equals((object)other);
	}

	public override bool Equals(object obj)
	{
		if (Validator.IsNull(obj))
		{
			return false;
		}
		if (!(obj is TextAlignValue))
		{
			return false;
		}
		return Equals((TextAlignValue)obj);
	}

	public override int GetHashCode()
	{
		return value.GetHashCode();
	}

	public static bool operator ==(TextAlignValue left, TextAlignValue right)
	{
		return left.Equals(right);
	}

	public static bool operator !=(TextAlignValue left, TextAlignValue right)
	{
		return !left.Equals(right);
	}

	/// <summary>
	/// Matching ignores case, so "CENTER" gives Center. Null, unknown strings, and inherit, initial
	/// and unset all fall through to null, because none of the seven checks matches them.
	/// </summary>
	public static TextAlignValue? TryFromKeyword(string keyword)
	{
		if ("auto".Equals(keyword, StringComparison.OrdinalIgnoreCase))
		{
			return Auto;
		}
		if ("start".Equals(keyword, StringComparison.OrdinalIgnoreCase))
		{
			return Start;
		}
		if ("end".Equals(keyword, StringComparison.OrdinalIgnoreCase))
		{
			return End;
		}
		if ("left".Equals(keyword, StringComparison.OrdinalIgnoreCase))
		{
			return Left;
		}
		if ("right".Equals(keyword, StringComparison.OrdinalIgnoreCase))
		{
			return Right;
		}
		if ("center".Equals(keyword, StringComparison.OrdinalIgnoreCase))
		{
			return Center;
		}
		if ("justify".Equals(keyword, StringComparison.OrdinalIgnoreCase))
		{
			return Justify;
		}
		return null;
	}
}

internal sealed class XmpMetadataHandler3 : JpegSegmentWriter, IXmpHolder
{
	/// <summary>
	/// This identifier prefixes the APP1 payload and ends in a NUL. It is 29 characters long, which
	/// matches the 29 used in XmpPacket.
	/// </summary>
	private const string XmpNamespace = "http://ns.adobe.com/xap/1.0/\0";

	public GalnoRas.Metadata.Standards.Xmp.XmpPacketWrapper XmpPacket()
	{
		// Finds the APP1 segment whose payload begins with the identifier. When there is none, the
		// method returns null and the stream is left where it was.
		SegmentEntry segment = FindSegment(JpegMarker.App1, XmpNamespace);
		if (segment != null)
		{
			// Seeks to the offset from GetPayloadEnd plus 29, then reads the payload length minus
			// 29 characters through the converter. The result is parsed into a packet wrapper.
			ActiveStream().Seek(segment.GetPayloadEnd() + 29L, SeekOrigin.Begin);
			XmpPacketLoader loader = new XmpPacketLoader(GetConverter().ReadString(ActiveStream(), segment.GetPayloadLength() - 29));
			return loader.GetPacketWrapper();
		}
		return null;
	}

	public bool HasXmpPacket()
	{
		return FindSegment(JpegMarker.App1, XmpNamespace) != null;
	}

	public void SetXmpPacket(GalnoRas.Metadata.Standards.Xmp.XmpPacketWrapper packet)
	{
		// If an XMP segment already exists, its length is updated here before the new segment is
		// written.
		IsXmpDirty();
		// The insert position is chosen from the APP0 and APP1 markers. The new payload is the
		// identifier followed by the packet text, encoded by the same converter that reads it.
		long offset = GetInsertOffset(new List<JpegMarker> { JpegMarker.App0, JpegMarker.App1 });
		string data = XmpNamespace + packet.GetXmpRepresentation();
		byte[] bytes = GetConverter().GetBytes(data);
		WriteSegment(offset, JpegMarker.App1, bytes);
	}

	/// <summary>
	/// Returns whether an XMP segment exists. It also updates that segment's length as a side
	/// effect.
	/// </summary>
	public bool IsXmpDirty()
	{
		SegmentEntry segment = FindSegment(JpegMarker.App1, XmpNamespace);
		if (segment != null)
		{
			UpdateSegmentLength(segment);
			return true;
		}
		return false;
	}
}

internal sealed class SelectElement : ParentElement
{
	public const string TagName = "select";

	public override string LocalName
	{
		get { return TagName; }
	}

	public override ElementCategory GetNodeType
	{
		get { return ElementCategory.Flow | ElementCategory.Phrasing | ElementCategory.Interactive | ElementCategory.FormAssociated; }
	}

	protected internal override ElementCategory ContentCategory
	{
		get { return ElementCategory.None; }
	}

	/// <summary>
	/// A null child throws. The check compares exact runtime types, so a subclass of OptionElement
	/// or OptionGroupElement is rejected. On success it returns ErrorMessage.Empty rather than
	/// null.
	/// </summary>
	public override ErrorMessage ValidateChild<T>(T child)
	{
		if (ValueValidator.IsNull((object)child))
		{
			throw new ArgumentNullException("childElement");
		}
		Type type = child.GetType();
		if (type != typeof(OptionElement) && type != typeof(OptionGroupElement))
		{
			return new ErrorMessage(string.Format("Only OPTION and OPTGROUP elements can be added as child to the SELECT element, but not the '{0}' element of type '{1}'", child.LocalName, type.Name));
		}
		return ErrorMessage.Empty;
	}

	public override bool AcceptsChildren
	{
		get { return false; }
	}

	public override ParentElement AddText(string text)
	{
		throw new InvalidOperationException("This operation is permitted - SELECT element cannot have child text nodes");
	}

	public override ParentElement InsertText(string text)
	{
		throw new InvalidOperationException("This operation is permitted - SELECT element cannot have child text nodes");
	}

	protected internal override CssNodeBase CloneNode()
	{
		SelectElement clone = new SelectElement();
		// Copies only the attributes; null is passed as the exclusion argument. The shown code
		// copies no children.
		AttributeCollection2.CopyExcept(GetAttributes(), clone.GetAttributes(), null);
		return clone;
	}
}

internal sealed class ImageSignature3 : SignedDocumentProcessor, IImageHolder
{
	/// <summary>
	/// Keeps up to three forms of the picture: the source image, the GDI+ image, and the stream the
	/// GDI+ image was decoded from.
	/// </summary>
	private SelneNo.Image image;

	private System.Drawing.Image drawingImage;

	private Stream imageStream;

	private static DocumentFormat2[] unsupportedFormats;

	private ImageFormat imageFormat = ImageFormat.Jpeg;

	internal ImageSignature3(GalnoRas.Signature.SignatureSettings settings)
		: base(TypeCache<ConfigVerifier>.GetOrCreate(), TypeCache<ImageMetadataHandler>.GetOrCreate(), TypeCache<ImageMetadataExtractor>.GetOrCreate(), settings)
	{
	}

	public SelneNo.Image Image
	{
		get { return image; }
	}

	public void SetImage(SelneNo.Image value)
	{
		image = value;
	}

	internal System.Drawing.Image GetDrawingImage()
	{
		return drawingImage;
	}

	internal void SetDrawingImage(System.Drawing.Image value)
	{
		drawingImage = value;
	}

	internal ImageFormat GetImageFormat()
	{
		return imageFormat;
	}

	internal void SetImageFormat(ImageFormat value)
	{
		imageFormat = value;
	}

	internal override void OnPrepare()
	{
		SetContentHandler(TypeCache<ImageSaver>.GetOrCreate());
		SetObserver(TypeCache<SignatureRenderSettings>.GetOrCreate());
	}

	internal override void NotifyObserver()
	{
		GetObserver().ExportToImage(this);
	}

	protected override void Dispose(bool disposing)
	{
		// Base disposal runs first, then the cached GDI+ image and its stream are released.
		base.Dispose(disposing);
		DisposeImages();
	}

	/// <summary>
	/// Each field is set back to null after disposal, so a second call does nothing.
	/// </summary>
	public void DisposeImages()
	{
		if (GetDrawingImage() != null)
		{
			GetDrawingImage().Dispose();
			SetDrawingImage(null);
		}
		if (GetImageStream() != null)
		{
			GetImageStream().Close();
			GetImageStream().Dispose();
			SetImageStream(null);
		}
	}

	internal Stream GetImageStream()
	{
		return imageStream;
	}

	internal void SetImageStream(Stream value)
	{
		imageStream = value;
	}

	public System.Drawing.Image RenderImage(bool reload)
	{
		// A reload happens only when asked for, when the format is supported and when a source
		// image is still held. Once the source is disposed and cleared, later reloads skip this
		// block.
		if (reload && IsSupportedKind(this) && Image != null)
		{
			DisposeImages();
			SelneNo.ImageOptionsBase options = TransparentSignatureRenderer.CreateImageOptionsFromFormat(GetImageFormat());
			// The source image is encoded in the current ImageFormat into memory. The source image
			// and document are then dropped, and the GDI+ image is decoded from the buffer.
			Stream stream = new MemoryStream();
			LogResult(Image);
			Image.Save(stream, options);
			Image.Dispose();
			SetImage(null);
			SetDocument((LoadResult)null);
			// Save leaves the position at the end, so the stream is rewound before decoding. It is
			// kept in imageStream because GDI+ needs the stream for the life of the image.
			stream.Seek(0L, SeekOrigin.Begin);
			SetImageStream(stream);
			SetDrawingImage(System.Drawing.Image.FromStream(stream));
		}
		// When nothing is cached, the image is loaded from the operation's input. That may still
		// give null for an unsupported format.
		if (GetDrawingImage() == null)
		{
			SetDrawingImage(LoadDrawingImage(this));
		}
		return GetDrawingImage();
	}

	public static System.Drawing.Image LoadDrawingImage(SignatureOperation operation)
	{
		System.Drawing.Image result = null;
		if (IsSupportedKind(operation))
		{
			// The stream opened from the process input is handed to FromStream and is not closed
			// here.
			result = System.Drawing.Image.FromStream(operation.GetProcessInput().OpenStream());
		}
		return result;
	}

	/// <summary>
	/// A linear scan: the operation is supported unless its format equals one of the listed
	/// formats.
	/// </summary>
	public static bool IsSupportedKind(SignatureOperation operation)
	{
		bool supported = true;
		foreach (DocumentFormat2 format in unsupportedFormats)
		{
			if (operation.GetDocumentFormat() == format)
			{
				supported = false;
				break;
			}
		}
		return supported;
	}
}

/// <summary>
/// Holds the given array and list as passed, without copying them.
/// </summary>
internal sealed class ItemBundle
{
	private AttributeFlag[] parts;

	private IList items;

	public ItemBundle(AttributeFlag[] parts, IList items)
	{
		this.parts = parts;
		this.items = items;
	}

	public AttributeFlag[] GetParts()
	{
		return parts;
	}

	public IList GetItems()
	{
		return items;
	}
}

internal sealed class OnOffState : EnumValueInterpreter3<int>
{
	/// <summary>
	/// Maps 0 to "Off" and 1 to "On".
	/// </summary>
	private static readonly Dictionary<int, string> names = new Dictionary<int, string>
	{
		{ 0, "Off" },
		{ 1, "On" }
	};
}

internal sealed class ImageWatermarkEmailHandler : IWatermarkApplier2<GalnoRas.Watermark.Watermarks.ImageWatermark, GalnoRas.Watermark.Contents.Email.EmailContent>, IWatermarkApplierBase
{
	/// <summary>
	/// Image watermarks in email content are rejected: this always throws NotSupportedException.
	/// </summary>
	public void Apply(GalnoRas.Watermark.Watermarks.ImageWatermark watermark, GalnoRas.Watermark.Contents.Email.EmailContent content, SettingsCollection settings)
	{
		throw new NotSupportedException();
	}

	public void ApplyTo(GalnoRas.Watermark.Watermark watermark, GalnoRas.Watermark.Contents.ContentPart part, SettingsCollection settings)
	{
		// Both casts run before Apply. An argument of another type therefore throws
		// InvalidCastException instead of NotSupportedException.
		Apply((GalnoRas.Watermark.Watermarks.ImageWatermark)watermark, (GalnoRas.Watermark.Contents.Email.EmailContent)(object)part, settings);
	}
}

internal sealed class Registry
{
	/// <summary>
	/// A single counter is shared by nodes and entries, so their ids never repeat across the two.
	/// For example, CreateNode gets 0 and the next RegisterEntry gets 1.
	/// </summary>
	private int nextId;

	private readonly IntKeyDictionary<ItemRecord2> records = new IntKeyDictionary<ItemRecord2>();

	private readonly List<ContentRecorder> nodes = new List<ContentRecorder>();

	private readonly IntKeyDictionary<ItemRecord> entries = new IntKeyDictionary<ItemRecord>();

	public Registry()
	{
	}

	public ContentRecorder CreateNode(string name)
	{
		ContentRecorder node = new ContentRecorder(name, NextId(), this);
		nodes.Add(node);
		return node;
	}

	public void RegisterHtm(ItemRecord2 record)
	{
		// Records are keyed by their GetLength value, not by an id.
		records.Add(record.GetLength(), record);
	}

	public void RegisterEntry(ItemRecord entry)
	{
		// The entry is stored under its Index. Its Source then receives the next shared id.
		Entries().Add(entry.Index(), entry);
		entry.Source().SetId(NextId());
	}

	public ItemRecord2 GetHtm(int key)
	{
		return records[key];
	}

	public ItemRecord GetEntry(int key)
	{
		return Entries()[key];
	}

	private int NextId()
	{
		// Post-increment returns the current id and then advances, so ids start at 0.
		return nextId++;
	}

	public IList<ContentRecorder> Nodes()
	{
		return nodes;
	}

	public int GetCount()
	{
		// Equals the number of ids issued so far, counting both nodes and entries.
		return nextId;
	}

	public IntKeyDictionary<ItemRecord> Entries()
	{
		return entries;
	}
}

internal static class ImageConverter3
{
	public static void SaveImage(Stream output, System.Drawing.Bitmap bitmap, ImageQuavaLioptions options)
	{
		// The codec may be null when no installed encoder matches. The parameters are null for
		// formats other than JPEG and TIFF.
		ImageCodecInfo codec = GetCodec(options);
		EncoderParameters parameters = GetEncoderParameters(options);
		bitmap.Save(output, codec, parameters);
	}

	private static EncoderParameters GetEncoderParameters(ImageQuavaLioptions options)
	{
		EncoderParameters parameters = null;
		ImageFileType format = options.Format;
		if (format == ImageFileType.Jpeg || format == ImageFileType.Jpg)
		{
			// The parameterless EncoderParameters holds exactly one slot, which Param[0] fills.
			parameters = new EncoderParameters();
			parameters.Param[0] = new EncoderParameter(System.Drawing.Imaging.Encoder.Quality, (long)options.JpegOptions.Quality);
		}
		else if (format == ImageFileType.Tiff)
		{
			Dictionary<TiffCompressionMethods, EncoderValue> compressions = new Dictionary<TiffCompressionMethods, EncoderValue>();
			compressions.Add(TiffCompressionMethods.None, EncoderValue.CompressionNone);
			compressions.Add(TiffCompressionMethods.Ccitt3, EncoderValue.CompressionCCITT3);
			compressions.Add(TiffCompressionMethods.Ccitt4, EncoderValue.CompressionCCITT4);
			compressions.Add(TiffCompressionMethods.Rle, EncoderValue.CompressionRle);
			parameters = new EncoderParameters();
			// A compression method missing from the map falls back to LZW. For example, Ccitt4
			// maps directly, while any other value gives LZW.
			long compression = compressions.ContainsKey(options.TiffOptions.Compression) ? (long)compressions[options.TiffOptions.Compression] : (long)EncoderValue.CompressionLZW;
			parameters.Param[0] = new EncoderParameter(System.Drawing.Imaging.Encoder.Compression, compression);
		}
		return parameters;
	}

	private static ImageCodecInfo GetCodec(ImageQuavaLioptions options)
	{
		IDictionary<FileType, ImageFormat> formats = new Dictionary<FileType, ImageFormat>
		{
			{ ImageFileType.Bmp, ImageFormat.Bmp },
			{ ImageFileType.Jpeg, ImageFormat.Jpeg },
			{ ImageFileType.Jpg, ImageFormat.Jpeg },
			{ ImageFileType.Tif, ImageFormat.Tiff },
			{ ImageFileType.Tiff, ImageFormat.Tiff },
			{ ImageFileType.Png, ImageFormat.Png },
			{ ImageFileType.Gif, ImageFormat.Gif }
		};
		// Unmapped file types fall back to PNG. Tif and Tiff both map to TIFF, and Jpg and Jpeg
		// both map to JPEG.
		ImageFormat format = formats.ContainsKey(options.Format) ? formats[options.Format] : ImageFormat.Png;
		foreach (ImageCodecInfo codec in ImageCodecInfo.GetImageEncoders())
		{
			// Codecs are matched by comparing the encoder's FormatID with the format's Guid.
			if (codec.FormatID == format.Guid)
			{
				return codec;
			}
		}
		return null;
	}
}

internal sealed class TiffPageRenderer : ImageHtmlTemplate
{
	private readonly TiffPageSource source;

	private TiffPageSource GetSource()
	{
		return source;
	}

	protected override GalnoRas.Viewer.FileType GetFileType
	{
		// Pages are always produced as PNG, whatever the source type.
		get { return GalnoRas.Viewer.FileType.PNG; }
	}

	protected override void WritePageResource(int pageNumber, Stream output)
	{
		using (MemoryStream buffer = new MemoryStream())
		{
			// pageNumber is one-based, so page 1 reads Frames[0]. A value of 0 or less, or one
			// past the frame count, fails on the index.
			SelneNo.FileFormats.Tiff.TiffFrame frame = GetSource().GetImage().Frames[pageNumber - 1];
			SelneNo.ImageOptions.PngOptions options = new SelneNo.ImageOptions.PngOptions();
			// Each frame is encoded as truecolor PNG with alpha into a buffer first. The buffer is
			// then copied to the output.
			options.ColorType = SelneNo.FileFormats.Png.PngColorType.TruecolorWithAlpha;
			frame.Save(buffer, options);
			// Save leaves the buffer at its end; rewinding makes the copy start from the first
			// byte.
			buffer.Position = 0L;
			StreamHelpers2.CopyStream(buffer, output);
		}
	}

	protected override PageInfo2 GetPageResourceKind(int pageNumber)
	{
		return GetSource().GetPageInfo(pageNumber);
	}
}
