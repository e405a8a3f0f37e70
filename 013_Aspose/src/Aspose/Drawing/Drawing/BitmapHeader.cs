/*
 * Holds the color masks, color space, endpoints and gamma values that extend a DataFormat bitmap
 * header. They are filled either from defaults for a bit depth or from a byte buffer at fixed
 * offsets. WriteTo emits the base header first and then these fields in the same order the buffer
 * constructor reads them.
 */
using System.IO;

namespace Aspose.Drawing.Drawing;

internal class BitmapHeader: DataFormat
{
	private int redMask;
	private int greenMask;
	private int blueMask;
	private int alphaMask;
	private int colorSpace;
	private lb endpoints;
	private int gammaRed;
	private int gammaGreen;
	private int gammaBlue;
	internal BitmapHeader(): this(32)
	{
	}
	internal BitmapHeader(int bitCount)
	{
		this.ColorSpace(1466527264);
		((EF)this).d(108u);
		// A bit count of 16 gets 5-5-5 masks (0x7C00, 0x03E0, 0x001F) with alpha in the top bit
		// 0x8000. Any other count, including the default 32, gets 8-bit masks 0x00FF0000,
		// 0x0000FF00, 0x000000FF and alpha 0xFF000000.
		if(bitCount == 16)
		{
			this.RedMask(31744);
			this.GreenMask(992);
			this.BlueMask(31);
			this.AlphaMask(32768);
			return;
		}
		this.RedMask(16711680);
		this.GreenMask(65280);
		this.BlueMask(255);
		this.AlphaMask(-16777216);
	}
	internal BitmapHeader(byte[] data): base(data)
	{
		// Nested length checks read only the fields that fit. Under 52 bytes the masks stay zero,
		// and under 108 bytes the color space, endpoints and gamma stay zero or null.
		if(data.Length >= 52)
		{
			this.RedMask(System.BitConverter.ToInt32(data, 40));
			this.GreenMask(System.BitConverter.ToInt32(data, 44));
			this.BlueMask(System.BitConverter.ToInt32(data, 48));
			if(data.Length >= 56)
			{
				this.AlphaMask(System.BitConverter.ToInt32(data, 52));
				if(data.Length >= 108)
				{
					this.ColorSpace(System.BitConverter.ToInt32(data, 56));
					this.Endpoints(new lb(data));
					this.GammaRed(System.BitConverter.ToInt32(data, 96));
					this.GammaGreen(System.BitConverter.ToInt32(data, 100));
					this.GammaBlue(System.BitConverter.ToInt32(data, 104));
				}
			}
		}
	}
  public int RedMask()
	{
		return this.redMask;
	}
	public void RedMask(int value)
	{
		this.redMask = value;
	}
	public int GreenMask()
	{
		return this.greenMask;
	}
	public void GreenMask(int value)
	{
		this.greenMask = value;
	}
	public int BlueMask()
	{
		return this.blueMask;
	}
	public void BlueMask(int value)
	{
		this.blueMask = value;
	}
	public int AlphaMask()
	{
		return this.alphaMask;
	}
	public void AlphaMask(int value)
	{
		this.alphaMask = value;
	}
	public int ColorSpace()
	{
		return this.colorSpace;
	}
	public void ColorSpace(int value)
	{
		this.colorSpace = value;
	}
	public lb Endpoints()
	{
		return this.endpoints;
	}
	public void Endpoints(lb value)
	{
		this.endpoints = value;
	}
	public int GammaRed()
	{
		return this.gammaRed;
	}
	public void GammaRed(int value)
	{
		this.gammaRed = value;
	}
	public int GammaGreen()
	{
		return this.gammaGreen;
	}
	public void GammaGreen(int value)
	{
		this.gammaGreen = value;
	}
	public int GammaBlue()
	{
		return this.gammaBlue;
	}
	public void GammaBlue(int value)
	{
		this.gammaBlue = value;
	}
	/// <summary>
	/// Copies only the fields declared here and leaves base-class state on target as it was.
	/// </summary>
	internal static void CopyFields(BitmapHeader source, BitmapHeader target)
	{
		target.RedMask(source.RedMask());
		target.GreenMask(source.GreenMask());
		target.BlueMask(source.BlueMask());
		target.AlphaMask(source.AlphaMask());
		target.ColorSpace(source.ColorSpace());
		target.Endpoints(source.Endpoints());
		target.GammaRed(source.GammaRed());
		target.GammaGreen(source.GammaGreen());
		target.GammaBlue(source.GammaBlue());
	}
	internal override void WriteTo(DataSource source)
	{
		// When both conditions hold, base.d is set to 3 on this instance before the base header is
		// written.
		if(base.d() == 0u && iky() == 32)
		{
			base.d(3u);
		}
		base.WriteTo(source);
		BinaryWriter binaryWriter = new BinaryWriter(source.oziFd());
		binaryWriter.Write(this.RedMask());
		binaryWriter.Write(this.GreenMask());
		binaryWriter.Write(this.BlueMask());
		binaryWriter.Write(this.AlphaMask());
		binaryWriter.Write(this.ColorSpace());
		// A null Endpoints writes nine zero ints (36 bytes) at offsets 60–95, so the gamma values
		// still fall at 96–104 where the buffer constructor reads them.
		if(this.Endpoints() != null)
		{
			this.Endpoints().d(source);
		}
		else
		{
			binaryWriter.Write(0);
			binaryWriter.Write(0);
			binaryWriter.Write(0);
			binaryWriter.Write(0);
			binaryWriter.Write(0);
			binaryWriter.Write(0);
			binaryWriter.Write(0);
			binaryWriter.Write(0);
			binaryWriter.Write(0);
		}
		binaryWriter.Write(this.GammaRed());
		binaryWriter.Write(this.GammaGreen());
		binaryWriter.Write(this.GammaBlue());
	}
}
