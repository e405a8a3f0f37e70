using System;
using System.Collections.Generic;
using System.IO;
using ZenviNor;
using ZenviNor.FileFormats.Dwf.Whip.Objects.Drawable;

/// <summary>
/// Converts DWF raster images to bitmap textures.
/// </summary>
internal sealed class DwfWhipImageConverter : IDwfDrawableVisitor, IDrawableConverter
{
	/// <summary>
	/// Converts raster image to a bitmap texture.
	/// </summary>
	/// <param name="dwfDrawable">Raster image.</param>
	/// <param name="rasterConversionContext">Conversion context.</param>
	/// <returns><see cref="BitmapTexture"/> instance, or <c>null</c> if the image can not be converted.</returns>
	public NodeBase5 VisitDrawable(DwfWhipDrawable dwfDrawable, DwfPageRenderer rasterConversionContext)
	{
		// The cast throws for any drawable that is not a DWF image, and that throw happens before
		// the try block.
		DwfWhipImageBase imageBase = (DwfWhipImageBase)dwfDrawable;
		int cols = 0;
		int rows = 0;
		Vector3D2 corner1 = new Vector3D2(imageBase.MinCorner.X, imageBase.MinCorner.Y);
		Vector3D2 corner2 = new Vector3D2(imageBase.MaxCorner.X, imageBase.MaxCorner.Y);
		// The corners are shifted before size is computed, but the shift moves both corners alike,
		// so size stays the same.
		ProcessingShift(corner1, corner2, rasterConversionContext.ShiftPoint);
		byte[] imageData;
		byte[] imageBytes;
		int i, j;
		int padding;
		MemoryStream memoryStream;
		FloatPoint size = new FloatPoint((float)(corner2.GetX() - corner1.GetX()), (float)(corner2.GetY() - corner1.GetY()));
		// Format 3 is never converted, and the caller gets no texture.
		if (imageBase.Format == 3)
		{
			return null;
		}

		try
		{
			memoryStream = new MemoryStream();
			if (imageBase.Format == 6) //rgb
			{
				cols = imageBase.Columns;
				rows = imageBase.Rows;

				using (RasterImage3 image = new RasterImage3(cols, rows, PixelFormat3.Format24bppRgb))
				{
					IndexRecord2 data = image.LockBits(new IntRectangle(0, 0, cols, rows), LockMode.ReadWrite, image.GetHandle());
					IntPtr ptr = data.Handle();
					// Locked rows can be wider than the packed pixel data. Padding is the extra
					// bytes per row. For example, 5 columns of RGB is 15 bytes, and with a stride
					// of 16 the padding is 1.
					padding = data.ThirdIndex() - cols * 3;
					// Swaps the first and third byte of each pixel in a copy of the data, which
					// turns RGB order into the BGR order of the bitmap. imageBase.BinaryData is left
					// as it is, so a second conversion of the same image gives the same result.
					byte[] rgbData = (byte[])imageBase.BinaryData.Clone();
					for (i = 0; i + 2 < rgbData.Length; i += 3)
					{
						byte a = rgbData[i];
						rgbData[i] = rgbData[i + 2];
						rgbData[i + 2] = a;
					}

					imageData = new byte[imageBase.BinaryData.Length + padding * rows];
					for (j = 0; j < rows; j++)
					{
						Buffer.BlockCopy(rgbData, j * cols * 3, imageData, j * (cols * 3 + padding), cols * 3);
					}

					System.Runtime.InteropServices.Marshal.Copy(imageData, 0, ptr, imageData.Length);
					image.UnlockBits(data);
					image.Write6(memoryStream, ImageFormatId.GetPng());
				}
			} //rgb

			if (imageBase.Format == 7) //rgba
			{
				cols = imageBase.Columns;
				rows = imageBase.Rows;

				using (RasterImage3 image = new RasterImage3(cols, rows, PixelFormat3.Format32bppArgb))
				{
					IndexRecord2 data = image.LockBits(new IntRectangle(0, 0, cols, rows), LockMode.ReadWrite, image.GetHandle());
					IntPtr ptr = data.Handle();
					padding = data.ThirdIndex() - cols * 4;
					imageData = new byte[imageBase.BinaryData.Length + padding * rows];
					for (j = 0; j < rows; j++)
					{
						Buffer.BlockCopy(imageBase.BinaryData, j * cols * 4, imageData, j * (cols * 4 + padding), cols * 4);
					}

					System.Runtime.InteropServices.Marshal.Copy(imageData, 0, ptr, imageData.Length);
					image.UnlockBits(data);
					image.Write6(memoryStream, ImageFormatId.GetPng());
				}
			} //rgba

			// These formats already hold an encoded image stream and are loaded as they are. Any
			// other format leaves the stream empty, the load fails, and the catch returns null.
			if (imageBase.Format == 8 || imageBase.Format == 12 || imageBase.Format == 13 || imageBase.Format == 0)
			{
				memoryStream = new MemoryStream(imageBase.BinaryData);
			}

			memoryStream.Seek(0, SeekOrigin.Begin);
			using (CadRasterImage2 imageBmp = CadRasterImage2.Load(memoryStream))
			{
				// Rotating 180 degrees and then flipping on X amounts to a vertical flip, which
				// turns the rows over.
				imageBmp.RotateFlip(RotateFlipType.Rotate180FlipX);
				using (MemoryStream saveStream = new MemoryStream())
				{
					imageBmp.Save(saveStream);
					imageBytes = saveStream.ToArray();
				}
			}

			return new BitmapTexture(corner1, size, imageBytes);
		}
		catch
		{
			return null;
		}
	}

	/// <summary>
	/// Converts DWF raster image into a list of textures. This method implements <see cref="IDrawableConverter"/> interface.
	/// </summary>
	/// <param name="dwfDrawable">Raster image.</param>
	/// <param name="exportContext">Conversion context.</param>
	/// <returns>List containing converted raster image.</returns>
	public IEnumerable<NodeBase5> Convert(DwfWhipDrawable dwfDrawable, DwfPageRenderer exportContext)
	{
		NodeBase5 obj = VisitDrawable(dwfDrawable, exportContext);
		if (obj != null)
		{
			return new NodeBase5[] { obj };
		}

		return System.Array.Empty<NodeBase5>();
	}

	/// <summary>
	/// Moves both corners by the shift point and brings very large coordinates close to the origin.
	/// </summary>
	/// <param name="point1">The first corner.</param>
	/// <param name="point2">The second corner.</param>
	/// <param name="point3">The shift point.</param>
	private static void ProcessingShift(Vector3D2 point1, Vector3D2 point2, Vector3D2 point3)
	{
		RoundOff(point1, point3);
		RoundOff(point2, point3);
		// Beyond 1e8 on an axis for both corners, the corners are moved so the smaller one sits at
		// 0 on that axis. This keeps the float size and the texture origin within precision.
		if (point1.GetX() > 100000000 && point2.GetX() > 100000000)
		{
			double minX = Math.Min(point1.GetX(), point2.GetX());
			point1.SetX(point1.GetX() - minX);
			point2.SetX(point2.GetX() - minX);
		}

		if (point1.GetY() > 100000000 && point2.GetY() > 100000000)
		{
			double minY = Math.Min(point1.GetY(), point2.GetY());
			point1.SetY(point1.GetY() - minY);
			point2.SetY(point2.GetY() - minY);
		}
	}

	/// <summary>
	/// Subtracts the second point from the first one.
	/// </summary>
	/// <param name="point1">The point to move.</param>
	/// <param name="point2">The shift.</param>
	private static void RoundOff(Vector3D2 point1, Vector3D2 point2)
	{
		point1.SetX(point1.GetX() - point2.GetX());
		point1.SetY(point1.GetY() - point2.GetY());
	}
}
