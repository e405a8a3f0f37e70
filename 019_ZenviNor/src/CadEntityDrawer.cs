/*
 * Turns brush objects into records added to the shared item cache. Solid fills select or register
 * a pen colour. Hatches become a levels entry whose mode, value and angle come from a pattern
 * table scaled by the footer's two points. Textures are cropped, quantized to an indexed BMP and
 * emitted as index, data and levels tags. The inherited sourceDocument supplies pen, palette,
 * matrix and footer, and itemCache receives each record in creation order.
 */
using System;
using System.IO;

internal sealed class CadEntityDrawer : DocumentTableBase
{
	/// <summary>
	/// Compared with each solid fill's kind; only the constructor assigns it, so any kind other
	/// than 0 adds a neutral levels entry.
	/// </summary>
	private int currentKind;

	/// <summary>
	/// Colour a solid fill is compared with before the pen is called; starts as Black.
	/// </summary>
	private ArgbColor3 currentColor;

	/// <summary>
	/// Index written into a texture's IntTag and its mode-22 levels entry; grows by one per
	/// texture.
	/// </summary>
	private int imageCounter;

	public CadEntityDrawer(IRenderContext sm)
		: base(sm)
	{
		currentKind = 0;
		currentColor = ArgbColor3.Black;
		imageCounter = 0;
	}

	public void Draw(Brush3 brush, bool register)
	{
		// Brushes of any other type produce no output.
		if (brush is SolidFill)
		{
			SolidFill fill = (SolidFill)brush;
			if (!fill.GetShape().Equals(currentColor))
			{
				SetColor(fill.GetShape(), register);
			}
			if ((int)fill.GetKind() != currentKind)
			{
				// A kind mismatch queues a levels entry built from EntityColor.None's lookup, with
				// value and offset both 0.
				AddLevels(EntityColor.None, 0f, 0f);
			}
		}
		else if (brush is HatchEntityAdapter)
		{
			ApplyHatch((HatchEntityAdapter)brush);
		}
		else if (brush is TextureData)
		{
			DrawTexture((TextureData)brush);
		}
	}

	public void OnRefresh(bool refresh)
	{
	}

	private void SetColor(ArgbColor3 color, bool register)
	{
		if (register)
		{
			sourceDocument.GetPen().RegisterItem(color, true);
		}
		else
		{
			sourceDocument.GetPen().SelectItem(color);
		}
	}

	private void ApplyHatch(HatchEntityAdapter hatch)
	{
		// Slot 0 is the mode, slot 1 the value and slot 2 the angle; -1 and 361 are the unset
		// markers tested below.
		float[] parameters = GetHatchParameters((int)hatch.GetPattern());
		sourceDocument.GetPalette().eyqo(sourceDocument.GetPalette().eyqn(0.05f));
		LevelsAdjustment levels = new LevelsAdjustment();
		levels.SetModeIndex((int)parameters[0]);
		if (parameters[1] > 0f)
		{
			levels.__n3e6324a8d9a6cbed3dd31be9(parameters[1]);
		}
		// Patterns 0, 32, 4 and 43 keep 361, so no offset is set, while patterns 25, 27 and 29
		// still set offset 0.
		if (parameters[2] != 361f)
		{
			levels.SetOffset(parameters[2]);
		}
		levels.IsEnabled = true;
		itemCache.dlqc(levels);
		// The hatch's secondary boundary colour is registered after the levels entry is queued,
		// not only selected.
		SetColor(hatch.GetSecondaryBoundary(), true);
	}

	private void DrawTexture(TextureData texture)
	{
		bool footerOpen = sourceDocument.GetFooter().azcp();
		// When azcp() reports true, azcb is called before the image tags and azca after them, so
		// the tags sit between that pair.
		if (footerOpen)
		{
			sourceDocument.GetFooter().azcb();
		}
		byte[] imageData = ExtractImageData(texture);
		RasterImage3 image = (RasterImage3)Canvas2.OpenStream(new MemoryStream(imageData));
		int bitsPerPixel = Canvas2.GetNativeId(image.GetHandle());
		// Depths 2 to 7 are raised to 8; depth 1 skips the palette calls and sets data[0] to 0.
		if (bitsPerPixel > 1 && bitsPerPixel < 8)
		{
			bitsPerPixel = 8;
		}
		int headerSize = 54;
		if (bitsPerPixel != 1)
		{
			sourceDocument.GetMatrix().cpxa(image);
			sourceDocument.GetMatrix().WritePaletteEntries(image.GetTransform());
		}
		// Pixel bytes start after 54 bytes plus 4 per palette entry, e.g. 256 entries give 54 +
		// 1024 = 1078.
		headerSize = 54 + image.GetTransform().egvx().Length * 4;
		int pixelLength = imageData.Length - headerSize;
		// Only textures whose minimum value exceeds 0.1 get a FlagSetting of 0 before the index
		// tag.
		if (texture.GetMinimumValue() > 0.1f)
		{
			FlagSetting flag = new FlagSetting();
			flag.Value(0);
			flag.IsEnabled = true;
			itemCache.dlqc(flag);
		}
		IntTag indexTag = new IntTag();
		indexTag.SetValue(imageCounter);
		indexTag.IsEnabled = true;
		itemCache.dlqc(indexTag);
		PositiveIntTag dataTag = new PositiveIntTag();
		// An 8-byte prefix precedes the pixels: a BMP with 4096 pixel bytes after its header gives
		// dataLength 4104.
		int dataLength = 8 + pixelLength;
		dataTag.SetValue(dataLength);
		byte[] data = new byte[dataLength];
		data[0] = 1;
		if (bitsPerPixel == 1)
		{
			data[0] = 0;
		}
		data[1] = 0;
		data[2] = (byte)bitsPerPixel;
		data[3] = 0;
		byte[] buffer = new byte[2];
		// BinaryWriter writes the short low byte first, so taking buffer[1] then buffer[0] stores
		// height high byte first: 64 (0x0040) becomes 0x00, 0x40.
		new BinaryWriter(new MemoryStream(buffer)).Write((short)image.GetHeight());
		data[4] = buffer[1];
		data[5] = buffer[0];
		new BinaryWriter(new MemoryStream(buffer)).Write((short)image.GetWidth());
		data[6] = buffer[1];
		data[7] = buffer[0];
		// The copy below reads imageData, so the image is no longer needed here.
		image.Dispose();
		Array.Copy(imageData, headerSize, data, 8, pixelLength);
		dataTag.SetData(data);
		dataTag.IsEnabled = true;
		itemCache.dlqc(dataTag);
		if (footerOpen)
		{
			sourceDocument.GetFooter().azca();
		}
		LevelsAdjustment levels = new LevelsAdjustment();
		// This entry points back to the data tag through imageCounter, which is why the counter is
		// incremented only after it is queued.
		levels.SetModeIndex(22);
		levels.__n3e6324a8d9a6cbed3dd31be9(imageCounter);
		levels.IsEnabled = true;
		itemCache.dlqc(levels);
		imageCounter++;
	}

	private void AddLevels(EntityColor color, float value, float offset)
	{
		LevelsAdjustment levels = new LevelsAdjustment();
		levels.SetModeIndex(LookupTable3.GetLookup(color));
		levels.__n3e6324a8d9a6cbed3dd31be9(value);
		levels.SetOffset(offset);
		levels.IsEnabled = true;
		itemCache.dlqc(levels);
	}

	private float[] GetHatchParameters(int pattern)
	{
		float[] parameters = new float[3] { 0f, -1f, 361f };
		Offset2D start = sourceDocument.GetFooter().azcn();
		Offset2D end = sourceDocument.GetFooter().azco();
		// Example: a scaled distance of 224 gives 224 / 100 / 0.32 / 7 = 1, so pattern 25 gets
		// value 2 and pattern 29 gets 0.5.
		float spacing = LayoutMath.ScaleByPointZeroSeven(LayoutMath.DistanceBetweenPoints(start.GetX(), end.GetX(), start.GetY(), end.GetY())) / 100f / 0.32f / 7f;
		// Mode 3 scales spacing by 2, 1, 0.75 or 0.5 at angles 0, 90, 45 or 135; mode 4 uses
		// spacing as is; patterns 6 to 17 use fixed values 5 to 90; unlisted patterns return the
		// defaults.
		switch (pattern)
		{
		case 0:
		case 32:
			parameters[0] = 3f;
			parameters[1] = spacing;
			break;
		case 25:
			parameters[0] = 3f;
			parameters[1] = spacing * 2f;
			parameters[2] = 0f;
			break;
		case 27:
			parameters[0] = 3f;
			parameters[1] = spacing * 0.75f;
			parameters[2] = 0f;
			break;
		case 29:
			parameters[0] = 3f;
			parameters[1] = spacing * 0.5f;
			parameters[2] = 0f;
			break;
		case 1:
		case 33:
			parameters[0] = 3f;
			parameters[1] = spacing;
			parameters[2] = 90f;
			break;
		case 24:
			parameters[0] = 3f;
			parameters[1] = spacing * 2f;
			parameters[2] = 90f;
			break;
		case 26:
			parameters[0] = 3f;
			parameters[1] = spacing * 0.75f;
			parameters[2] = 90f;
			break;
		case 28:
			parameters[0] = 3f;
			parameters[1] = spacing * 0.5f;
			parameters[2] = 90f;
			break;
		case 2:
		case 22:
		case 30:
			parameters[0] = 3f;
			parameters[1] = spacing;
			parameters[2] = 45f;
			break;
		case 18:
			parameters[0] = 3f;
			parameters[1] = spacing * 2f;
			parameters[2] = 45f;
			break;
		case 20:
			parameters[0] = 3f;
			parameters[1] = spacing * 0.5f;
			parameters[2] = 45f;
			break;
		case 3:
		case 23:
		case 31:
			parameters[0] = 3f;
			parameters[1] = spacing;
			parameters[2] = 135f;
			break;
		case 19:
			parameters[0] = 3f;
			parameters[1] = spacing * 2f;
			parameters[2] = 135f;
			break;
		case 21:
			parameters[0] = 3f;
			parameters[1] = spacing * 0.5f;
			parameters[2] = 135f;
			break;
		case 4:
		case 43:
			parameters[0] = 4f;
			parameters[1] = spacing;
			break;
		case 5:
		case 44:
			parameters[0] = 4f;
			parameters[1] = spacing;
			parameters[2] = 45f;
			break;
		case 6:
			parameters[0] = 10f;
			parameters[1] = 5f;
			break;
		case 7:
			parameters[0] = 10f;
			parameters[1] = 10f;
			break;
		case 8:
			parameters[0] = 10f;
			parameters[1] = 20f;
			break;
		case 9:
			parameters[0] = 10f;
			parameters[1] = 25f;
			break;
		case 10:
			parameters[0] = 10f;
			parameters[1] = 30f;
			break;
		case 11:
			parameters[0] = 10f;
			parameters[1] = 40f;
			break;
		case 12:
			parameters[0] = 10f;
			parameters[1] = 50f;
			break;
		case 13:
			parameters[0] = 10f;
			parameters[1] = 60f;
			break;
		case 14:
			parameters[0] = 10f;
			parameters[1] = 70f;
			break;
		case 15:
			parameters[0] = 10f;
			parameters[1] = 75f;
			break;
		case 16:
			parameters[0] = 10f;
			parameters[1] = 80f;
			break;
		case 17:
			parameters[0] = 10f;
			parameters[1] = 90f;
			break;
		}
		return parameters;
	}

	private byte[] ExtractImageData(TextureData texture)
	{
		RasterImage3 source = null;
		try
		{
			source = (RasterImage3)Canvas2.OpenStream(new MemoryStream(texture.GetPixelData()));
		}
		catch (ArgumentNullException)
		{
		}
		// A null source arises only when OpenStream threw ArgumentNullException; this throw is
		// outside the try below, so it isn't wrapped again.
		if (source == null)
		{
			throw new Exception(ResourceStrings2.GetString(-922806789));
		}
		bool needsQuantize = false;
		// Sources that aren't indexed get the Quantize observer on the cropped copy before it is
		// saved.
		if (!PageImageWriter.IsIndexedFormat(source.GetHandle()))
		{
			needsQuantize = true;
		}
		int[] crop = GetCropRect(texture, source.GetWidth(), source.GetHeight());
		RasterImage3 target = null;
		try
		{
			// With crop origin 0,0 a 100x80 image yields a 64x64 32bpp target, since both far
			// entries hold the square side.
			target = new RasterImage3(Math.Abs(crop[2] - crop[0]), Math.Abs(crop[3] - crop[1]), PixelFormat3.Format32bppRgb);
			using (RenderBridge bridge = RenderBridge.FromHandle(target))
			{
				bridge.Blit(source, new FloatRect(new Offset2D(crop[0], crop[1]), new FloatPoint((float)(crop[2] - crop[0]), (float)(crop[3] - crop[1]))));
			}
			if (needsQuantize)
			{
				target.AddObserver(CompressionKind3.Quantize);
			}
			MemoryStream memoryStream = new MemoryStream();
			target.Write6(memoryStream, ImageFormatId.GetBmp());
			return ConvertToIndexed(memoryStream.ToArray());
		}
		catch (Exception ex)
		{
			// Failures while cropping or encoding are rethrown with the source's GetUnit() in the
			// message and the original as inner exception.
			throw new Exception(ResourceStrings2.GetString(-922806910) + source.GetUnit().ToString() + ResourceStrings2.GetString(-922806943), ex);
		}
		finally
		{
			// target stays null if its constructor threw; source is disposed on every path that
			// reaches here.
			if (target != null)
			{
				target.Dispose();
			}
			source.Dispose();
		}
	}

	/// <summary>
	/// Reloads the BMP bytes as a bitmap, quantizes them with OctreeQuantizer(255, 8) and returns
	/// the indexed result as BMP bytes, whose palette DrawTexture then reads.
	/// </summary>
	[System.Security.SecuritySafeCritical]
	private byte[] ConvertToIndexed(byte[] bitmapData)
	{
		RasterImage3 source = new ImageBuffer(bitmapData).GetBitmap();
		OctreeQuantizer quantizer = new OctreeQuantizer(255, 8);
		using (RasterImage3 indexed = quantizer.RenderToIndexed(source))
		{
			MemoryStream memoryStream = new MemoryStream();
			indexed.Write6(memoryStream, ImageFormatId.GetBmp());
			// MemoryStream.ToArray still returns the contents after Close.
			memoryStream.Close();
			return memoryStream.ToArray();
		}
	}

	private int[] GetCropRect(TextureData texture, int width, int height)
	{
		int[] rect = new int[4] { 0, 0, width, height };
		FloatRect bounds = texture.GetSampleFormat();
		// The texture's own rectangle is used when it has positive area (HasPositiveArea is false
		// then); otherwise the whole image is used.
		if (!bounds.HasPositiveArea())
		{
			rect[0] = (int)texture.GetSampleFormat().GetX();
			rect[1] = (int)texture.GetSampleFormat().GetY();
			rect[2] = (int)texture.GetSampleFormat().GetWidth();
			rect[3] = (int)texture.GetSampleFormat().GetHeight();
		}
		width = rect[2];
		height = rect[3];
		// The square side comes from the smaller size: 100x80 gives 80, rounded to 64 for both
		// rect[2] and rect[3].
		int smaller = ((width > height) ? height : width);
		int side = RoundToPowerOfTwo(smaller);
		rect[2] = side;
		rect[3] = side;
		return rect;
	}

	private int RoundToPowerOfTwo(int size)
	{
		// Sizes 2 to 31 round down to 2, 4, 8 or 16, e.g. 20 gives 16; 32 and above give 64, as do
		// sizes below 2.
		if (size >= 2 && size < 4)
		{
			return 2;
		}
		if (size >= 4 && size < 8)
		{
			return 4;
		}
		if (size >= 8 && size < 16)
		{
			return 8;
		}
		if (size >= 16 && size < 32)
		{
			return 16;
		}
		if (size >= 32)
		{
			return 64;
		}
		return 64;
	}
}
