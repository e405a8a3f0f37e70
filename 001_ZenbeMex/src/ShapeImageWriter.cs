/*
 * Writes one picture, taken from a shape's image data or from raw bytes, as an RTF group through
 * the writer's formatter. WriteImage opens the group and may write shape properties and convert
 * the image format. It then writes borders, the blip type, sizes, scale and crop values, an id,
 * the hash and the data before closing the group. Crop and goal sizes come from the constructors,
 * and CreateFromShape overrides the vertical crop afterwards. Scaling is written as percentages
 * when they fit a range, otherwise as pre-scaled sizes with 100 percent.
 */
using System;
using System.IO;
using ZenbeMex;
using ZenbeMex.Drawing;

internal sealed class ShapeImageWriter
{
	private readonly RtfFontTableWriter writer;
	private readonly ShapeBase shape;
	/// <summary>
	/// Selects properties.ejdr instead of ejdq when shape properties are written.
	/// </summary>
	private bool createdFromShape;
	private byte[] imageBytes;
	private CompressionMethod imageType;
	private ImageInfo3 imageInfo;

	private readonly int goalWidth;

	private readonly int goalHeight;

	private readonly int cropLeft;

	private readonly int cropRight;

	private int cropTop;

	private int cropBottom;

	private readonly BorderCollection borders;

	private ShapeImageWriter(RtfFontTableWriter output)
	{
		writer = output;
	}

	internal ShapeImageWriter(RtfFontTableWriter output, ShapeBase source) : this(output)
	{
		shape = source;

		Shape imageShape = shape as Shape;

		if (imageShape != null && imageShape.femh())
		{
			ImageData data = imageShape.ImageData;

			SetImageBytes(data.ImageBytes);

			borders = data.Borders;

			// Each crop value is multiplied by the image's evvn (horizontal) or evvo (vertical)
			// value and rounded: a CropLeft of 0.1 with evvn 400 gives 40. Without image data the
			// crops stay zero and borders stays null.
			cropLeft = MathUtil.adym(imageInfo.evvn() * data.CropLeft);
			cropRight = MathUtil.adym(imageInfo.evvn() * data.CropRight);

			cropTop = MathUtil.adym(imageInfo.evvo() * data.CropTop);
			cropBottom = MathUtil.adym(imageInfo.evvo() * data.CropBottom);
		}

		// The goal size comes from the shape's size in points, converted by PointConverter.dosp,
		// whether or not the shape has image data.
		System.Drawing.SizeF size = shape.SizeInPoints;
		goalWidth = PointConverter.dosp(size.Width);
		goalHeight = PointConverter.dosp(size.Height);
	}

	internal ShapeImageWriter(RtfFontTableWriter output, byte[] bytes) : this(output)
	{
		SetImageBytes(bytes);
		// Raw bytes take their goal size from the image itself, so with no crop the computed scale
		// is 100 percent.
		goalWidth = imageInfo.evvn();
		goalHeight = imageInfo.evvo();
	}

	private void SetImageBytes(byte[] bytes)
	{
		imageBytes = bytes;

		imageType = BytesHelper.abom(imageBytes);
		imageInfo = BytesHelper.abon(imageBytes);
	}

	internal static ShapeImageWriter CreateFromShape(RtfFontTableWriter output, ShapeBase source)
	{
		ShapeImageWriter result = new ShapeImageWriter(output, source);
		result.createdFromShape = true;

		// Top is set to minus and bottom to plus the goal height; the two cancel in ComputeScale,
		// so the vertical scale is goalHeight divided by the full image height.
		result.cropTop = -result.goalHeight;
		result.cropBottom = result.goalHeight;
		return result;
	}

	// Returns true when the image type or the computed scale cannot be written as scaling percentages.
	private bool UseFallbackScaling(System.Drawing.Size scale)
	{
		// Bitmap images always take the fallback; any other type needs both percentages between 10
		// and 6553. Fitting 2000 units into a goal of 100 gives 5 and falls back.
		return imageType == CompressionMethod.Bmp || scale.Width > 6553 || scale.Height > 6553 || scale.Width < 10 || scale.Height < 10;
	}

	internal void WriteImage(bool writeShapeProperties, bool convertToMetafile, kch blipId)
	{
		RtfFormatter formatter = writer.GetFormatter();

		formatter.bjzb(StringTable.cgza(1247302311));

		if (writeShapeProperties && shape != null)
		{
			formatter.bjzb(StringTable.cgza(1247401616));
			tzp properties = new tzp(writer);

			if (createdFromShape)
			{
				properties.ejdr(shape);
			}
			else
			{
				properties.ejdq(shape);
			}

			formatter.bjzi();
		}

		// Raster images become Emf here, and the next step turns any Emf into Wmf, so this option
		// ends with Wmf data.
		if (convertToMetafile)
		{
			ConvertToMetafile();
		}

		if (imageType == CompressionMethod.Emf)
		{
			imageBytes = BytesHelper.abpt(imageBytes);
			imageType = CompressionMethod.Wmf;
		}

		if (borders != null)
		{
			WriteBorders();
		}

		// Written with the shape's WordArt state, or false when there is no shape.
		formatter.bjza(StringTable.cgza(1247290935), shape != null && shape.IsWordArt);

		if (imageBytes != null)
		{
			WriteBlipType(imageType);

			// Falls back to the goal size when the image reports no size.
			int width = imageInfo.evvn() > 0 ? imageInfo.evvn() : goalWidth;
			int height = imageInfo.evvo() > 0 ? imageInfo.evvo() : goalHeight;

			System.Drawing.Size scale = ComputeScale(width, height, cropLeft, cropRight, cropTop, cropBottom);

			if (UseFallbackScaling(scale))
			{
				// In the fallback, the size is written pre-multiplied by these ratios, the crops
				// are scaled by the same ratios, and the scale is fixed at 100.
				double scaleX = (double)goalWidth / (width - cropLeft - cropRight);
				double scaleY = (double)goalHeight / (height - cropTop - cropBottom);

				WriteScaledSize(scaleX, scaleY, width, height);
			}
			else
			{
				int left = cropLeft, right = cropRight, top = cropTop, bottom = cropBottom;

				// Halves size and crops together until both sides are at most 31680, then
				// recomputes the scale: 70000 by 40000 becomes 35000 by 20000, then 17500 by
				// 10000, and the scale roughly doubles at each step.
				while (width > 31680 || height > 31680)
				{
					width /= 2;
					height /= 2;

					left /= 2;
					right /= 2;

					top /= 2;
					bottom /= 2;
				}

				scale = ComputeScale(width, height, left, right, top, bottom);
				WriteSize(width, height, scale.Width, scale.Height);
				WriteCrop(left, right, top, bottom);
			}

			// The uid is the explicit blipId when given, otherwise the first four bytes of the
			// hash read big-endian.
			byte[] hash = hvs.bvoo(imageBytes).cdrb();
			int uid = blipId != kch.Unspecified ? (int)blipId : ReadBigEndianInt32(hash);

			formatter.bjza(StringTable.cgza(1247293279), uid);

			// Only Wmf output writes evvg from the image info, as an int.
			if (imageType == CompressionMethod.Wmf)
			{
				formatter.bjza(StringTable.cgza(1247401607), (int)imageInfo.evvg());
			}

			formatter.bjzb(StringTable.cgza(1247401584));
			formatter.bjza(hash);
			formatter.bjzi();

			// The data written is BytesHelper.abps applied to the bytes, after the hash has been
			// written in its own group.
			byte[] data = BytesHelper.abps(imageBytes);

			formatter.bjza(data);
		}
		else if (goalWidth > 0 && goalHeight > 0)
		{
			WriteBlipType(CompressionMethod.Wmf);

			formatter.bjza(StringTable.cgza(1247291402), goalWidth);
			formatter.bjza(StringTable.cgza(1247293418), goalHeight);
			formatter.bjza(BytesHelper.abom(goalWidth, goalHeight));
		}
		else
		{
			WriteBlipType(CompressionMethod.Png);
		}

		formatter.bjzi();
	}

	private System.Drawing.Size ComputeScale(double width, double height, int left, int right, int top, int bottom)
	{
		// Goal size as a percentage of the cropped source size, rounded: a goal of 200 over a
		// source of 400 with no crop gives 50.
		double ratioX = goalWidth / (width - left - right);
		int scaleX = MathUtil.adym(100d * ratioX);

		double ratioY = goalHeight / (height - top - bottom);
		int scaleY = MathUtil.adym(100d * ratioY);

		return new System.Drawing.Size(scaleX, scaleY);
	}

	private void WriteScaledSize(double scaleX, double scaleY, int sourceWidth, int sourceHeight)
	{
		int width = MathUtil.adym(scaleX * sourceWidth);
		int height = MathUtil.adym(scaleY * sourceHeight);

		WriteSize(width, height, 100, 100);
		WriteScaledCrop(scaleX, scaleY);
	}

	private void WriteScaledCrop(double scaleX, double scaleY)
	{
		WriteCrop(MathUtil.adym(scaleX * cropLeft), MathUtil.adym(scaleX * cropRight), MathUtil.adym(scaleY * cropTop),
				MathUtil.adym(scaleY * cropBottom));
	}

	private void WriteCrop(int left, int right, int top, int bottom)
	{
		RtfFormatter formatter = writer.GetFormatter();

		formatter.bjza(StringTable.cgza(1247293386), left);
		formatter.bjza(StringTable.cgza(1247293370), right);
		formatter.bjza(StringTable.cgza(1247293354), top);
		formatter.bjza(StringTable.cgza(1247293338), bottom);
	}

	// Converts raster images to a metafile.
	private void ConvertToMetafile()
	{
		// Only Png, Jpeg, Gif, Tiff and Icon are converted; the bitmap is disposed even if saving
		// fails.
		CompressionMethod type = imageType;

		if (type == CompressionMethod.Png || type == CompressionMethod.Jpeg || type == CompressionMethod.Gif || type == CompressionMethod.Tiff || type == CompressionMethod.Icon)
		{
			Bitmap image = new Bitmap(imageBytes);

			try
			{
				MemoryStream stream = new MemoryStream();

				image.efjc(stream, CompressionMethod.Emf);

				imageBytes = stream.ToArray();
				imageType = CompressionMethod.Emf;
			}
			finally
			{
				((IDisposable)image).Dispose();
			}
		}
	}

	private void WriteSize(int width, int height, int scaledWidth, int scaledHeight)
	{
		RtfFormatter formatter = writer.GetFormatter();

		// Writes the two ToScalePercent values, then the raw width and height, then the scale
		// percentages.
		formatter.bjza(StringTable.cgza(1247291426), ToScalePercent(width));
		formatter.bjza(StringTable.cgza(1247291422), ToScalePercent(height));

		formatter.bjza(StringTable.cgza(1247291402), width);
		formatter.bjza(StringTable.cgza(1247293418), height);

		formatter.bjza(StringTable.cgza(1247293322), scaledWidth);
		formatter.bjza(StringTable.cgza(1247293305), scaledHeight);
	}

	// Converts to the percentage used by the scaling commands.
	private static int ToScalePercent(int value)
	{
		// Multiplies the PointConverter.doss result by 100 and rounds.
		return MathUtil.adym(PointConverter.doss(value) * 100d);
	}

	// Reads the first four bytes as a big-endian 32-bit integer.
	private static int ReadBigEndianInt32(byte[] bytes)
	{
		// Bytes 01 02 03 04 give 0x01020304; a first byte of 0x80 or more gives a negative number.
		return bytes[0] << 24 | bytes[1] << 16 | bytes[2] << 8 | bytes[3];
	}

	private void WriteBorders()
	{
		WriteBorder(BorderType.Left, StringTable.cgza(1247294724));
		WriteBorder(BorderType.Right, StringTable.cgza(1247294685));
		WriteBorder(BorderType.Top, StringTable.cgza(1247294664));
		WriteBorder(BorderType.Bottom, StringTable.cgza(1247294625));
	}

	private void WriteBorder(BorderType type, string keyword)
	{
		// Only visible borders are written, each as its keyword followed by mku.cutu.
		Border border = borders[type];

		if (border.IsVisible)
		{
			writer.GetFormatter().bjza(keyword);
			mku.cutu(writer, border);
		}
	}

	// Writes the command describing how the picture bytes are stored.
	private void WriteBlipType(CompressionMethod type)
	{
		// Emf, Gif, Tiff, Icon and other types write no blip command; by this point WriteImage has
		// already turned any Emf into Wmf.
		switch (type)
		{
			case CompressionMethod.Bmp:
				writer.GetFormatter().bjza(StringTable.cgza(1247401575));
				break;
			case CompressionMethod.Wmf:
				writer.GetFormatter().bjza(StringTable.cgza(1247401552));
				break;
			case CompressionMethod.Jpeg:
				writer.GetFormatter().bjza(StringTable.cgza(1247401542));
				break;
			case CompressionMethod.Png:
				writer.GetFormatter().bjza(StringTable.cgza(1247401527));
				break;
			case CompressionMethod.Pict:
				writer.GetFormatter().bjza(StringTable.cgza(1247401511));
				break;
			default:
				break;
		}
	}
}
