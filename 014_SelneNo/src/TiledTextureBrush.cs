/*
 * Pattern brush that tiles an image. An image texture brush becomes JPEG or PNG bytes with its
 * transform and a wrap-dependent tile step, while a hatch brush becomes a cached 8×8 block, and
 * both pass through background filling. WriteContent emits the bounding box, step sizes, resources
 * and transform.
 */
using System.Drawing.Drawing2D;
using System.IO;

internal sealed class TiledTextureBrush : BrushHandle
{
	private byte[] imageData;

	private int imageWidth;

	private int imageHeight;

	private bool interpolate;

	private Transform2D transform;

	private int tileWidth;

	private int tileHeight;

	protected override int GetKindName()
	{
		return 1;
	}

	protected override Transform2D GetTransform()
	{
		return transform;
	}

	internal override void WriteContent(IndexTableWriter writer)
	{
		base.WriteContent(writer);
		writer.WriteEntry(StringTable.GetString(1522550865), 1);
		writer.WriteEntry(StringTable.GetString(1522550848), 3);
		writer.WriteEntry(StringTable.GetString(1522555494), new System.Drawing.RectangleF(0f, 0f, imageWidth, imageHeight));
		writer.WriteEntry(StringTable.GetString(1522550834), tileWidth);
		writer.WriteEntry(StringTable.GetString(1522550817), tileHeight);
		writer.WriteKey(StringTable.GetString(1522555480));
		writer.BeginDictionary();
		resources.Write(writer);
		writer.EndDictionary();
		WriteTransform(writer);
	}

	public override void WriteTo(IndexTableWriter writer)
	{
		// The image is drawn at its pixel size at the origin before the base class writes.
		converter.DrawImage(imageData, null, new System.Drawing.RectangleF(0f, 0f, imageWidth, imageHeight), null, interpolate, null);
		base.WriteTo(writer);
	}

	internal TiledTextureBrush(RenderContext3 context, ImageTextureBrush brush)
		: base(context)
	{
		using ImageWrapper image = new ImageWrapper(brush);
		if (image.GetFormat() == ContentKind.Jpeg)
		{
			imageData = brush.GetImageData();
		}
		else
		{
			using MemoryStream memoryStream = new MemoryStream();
			image.Save(memoryStream, ContentKind.Png);
			imageData = GeneralUtils.ReadAllBytes(memoryStream);
		}
		imageData = PrepareImageData(imageData);
		imageWidth = image.GetWidth();
		imageHeight = image.GetHeight();
		interpolate = true;
		transform = brush.GetTransform();
		if (brush.GetWrapMode() == WrapMode.Clamp)
		{
			// Clamp mode spaces tiles at twice the larger of page and image size, so with a
			// 600-wide page and a 100-wide image the step is 1200 and the next copy falls past the
			// page edge.
			tileWidth = (int)(System.Math.Max(context.GetDocument().GetPageSize().GetWidth(), (float)imageWidth) * 2f);
			tileHeight = (int)(System.Math.Max(context.GetDocument().GetPageSize().GetHeight(), (float)imageHeight) * 2f);
		}
		else
		{
			tileWidth = imageWidth;
			tileHeight = imageHeight;
		}
	}

	internal TiledTextureBrush(RenderContext3 context, HatchBrush2 brush)
		: base(context)
	{
		imageData = PrepareImageData(BlockCache.GetCachedBlock(brush));
		// Hatch patterns use an 8×8 image and step, with interpolation off and no transform.
		tileWidth = (imageWidth = 8);
		tileHeight = (imageHeight = 8);
	}

	private byte[] PrepareImageData(byte[] data)
	{
		// Data is returned unchanged only when transparency filling is off and a background color
		// is set; otherwise transparent pixels are filled and the image is re-saved in its own
		// JPEG or PNG kind.
		if (!GetContext().GetOptions().IsTransparencyFillEnabled() && GetContext().GetOptions().GetBackgroundColor() != null)
		{
			return data;
		}
		using ImageWrapper image = new ImageWrapper(data);
		image.FillTransparentPixels(GetContext().GetOptions().GetBackgroundColor());
		using MemoryStream memoryStream = new MemoryStream();
		if (image.GetFormat() == ContentKind.Jpeg)
		{
			image.Save(memoryStream, ContentKind.Jpeg);
		}
		else
		{
			image.Save(memoryStream, ContentKind.Png);
		}
		return memoryStream.ToArray();
	}
}
