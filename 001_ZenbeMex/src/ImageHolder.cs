/// <summary>
/// Keeps one image's bytes in a shared IReadyState and converts incoming data into a stored form on
/// the way in. Every setter (an Image, a stream, a path or raw bytes) ends in SetSourceData, which
/// clears the cached size and chooses one conversion by inspecting the bytes: cipher processing,
/// metafile rendering with or without a 512-byte prefix, the first icon entry, or normalization.
/// Readers prefer the stored bytes, then bytes loaded through the state's source name, then
/// ImageCodecHelper's profile data. Two static settings, high-quality rendering and a dump
/// directory, apply to every instance at once.
/// </summary>
internal sealed class ImageHolder
{
	/// <summary>
	/// Set only by EnableHighQuality and never cleared here; while true, RenderMetafile produces
	/// EMF instead of PNG for all instances.
	/// </summary>
	private static bool highQuality;
	[ZenbeMex.XAttr.LinkAttribute]
	private readonly ZenbeMex.Document document;
	private readonly IReadyState state;
	private readonly IPayloadCipher cipher;
	/// <summary>
	/// Cache for GetImageSize; SetSourceData resets it to null so the next call measures the new
	/// bytes.
	/// </summary>
	private ZenbeMex.Drawing.ImageSize imageSize;
	/// <summary>
	/// When non-null, TrySetImageBytes writes a copy of each payload here before storing it.
	/// </summary>
	private static string tempDirectory;
	private static int dumpCounter;
	internal ImageHolder(ZenbeMex.Document document, IReadyState state, IPayloadCipher cipher)
	{
		this.document = document;
		this.state = state;
		this.cipher = cipher;
	}
	public static void EnableHighQuality()
	{
		highQuality = true;
	}
	/// <summary>
	/// Reads the three-field header, then walks the 16-byte directory entries in order until it
	/// reaches index, so every earlier entry is consumed first.
	/// </summary>
	public static byte[] ReadIconEntry(System.IO.Stream stream, int index)
	{
		System.IO.BinaryReader reader = new System.IO.BinaryReader(stream);
		reader.ReadUInt16();
		reader.ReadUInt16();
		int width;
		int height;
		int count = reader.ReadUInt16();
		// Valid indexes are 0 to count - 1; with count 3, index 3 throws before any entry is read.
		if (index < 0 || index >= count)
		{
			throw new System.ArgumentException(StringTable2.Lookup(-2076917741) + index.ToString() + StringTable2.Lookup(-2076917718) + count.ToString() + StringTable2.Lookup(-2076917639));
		}
		for (int i = 0; i < count; i++)
		{
			width = reader.ReadByte();
			// The icon format stores a dimension of 256 as 0.
			width = ((width != 0) ? width : 256);
			height = reader.ReadByte();
			height = ((height != 0) ? height : 256);
			reader.ReadByte();
			reader.ReadByte();
			reader.ReadUInt16();
			reader.ReadUInt16();
			// A size above int.MaxValue becomes negative here and is then rejected by the size < 0
			// test below.
			int size = (int)reader.ReadUInt32();
			long offset = reader.ReadUInt32();
			if (i == index)
			{
				// Ensures the entry lies inside the stream: with length 1000, offset 900 and size
				// 200 fail because 200 > 100.
				if (size < 0 || offset > stream.Length || size > stream.Length - offset)
				{
					throw new System.IO.InvalidDataException("Icon entry size or offset is out of range.");
				}
				byte[] data = new byte[size];
				long position = stream.Position;
				stream.Position = offset;
				reader.Read(data, 0, size);
				if (count > 1 && position != offset)
				{
					stream.Position = offset;
				}
				else
				{
					stream.Position = position;
				}
				// Entries without a JPEG start marker are decoded through ReadBlockBytesSized with
				// the entry's width and height; entries with one are returned exactly as read.
				if (!ImageCodecHelper.HasJpegStartMarker(data))
				{
					return ImageCodecHelper.ReadBlockBytesSized(reader, size, width, height);
				}
				return data;
			}
		}
		throw new System.InvalidOperationException(StringTable2.Lookup(-2076917656));
	}
	internal static byte[] ReadIconEntry(byte[] data, int index)
	{
		using System.IO.MemoryStream memoryStream = new System.IO.MemoryStream(data);
		return ReadIconEntry(memoryStream, index);
	}
	/// <summary>
	/// Reads bytes 4 and 5 as a little-endian count, the same field ReadIconEntry uses: bytes 02 00
	/// give 2. Fewer than six bytes throws IndexOutOfRangeException.
	/// </summary>
	internal static int ReadFrameCount(byte[] data)
	{
		return data[4] + (data[5] << 8);
	}
	/// <summary>
	/// Serializes the image through Bitmap2 into memory, then stores those bytes through the stream
	/// overload.
	/// </summary>
	internal void SetImage(System.Drawing.Image image)
	{
		if (image == null)
		{
			throw new System.ArgumentNullException(StringTable2.Lookup(-2076811961));
		}
		using (System.IO.MemoryStream memoryStream = new System.IO.MemoryStream())
		{
			Bitmap2.SaveToStream(image, memoryStream);
			SetImage(memoryStream);
		}
	}
	internal void SetImage(System.IO.Stream stream)
	{
		if (stream == null)
		{
			throw new System.ArgumentNullException(StringTable2.Lookup(-2076811908));
		}
		SetSourceData(StreamUtil.ReadAllBytes(stream));
	}
	internal void SetImageFromPath(string path)
	{
		ArgumentGuard.Require(path, StringTable2.Lookup(-2076772257));
		SetSourceData(ByteArrayHelper2.LoadResourceBytes(path, document));
	}
	internal System.Drawing.Image GetImage()
	{
		return Bitmap2.FromStream(GetImageStream());
	}
	/// <summary>
	/// Fallback order: stored bytes, then bytes loaded by source name, then the profile stream,
	/// which is also used when that load throws.
	/// </summary>
	internal System.IO.Stream GetImageStream()
	{
		byte[] data = GetSourceData();
		if (ArrayUtil2.HasItems(data))
		{
			return new System.IO.MemoryStream(data);
		}
		try
		{
			data = GetDocumentBytes();
			return (data != null) ? new System.IO.MemoryStream(data) : ImageCodecHelper.OpenProfileStream();
		}
		catch
		{
			return ImageCodecHelper.OpenProfileStream();
		}
	}
	/// <summary>
	/// Same order as GetImageStream, but exceptions from GetDocumentBytes are not caught here.
	/// </summary>
	internal byte[] GetImageBytes()
	{
		byte[] array = GetSourceData();
		if (!ArrayUtil2.HasItems(array))
		{
			return GetDocumentBytesOrDefault();
		}
		return array;
	}
	internal void SaveImage(System.IO.Stream stream)
	{
		if (stream == null)
		{
			throw new System.ArgumentNullException(StringTable2.Lookup(-2076811927));
		}
		using System.IO.Stream source = GetImageStream();
		StreamUtil.CopyStreamTo(source, stream);
	}
	internal void SaveImageToFile(string fileName)
	{
		ArgumentGuard.Require(fileName, StringTable2.Lookup(-2076772257));
		using System.IO.Stream stream = System.IO.File.Create(fileName);
		SaveImage(stream);
	}
	/// <summary>
	/// Returns false on any exception from SetSourceData. Because the state is assigned only after
	/// a conversion succeeds, the previous data stays in place on failure. The dump swallows its
	/// own errors.
	/// </summary>
	internal bool TrySetImageBytes(byte[] data)
	{
		try
		{
			if (tempDirectory != null)
			{
				DumpToTempDirectory(data);
			}
			SetSourceData(data);
			return true;
		}
		catch
		{
			return false;
		}
	}
	internal byte[] GetDocumentBytes()
	{
		return ByteArrayHelper2.LoadResourceBytes(state.SourceName, document);
	}
	/// <summary>
	/// True only for non-empty SVG bytes while a cipher exists, which is what lets SetSourceData
	/// call ProcessImage safely.
	/// </summary>
	internal bool IsSupportedImage(byte[] data)
	{
		if (ArrayUtil2.HasItems(data) && cipher != null)
		{
			return ImageCodecHelper.IsSvgBytes(data);
		}
		return false;
	}
	internal byte[] ProcessImage(byte[] data, Dimensions3 size, Dimensions3 scale, ImageFormat3 format)
	{
		return cipher.Encrypt(data, document, size, scale, format);
	}
	/// <summary>
	/// Unwraps the payload, keeps PNG, JPEG, GIF, BMP, EMF and SVG as they are and re-encodes any
	/// other format. Direct data that has an icon header gets a header built from LoadJpegMetadata
	/// prepended.
	/// </summary>
	internal static byte[] NormalizeImage(byte[] data)
	{
		if (data == null)
		{
			return null;
		}
		data = PayloadCodec.UnwrapPayload(data);
		if (IsDirectFormat(data))
		{
			if (ImageCodecHelper.HasIconHeader(data))
			{
				data = ImageCodecHelper.PrependHeader(data, ImageCodecHelper.LoadJpegMetadata(data));
			}
		}
		else
		{
			data = ImageCodecHelper.ReencodeBytes(data);
		}
		return data;
	}
	internal static void SetTempDirectory(string directory)
	{
		tempDirectory = directory;
	}
	internal string GetSourceName()
	{
		return state.SourceName;
	}
	internal void SetSourceName(string name)
	{
		state.SourceName = name;
	}
	internal byte[] GetSourceData()
	{
		return state.SourceData;
	}
	/// <summary>
	/// The first matching test wins, so bytes accepted by IsSupportedImage are never checked for
	/// the other signatures. Null or empty input clears the stored data.
	/// </summary>
	internal void SetSourceData(byte[] data)
	{
		imageSize = null;
		if (!ArrayUtil2.HasItems(data))
		{
			state.SourceData = null;
		}
		else if (IsSupportedImage(data))
		{
			state.SourceData = ProcessImage(data, null, null, ImageFormat3.Png);
		}
		else if (ImageCodecHelper.HasGifSignature(data))
		{
			state.SourceData = RenderMetafile(data, skipHeader: false);
		}
		else if (ImageCodecHelper.HasSignatureAtOffset512(data))
		{
			state.SourceData = RenderMetafile(data, skipHeader: true);
		}
		else if (ImageCodecHelper.HasDibHeaderSize(data))
		{
			state.SourceData = ReadIconEntry(data, 0);
		}
		else
		{
			state.SourceData = NormalizeImage(data);
		}
	}
	internal bool HasImage()
	{
		if (!IsEmbeddedImage())
		{
			return IsLinkedImage();
		}
		return true;
	}
	/// <summary>
	/// Computed once and reused until SetSourceData; an image that is not embedded measures 0 by 0.
	/// </summary>
	internal ZenbeMex.Drawing.ImageSize GetImageSize()
	{
		if (imageSize == null)
		{
			imageSize = (IsEmbeddedImage() ? new ZenbeMex.Drawing.ImageSize(ImageCodecHelper.LoadFromBytes(GetSourceData())) : new ZenbeMex.Drawing.ImageSize(0, 0));
		}
		return imageSize;
	}
	internal ZenbeMex.Drawing.ImageType GetImageType()
	{
		return ZenbeMex.FileFormatUtil.ToImageType(GetFormat());
	}
	internal bool IsLinkedImage()
	{
		return StringHelper.IsValid(state.SourceName);
	}
	internal bool IsExternalImage()
	{
		if (IsLinkedImage())
		{
			return !IsEmbeddedImage();
		}
		return false;
	}
	/// <summary>
	/// Embedded status comes from state.IsReady alone, not from whether SourceData holds bytes.
	/// </summary>
	internal bool IsEmbeddedImage()
	{
		return state.IsReady;
	}
	/// <summary>
	/// Embedded images are identified from their bytes, linked ones from the extension of the
	/// source name; all others are Unknown.
	/// </summary>
	internal ImageFormat3 GetFormat()
	{
		if (IsEmbeddedImage())
		{
			return ImageCodecHelper.DetectFormat(GetSourceData());
		}
		if (IsLinkedImage())
		{
			return ControlKindTable.LookupCodeByAlternateName(UriPathHelper.GetFileExtension(null, state.SourceName));
		}
		return ImageFormat3.Unknown;
	}
	/// <summary>
	/// The file name is the directory, a separator, the document's file name, the counter between
	/// two copies of one table string, and the name for the detected format. Errors are ignored so
	/// that dumping never stops the store.
	/// </summary>
	private void DumpToTempDirectory(byte[] data)
	{
		try
		{
			if (!System.IO.Directory.Exists(tempDirectory))
			{
				System.IO.Directory.CreateDirectory(tempDirectory);
			}
			string[] parts = new string[7];
			parts[0] = tempDirectory;
			parts[1] = System.IO.Path.DirectorySeparatorChar.ToString();
			parts[2] = System.IO.Path.GetFileName(document.OriginalFileName);
			parts[3] = StringTable2.Lookup(-2076844885);
			parts[4] = NextDumpIndex().ToString();
			parts[5] = StringTable2.Lookup(-2076844885);
			parts[6] = ControlKindTable.GetAlternateName(ImageCodecHelper.DetectFormat(data));
			using System.IO.Stream stream = System.IO.File.Create(string.Concat(parts));
			stream.Write(data, 0, data.Length);
			stream.Flush();
		}
		catch (System.Exception)
		{
		}
	}
	/// <summary>
	/// Pre-increment, so the first dump is numbered 1.
	/// </summary>
	private static int NextDumpIndex()
	{
		return ++dumpCounter;
	}
	private byte[] GetDocumentBytesOrDefault()
	{
		byte[] array = GetDocumentBytes();
		if (array != null)
		{
			return array;
		}
		return ImageCodecHelper.LoadProfileBytes();
	}
	/// <summary>
	/// With skipHeader the first 512 bytes are dropped, so a 2048-byte input yields a 1536-byte
	/// picture. The content is shifted by its negative top-left corner so that it renders from the
	/// origin: bounds at (100, 50) are moved by (-100, -50) and drawn at their own size.
	/// </summary>
	private byte[] RenderMetafile(byte[] data, bool skipHeader)
	{
		byte[] picture = data;
		if (skipHeader)
		{
			picture = new byte[data.Length - 512];
			System.Array.Copy(data, 512, picture, 0, picture.Length);
		}
		MetafileReader reader = new MetafileReader(document.GetReaderContext());
		ElementBounds content = reader.ReadFromBytes(picture);
		ImageFormat3 format = ImageFormat3.Png;
		if (highQuality)
		{
			format = ImageFormat3.Emf;
		}
		ZenbeMex.Saving.ImageSaveOptions options = new ZenbeMex.Saving.ImageSaveOptions(ZenbeMex.FileFormatUtil.ToSaveFormat(format));
		ShapeGroup group = new ShapeGroup(null);
		group.SetTransform(new TransformMatrix());
		TransformMatrix matrix = group.GetTransform();
		matrix.Translate(-content.Bounds().Left, -content.Bounds().Top, System.Drawing.Drawing2D.MatrixOrder.Append);
		group.AddChild(content.Element());
		using System.IO.MemoryStream memoryStream = new System.IO.MemoryStream();
		ImageRenderer.Render(group, content.Bounds().Size, memoryStream, options, document.GetRenderContext());
		return StreamUtil.ReadAllBytes(memoryStream);
	}
	private static bool IsDirectFormat(byte[] data)
	{
		return IsDirectFormat(ImageCodecHelper.DetectFormat(data));
	}
	/// <summary>
	/// These formats are stored as they are by NormalizeImage; every other format is re-encoded.
	/// </summary>
	private static bool IsDirectFormat(ImageFormat3 format)
	{
		switch (format)
		{
		case ImageFormat3.Png:
		case ImageFormat3.Jpeg:
		case ImageFormat3.Gif:
		case ImageFormat3.Bmp:
		case ImageFormat3.Emf:
		case ImageFormat3.Svg:
			return true;
		default:
			return false;
		}
	}
}
