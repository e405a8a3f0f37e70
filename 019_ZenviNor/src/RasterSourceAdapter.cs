/*
 * Exposes the values of a ColorSettings chunk as getter and setter pairs and renders regions as
 * greyscale. The constructor passes the chunks to the base class, calls elsv, then calls
 * FindColorSettings. Construction fails with FormatException when no ColorSettings chunk is
 * present, so rasterSource is set whenever an accessor is called.
 */
using System;

using ZenviNor;

[StringValue]
internal sealed partial class RasterSourceAdapter : PaletteImage
{
	internal RasterSourceAdapter(PsdHeader image, ChunkDescriptor[] exceptBlocks) : base(image, null, exceptBlocks)
	{
		this.elsv(exceptBlocks);
		this.FindColorSettings(exceptBlocks);
	}

	/// <summary>
	/// Each Read and Write pair below forwards directly to rasterSource, with no range check or
	/// caching here.
	/// </summary>
	public int ReadIntSlot1()
	{
		return this.rasterSource.GetBrightness();
	}

	public void WriteIntSlot1(int value)
	{
		this.rasterSource.SetBrightness(value);
	}

	public int ReadIntSlot2()
	{
		return this.rasterSource.GetContrast();
	}

	public void WriteIntSlot2(int value)
	{
		this.rasterSource.SetContrast(value);
	}

	public int ReadIntSlot3()
	{
		return this.rasterSource.GetSaturation();
	}

	public void WriteIntSlot3(int value)
	{
		this.rasterSource.SetSaturation(value);
	}

	public int ReadIntSlot4()
	{
		return this.rasterSource.GetSharpness();
	}

	public void WriteIntSlot4(int value)
	{
		this.rasterSource.SetSharpness(value);
	}

	public int ReadIntSlot5()
	{
		return this.rasterSource.GetGamma();
	}

	public void WriteIntSlot5(int value)
	{
		this.rasterSource.SetGamma(value);
	}

	public int ReadIntSlot6()
	{
		return this.rasterSource.GetTint();
	}

	public void WriteIntSlot6(int value)
	{
		this.rasterSource.SetTint(value);
	}

	public bool ReadFlagSlot()
	{
		return this.rasterSource.IsEnabled();
	}

	public void WriteFlagSlot(bool value)
	{
		this.rasterSource.SetEnabled(value);
	}

	public int ReadIntSlot7()
	{
		return this.rasterSource.GetColorValue();
	}

	public void WriteIntSlot7(int value)
	{
		this.rasterSource.SetColorValue(value);
	}

	public int ReadIntSlot8()
	{
		return this.rasterSource.GetOffset();
	}

	public void WriteIntSlot8(int value)
	{
		this.rasterSource.SetOffset(value);
	}

	public string ReadTextSlot()
	{
		return this.rasterSource.GetLabel();
	}

	public void WriteTextSlot(string value)
	{
		this.rasterSource.SetLabel(value);
	}

	public double ReadDoubleSlot1()
	{
		return this.rasterSource.GetRed();
	}

	public void WriteDoubleSlot1(double value)
	{
		this.rasterSource.SetRed(value);
	}

	public double ReadDoubleSlot2()
	{
		return this.rasterSource.GetGreen();
	}

	public void WriteDoubleSlot2(double value)
	{
		this.rasterSource.SetGreen(value);
	}

	public double ReadDoubleSlot3()
	{
		return this.rasterSource.GetBlue();
	}

	public void WriteDoubleSlot3(double value)
	{
		this.rasterSource.SetBlue(value);
	}

	/// <summary>
	/// Works in place and keeps each alpha byte; pure red 255 gives grey (byte)54.21 = 54 on all
	/// three colour channels.
	/// </summary>
	internal static void ConvertToGrayscale(int[] argbValues)
	{
		for (int i = 0; i < argbValues.Length; i++)
		{
			byte gray;
			byte red;
			byte green;
			byte blue;
			byte alpha;
			ColorConverter2.UnpackArgb(argbValues[i], out red, out green, out blue, out alpha);
			gray = (byte)(0.2126 * (double)red + 0.7152 * (double)green + 0.0722 * (double)blue);
			argbValues[i] = ColorConverter2.PackArgb(gray, gray, gray, alpha);
		}
	}

	internal override Pair5<int[], Rectangle> RenderGrayscaleRegion(Rectangle rectangle, int[] argbValues, Point point, Point offset)
	{
		// The four offset and point values are set before Layout so the pixels it writes reflect
		// them; the greyscale pass then runs on the filled array.
		this.elto(offset.X);
		this.eltk(point.X);
		this.elti(point.Y);
		this.eltm(offset.Y);
		// Pixels are laid out into a same-size rectangle at the origin, while the returned pair
		// holds the same array and the caller's rectangle.
		this.Layout(new Rectangle(0, 0, rectangle.Width, rectangle.Height), argbValues);
		RasterSourceAdapter.ConvertToGrayscale(argbValues);
		return new Pair5<int[], Rectangle>(argbValues, rectangle);
	}

	private void FindColorSettings(ChunkDescriptor[] exceptBlocks)
	{
		ChunkDescriptor[] array = exceptBlocks;
		// Every chunk is checked, so when several ColorSettings chunks are present the last one
		// wins.
		for (int i = 0; i < array.Length; i++)
		{
			ChunkDescriptor block = array[i];
			if (block is ColorSettings)
			{
				this.rasterSource = (ColorSettings)block;
			}
		}
		if (this.rasterSource == null)
		{
			// The partly built object is disposed before the throw, because the caller never
			// receives it.
			this.Dispose();
			throw new FormatException(ResourceStrings2.GetString(-923670241));
		}
	}
}
