/*
 * Turns a bitmap's pixel data into a PNG payload at construction, redrawing it with a negative Y
 * scale. It exposes fixed-size little-endian blocks: a 4-byte payload length, a 4-byte total
 * length, 2-byte width and height, a 2-byte signature, 4 bytes of padding, and the minimum and
 * maximum corners of the transformed image bounds as 4-byte integers. The image-based blocks are
 * rebuilt from the stored image and payload on each call, so the constructor must succeed first.
 * IsValid compares the start of the raw pixel data with a stored byte signature.
 */
using System;
using System.IO;

/// <summary>
/// Writes DWG preview.
/// </summary>
internal sealed class ThumbnailImage : IByteSource
{
	/// <summary>
	/// Throws on a null image or null pixel data. Otherwise it decodes the pixel data into a canvas
	/// and draws that into a raster of the same size, after a Y scale of -1 and a pan by minus the
	/// raster height. The raster is then stored as PNG bytes.
	/// </summary>
	public ThumbnailImage(BitmapTexture image)
	{
		if (image == null)
		{
			throw new ArgumentNullException(ResourceStrings2.GetString(-923399441));
		}
		if (image.GetPixelData() == null)
		{
			throw new Exception(ResourceStrings2.GetString(-923399876));
		}
		this.image = image;
		using (MemoryStream memoryStream = new MemoryStream(image.GetPixelData()))
		{
			using (Canvas2 canvas = Canvas2.OpenStream(memoryStream))
			{
				using (RasterImage3 raster = new RasterImage3(canvas.GetWidth(), canvas.GetHeight(), canvas.GetHandle()))
				{
					raster.SetResolution(canvas.GetDpiX(), canvas.GetDpiY());
					RenderBridge bridge = RenderBridge.FromHandle(raster);
					bridge.Zoom(1f, -1f);
					bridge.Pan(0f, (float)(-(float)raster.GetHeight()));
					bridge.Blit(canvas, new Offset2D(0f, 0f));
					using (MemoryStream memoryStream2 = new MemoryStream())
					{
						raster.Write6(memoryStream2, ImageFormatId.GetPng());
						this.SetPayload(memoryStream2.ToArray());
					}
				}
			}
		}
	}

	/// <summary>
	/// Gets the size block.
	/// </summary>
	/// <value>
	/// The size block.
	/// </value>
	public byte[] GetHeader()
	{
		if (this.image.GetPixelData() == null)
		{
			throw new Exception(ResourceStrings2.GetString(-923399876));
		}
		// The block is the payload length as a 4-byte little-endian integer, so a 1,000-byte PNG
		// gives E8 03 00 00.
		int num = this.GetPayload().Length;
		byte[] array = new byte[this.headerSize];
		byte[] bytes = BitConverter.GetBytes(num);
		// BitConverter follows the machine's byte order, so the bytes are reversed on big-endian
		// hosts to keep the block little-endian.
		if (!BitConverter.IsLittleEndian)
		{
			Array.Reverse(bytes);
		}
		Array.Copy(bytes, 0, array, 0, this.headerSize);
		return array;
	}

	/// <summary>
	/// Gets the size block.
	/// </summary>
	/// <value>
	/// The size block.
	/// </value>
	public byte[] GetFooter()
	{
		if (this.image.GetPixelData() == null)
		{
			throw new Exception(ResourceStrings2.GetString(-923399876));
		}
		// The total adds the fixed block sizes to the payload: 2 + 2 + 2 + 4*4 + 4 + 4 + 1 = 31
		// bytes, so a 1,000-byte payload gives 1,031.
		int num = this.GetPayload().Length + this.signatureSize + this.widthSize + this.heightSize + this.coordinateSize * 4 + this.paddingSize + this.headerSize + 1;
		byte[] array = new byte[this.footerSize];
		byte[] bytes = BitConverter.GetBytes(num);
		if (!BitConverter.IsLittleEndian)
		{
			Array.Reverse(bytes);
		}
		Array.Copy(bytes, 0, array, 0, this.footerSize);
		return array;
	}

	/// <summary>
	/// Gets the preview data.
	/// </summary>
	/// <value>
	/// The preview data.
	/// </value>
	public byte[] GetPayload()
	{
		return this.payload;
	}

	private void SetPayload(byte[] data)
	{
		this.payload = data;
	}

	/// <summary>
	/// Writes the header.
	/// </summary>
	/// <returns>Returns header block.</returns>
	public byte[] GetChecksum()
	{
		if (this.image.GetPixelData() == null)
		{
			throw new Exception(ResourceStrings2.GetString(-923399876));
		}
		// Returns the width and then the height of the decoded pixel data, each cast to a 16-bit
		// short (keeping only its low 16 bits) and written little-endian. For example, 256 x 128
		// gives 00 01 80 00.
		byte[] array = new byte[this.widthSize + this.heightSize];
		using (MemoryStream memoryStream = new MemoryStream(this.image.GetPixelData()))
		{
			using (Canvas2 canvas = Canvas2.OpenStream(memoryStream))
			{
				byte[] bytes = BitConverter.GetBytes((short)canvas.GetWidth());
				if (!BitConverter.IsLittleEndian)
				{
					Array.Reverse(bytes);
				}
				Array.Copy(bytes, 0, array, 0, this.widthSize);
				bytes = BitConverter.GetBytes((short)canvas.GetHeight());
				if (!BitConverter.IsLittleEndian)
				{
					Array.Reverse(bytes);
				}
				Array.Copy(bytes, 0, array, this.widthSize, this.heightSize);
			}
		}
		return array;
	}

	/// <summary>
	/// Builds the four corners of the image rectangle from its origin and size, applies the
	/// optional transform in place, and returns the smallest X and Y as two 4-byte little-endian
	/// integers.
	/// </summary>
	public byte[] Encode(Transform2 designSettings)
	{
		Vector3D2[] array = new Vector3D2[]
		{
			this.image.GetOrigin(),
			new Vector3D2(this.image.GetOrigin().GetX(), this.image.GetOrigin().GetY() + this.image.GetSize().GetY()),
			new Vector3D2(this.image.GetOrigin().GetX() + this.image.GetSize().GetX(), this.image.GetOrigin().GetY()),
			new Vector3D2(this.image.GetOrigin().GetX() + this.image.GetSize().GetX(), this.image.GetOrigin().GetY() + this.image.GetSize().GetY())
		};
		if (designSettings != null)
		{
			designSettings.TransformPoints(array);
		}
		Vector3D2 minimum = new Vector3D2(double.MaxValue, double.MaxValue);
		foreach (Vector3D2 point in array)
		{
			if (minimum.GetX() > point.GetX())
			{
				minimum.SetX(point.GetX());
			}
			if (minimum.GetY() > point.GetY())
			{
				minimum.SetY(point.GetY());
			}
		}
		byte[] array2 = new byte[this.coordinateSize * 2];
		// The int cast truncates toward zero: origin (10.7, 20.2) with no transform yields 10 and
		// 20.
		byte[] bytes = BitConverter.GetBytes((int)minimum.GetX());
		if (!BitConverter.IsLittleEndian)
		{
			Array.Reverse(bytes);
		}
		Array.Copy(bytes, 0, array2, 0, this.coordinateSize);
		bytes = BitConverter.GetBytes((int)minimum.GetY());
		if (!BitConverter.IsLittleEndian)
		{
			Array.Reverse(bytes);
		}
		Array.Copy(bytes, 0, array2, this.coordinateSize, this.coordinateSize);
		return array2;
	}

	/// <summary>
	/// Works like Encode but keeps the largest X and Y. For example, origin (0, 0) and size (40.9,
	/// 30) with no transform yield 40 and 30.
	/// </summary>
	public byte[] Decode(Transform2 designSettings)
	{
		Vector3D2[] array = new Vector3D2[]
		{
			this.image.GetOrigin(),
			new Vector3D2(this.image.GetOrigin().GetX(), this.image.GetOrigin().GetY() + this.image.GetSize().GetY()),
			new Vector3D2(this.image.GetOrigin().GetX() + this.image.GetSize().GetX(), this.image.GetOrigin().GetY()),
			new Vector3D2(this.image.GetOrigin().GetX() + this.image.GetSize().GetX(), this.image.GetOrigin().GetY() + this.image.GetSize().GetY())
		};
		if (designSettings != null)
		{
			designSettings.TransformPoints(array);
		}
		Vector3D2 maximum = new Vector3D2(double.MinValue, double.MinValue);
		foreach (Vector3D2 point in array)
		{
			if (maximum.GetX() < point.GetX())
			{
				maximum.SetX(point.GetX());
			}
			if (maximum.GetY() < point.GetY())
			{
				maximum.SetY(point.GetY());
			}
		}
		byte[] array2 = new byte[this.coordinateSize * 2];
		byte[] bytes = BitConverter.GetBytes((int)maximum.GetX());
		if (!BitConverter.IsLittleEndian)
		{
			Array.Reverse(bytes);
		}
		Array.Copy(bytes, 0, array2, 0, this.coordinateSize);
		bytes = BitConverter.GetBytes((int)maximum.GetY());
		if (!BitConverter.IsLittleEndian)
		{
			Array.Reverse(bytes);
		}
		Array.Copy(bytes, 0, array2, this.coordinateSize, this.coordinateSize);
		return array2;
	}

	/// <summary>
	/// Four zero bytes, filled exactly by the 4-byte int 0.
	/// </summary>
	public byte[] GetPadding()
	{
		byte[] array = new byte[this.paddingSize];
		byte[] bytes = BitConverter.GetBytes(0);
		if (!BitConverter.IsLittleEndian)
		{
			Array.Reverse(bytes);
		}
		Array.Copy(bytes, 0, array, 0, this.paddingSize);
		return array;
	}

	/// <summary>
	/// The short value 12 written little-endian gives the two bytes 0C 00.
	/// </summary>
	public byte[] GetSignature()
	{
		byte[] array = new byte[this.signatureSize];
		byte[] bytes = BitConverter.GetBytes((short)12);
		if (!BitConverter.IsLittleEndian)
		{
			Array.Reverse(bytes);
		}
		Array.Copy(bytes, 0, array, 0, this.signatureSize);
		return array;
	}

	/// <summary>
	/// Returns true only when the pixel data exists, is at least as long as imageSignature and
	/// begins with the same bytes.
	/// </summary>
	public bool IsValid()
	{
		if (this.image.GetPixelData() == null)
		{
			return false;
		}
		if (this.image.GetPixelData().Length < ThumbnailImage.imageSignature.Length)
		{
			return false;
		}
		for (int i = 0; i < ThumbnailImage.imageSignature.Length; i++)
		{
			if (ThumbnailImage.imageSignature[i] != this.image.GetPixelData()[i])
			{
				return false;
			}
		}
		return true;
	}

	private static readonly byte[] imageSignature;

	private BitmapTexture image;

	private byte[] payload;

	/// <summary>
	/// Block sizes in bytes. Each must not exceed the byte count BitConverter returns for its value
	/// (2 for a short, 4 for an int), or Array.Copy throws.
	/// </summary>
	private int widthSize = 2;

	private int heightSize = 2;

	private int coordinateSize = 4;

	private int paddingSize = 4;

	private int headerSize = 4;

	private int signatureSize = 2;

	private int footerSize = 4;
}
