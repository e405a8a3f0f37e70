/*
 * Holds the predictor settings of a Flate filter and turns them into a CompressionMode3 before
 * encoding or writing parameters. Each setter records a value only when it differs from the
 * default (predictor 1, colors 1, 8 bits per component) and marks it as set. UpdateCompressionMode
 * then derives the mode from those flags, so Encode and WriteParameters see the same mode.
 */
using System.IO;

internal sealed class FlateFilter : FormatBase
{
	private bool predictorSet;
	private bool colorsSet;
	private bool bitsPerComponentSet;
	private bool pngOptimum;
	private bool pngOptimumSet;
	private CompressionMode3 compressionMode = CompressionMode3.Default;
	private int predictor = 1;
	private int colors = 1;
	private int bitsPerComponent = 8;
	public FlateFilter()
	{
	}
	internal override Stream Encode(Stream stream)
	{
		this.UpdateCompressionMode();
		if (this.compressionMode != CompressionMode3.None)
		{
			return new LzwEncoder3(stream, this.compressionMode, this.predictor, this.colors, this.bitsPerComponent);
		}
		// None gets the plain encoder; Default, which remains when nothing was set, still passes
		// the parameters.
		return new LzwEncoder3(stream);
	}
	internal override void WriteParameters(IndexTableWriter writer)
	{
		this.UpdateCompressionMode();
		writer.WriteEntry("cmpg:Predictor", "cmpg");
		if (this.compressionMode != CompressionMode3.None)
		{
			writer.Write("cmpg:FlateCompressionLevel");
			writer.WriteBeginBlock();
			writer.WriteEntry("cmpg:Type", (int)this.compressionMode);
			if (this.predictorSet)
			{
				writer.WriteEntry("cmpg:Flags", this.predictor);
			}
			if (this.colorsSet)
			{
				writer.WriteEntry("cmpg:Predictor", this.colors);
			}
			if (this.bitsPerComponentSet)
			{
				writer.WriteEntry("cmpg:Flags", this.bitsPerComponent);
			}
			writer.WriteEndBlock();
		}
	}
	private void UpdateCompressionMode()
	{
		// When nothing was set, the mode is left as is. Otherwise a predictor of 3 or more picks
		// PngOptimum or PngPredictor according to the PngOptimum flag, and lower values give None;
		// for example, SetPredictor(12) gives PngPredictor and SetPredictor(2) gives None.
		if (this.pngOptimumSet || this.predictorSet || this.bitsPerComponentSet || this.colorsSet)
		{
			if (this.pngOptimum)
			{
				if (this.predictor >= 3)
				{
					this.compressionMode = CompressionMode3.PngOptimum;
					return;
				}
				this.compressionMode = CompressionMode3.None;
				return;
			}
			else
			{
				if (this.predictor >= 3)
				{
					this.compressionMode = CompressionMode3.PngPredictor;
					return;
				}
				this.compressionMode = CompressionMode3.None;
			}
		}
	}
	internal int GetPredictor()
	{
		return this.predictor;
	}
	internal void SetPredictor(int value)
	{
		// Passing the default is ignored, so it cannot clear an earlier value.
		if (value != 1)
		{
			this.predictor = value;
			this.predictorSet = true;
		}
	}
	internal int GetColors()
	{
		return this.colors;
	}
	internal void SetColors(int value)
	{
		if (value != 1)
		{
			this.colors = value;
			this.colorsSet = true;
		}
	}
	internal int GetBitsPerComponent()
	{
		return this.bitsPerComponent;
	}
	internal void SetBitsPerComponent(int value)
	{
		if (value != 8)
		{
			this.bitsPerComponent = value;
			this.bitsPerComponentSet = true;
		}
	}
	public void SetPngOptimum(bool value)
	{
		this.pngOptimum = value;
		this.pngOptimumSet = true;
	}
}
