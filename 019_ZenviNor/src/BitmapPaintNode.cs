/*
 * Turns either a texture or an 8x8 hatch pattern into an image-based paint entry. The constructors
 * capture encoded image bytes, the pixel size and the tile size. WriteFields writes the dictionary
 * entries, the serialized Source and the transform, and WriteResources registers the image bytes
 * with Resolver before the base resources. Both constructors pass the bytes through RecolorImage
 * first, which may re-encode them with transparent pixels recolored.
 */
using System;
using System.IO;

internal sealed class BitmapPaintNode : BrushConverterBase
{
	private byte[] imageBytes;
	private int width;
	private int height;
	private bool fromTexture;
	private Transform2 transform;
	private int tileWidth;
	private int tileHeight;
	internal BitmapPaintNode(ConversionContext context, TextureData texture) : base(context)
	{
		ImageBuffer image = new ImageBuffer(texture);
		try
		{
			// JPEG textures keep their raw pixel data bytes. Any other format is re-encoded to PNG
			// through a memory stream.
			if (image.GetRawFormat() == ImageFormat.Jpeg)
			{
				imageBytes = texture.GetPixelData();
			}
			else
			{
				using (MemoryStream stream = new MemoryStream())
				{
					image.Save(stream, ImageFormat.Png);
					imageBytes = BinaryUtil.ReadStreamBytes(stream);
				}
			}
			imageBytes = RecolorImage(imageBytes);
			width = image.GetWidth();
			height = image.GetHeight();
			fromTexture = true;
			transform = texture.GetTransform();
			// With clamp wrapping, each tile side is twice the larger of the page and the image.
			// For example, a 100x50 image on a 600x800 page gives a 1200x1600 tile, so one tile
			// spans more than the page. Otherwise the tile matches the image size.
			if (texture.GetOwner() == WrapMode2.Clamp)
			{
				tileWidth = (int)(System.Math.Max(context.GetContext().GetPageSize().GetWidth(), width) * 2);
				tileHeight = (int)(System.Math.Max(context.GetContext().GetPageSize().GetHeight(), height) * 2);
			}
			else
			{
				tileWidth = width;
				tileHeight = height;
			}
		}
		finally
		{
			// The image is disposed even if encoding or reading the page size throws.
			image.Dispose();
		}
	}

	internal BitmapPaintNode(ConversionContext context, HatchEntityAdapter hatch) : base(context)
	{
		int size;
		imageBytes = RecolorImage(ResourceCache3.GetCachedBytes(hatch));
		// Hatch tiles and bounds are fixed at 8x8. fromTexture stays false and transform stays
		// unset for this path.
		tileWidth = (tileHeight = (size = 8));
		width = size;
		height = size;
	}

	internal override void WriteFields(OffsetTableWriter writer)
	{
		base.WriteFields(writer);
		writer.WriteEntry(ResourceStrings2.GetString(-922782854), 1);
		writer.WriteEntry(ResourceStrings2.GetString(-922782903), 3);
		writer.WriteEntry(ResourceStrings2.GetString(-922786058), new FloatRect(0f, 0f, (float)width, (float)height));
		writer.WriteEntry(ResourceStrings2.GetString(-922782937), tileWidth);
		writer.WriteEntry(ResourceStrings2.GetString(-922782934), tileHeight);
		writer.WriteRaw(ResourceStrings2.GetString(-922786100));
		writer.WriteOpenMarker();
		Source.Serialize(writer);
		writer.WriteCloseMarker();
		ApplyTransform(writer);
	}

	public override void WriteResources(OffsetTableWriter writer)
	{
		// The bounds passed here are the pixel size, the same rectangle that WriteFields wrote.
		Resolver.AddImage(imageBytes, (Margins4)null, new FloatRect(0f, 0f, (float)width, (float)height), (ColorRange)null, fromTexture, (BitmapTexture)null);
		base.WriteResources(writer);
	}

	[System.Runtime.CompilerServices.SpecialName]
	protected override int GetCount()
	{
		return 1;
	}

	[System.Runtime.CompilerServices.SpecialName]
	protected override Transform2 GetBaseTransform()
	{
		return transform;
	}

	private byte[] RecolorImage(byte[] bytes)
	{
		// Recolors only when transparency replacement is on or no background color is configured.
		// In any other case the bytes are returned untouched.
		if (GetContext().GetOptions().IsTransparencyReplaced() || GetContext().GetOptions().GetBackgroundColor() == (ArgbColor3)null)
		{
			ImageBuffer image = new ImageBuffer(bytes);
			try
			{
				image.RecolorTransparentPixels(GetContext().GetOptions().GetBackgroundColor());
				using (MemoryStream stream = new MemoryStream())
				{
					// Re-encoding keeps JPEG input as JPEG and writes everything else as PNG.
					if (image.GetRawFormat() == ImageFormat.Jpeg)
					{
						image.Save(stream, ImageFormat.Jpeg);
					}
					else
					{
						image.Save(stream, ImageFormat.Png);
					}
					bytes = stream.ToArray();
				}
			}
			finally
			{
				image.Dispose();
			}
		}
		return bytes;
	}
}
