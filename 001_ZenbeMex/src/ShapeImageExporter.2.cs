/*
 * Turns a shape or group into a TextLayoutEntry that names an image, choosing between keeping a
 * link, storing the shape's existing bytes, or rendering the shape to PNG or JPEG. ExportShape
 * dispatches to ExportPicture or ExportGroup. RenderPicture then uses a RandomKeyHolder to decide
 * whether rendering is needed, and for image-like shapes AnalyzeImage fills in its format,
 * replacement bytes and rendering flag. All output ends in StoreImage, which either builds a
 * base64 data URI or saves a file after checking a cache keyed on the byte range.
 */
using System;
using System.Drawing;
using System.IO;
using System.Text;
using ZenbeMex;
using ZenbeMex.Drawing;
using ZenbeMex.Rendering;
using ZenbeMex.Saving;

internal sealed class ShapeImageExporter
{
	private readonly ImageStorageOptions imageOptions;

	private readonly bool embedLinkedImages;

	private readonly SequenceNameGenerator nameGenerator;

	/// <summary>
	/// This is true only when a name generator exists and targets Mobi. In that case RenderPicture
	/// renders everything that is not already JPEG and forces JPEG output.
	/// </summary>
	private readonly bool isMobiOutput;

	/// <summary>
	/// Maps a byte-range key to the name returned by an earlier save, so SaveImageFile calls
	/// ProcessImage once per key.
	/// </summary>
	private readonly EncodedImageCache<string> imageCache = new EncodedImageCache<string>();

	internal ShapeImageExporter(ImageStorageOptions options, bool embedLinkedImages, SequenceNameGenerator nameGenerator)
	{
		imageOptions = options;
		this.embedLinkedImages = embedLinkedImages;
		this.nameGenerator = nameGenerator;
		isMobiOutput = this.nameGenerator != null && this.nameGenerator.GetFormat() == SaveFormat.Mobi;
	}

	/// <summary>
	/// Anything that is not a group is cast to Shape. A ProcessingException7 from either path
	/// becomes a DataLoss warning and a null result, so callers must accept null.
	/// </summary>
	internal TextLayoutEntry ExportShape(ShapeBase shape, ImageExportSettings settings)
	{
		try
		{
			if (shape.ShapeType != ShapeType.Group)
			{
				return ExportPicture((Shape)shape, settings);
			}
			return ExportGroup((GroupShape)shape, settings);
		}
		catch (ProcessingException7)
		{
			Warn(shape, WarningType.DataLoss, StringTable2.Lookup(-2076251321));
			return null;
		}
	}

	internal string ExportImageBytes(byte[] bytes, Shape shape, ImageFormat3 format, bool embed)
	{
		return StoreImage(shape, bytes, 0, bytes.Length, format, true, embed);
	}

	private TextLayoutEntry ExportPicture(Shape shape, ImageExportSettings settings)
	{
		// The original is kept because the checks and the stored image below use it, while the clone
		// without its own borders supplies bounds and the renderers.
		Shape originalShape = shape;
		if (ShapeInspector.HasOwnBorders(shape))
		{
			shape = (Shape)shape.Clone(false);
			shape.Stroke.On = false;
			if (shape.ImageData != null)
			{
				shape.ImageData.Borders.ClearFormatting();
			}
		}
		ShapeRenderer shapeRenderer = shape.GetShapeRenderer();
		ShapeGroup shapeGroup = shapeRenderer.GetShapeGroup();
		RectangleF boundsInPoints = shapeRenderer.BoundsInPoints;
		// When both bounds are empty nothing would be drawn, so no entry is produced.
		if (boundsInPoints.IsEmpty && shapeRenderer.OpaqueBoundsInPoints.IsEmpty)
		{
			return null;
		}
		// A link-only image, OLE object or control with no children, whose source has a URI
		// scheme, is referenced by its source name rather than stored, unless embedLinkedImages is
		// set.
		if ((shape.ShapeType == ShapeType.Image || shape.ShapeType == ShapeType.OleObject || shape.ShapeType == ShapeType.OleControl) && !embedLinkedImages && !shape.HasChildNodes && shape.ImageData.IsLinkOnly && UriPathHelper.HasUriScheme(shape.ImageData.SourceFullName))
		{
			return new TextLayoutEntry(shape.ImageData.SourceFullName, shape.ImageData.GetLinkedImageFormat(), boundsInPoints, shapeGroup);
		}
		ExportedImage exportedImage = RenderPicture(originalShape, shape, shapeRenderer, settings);
		return new TextLayoutEntry(exportedImage.GetName(), exportedImage.GetFormat(), boundsInPoints, shapeGroup);
	}

	private TextLayoutEntry ExportGroup(GroupShape group, ImageExportSettings settings)
	{
		ShapeRenderer shapeRenderer = group.GetShapeRenderer();
		// A group is always rendered as a whole to PNG with needsInitialization set to true.
		return new TextLayoutEntry(RenderToImage(group, shapeRenderer, ImageFormat3.Png, true, settings), ImageFormat3.Png, shapeRenderer.BoundsInPoints, shapeRenderer.GetShapeGroup());
	}

	/// <summary>
	/// state.isActive means the shape must be rendered. Child nodes or visible formatting force it,
	/// and so does any shape that is not an image, OLE object or control. state.mode carries the
	/// chosen image format through the steps.
	/// </summary>
	private ExportedImage RenderPicture(Shape shape, Shape renderSource, ShapeRenderer renderer, ImageExportSettings settings)
	{
		RandomKeyHolder state = new RandomKeyHolder();
		if (shape.HasChildNodes || HasFormattingToRender(shape))
		{
			state.isActive = true;
		}
		if (shape.ShapeType == ShapeType.Image || shape.ShapeType == ShapeType.OleObject || shape.ShapeType == ShapeType.OleControl)
		{
			AnalyzeImage(shape, renderer, state, settings);
		}
		else
		{
			state.isActive = true;
		}
		if (!IsWebFormat(state.mode))
		{
			state.GenerateKey();
		}
		// Mobi output renders everything that is not already JPEG.
		if (isMobiOutput && state.mode != ImageFormat3.Jpeg)
		{
			state.isActive = true;
		}
		if (!state.isActive)
		{
			// Without rendering, the stored bytes are the replacement bytes AnalyzeImage put in
			// state.data (linked or cropped) if there are any, and otherwise the shape's own
			// ImageBytes.
			byte[] array = state.data;
			if (array == null && shape.ImageData != null)
			{
				array = shape.ImageData.ImageBytes;
			}
			return new ExportedImage(StoreImage(shape, array, 0, array.Length, state.mode, state.NeedsInitialization(), settings.EmbedImages), state.mode);
		}
		Shape renderShape = shape;
		// Replacement bytes go onto a clone of the border-free source through attribute 4102. That
		// clone's renderer is used, so the rendering draws those bytes, while warnings and storage
		// still refer to the original shape.
		if (state.data != null)
		{
			renderShape = (Shape)renderSource.Clone(false);
			renderShape.SetShapeAttr(4102, state.data);
			renderer = renderShape.GetShapeRenderer();
		}
		// A source that IsJpegFormat accepts is rendered as PNG. For Mobi output, the later step
		// replaces whatever format was chosen with JPEG.
		if (ImageCodecHelper.IsJpegFormat(state.mode))
		{
			state.mode = ImageFormat3.Png;
		}
		if (!isMobiOutput && state.mode == ImageFormat3.Jpeg && IsJpegIncompatible(renderShape))
		{
			Warn(shape, WarningType.MinorFormattingLoss, StringTable2.Lookup(-2076251202));
			state.mode = ImageFormat3.Png;
		}
		if (isMobiOutput)
		{
			state.mode = ImageFormat3.Jpeg;
		}
		return new ExportedImage(RenderToImage(shape, renderer, state.mode, state.NeedsInitialization(), settings), state.mode);
	}

	/// <summary>
	/// A null settings throws. For a group that is not scaled to shape size, the resolution becomes
	/// the value from GetMaxResolution, unless that returns the int.MaxValue sentinel, in which
	/// case settings.Resolution is kept.
	/// </summary>
	private string RenderToImage(ShapeBase shape, ShapeRenderer renderer, ImageFormat3 format, bool needsInitialization, ImageExportSettings settings)
	{
		if (settings == null)
		{
			throw new ArgumentNullException(StringTable2.Lookup(-2076251621));
		}
		int resolution = settings.Resolution;
		if (!settings.ScaleToShapeSize && shape is GroupShape)
		{
			int groupResolution = GetMaxResolution((GroupShape)shape, resolution);
			if (groupResolution != int.MaxValue)
			{
				resolution = groupResolution;
			}
		}
		ImageSaveOptions imageSaveOptions = new ImageSaveOptions(FileFormatUtil.ImageFormatToSaveFormat(format));
		imageSaveOptions.SetJpegMode(format == ImageFormat3.Jpeg);
		imageSaveOptions.Resolution = resolution;
		imageSaveOptions.Scale = settings.Scale;
		imageSaveOptions.UseAntiAliasing = settings.UseAntiAliasing;
		imageSaveOptions.MetafileRenderingOptions.RenderingMode = MetafileRenderingMode.VectorWithFallback;
		if (format == ImageFormat3.Jpeg)
		{
			// Small renders get full quality: 200 by 300 points gives a shorter side of 200, below
			// 256, so quality 100, while 300 by 400 points gives 85.
			float minSide = Math.Min(renderer.SizeInPoints.Width, renderer.SizeInPoints.Height);
			imageSaveOptions.JpegQuality = ((!(minSide < 256f)) ? 85 : 100);
		}
		using MemoryStream memoryStream = new MemoryStream();
		renderer.Save(memoryStream, imageSaveOptions);
		// GetBuffer can be longer than the written data, so only Length bytes are passed. The
		// stored format is read back from the save options.
		return StoreImage(shape, memoryStream.GetBuffer(), 0, (int)memoryStream.Length, FileFormatUtil.SaveFormatToImageFormat(imageSaveOptions.SaveFormat), needsInitialization, settings.EmbedImages);
	}

	/// <summary>
	/// Walks the direct children and recurses into nested groups. The result is the largest of the
	/// incoming value and each non-JPEG child image's larger DPI, where an image with default
	/// resolution counts as the incoming value. For example, with 96 coming in and a PNG at 150 by
	/// 300 dpi, max(150, 300) is 300, so the result is 300. A non-image shape, a JPEG image, an
	/// image without bytes, or a non-boundary node that is not a shape gives int.MaxValue.
	/// </summary>
	private static int GetMaxResolution(GroupShape group, int resolution)
	{
		foreach (Node childNode in group.GetChildNodes(NodeType.Any, isDeep: false))
		{
			if (childNode is Shape childShape)
			{
				int imageResolution = int.MaxValue;
				if (childShape.ShapeType == ShapeType.Image)
				{
					byte[] imageBytes = childShape.ImageData.ImageBytes;
					if (imageBytes != null && !ImageCodecHelper.IsJpegFormatBytes(imageBytes))
					{
						ImageInfo2 info = ImageCodecHelper.LoadFromBytes(imageBytes);
						imageResolution = ((info.HasDefaultResolution() ? resolution : Math.Max(MathUtil.RoundToInt(info.GetDpiX()), MathUtil.RoundToInt(info.GetDpiY()))));
					}
				}
				resolution = Math.Max(resolution, imageResolution);
			}
			else if (childNode is GroupShape)
			{
				resolution = GetMaxResolution((GroupShape)childNode, resolution);
			}
			else if (!NodeUtils.HasBoundaryType(childNode))
			{
				resolution = int.MaxValue;
			}
			// Once the sentinel is reached it stops the walk and passes out through every level of
			// recursion, because each caller checks for it too.
			if (resolution == int.MaxValue)
			{
				break;
			}
		}
		return resolution;
	}

	/// <summary>
	/// The warning is dropped when the document has no warning callback.
	/// </summary>
	private static void Warn(ShapeBase shape, WarningType type, string description)
	{
		IWarningCallback warningCallback = shape.Document.WarningCallback;
		if (warningCallback != null)
		{
			warningCallback.Warning(new WarningInfo(type, WarningSource.Image, description));
		}
	}

	/// <summary>
	/// A shape with no image data counts as compatible with JPEG.
	/// </summary>
	private static bool IsJpegIncompatible(Shape shape)
	{
		return shape.ImageData?.RequiresLossless() ?? false;
	}

	/// <summary>
	/// Works out the format from the embedded bytes, or else from bytes loaded through the source
	/// name. With neither bytes nor a valid source name, rendering is forced. When linked bytes
	/// come back empty, GenerateKey is called on the holder and the analysis continues.
	/// </summary>
	private static void AnalyzeImage(Shape shape, ShapeRenderer renderer, RandomKeyHolder state, ImageExportSettings settings)
	{
		if (ArrayUtil2.IsNotEmpty(shape.ImageData.ImageBytes))
		{
			state.mode = ImageCodecHelper.DetectFormat(shape.ImageData.ImageBytes);
		}
		else if (!StringHelper.IsValid(shape.ImageData.SourceFullName))
		{
			state.isActive = true;
		}
		else
		{
			state.data = shape.ImageData.LoadLinkedImageBytes();
			if (ArrayUtil2.IsNotEmpty(state.data))
			{
				state.mode = ImageCodecHelper.DetectFormat(state.data);
			}
			else
			{
				state.GenerateKey();
			}
		}
		if (state.isActive)
		{
			return;
		}
		CropRectangle crop = shape.ImageData.GetCropRectangle();
		// JPEG-family sources are left as they are only when the metafile format is EmfOrWmf.
		// Otherwise they are rendered as PNG, and crop and scale checks are skipped either way.
		if (ImageCodecHelper.IsJpegFormat(state.mode))
		{
			if (settings.MetafileFormat != HtmlMetafileFormat.EmfOrWmf)
			{
				state.isActive = true;
				state.mode = ImageFormat3.Png;
			}
			return;
		}
		if (!crop.IsZero())
		{
			if (!settings.ScaleToShapeSize && crop.HasPositive())
			{
				// The cropped bitmap is re-encoded in the detected format and becomes state.data,
				// so the crop is applied without rendering the shape.
				byte[] bytes = state.data ?? shape.ImageData.ImageBytes;
				using Bitmap2 croppedImage = crop.CropImage(bytes);
				using (MemoryStream memoryStream = new MemoryStream())
				{
					croppedImage.SaveAs(memoryStream, state.mode);
					state.data = memoryStream.ToArray();
					return;
				}
			}
			// Any other crop, including any crop when scaling to shape size, is left to the
			// renderer.
			state.isActive = true;
		}
		else if (settings.ScaleToShapeSize)
		{
			// An uncropped image is rendered only when scaling to shape size and its pixel size
			// differs from the target size, which uses the same resolution on both axes.
			ImageInfo2 info = ImageCodecHelper.LoadBytesAs(state.data ?? shape.ImageData.ImageBytes, state.mode);
			Size size = UnitConverter.PointsToPixels(renderer.SizeInPoints, settings.Scale, settings.Resolution, settings.Resolution);
			if (info.GetPixelSize() != size)
			{
				state.isActive = true;
			}
		}
	}

	/// <summary>
	/// Returns true for exactly six formats. For any other format, RenderPicture calls GenerateKey
	/// on the holder.
	/// </summary>
	private static bool IsWebFormat(ImageFormat3 format)
	{
		switch (format)
		{
		case ImageFormat3.Emf:
		case ImageFormat3.Wmf:
		case ImageFormat3.Jpeg:
		case ImageFormat3.Png:
		case ImageFormat3.Gif:
		case ImageFormat3.Svg:
			return true;
		default:
			return false;
		}
	}

	/// <summary>
	/// Any non-empty table on the Escher shape counts as formatting. Otherwise the properties are
	/// scanned, skipping ignored keys, and the first key that shows formatting returns true. Keys
	/// 256 to 259 always count, border keys count when visible, the listed boolean keys count when
	/// true, 4096 counts when flipped, and 129 to 191 count only with text content. Any remaining
	/// key counts unless IsRenderedProperty excludes it.
	/// </summary>
	private static bool HasFormattingToRender(ShapeBase shape)
	{
		if (!(shape.GetEscherShape() is EscherShapeBase escherShape) || escherShape.Table() == null || escherShape.Table().Count() <= 0)
		{
			DrawingDefaults properties = shape.GetShapeProperties();
			for (int i = 0; i < properties.Count(); i++)
			{
				int key = properties.KeyAt(i);
				if (IsIgnoredProperty(key))
				{
					continue;
				}
				object value = properties.ValueAt(i);
				if (key == 257 || key == 258 || key == 256 || key == 259)
				{
					return true;
				}
				if (key == 4106 || key == 4107 || key == 4108 || key == 4109)
				{
					if (((Border)value).IsVisible)
					{
						return true;
					}
				}
				else if (key == 508 || key == 443 || key == 441 || key == 442 || key == 317 || key == 318)
				{
					if ((bool)value)
					{
						return true;
					}
				}
				else if (key == 4096)
				{
					if ((FlipOrientation)value != FlipOrientation.None)
					{
						return true;
					}
				}
				else if (key >= 128 && key <= 191)
				{
					if (shape.HasTextContent())
					{
						return true;
					}
				}
				else if (key >= 512 && key <= 575)
				{
					// For any key from 512 to 575 the decision rests on property 574 alone,
					// whichever key in that range was found.
					object flag = properties[574];
					if (flag != null && (bool)flag)
					{
						return true;
					}
				}
				else if (IsRenderedProperty(key))
				{
					return true;
				}
			}
			return false;
		}
		return true;
	}

	/// <summary>
	/// Returns true for every key except the sixteen listed. Key 4102 is among them, so replacement
	/// image bytes alone never count as formatting.
	/// </summary>
	private static bool IsRenderedProperty(int key)
	{
		if (key != 4155 && key != 4102 && key != 4104 && key != 260 && key != 261 && key != 446 && key != 447 && key != 1988 && key != 1989 && key != 4122 && key != 1984 && key != 1985 && key != 1343 && key != 378 && key != 379)
		{
			return key != 380;
		}
		return false;
	}

	/// <summary>
	/// Returns true for keys 64 to 127, for the ranges 896 to 914, 919 to 922, 937 to 945, 949 to
	/// 959 and 4140 to 4146, and for the single keys listed. These keys are skipped before their
	/// values are read.
	/// </summary>
	private static bool IsIgnoredProperty(int key)
	{
		if ((key < 64 || key > 127) && key != 128 && key != 267 && key != 319 && key != 509 && key != 827 && key != 828 && key != 829 && key != 830 && key != 772 && (key < 896 || key > 914) && (key < 919 || key > 922) && (key < 937 || key > 945) && (key < 949 || key > 959) && key != 4157 && key != 897 && key != 4097 && key != 4098 && key != 4099 && key != 4103 && key != 4112 && key != 4113 && key != 4114 && key != 4115 && key != 4116 && key != 4117 && key != 4118 && key != 4119 && key != 4120 && key != 4124 && key != 4129 && key != 4130 && key != 4131 && key != 4132 && key != 4154 && (key < 4140 || key > 4146) && key != 4155)
		{
			return false;
		}
		return true;
	}

	/// <summary>
	/// When embed is true the result is a data URI, and when it is false the result is the name
	/// returned for a saved file.
	/// </summary>
	private string StoreImage(ShapeBase shape, byte[] bytes, int offset, int count, ImageFormat3 format, bool needsInitialization, bool embed)
	{
		if (!embed)
		{
			return SaveImageFile(shape, bytes, offset, count, format, needsInitialization);
		}
		return ToDataUri(shape, bytes, offset, count, format, needsInitialization);
	}

	private string ToDataUri(ShapeBase shape, byte[] bytes, int offset, int count, ImageFormat3 format, bool needsInitialization)
	{
		// ProcessImage still runs for the shape and format, but without the bytes. The URI is
		// built from a looked-up prefix, the format's display name, a second looked-up piece, and
		// the base64 of exactly count bytes starting at offset.
		imageOptions.ProcessImage(shape, format, needsInitialization);
		StringBuilder stringBuilder = new StringBuilder(StringTable2.Lookup(-2076231708));
		stringBuilder.Append(ControlKindTable.GetDisplayName(format));
		stringBuilder.Append(StringTable2.Lookup(-2076251632));
		stringBuilder.Append(Convert.ToBase64String(bytes, offset, count));
		return stringBuilder.ToString();
	}

	/// <summary>
	/// On a cache miss, ProcessImage stores the bytes and returns a name. Either way, the final
	/// name is cached, so the same key later returns it without a second ProcessImage.
	/// </summary>
	private string SaveImageFile(ShapeBase shape, byte[] bytes, int offset, int count, ImageFormat3 format, bool needsInitialization)
	{
		ShapeContext2 key = new ShapeContext2(bytes, offset, count);
		string text = imageCache[key];
		if (text == null)
		{
			text = imageOptions.ProcessImage(shape, bytes, offset, count, format, needsInitialization);
			if (nameGenerator != null)
			{
				string extension = ControlKindTable.GetDisplayName(format);
				// When a generator is present, its next name for the format's extension replaces
				// the name ProcessImage returned, and that generated name is the one cached.
				text = nameGenerator.NextNamed(extension);
			}
			imageCache.Add(key, text);
		}
		return text;
	}
}
